/*
 * Holds one bank's record: an ID, a display name, a file name, an access medium, a PIN, an order
 * count and the bank's accounts. All values are stored fields with no validation. The accounts
 * collection is created once in the constructor and exposed without a setter, so callers can fill
 * it but cannot replace it.
 */
namespace ValteLio
{
    public class clsBankDaten
    {
        /// <summary>
        /// medNone (0) is the default until a medium is assigned.
        /// </summary>
        public enum eMedium
        {
            medNone = 0,
            medEbicsDisk = 1,
            medEbicsChip = 2,
            medPayPal = 3
        };

        private int mBankID = 0;
        private int mAnzAuftr = 0;
        private eMedium mMedium = eMedium.medNone;
        private string mBankName = "";
        private string mDatei = "";
        private string mPIN = "";

        private clsKonten mKonten = null;

        public clsBankDaten()
        {
            mKonten = new clsKonten();
        }

        public int AnzAuftr
        {
            get { return mAnzAuftr; }
            set { mAnzAuftr = value; }
        }

        public int BankID
        {
            get { return mBankID; }
            set { mBankID = value; }
        }

        public string BankName
        {
            get { return mBankName; }
            set { mBankName = value; }
        }

        public string Datei
        {
            get { return mDatei; }
            set { mDatei = value; }
        }

        public eMedium Medium
        {
            get { return mMedium; }
            set { mMedium = value; }
        }

        public string PIN
        {
            get { return mPIN; }
            set { mPIN = value; }
        }

        public clsKonten Konten
        {
            get { return mKonten; }
        }
    }
}
