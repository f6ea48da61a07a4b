/*
 * Routes encryption, decryption, key setup, hex conversion and two database writes through one
 * shared COM converter instance, choosing each operation by the integer passed. Arguments are
 * copied into locals because the COM methods take them by ref, so the caller's variables are never
 * reassigned. A key string also carries a password in every third character, which ExtractPwd
 * reads and CheckPwdAndSetKey compares before setting the key.
 */
using System;

/// <summary>
///  Zugriff für C#-Applikationen auf den entsprechenden Code in der 
///  Mibelix COM-Converttype-Bibliothek.
/// </summary>
public static class abCrypt {
    private static MibelixConvert6.MibelixConvert ac = new MibelixConvert6.MibelixConvertClass();

    /// <summary>
    /// Encrypto an Text
    /// </summary>
    /// <param name="Text">String to encrypt</param>
    public static string Crypt(string Text, bool stdKey) {
        string sText = Text;
        return ac.ConvertEbics(36274, ref sText, stdKey);
    }

    /// <summary>
    /// One-argument overloads pass false for stdKey.
    /// </summary>
    public static string Crypt(string Text) {
        return Crypt(Text, false);
    } // Crypt

    /// <summary>
    /// Decrypto an Text
    /// </summary>
    /// <param name="Text">String to Decrypt</param>
    public static string DeCrypt(string Text, bool stdKey) {
        string sText = Text;
        return ac.ConvertEbics(94172, ref sText, stdKey);
    } // DeCrypt

    public static string DeCrypt(string Text) {
        return DeCrypt(Text, false);
    } // DeCrypt

    private static string DoCrypt(int X, string Text, bool stdKey) {
        string sText = Text;

        return ac.ConvertEbics(X, ref sText, stdKey);
    }



    /// <summary>
    /// Schlüssel extrahieren und einstellen
    /// </summary>
    /// <returns>alles ok?</returns>
    public static bool ExtractAndSetKey(string Text) {
        string s = Text;
        ac.ConvertEbics(718293, ref s, false);
        // Always returns true; the converter's result is ignored.
        return true;
    } // ExtractAndSetKey

/// <summary>
/// Password muss erfüllt sein
/// </summary>
/// <returns>Pwd ist gesetzt?</returns>
    public static bool PwdExists(string Text) {
        // zwei sind vorgeschaltet
        for (int i = 1; i < 51; i++) {
            // Checks indexes 2, 5 … 47 (i = 3, 6 … 48) and returns true at the first non-blank
            // one, so Text must be long enough to reach it or Substring throws.
            if (i % 3==0) {
                // Mit Space getrimmt
                if (Text.Substring(i-1, 1).Trim() != "") {
                    return true;
                }
            }
        }
        return false;
    } // PwdExists

    /// <summary>
    /// stimmt password? ja,dann setze Key
    /// </summary>
    public static bool CheckPwdAndSetKey(string Text, string pwd) {
        // The key is set only when the trimmed stored password equals pwd exactly.
        if (ExtractAndCheckPwd(Text, pwd)) {
            return ExtractAndSetKey(Text);
        }
        else
            return false;
    }

    /// <summary>
    /// Vergleicht Pwd mit Pwd in Schlüssel?
    /// </summary>
    public static bool ExtractAndCheckPwd(string Text, string pwd) {
        if (ExtractPwd(Text) == pwd) {
            return true;
        }
        else
            return false;
    } // ExtractAndCheckPwd

    public static string ExtractPwd(string Text) {
        string sPwd = "";
        // Collects the same 16 characters PwdExists checks and trims them, so blank padding around
        // a shorter password is dropped.
        for (int i = 1; i < 51; i++) {
            if (i % 3==0)
                sPwd += Text.Substring(i-1, 1);
        }
        return sPwd.Trim();
    } // ExtractPwd

    /// <summary>
    /// Hex in Text wandeln.
    /// </summary>
    public static string HexToString(string sIn) {
        string sTemp = sIn;

        return ac.ConvertEbics(17, ref sTemp,  false);
    } // HexToString

    public static bool SaveSaldo(int KontoID, string DbPath,
        string Saldo, string SaldoDatum) {

        string sDbPath = DbPath;
        string sSaldo = Saldo;
        string sSaldoDatum = SaldoDatum;
        
        // The COM library writes the balance and its date into the database at DbPath itself, not
        // through the Database class.
        return ac.SaveSaldo(KontoID, ref sDbPath, ref sSaldo, ref sSaldoDatum);
        
        
    } // SaveSaldo


    public static bool SetAuftragStatus(int ID, 
        string DbPath,
        int status,
        string ErrText) {

        string sDbPath = DbPath;
        string sErrText = ErrText;

        return ac.SetAuftragStatus(ID, ref sDbPath, status, ref sErrText);
    } // SetAuftragStatus

} // Class abCrypt
