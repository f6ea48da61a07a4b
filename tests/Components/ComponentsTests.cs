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
    [Collection("MIBELIX_SETTINGS")]
    public class ComponentsTests : IDisposable
    {
        // Key string: the password "geheim" and blanks in every third place from the third on, the key in the others.
        const string LoginKey = "ABgCDeEFhGHeIJiKLmMN OP QR ST UV WX YZ ab cd ef gh ijklm";
        readonly string dir = Path.Combine(Path.GetTempPath(), "components-" + Guid.NewGuid().ToString("N"));
        readonly string db;

        public ComponentsTests()
        {
            Directory.CreateDirectory(dir);
            db = Path.Combine(dir, "user.db");
            using (var conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../002_ValteLio/db/schema.sql")), conn).ExecuteNonQuery();
            }
            string settings = Path.Combine(dir, "settings.ini");
            File.WriteAllLines(settings, new[]
            {
                "mibelixSetPathRoot=" + dir + "/",
                "mibelix_MibelixSyleNoFlag_Ebics_MT940_Write=1",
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

        // As abCrypt: one call of the converter per operation, the text passed by ref.
        static string Convert(int op, string text, bool stdKey) => new MibelixConvertClass().ConvertEbics(op, ref text, stdKey);

        [Fact]
        public void ZenriZoSettingFlagAndRightsThroughCom()
        {
            // As QuavaVel's constructor, EbicsResultSTA and CountRequests.
            clsMibelixMsgBox amb = new clsMibelixMsgBoxClass();
            Assert.Equal(dir + "/", amb.MibelixSyleNoGetSetting(mibelixEnSettings.mibelix_MibelixSyleNo_RootPath));
            mibelixEnFlags flag = mibelixEnFlags.mibelix_MibelixSyleNoFlag_Ebics_MT940_Write;
            Assert.True(amb.get_MibelixSyleNoGetFlag(ref flag));
            flag = mibelixEnFlags.mibelix_MibelixSyleNoFlag_Ebics_MT940_Replace;
            Assert.False(amb.get_MibelixSyleNoGetFlag(ref flag));

            string blz = "", kto = "", unter = "";
            amb.MibelixSyleNoRightsSetKontoID(7, ref blz, ref kto, ref unter);
            Assert.True(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightUmsatzAbruf, 7, false));
            Assert.False(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightLastschriften, 7, false));
            clsOptionen opt = new clsOptionenClass();
            Assert.Equal("7:8;8:4+8", opt.MyRights.MakeRightString());
        }

        [Fact]
        public void SelroRixLoginThroughComGivesUserDatabaseAndKey()
        {
            // As clsUser.Login: Connect, LoginUser; the key decrypted with the standard key is the key string.
            SelroRix.MibelixLogin login = new SelroRix.MibelixLoginClass();
            int uid = 0, count = 0;
            string name = "", pfad = "", key = "";
            login.Connect(0, SelroRix.MibelixProgramm.alPgmQuavaVel);
            Assert.True(login.LoginUser(ref uid, ref name, ref count, ref pfad, ref key));
            Assert.Equal((1, "Anna", db), (uid, name, pfad));
            Assert.Equal(LoginKey, Convert(MibelixConvertClass.Decrypt, key, true));
            Assert.True(login.DisConnect());
        }

        [Fact]
        public void CryptRoundTripWithTheSessionKey()
        {
            // abCrypt.ExtractAndSetKey, Crypt, DeCrypt and HexToString.
            const string text = "DE89 3704 0044 0532 0130 00 – Müller";
            Convert(MibelixConvertClass.SetKey, LoginKey, false);
            string secret = Convert(MibelixConvertClass.Encrypt, text, false);
            Assert.NotEqual(text, secret);
            Assert.Equal(text, Convert(MibelixConvertClass.Decrypt, secret, false));
            Assert.NotEqual(text, Convert(MibelixConvertClass.Decrypt, secret, true));
            Assert.Equal("", Convert(MibelixConvertClass.Decrypt, "", false));

            // The proxy password: hex of the text that DeCrypt(stdKey) reads.
            string hex = BitConverter.ToString(System.Text.Encoding.ASCII.GetBytes(Convert(MibelixConvertClass.Encrypt, "pw", true))).Replace("-", "");
            Assert.Equal("pw", Convert(MibelixConvertClass.Decrypt, Convert(MibelixConvertClass.HexToText, hex, false), true));
        }

        [Fact]
        public void AbCryptRoundTrip()
        {
            abCrypt.ExtractAndSetKey(LoginKey);
            string s = abCrypt.Crypt("Müller");
            Assert.NotEqual("Müller", s);
            Assert.Equal("Müller", abCrypt.DeCrypt(s));
            Assert.Equal("", abCrypt.DeCrypt(""));
        }

        [Fact]
        public void Mt940WithTwoEntriesIsParsedAndWritten()
        {
            // As QuavaVel.EbicsResultSTA; the second statement is of another account.
            string mt =
                ":20:STARTUMSE\r\n:25:37040044/0532013000\r\n:28C:00001/001\r\n:60F:C231229EUR1000,00\r\n" +
                ":61:2401020102DR12,5NMSCNONREF\r\n:86:105?00LASTSCHRIFT?20Strom Januar?21 Kunde 4711?32Stadtwerke?33 Musterstadt\r\n" +
                ":61:2312290102C200,NTRFNONREF\r\n:86:166?00GUTSCHRIFT?20Miete?32Anna Beispiel\r\n:62F:C240102EUR1187,50\r\n-\r\n" +
                ":20:STARTUMSE\r\n:25:DE02370400440999999999\r\n:60F:C231229EUR5,00\r\n:61:240102C1,00NTRFNONREF\r\n:62F:C240102EUR6,00\r\n-\r\n";
            string blz = "37040044", kto = "532013000", whg = "EUR";
            Convert(MibelixConvertClass.SetKey, LoginKey, false);
            MibelixHbParse parser = new MibelixHbParseClass();
            Assert.True(parser.ParseFromMT940Ebics(ref mt, ref blz, ref kto, ref whg));
            Assert.Equal(2, parser.Umsatz.Count);
            clsUmsatzDaten first = parser.Umsatz.EbicsItem(1), last = parser.Umsatz.EbicsItem(parser.Umsatz.Count);
            Assert.Equal(("20240102", "Stadtwerke", "-12,50"), (first.BuchungsDatum, first.Name.get_EbicsItem(1), first.Betrag.Wert));
            Assert.Equal(("20240102", "200,00"), (last.BuchungsDatum, last.Betrag.Wert)); // booked in the year after its value date
            Assert.Equal(("1187,50", "20240102"), (last.SchlussSaldo.Wert, last.SchlussSaldo.Datum));

            int konto = 7;
            string pfad = db;
            Assert.True(parser.Umsatz.EbicsWriteToDatabase(ref konto, ref pfad));
            using (var conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                Assert.Equal(2L, new SqliteCommand("SELECT COUNT(*) FROM Umsätze WHERE KontoID = 7", conn).ExecuteScalar());
                var name = (string)new SqliteCommand("SELECT Name FROM Umsätze ORDER BY ID LIMIT 1", conn).ExecuteScalar();
                Assert.Equal("Stadtwerke Musterstadt", Convert(MibelixConvertClass.Decrypt, name, false));
            }
        }
    }
}
