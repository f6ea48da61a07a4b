using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Galvira.EBICS;
using Mono.Data.Sqlite;
using Suite.Tests.EbicsBank;
using Xunit;

namespace Suite.Tests.ValteLio
{
    // The EBICS bank stand-in of the bank tests with two more users of PARTNER1: USER0002, whose key file (made
    // here through 005, password "geheim") has sent INI and HIA, and USER0003, whom only the einr test sets up.
    public class BelviBexBank : IDisposable
    {
        public const string Pin = "geheim";
        public readonly EbicsBankFixture Bank = new EbicsBankFixture();
        public readonly string KeyFile, BankKey1, BankKey2;

        public BelviBexBank()
        {
            try
            {
                var settings = new XmlDocument();
                settings.Load(Path.Combine(Bank.Data, "bank.xml"));
                XmlNode partner = settings.SelectSingleNode("/bank/partner[@id='PARTNER1']");
                foreach (string user in new[] { "USER0002", "USER0003" })
                    partner.AppendChild(settings.CreateElement("user")).Attributes.Append(settings.CreateAttribute("id")).Value = user;
                settings.Save(Path.Combine(Bank.Data, "bank.xml"));

                KeyFile = Path.Combine(Bank.Data, "user.key");
                EbicsContact contact = Bank.NewContact();
                contact.UserID = "USER0002";
                var medium = new EbicsSecurityMediumFileSMB();
                Assert.True(medium.Create(KeyFile, Pin));
                Assert.True(contact.SendUserKey(medium).Success && contact.SendSystemKeys(medium).Success);
                EbicsOrderHPB hpb = contact.DownloadBankKeys(medium);
                medium.Release();
                BankKey1 = Text(hpb.AuthenticationPubKeyInfo);
                BankKey2 = Text(hpb.EncryptionPubKeyInfo);
            }
            catch
            {
                Bank.Dispose();
                throw;
            }
        }

        // As EbicsSaveContactToDB stores a bank key.
        static string Text(EbicsPubKeyInfo key)
        {
            var stream = new MemoryStream();
            key.Save(stream, EbicsVersion.H004);
            return System.Text.Encoding.ASCII.GetString(stream.ToArray());
        }

        public void Dispose() => Bank.Dispose();
    }

    // Each BelviBex command run as a user runs it: BelviBex.exe's Main in a child process under the test driver
    // (tests/BelviBexDriver), which answers the windows from the steps given, against the bank stand-in, on a
    // database of its own made from 002's schema.
    public class BelviBexTests : IClassFixture<BelviBexBank>, IDisposable
    {
        const string LoginKey = "ABgCDeEFhGHeIJiKLmMN OP QR ST UV WX YZ ab cd ef gh ijklm", PinStep = "PIN-Eingabe|set 0 " + BelviBexBank.Pin + "|click OK",
            Result = "Rückmeldung des Instituts|click OK";
        static readonly string Checkout = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        readonly BelviBexBank fixture;
        readonly string dir = Path.Combine(Path.GetTempPath(), "belvibex-" + Guid.NewGuid().ToString("N")), root, db, settings;

        public BelviBexTests(BelviBexBank fixture)
        {
            this.fixture = fixture;
            root = Path.Combine(dir, "root") + "/";
            db = root + "user.db";
            settings = Path.Combine(dir, "settings.ini");
            Directory.CreateDirectory(Path.Combine(dir, "mt940"));
            Directory.CreateDirectory(root);
            File.Copy(fixture.KeyFile, root + "user.key");
            Sql(File.ReadAllText(Path.Combine(Checkout, "002_ValteLio/db/schema.sql")));
            File.WriteAllLines(settings, new[]
            {
                "mibelixSetPathRoot=" + root, "mibelixSetLogZeitraum=14", "mibelixSetEbicsMT940Pfad=" + dir + "/mt940/",
                "mibelix_MibelixSyleNoFlag_Ebics_MT940_Write=1", "SelroRix_User=Anna", "SelroRix_Database=" + db, "SelroRix_Key=" + LoginKey,
            });
            abCrypt.ExtractAndSetKey(LoginKey);
        }

        public void Dispose() => Directory.Delete(dir, true);

