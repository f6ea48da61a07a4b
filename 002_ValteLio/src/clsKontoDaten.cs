/*
 * Holds one account's data: identifiers, bank codes, holder, name and number, balance and its
 * date, sub-account, currency, API credentials, media and flags. Every string field starts empty
 * and every number starts at zero, so a field never reads as null unless null is assigned. The
 * record does no validation; other code fills it and reads it through the properties.
 */
using System;

public class clsKontoDaten
{
    private int mKontoID = 0;
    private int mBankID = 0;
    private int mKontoTyp = 0;
    private int mFlags = 0;
    private string mBIC = "";
    private string mBLZ = "";
    private string mInhaber = "";
    private string mIBAN = "";
    private string mKontoNummer = "";
    private string mKontoName = "";
    /// <summary>
    /// Balance and balance date are kept as unconverted text.
    /// </summary>
    private string mSaldo = "";
    private string mSaldoDatum = "";
    private string mUnterKonto = "";
    private string mWaehrung = "";
    private string mApiPassword = "";
    private string mApiKey = "";

    private string mMedien = "";

    public clsKontoDaten()
    {

    }

    /// <summary>
    /// Sets only the ID, name and number; all other fields keep their empty or zero defaults.
    /// </summary>
    public clsKontoDaten(string KontoNummer, string KontoName, int KontoID)
    {
        mKontoID = KontoID;
        mKontoName = KontoName;
        mKontoNummer = KontoNummer;
    }

    public int Flags
    {
        get { return mFlags; }
        set { mFlags = value; }
    }
    public int KontoID
    {
        get { return mKontoID; }
        set { mKontoID = value; }
    }
    public int KontoTyp
    {
        get { return mKontoTyp; }
        set { mKontoTyp = value; }
    }
    public string ApiKey
    {
        get { return mApiKey; }
        set { mApiKey = value; }
    }
    public string ApiPassword
    {
        get { return mApiPassword; }
        set { mApiPassword = value; }
    }
    public int BankID
    {
        get { return mBankID; }
        set { mBankID = value; }
    }
    public string BIC
    {
        get { return mBIC; }
        set { mBIC = value; }
    }
    public string BLZ
    {
        get { return mBLZ; }
        set { mBLZ = value; }
    }
    public string IBAN
    {
        get { return mIBAN; }
        set { mIBAN = value; }
    }
    public string Inhaber
    {
        get { return mInhaber; }
        set { mInhaber = value; }
    }
    public string KontoName
    {
        get { return mKontoName; }
        set { mKontoName = value; }
    }
    public string KontoNummer
    {
        get { return mKontoNummer; }
        set { mKontoNummer = value; }
    }
    public string Medien
    {
        get { return mMedien; }
        set { mMedien = value; }
    }
    public string Saldo
    {
        get { return mSaldo; }
        set { mSaldo = value; }
    }
    public string SaldoDatum
    {
        get { return mSaldoDatum; }
        set { mSaldoDatum = value; }
    }
    public string UnterKonto
    {
        get { return mUnterKonto; }
        set { mUnterKonto = value; }
    }
    public string Waehrung
    {
        get { return mWaehrung; }
        set { mWaehrung = value; }
    }

    /// <summary>
    /// Returns "name / number", so an account named Giro with number 123 shows as Giro / 123. List
    /// controls that display items through ToString show this text.
    /// </summary>
    public override string ToString()
    {
        return mKontoName + " / " + mKontoNummer;
    }

}
