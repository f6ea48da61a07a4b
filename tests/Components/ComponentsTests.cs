using System;
using System.IO;
using MibelixConvert6;
using MibelixHbParser6;
using Mono.Data.Sqlite;
using Xunit;
using ZenriZo;

namespace Suite.Tests.Components
{
    // The suite's components as 002 reaches them: ZenriZo and SelroRix through COM activation (test.sh sets
    // LD_LIBRARY_PATH to stubs/com), MibelixConvert6 and MibelixHbParser6 directly; a database from 002's schema.
    public class ComponentsTests : IDisposable
    {
        // Key string: the password "geheim" padded with blanks in every third place, the key in the others.
        const string LoginKey = "ABgCDeEFhGHeIJiKLmMN OP QR ST UV WX YZ ab cd ef gh ijklm";
        readonly string dir = Path.Combine(Path.GetTempPath(), "components-" + Guid.NewGuid().ToString("N"));
        readonly string db, settings;

        public ComponentsTests()
        {
            Directory.CreateDirectory(dir);
            db = Path.Combine(dir, "user.db");
            string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../002_ValteLio/db/schema.sql");
            using (var conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                Sql(conn, File.ReadAllText(schema));
                Sql(conn, "INSERT INTO Konten (ID, Nr, Kontotyp, BankID, Flags) VALUES (7, 1, 1, 1, 0); INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung) VALUES (3, 7, 0, 1, 'HKKAZ')");
            }
            settings = Path.Combine(dir, "settings.ini");
            File.WriteAllLines(settings, new[]
            {
                "# test settings",
                "mibelixSetPathRoot=" + dir + "/",
                "mibelix_MibelixSyleNoFlag_Ebics_MT940_Write=1",
                "mibelixFlgEbicsMT940Replace=0",
                "Rights=7:mibelixRigAbruf;8:4+8",
                "SelroRix_User=Anna", "SelroRix_Database=" + db, "SelroRix_Key=" + LoginKey,
            });
            Environment.SetEnvironmentVariable("MIBELIX_SETTINGS", settings);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MIBELIX_SETTINGS", null);
            Directory.Delete(dir, true);
        }

        static object Sql(SqliteConnection conn, string sql) => new SqliteCommand(sql, conn).ExecuteScalar();

        object Query(string sql)
        {
            using (var conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                return Sql(conn, sql);
            }
        }

        static string Convert(int op, string text, bool stdKey) => new MibelixConvertClass().ConvertEbics(op, ref text, stdKey);