        void Sql(string sql, params object[] values)
        {
            using (var conn = new SqliteConnection("Data Source=" + db))
            using (var cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                foreach (object v in values) cmd.Parameters.Add(new SqliteParameter { Value = v });
                cmd.ExecuteNonQuery();
            }
        }

        string[] Column(string sql)
        {
            using (var conn = new SqliteConnection("Data Source=" + db))
            using (var cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                using (var r = cmd.ExecuteReader())
                    return Enumerable.Range(0, int.MaxValue).TakeWhile(_ => r.Read()).Select(_ => r[0].ToString()).ToArray();
            }
        }

        string Value(string sql) => Column(sql).Single();

        // Bank access 1 as einr stores it: USER0002 with its key file, with or without the bank keys.
        void Access(bool bankKeys = true)
        {
            Sql("INSERT INTO BankDaten (ID, Nr, Flags, Sicherheitsmedium, HbciVersion, Port, Sicherheitsmodus, KeyLen, BankLand, Benutzerkennung,"
                + " Bankleitzahl, BankName, MediumName, KundenID, Kommunikationsadresse, EbicsVersion, SicherheitsDatei, PIN, BankKey1, BankKey2)"
                + " VALUES (1, 1, 0, 1, ?, 512, 30, 131072, 4, ?, ?, ?, ?, ?, ?, ?, ?, '', ?, ?)", (int)EbicsVersion.H004, abCrypt.Crypt("USER0002"),
                abCrypt.Crypt("LOOPBANK"), abCrypt.Crypt("LOOPBANK"), abCrypt.Crypt("user.key"), abCrypt.Crypt("PARTNER1"),
                abCrypt.Crypt(fixture.Bank.Url), abCrypt.Crypt("H004"), abCrypt.Crypt("user.key"), bankKeys ? fixture.BankKey1 : "",
                bankKeys ? fixture.BankKey2 : "");
        }

        // The giro account of PARTNER1 at bank access 1 (KontoID 1), as HKD gives it.
        void Giro()
        {
            Sql("INSERT INTO Konten (ID, Nr, Kontotyp, BankID, Flags, OnlineKonto, Kontonummer, Name, BLZ_Konto, IBAN, BIC, Kontowährung, GläubigerID)"
                + " VALUES (1, 1, 1, 1, 0, 1, ?, ?, ?, ?, ?, ?, ?)", abCrypt.Crypt("1234567890"), abCrypt.Crypt("Muster GmbH"),
                abCrypt.Crypt("10020030"), abCrypt.Crypt("DE54100200301234567890"), abCrypt.Crypt("LOOPDEBBXXX"), abCrypt.Crypt("EUR"),
                abCrypt.Crypt("DE98ZZZ09999999999"));
        }

        // An open order of KontoID 1: a single SEPA transfer.
        void Transfer(int id, int status) =>
            Sql("INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung, Konto_Empf, BLZ_Empf, Name, Währung, Betrag, Vwz, AusfDatum)"
                + " VALUES (?, 1, 0, ?, 'HKCCS', 'DE02120300000000202051', 'BYLADEM1001', 'Eva', 'EUR', '5,00', 'Rechnung 7', ?)",
                id, status, abCrypt.Crypt("20260301"));

        // A Sammelauftrag of KontoID 1 and its open order, each with the same ID.
        void Sammel(int id, string kennung, int turnus, string konto, string blz, string textSchl)
        {
            Sql("INSERT INTO Sammelaufträge (ID, KontoID, Status, Typ, Flags, Kennung, Turnus, Name, Anzahl, Währung, Betrag, RefNr, AusfDatum)"
                + " VALUES (?, 1, 0, 0, 0, ?, ?, 'Sammler', 2, 'EUR', '15,00', '42', ?)", id, kennung, turnus, abCrypt.Crypt("20260205"));
            Sql("INSERT INTO SammelEinzel (SammelID, Kennung, Konto_Empf, BLZ_Empf, Name, Währung, Betrag, TextSchl, Vwz)"
                + " VALUES (?, ?, ?, ?, 'Eva', 'EUR', '10,00', ?, 'Lohn'), (?, ?, ?, ?, 'Max', 'EUR', '5,00', ?, 'Lohn')",
                id, kennung, konto, blz, textSchl, id, kennung, konto, blz, textSchl);
            Sql("INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung, SammelID) VALUES (?, 1, 0, 0, ?, ?)", id, kennung, id);
        }

