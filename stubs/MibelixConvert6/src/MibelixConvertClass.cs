// Stand-in for the suite's converter component MibelixConvert6 (a VB6 COM server outside these parts): a reversible
// text cipher of its own (standard key or the session key set from the login key), hex to text, and the two writes
// into the user's database (an SQLite file, see 002_ValteLio/db/schema.sql).
using System;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;

namespace MibelixConvert6
{
    public interface MibelixConvert
    {
        string ConvertEbics(int Funktion, ref string Text, bool StdKey);
        bool SaveSaldo(int KontoID, ref string DbPfad, ref string Saldo, ref string SaldoDatum);
        bool SetAuftragStatus(int ID, ref string DbPfad, int Status, ref string ErrText);
    }

    public class MibelixConvertClass : MibelixConvert
    {
        public const int Encrypt = 36274, Decrypt = 94172, SetKey = 718293, HexToText = 17;
        const string StandardKey = "MibelixConvert6 Standardschluessel";
        // The session key is process-wide, as the component's module data was: every instance uses the key last set.
        static string sessionKey = "";

        public string ConvertEbics(int Funktion, ref string Text, bool StdKey)
        {
            string key = StdKey ? StandardKey : sessionKey;
            switch (Funktion)
            {
                case Encrypt:
                    return Text.Length == 0 ? "" : Convert.ToBase64String(Apply(Encoding.UTF8.GetBytes(Text), key));
                case Decrypt:
                    try { return Encoding.UTF8.GetString(Apply(Convert.FromBase64String(Text), key)); }
                    catch (FormatException) { return ""; }
                case SetKey:
                    // Key string: the password stands in every third character (2, 5, ... 47), the key in the
                    // others up to 49 and in characters 50 and 51.
                    if (Text.Length < 52) return "";
                    var sb = new StringBuilder();
                    for (int i = 0; i < 50; i++)
                        if ((i + 1) % 3 != 0) sb.Append(Text[i]);
                    sessionKey = sb.Append(Text, 50, 2).ToString();
                    return "";
                case HexToText:
                    if (Text.Length % 2 != 0) return "";
                    var chars = new char[Text.Length / 2];
                    for (int i = 0; i < chars.Length; i++)
                        if (!int.TryParse(Text.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber, null, out int b)) return "";
                        else chars[i] = (char)b;
                    return new string(chars);
            }
            return "";
        }

        // XOR with a key stream of SHA-256 blocks over key and block number: the same call encrypts and decrypts.
        static byte[] Apply(byte[] data, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key), block = null, input = new byte[k.Length + 4];
            Buffer.BlockCopy(k, 0, input, 0, k.Length);
            using (var sha = SHA256.Create())
                for (int i = 0; i < data.Length; i++)
                {
                    if (i % 32 == 0)
                    {
                        BitConverter.GetBytes(i / 32).CopyTo(input, k.Length);
                        block = sha.ComputeHash(input);
                    }
                    data[i] ^= block[i % 32];
                }
            return data;
        }

        public bool SaveSaldo(int KontoID, ref string DbPfad, ref string Saldo, ref string SaldoDatum)
        {
            return Execute(DbPfad, "UPDATE Konten SET Saldo = @Saldo, SaldoDatum = @SaldoDatum WHERE ID = @ID",
                "@Saldo", Crypt(Saldo), "@SaldoDatum", Crypt(SaldoDatum), "@ID", KontoID);
        }

        public bool SetAuftragStatus(int ID, ref string DbPfad, int Status, ref string ErrText)
        {
            return Execute(DbPfad, "UPDATE Aufträge SET Status = @Status, Rückmeldung = @Text WHERE ID = @ID",
                "@Status", Status, "@Text", ErrText, "@ID", ID);
        }

        string Crypt(string text) => ConvertEbics(Encrypt, ref text, false);

        static bool Execute(string dbPath, string sql, params object[] parameters)
        {
            try
            {
                using (var conn = Open(dbPath))
                using (var cmd = new SqliteCommand(sql, conn))
                {
                    for (int i = 0; i < parameters.Length; i += 2)
                        cmd.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
                    return cmd.ExecuteNonQuery() == 1;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Opens the user's database; a missing file is an error rather than a new empty database.
        static SqliteConnection Open(string dbPath)
        {
            var conn = new SqliteConnection("Data Source=" + dbPath + ";FailIfMissing=True");
            conn.Open();
            return conn;
        }
    }
}