        [Fact]
        public void ZenriZoSettingsFlagsAndRightsThroughCom()
        {
            clsMibelixMsgBox amb = new clsMibelixMsgBoxClass();
            // The file names the setting by its old name, 002 asks by the alias.
            Assert.Equal(dir + "/", amb.MibelixSyleNoGetSetting(mibelixEnSettings.mibelix_MibelixSyleNo_RootPath));
            Assert.Equal("", amb.MibelixSyleNoGetSetting(mibelixEnSettings.mibelix_MibelixSyleNo_Ebics_MT940_Path));
            mibelixEnFlags flag = mibelixEnFlags.mibelix_MibelixSyleNoFlag_Ebics_MT940_Write;
            Assert.True(amb.get_MibelixSyleNoGetFlag(ref flag));
            flag = mibelixEnFlags.mibelix_MibelixSyleNoFlag_Ebics_MT940_Replace;
            Assert.False(amb.get_MibelixSyleNoGetFlag(ref flag));
            flag = mibelixEnFlags.mibelix_MibelixSyleNoFlag_DialogsInParent;
            Assert.False(amb.get_MibelixSyleNoGetFlag(ref flag));

            // Rights per account: set by KontoID (the BSTR arguments arrive empty), or named in the call.
            string blz = "", kto = "", unter = "";
            amb.MibelixSyleNoRightsSetKontoID(7, ref blz, ref kto, ref unter);
            Assert.True(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightUmsatzAbruf));
            Assert.False(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightLastschriften, 7, false));
            Assert.True(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightLastschriften, 8, false));
            Assert.False(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightUmsatzAbruf, 9, false));
            clsOptionen opt = new clsOptionenClass();
            Assert.Equal("7:8;8:4+8", opt.MyRights.MakeRightString());

            // Without a Rights line nothing is restricted.
            File.WriteAllLines(settings, new[] { "mibelixSetPathRoot=/" });
            Assert.True(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightLastschriften, 9, false));
            Assert.Equal("", new clsOptionenClass().MyRights.MakeRightString());
        }

        [Fact]
        public void SelroRixLoginThroughComGivesUserDatabaseAndKey()
        {
            // As clsUser.Login: Connect, LoginUser, then the key decrypted with the standard key sets the session key.
            SelroRix.MibelixLogin login = new SelroRix.MibelixLoginClass();
            int uid = 0, count = 0;
            string name = "", pfad = "", key = "";
            Assert.False(login.LoginUser(ref uid, ref name, ref count, ref pfad, ref key));
            Assert.True(login.Connect(0, SelroRix.MibelixProgramm.alPgmQuavaVel));
            Assert.True(login.LoginUser(ref uid, ref name, ref count, ref pfad, ref key));
            Assert.Equal((1, "Anna", db), (uid, name, pfad));
            Assert.NotEqual(LoginKey, key);
            Assert.Equal(LoginKey, Convert(MibelixConvertClass.Decrypt, key, true));
            Assert.True(login.DisConnect());
            Assert.False(login.LoginUser(ref uid, ref name, ref count, ref pfad, ref key));
        }

        [Fact]
        public void CryptRoundTripWithSessionAndStandardKey()
        {
            // The calls abCrypt makes: ExtractAndSetKey, Crypt/DeCrypt (session or standard key), HexToString.
            Convert(MibelixConvertClass.SetKey, LoginKey, false);
            string secret = Convert(MibelixConvertClass.Encrypt, "DE89 3704 0044 0532 0130 00 – Müller", false);
            Assert.NotEqual("DE89 3704 0044 0532 0130 00 – Müller", secret);
            Assert.Equal("DE89 3704 0044 0532 0130 00 – Müller", Convert(MibelixConvertClass.Decrypt, secret, false));
            Assert.NotEqual("DE89 3704 0044 0532 0130 00 – Müller", Convert(MibelixConvertClass.Decrypt, secret, true));
            Assert.Equal("", Convert(MibelixConvertClass.Encrypt, "", false));
            Assert.Equal("", Convert(MibelixConvertClass.Decrypt, "", false));

            // Another key string gives another cipher; one too short leaves the key as it was.
            Convert(MibelixConvertClass.SetKey, "x" + LoginKey.Substring(1), false);
            Assert.NotEqual(secret, Convert(MibelixConvertClass.Encrypt, "DE89 3704 0044 0532 0130 00 – Müller", false));
            Convert(MibelixConvertClass.SetKey, LoginKey, false);
            Convert(MibelixConvertClass.SetKey, "zu kurz", false);
            Assert.Equal(secret, Convert(MibelixConvertClass.Encrypt, "DE89 3704 0044 0532 0130 00 – Müller", false));

            // The proxy password: hex of the text that DeCrypt(stdKey) reads.
            string hex = BitConverter.ToString(System.Text.Encoding.ASCII.GetBytes(Convert(MibelixConvertClass.Encrypt, "pw", true))).Replace("-", "");
            Assert.Equal("pw", Convert(MibelixConvertClass.Decrypt, Convert(MibelixConvertClass.HexToText, hex, false), true));
        }

        [Fact]
        public void SaldoAndOrderStatusAreWrittenToTheDatabase()
        {
            MibelixConvert ac = new MibelixConvertClass();
            Convert(MibelixConvertClass.SetKey, LoginKey, false);
            string path = db, saldo = "987,50", datum = "20240103", text = "Auftrag ausgeführt";
            Assert.True(ac.SaveSaldo(7, ref path, ref saldo, ref datum));
            Assert.Equal("987,50", Convert(MibelixConvertClass.Decrypt, (string)Query("SELECT Saldo FROM Konten WHERE ID = 7"), false));
            Assert.Equal("20240103", Convert(MibelixConvertClass.Decrypt, (string)Query("SELECT SaldoDatum FROM Konten WHERE ID = 7"), false));
            Assert.True(ac.SetAuftragStatus(3, ref path, 5, ref text));
            Assert.Equal("5|Auftrag ausgeführt", Query("SELECT Status || '|' || Rückmeldung FROM Aufträge WHERE ID = 3"));

            // An unknown row or a missing database file is a failure, and no file is made.
            Assert.False(ac.SetAuftragStatus(4, ref path, 5, ref text));
            string missing = Path.Combine(dir, "none.db");
            Assert.False(ac.SaveSaldo(7, ref missing, ref saldo, ref datum));
            Assert.False(File.Exists(missing));
        }

        const string MT940 =
            ":20:STARTUMSE\r\n:25:37040044/0532013000\r\n:28C:00001/001\r\n:60F:C231229EUR1000,00\r\n" +
            ":61:2401020102DR12,5NMSCNONREF\r\n:86:105?00LASTSCHRIFT?20Strom Januar?21 Kunde 4711?32Stadtwerke?33 Musterstadt\r\n" +
            ":61:2312290102C200,NTRFNONREF\r\n:86:166?00GUTSCHRIFT?20Miete?32Anna Beispiel\r\n" +
            ":62F:C240102EUR1187,50\r\n-\r\n" +
            ":20:STARTUMSE\r\n:25:DE02370400440999999999\r\n:28C:00001/001\r\n:60F:C231229EUR5,00\r\n" +
            ":61:240102C1,00NTRFNONREF\r\n:86:Fremdes Konto\r\n:62F:C240102EUR6,00\r\n-\r\n";

        [Fact]
        public void Mt940WithTwoEntriesIsParsedAndWrittenOnce()
        {
            Convert(MibelixConvertClass.SetKey, LoginKey, false);
            // As QuavaVel.EbicsResultSTA: parse for the account, read the entries, write them.
            MibelixHbParse parser = new MibelixHbParseClass();
            string mt = MT940, blz = "37040044", kto = "532013000", whg = "EUR";
            Assert.True(parser.ParseFromMT940Ebics(ref mt, ref blz, ref kto, ref whg));
            Assert.Equal(2, parser.Umsatz.Count);
            clsUmsatzDaten first = parser.Umsatz.EbicsItem(1), last = parser.Umsatz.EbicsItem(parser.Umsatz.Count);
            Assert.Equal(("20240102", "Stadtwerke", " Musterstadt", "-12,50"), (first.BuchungsDatum, first.Name.get_EbicsItem(1), first.Name.get_EbicsItem(2), first.Betrag.Wert));
            // Entry date in the next year than the value date.
            Assert.Equal(("20240102", "200,00"), (last.BuchungsDatum, last.Betrag.Wert));
            Assert.Equal(("1187,50", "20240102"), (last.SchlussSaldo.Wert, last.SchlussSaldo.Datum));

            int konto = 7;
            string pfad = db;
            Assert.True(parser.Umsatz.EbicsWriteToDatabase(ref konto, ref pfad));
            Assert.True(parser.Umsatz.EbicsWriteToDatabase(ref konto, ref pfad));
            Assert.Equal(2L, Query("SELECT COUNT(*) FROM Umsätze WHERE KontoID = 7"));
            string name = (string)Query("SELECT Name FROM Umsätze WHERE KontoID = 7 ORDER BY ID LIMIT 1");
            Assert.Equal("Stadtwerke Musterstadt", Convert(MibelixConvertClass.Decrypt, name, false));
            Assert.Equal("Strom Januar Kunde 4711", Convert(MibelixConvertClass.Decrypt, (string)Query("SELECT Vwz FROM Umsätze ORDER BY ID LIMIT 1"), false));

            // An unreadable entry makes the parse fail but keeps the others.
            mt = MT940.Replace(":61:2312290102C200,", ":61:23122X0102C200,");
            Assert.False(parser.ParseFromMT940Ebics(ref mt, ref blz, ref kto, ref whg));
            Assert.Equal(1, parser.Umsatz.Count);
        }
    }
}