        string[] Uploads() => Directory.Exists(Path.Combine(fixture.Bank.Data, "uploads"))
            ? Directory.GetFiles(Path.Combine(fixture.Bank.Data, "uploads")) : new string[0];

        // BelviBex <command> under the driver; it must end by itself within a minute, every step used.
        (string Output, int Code) Run(string command, params string[] steps)
        {
            string bin = Path.Combine(Checkout, "012_BelviBex/bin/Debug/net48");
            var args = new[] { Path.Combine(Checkout, "tests/BelviBexDriver/bin/Debug/net48/BelviBexDriver.exe"), Path.Combine(bin, "BelviBex.exe"), command }
                .Concat(steps).Select(a => "\"" + a + "\"");
            var psi = new ProcessStartInfo("mono", string.Join(" ", args))
            {
                WorkingDirectory = bin, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            psi.EnvironmentVariables["MIBELIX_SETTINGS"] = settings;
            using (var p = Process.Start(psi))
            {
                var output = p.StandardOutput.ReadToEndAsync();
                var err = p.StandardError.ReadToEndAsync();
                bool ended = p.WaitForExit(60000);
                if (!ended) p.Kill();
                p.WaitForExit();
                Assert.True(ended && output.Result.Contains("steps left: 0"), command + (ended ? "" : " did not end") + ":\n" + output.Result + err.Result);
                if (!command.StartsWith("changepin")) // the one command that writes no log row
                    Assert.Equal("15", Column("SELECT Typ FROM Daten").Last());
                return (output.Result, p.ExitCode);
            }
        }

        string[] Wizard(string keyFile, bool newFile, params string[] keySteps) => new[]
        {
            "Neuer EBICS-Kontakt|click Schlüsseldatei", "Dateiname:|set 0 " + keyFile, "Dateiname:|click Weiter >",
            "Das Passwort schützt|set 0 " + BelviBexBank.Pin + (newFile ? "|set 1 " + BelviBexBank.Pin : "") + "|click Weiter >",
            "HostID:|set 0 LOOPBANK|set 1 " + fixture.Bank.Url + "|click Verbindungstest", "HostID:|click Weiter >",
            "Teilnehmer-ID:|set 0 USER0003|set 1 PARTNER1", "Teilnehmer-ID:|click Weiter >",
            "Sicherheitsverfahren|pick 1 X002|pick 2 E002|pick 3 A006|click Weiter >"
        }.Concat(keySteps).ToArray();

        [Fact]
        public void EinrSetsUpTheAccessThenTakesTheBankKeysAndAccounts()
        {
            // A new key file: INI and HIA, the INI letter (no browser here: its error is answered), the access saved
            // without bank keys until the bank has activated it.
            Assert.Equal(0, Run("einr", Wizard(root + "eva.key", true, "Sendet die Schlüssel|click Schlüssel senden",
                "Drucken Sie den INI-Brief|click INI-Brief", "?IniLetter|click OK", "Der INI-Brief wurde erstellt|click Weiter >",
                "Name des Kontakts|click Fertig stellen", "Einrichtung des Zugangs war erfolgreich|click OK")).Code);
            Assert.True(File.Exists(Path.Combine(fixture.Bank.Data, "subscribers", "PARTNER1.USER0003.HIA.xml")));
            Assert.Equal(new[] { "USER0003", "LOOPBANK", "PARTNER1", fixture.Bank.Url, "eva.key", "" },
                new[] { "Benutzerkennung", "Bankleitzahl", "KundenID", "Kommunikationsadresse", "SicherheitsDatei", "BankKey1" }
                    .Select(c => abCrypt.DeCrypt(Value("SELECT " + c + " FROM BankDaten"))));
            Assert.Equal("30 4 512 131072", Value("SELECT Sicherheitsmodus || ' ' || BankLand || ' ' || Port || ' ' || KeyLen FROM BankDaten"));

            // Again with that key file, once the bank has activated the user: the keys are sent already, so the
            // wizard takes the bank keys (HPB); then the accounts (HKD) into Konten.
            Run("einr", Wizard(root + "eva.key", false, "Ihre Schlüssel werden erzeugt|click Weiter >", "Bankschlüssel abholen|click Bankschlüssel abholen",
                "?Bankschlüssel|click OK", "Bankschlüssel|click Weiter >", "Name des Kontakts|click Fertig stellen", PinStep, Result));
            Assert.Equal(fixture.BankKey1, Value("SELECT BankKey1 FROM BankDaten"));
            Assert.Equal(new[] { "1234567890", "1234567891" }, Column("SELECT Kontonummer FROM Konten WHERE BankID = 1 ORDER BY Nr").Select(abCrypt.DeCrypt));
        }

        [Fact]
        public void SendSendsEveryKindOfOpenOrderAndFetchesTheStatements()
        {
            Access();
            Giro();
            Sql("INSERT INTO Konten (ID, Nr, Kontotyp, Flags, Kontonummer) VALUES (3, 3, 64, 0, ?)", abCrypt.Crypt("paypal@example.org"));
            Sql("INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung, DatumVon, DatumBis) VALUES (1, 1, 0, 0, 'HKKAZ', '', '')");
            Transfer(2, 0);
            Sammel(10, "HKCCM", 1, "DE02120300000000202051", "BYLADEM1001", "");
            Sammel(11, "HKSUB", 0, "202051", "12030000", "51000");
            string mandat = "M-1\t20230115\tRCUR";
            Sammel(12, "HKDME", 0, "DE02120300000000202051", "BYLADEM1001", mandat);
            Sammel(13, "HKBME", 0, "DE02120300000000202051", "BYLADEM1001", mandat);
            Sammel(14, "HKDMC", 0, "DE02120300000000202051", "BYLADEM1001", mandat);
            Sql("INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung, Memo) VALUES (15, 1, 0, 0, 'HKAUB', ?)", abCrypt.Crypt("Q0000000000AZV"));
            Sql("INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung) VALUES (16, 3, 0, 0, 'HKSAL')");
            string[] before = Uploads();

            Assert.Equal(0, Run("send", PinStep).Code);

            Assert.Equal(Enumerable.Repeat("6", 8), Column("SELECT Status FROM Aufträge WHERE KontoID = 1 ORDER BY ID"));
            Assert.Equal(new[] { ".AZV", ".CCT", ".CCT", ".CD1", ".CDB", ".CDD", ".IZV" }, Uploads().Except(before).Select(Path.GetExtension).OrderBy(x => x));
            Assert.Equal("Q0000000000AZV", File.ReadAllText(Uploads().Except(before).Single(f => f.EndsWith(".AZV"))));

            // The statements: three transactions, the closing balance, the MT940 file.
            Assert.Equal(3, Column("SELECT ID FROM Umsätze WHERE KontoID = 1").Length);
            Assert.Equal(new[] { "650,10", "20260112" }, new[] { "Saldo", "SaldoDatum" }
                .Select(c => abCrypt.DeCrypt(Value("SELECT " + c + " FROM Konten WHERE ID = 1"))));
            Assert.Contains(":62F:C260112EUR650,10", File.ReadAllText(Path.Combine(dir, "mt940", "1234567890.sta")));

            // The Sammelaufträge are done; the monthly one follows a month later with its rows.
            Assert.Equal(Enumerable.Repeat("1", 5), Column("SELECT Status FROM Sammelaufträge WHERE ID <= 14"));
            Assert.Equal(("HKCCM", "20260305", "0"), (Value("SELECT Kennung FROM Sammelaufträge WHERE ID = 15"),
                abCrypt.DeCrypt(Value("SELECT AusfDatum FROM Sammelaufträge WHERE ID = 15")), Value("SELECT Status FROM Sammelaufträge WHERE ID = 15")));
            Assert.Equal(new[] { "Eva", "Max" }, Column("SELECT Name FROM SammelEinzel WHERE SammelID = 15 ORDER BY ID"));

            // PayPal answers with an error (its stand-in reaches no service).
            Assert.Equal("4 PayPal nicht erreichbar: Es ist kein PayPal-Dienst angebunden. (-1)",
                Value("SELECT Status || ' ' || Rückmeldung FROM Aufträge WHERE ID = 16"));
        }

        [Theory]
        [InlineData("sendneu", 10)]
        [InlineData("sendax", 11)]
        public void SendneuAndSendaxSendTheOrdersOfTheirStatus(string command, int status)
        {
            Access();
            Giro();
            Transfer(1, 0);
            Transfer(2, status);
            Run(command, PinStep);
            Assert.Equal(new[] { "0", "6" }, Column("SELECT Status FROM Aufträge ORDER BY ID"));
        }

        [Fact]
        public void RefusedUploadSetsTheOrderStatusToError()
        {
            // The bank holds another signature key for USER0002 (USER0001's): it refuses the order's signature.
            Access();
            Giro();
            Transfer(1, 0);
            string subscribers = Path.Combine(fixture.Bank.Data, "subscribers"), ini = Path.Combine(subscribers, "PARTNER1.USER0002.INI.xml");
            File.Move(ini, ini + ".bak");
            try
            {
                File.Copy(Path.Combine(subscribers, "PARTNER1.USER0001.INI.xml"), ini);
                Run("send", PinStep);
            }
            finally
            {
                File.Delete(ini);
                File.Move(ini + ".bak", ini);
            }
            Assert.Equal("4", Value("SELECT Status FROM Aufträge"));
            Assert.EndsWith("(091301)", Value("SELECT Rückmeldung FROM Aufträge"));
        }

        [Fact]
        public void AFailedOrderLeavesTheFollowingOrdersToBeSent()
        {
            // order 1's Sammelauftrag is missing: it can't be made, order 2 is still sent
            Access();
            Giro();
            Sql("INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung, SammelID) VALUES (1, 1, 0, 0, 'HKCCM', 99)");
            Transfer(2, 0);
            Run("send", PinStep);
            Assert.Equal(new[] { "0", "6" }, Column("SELECT Status FROM Aufträge ORDER BY ID"));
        }

        [Fact]
        public void SyncWritesTheAccountsOfTheAccess()
        {
            Access();
            Assert.Contains("Aktualisierung des Zugangs erfolgreich", Run("sync:1", PinStep, Result, "Aktualisierung des Zugangs erfolgreich|click OK").Output);
            Assert.Equal(new[] { "1234567890", "1234567891" }, Column("SELECT Kontonummer FROM Konten WHERE BankID = 1 ORDER BY Nr").Select(abCrypt.DeCrypt));
            Assert.Contains("CCT", abCrypt.DeCrypt(Column("SELECT EbicsOrders FROM Konten").First()));
        }

        [Fact]
        public void KeysyncTakesTheBankKeysThenTheAccounts()
        {
            Access(bankKeys: false);
            Run("keysync:1", PinStep, "Bitte vergleichen Sie die Hashwerte|click OK", Result, "Synchronisierung des Zugangs erfolgreich|click OK");
            Assert.Equal((fixture.BankKey1, fixture.BankKey2), (Value("SELECT BankKey1 FROM BankDaten"), Value("SELECT BankKey2 FROM BankDaten")));
            Assert.Equal(2, Column("SELECT ID FROM Konten WHERE BankID = 1").Length);
        }

        [Fact]
        public void BankkeysTakesTheBankKeys()
        {
            Access(bankKeys: false);
            Run("bankkeys:1", PinStep, "Bitte vergleichen Sie die Hashwerte|click OK", "Abruf der Bankschlüssel erfolgreich|click OK");
            Assert.Equal((fixture.BankKey1, fixture.BankKey2), (Value("SELECT BankKey1 FROM BankDaten"), Value("SELECT BankKey2 FROM BankDaten")));
        }

        [Fact]
        public void ChangepinChangesTheKeyFilePassword()
        {
            Access();
            Assert.Equal(0, Run("changepin:1", "Geben Sie das bisherige und das neue Passwort ein|set 0 " + BelviBexBank.Pin
                + "|set 1 neu-4711|set 2 neu-4711|click OK", "Das Passwort wurde geändert|click OK").Code);
            foreach (var (password, opens) in new[] { ("neu-4711", true), (BelviBexBank.Pin, false) })
            {
                var medium = new EbicsSecurityMediumFileSMB();
                Assert.True(medium.Select(root + "user.key"));
                Assert.Equal(opens, medium.Authenticate(password));
                medium.Release();
            }
        }

        [Fact]
        public void ProtokollShowsTheBanksProtocol()
        {
            Access();
            string output = Run("protokoll:1", PinStep, Result, "EBICS Client|close").Output;
            Assert.Contains("Abholung der Bankschlüssel", output.Split('\n').Single(l => l.StartsWith("[EBICS Client]")));
        }
    }
}
