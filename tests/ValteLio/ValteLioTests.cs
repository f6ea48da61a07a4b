using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using ValteLio;
using Xunit;

namespace Suite.Tests.ValteLio
{
    // 002 on a database made from its schema: the Jet stand-in through Database and clsKonten, and the order files
    // QuavaVel sends. QuavaVel logs in through the COM stand-ins (test.sh sets LD_LIBRARY_PATH), so this shares the
    // settings variable and the session key with the component tests.
    [Collection("MIBELIX_SETTINGS")]
    public class ValteLioTests : IDisposable
    {
        const string LoginKey = "ABgCDeEFhGHeIJiKLmMN OP QR ST UV WX YZ ab cd ef gh ijklm";
        readonly string dir = Path.Combine(Path.GetTempPath(), "valtelio-" + Guid.NewGuid().ToString("N"));
        readonly string db, cwd = Environment.CurrentDirectory;
        readonly clsKontoDaten konto = new clsKontoDaten("532013000", "", 1)
        {
            BLZ = "37040044", Inhaber = "Anna Beispiel", IBAN = "DE89 3704 0044 0532 0130 00", BIC = "COBADEFFXXX"
        };

        public ValteLioTests()
        {
            Directory.CreateDirectory(dir);
            db = Path.Combine(dir, "user.db");
            Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../002_ValteLio/db/schema.sql")));
            string settings = Path.Combine(dir, "settings.ini");
            File.WriteAllLines(settings, new[]
            {
                "mibelixSetPathRoot=" + dir + "/", "mibelixSetLogZeitraum=14",
                "SelroRix_User=Anna", "SelroRix_Database=" + db, "SelroRix_Key=" + LoginKey,
            });
            Environment.SetEnvironmentVariable("MIBELIX_SETTINGS", settings);
            abCrypt.ExtractAndSetKey(LoginKey);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd; // LoginUser changes to the root path
            Environment.SetEnvironmentVariable("MIBELIX_SETTINGS", null);
            Directory.Delete(dir, true);
        }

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

        QuavaVel Login()
        {
            var q = new QuavaVel();
            Assert.True(q.LoginUser());
            return q;
        }

        // A Sammelauftrag (ID 5) with two SammelEinzel rows.
        void Sammel(string kennung, string row1, string row2)
        {
            Sql("INSERT INTO Sammelaufträge (ID, KontoID, Status, Typ, Flags, Kennung, Turnus, Name, Anzahl, Währung, Betrag, RefNr, AusfDatum)"
                + " VALUES (5, 1, 0, 0, 0, ?, 0, 'Sammler', 2, 'EUR', '1.244,56', '42', ?)", kennung, abCrypt.Crypt("20240205"));
            Sql("INSERT INTO SammelEinzel (ID, SammelID, Kennung, Konto_Empf, BLZ_Empf, Name, Währung, Betrag, TextSchl, Vwz) VALUES"
                + " (1, 5, ?, ?, ?, 'Jürgen Müller-Lüdenscheid und Söhne', 'EUR', '1.234,56', ?, 'Lohn Januar\r\nPersonalnummer 4711'),"
                + " (2, 5, ?, ?, ?, 'Eva Groß', '', '10,00', ?, 'Lohn')", new object[] { kennung }.Concat(row1.Split('|')).Concat(new[] { kennung }).Concat(row2.Split('|')).ToArray());
        }

        static string[] Children(XElement e) => e.Elements().Select(x => x.Name.LocalName).ToArray();

        [Fact]
        public void JetDatabaseReadsInsertsAndUpdatesForDatabaseAndKonten()
        {
            var d = new Database();
            Assert.True(d.OpenDb("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db + ";Jet OLEDB:Database Password=x;"));

            // InsertTable writes the new rows of the last read and answers the new ID (@@IDENTITY as Int32).
            DataTable banken = d.ReadDBTable("SELECT * FROM BankDaten");
            DataRow bank = banken.NewRow();
            bank["ID"] = Database.GetNextId(banken);
            bank["Sicherheitsmodus"] = HbSecModus.HbEBICS;
            banken.Rows.Add(bank);
            Assert.Equal(1, d.InsertTable());
            banken = d.ReadDBTable("SELECT * FROM BankDaten");
            bank = banken.NewRow();
            bank["ID"] = Database.GetNextId(banken);
            bank["Sicherheitsmodus"] = 10;
            banken.Rows.Add(bank);
            Assert.Equal(2, d.InsertTable());

            DataTable konten = d.ReadDBTable("SELECT * FROM Konten ORDER BY[Nr]");
            foreach (var (id, bankID, typ, nummer) in new[] { (7, 1, 1, "123"), (8, 2, 1, "456"), (9, 0, 0x40, "paypal@example.org") })
            {
                DataRow k = konten.NewRow();
                k["ID"] = id;
                k["Nr"] = 10 - id; // read in Nr order
                k["Kontotyp"] = typ;
                if (bankID != 0) k["BankID"] = bankID;
                k["Flags"] = 2048;
                k["OnlineKonto"] = true;
                k["Kontonummer"] = abCrypt.Crypt(nummer);
                k["Medien"] = abCrypt.Crypt("api-key");
                konten.Rows.Add(k);
            }
            Assert.Equal(9, d.InsertTable());

            // UpdateTable writes the edited row of the last read.
            DataRow row = d.ReadDBRow("SELECT * FROM Konten WHERE ID = 7");
            Assert.Equal(true, row["OnlineKonto"]);
            row["IBAN"] = abCrypt.Crypt("DE89370400440532013000");
            Assert.True(d.UpdateTable());

            // clsKonten keeps PayPal accounts and those of EBICS banks (Sicherheitsmodus 30).
            var liste = new clsKonten(d.Conn);
            Assert.Equal(new[] { 9, 7 }, liste.Select(k => k.KontoID));
            clsKontoDaten ebics = liste.ItemById(7), paypal = liste.ItemById(9);
            Assert.Equal(("123", 1, 2048, "DE89370400440532013000"), (ebics.KontoNummer, ebics.BankID, ebics.Flags, ebics.IBAN));
            Assert.Equal(("paypal@example.org", 0x40, "api-key"), (paypal.KontoNummer, paypal.KontoTyp, paypal.ApiKey));
            Assert.Equal(3, new clsKonten(d.Conn, false, true).Count);
            d.CloseDb();
        }

        [Fact]
        public void DtausFromSammelauftragWithTwoRows()
        {
            Sammel("HKSUB", "202051|12030000|51000", "137075030|50010517|");
            string dta = Login().GeneriereDTAUS(konto, 5);

            // A (128), C with two extension parts (2 x 128), C without (2 x 128), E (128).
            Assert.Equal(128 + 256 + 256 + 128, dta.Length);
            Assert.Equal("0128AGK3704004400000000ANNA BEISPIEL              " + DateTime.Today.ToString("ddMMyy") + "    05320130000000000042"
                + new string(' ', 15) + "05022024" + new string(' ', 24) + "1", dta.Substring(0, 128));

            string c = dta.Substring(128, 256);
            Assert.Equal("0245C" + "00000000" + "12030000" + "0000202051" + new string('0', 13) + "51000" + " " + new string('0', 11)
                + "37040044" + "0532013000" + "00000123456" + "   ", c.Substring(0, 93));
            Assert.Equal("J]RGEN M]LLER-L]DENSCHEID U", c.Substring(93, 27)); // DIN 66003 umlauts, rest of the name in part 01
            Assert.Equal(("ANNA BEISPIEL".PadRight(27), "LOHN JANUAR".PadRight(27), "1  02"), (c.Substring(128, 27), c.Substring(155, 27), c.Substring(182, 5)));
            Assert.Equal("01ND S\\HNE".PadRight(29) + "02PERSONALNUMMER 4711".PadRight(29) + new string(' ', 11), c.Substring(187));
            Assert.Equal("0187C00000000500105170137075030000000000000051000", dta.Substring(384, 49)); // HKSUB's text key when none is given

            Assert.Equal("0128E     0000002" + new string('0', 13) + "00000000137277081" + "00000000062040517" + "0000000124456" + new string(' ', 51),
                dta.Substring(640));
        }

        [Fact]
        public void SepaTransferFromSammelauftragWithTwoRows()
        {
            Sammel("HKCCM", "DE02 1203 0000 0000 2020 51|BYLADEM1001|", "DE02500105170137075030||");
            XElement doc = XElement.Parse(Login().GeneriereSepaXmlSammel(konto, 5));
            XNamespace ns = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
            Assert.Equal(ns + "Document", doc.Name);

            XElement grp = doc.Element(ns + "CstmrCdtTrfInitn").Element(ns + "GrpHdr");
            Assert.Equal(new[] { "MsgId", "CreDtTm", "NbOfTxs", "CtrlSum", "InitgPty" }, Children(grp));
            Assert.Equal(("2", "1244.56"), ((string)grp.Element(ns + "NbOfTxs"), (string)grp.Element(ns + "CtrlSum")));

            XElement pmt = doc.Descendants(ns + "PmtInf").Single();
            Assert.Equal(new[] { "PmtInfId", "PmtMtd", "NbOfTxs", "CtrlSum", "PmtTpInf", "ReqdExctnDt", "Dbtr", "DbtrAcct", "DbtrAgt", "ChrgBr", "CdtTrfTxInf", "CdtTrfTxInf" }, Children(pmt));
            Assert.Equal(("TRF", "2024-02-05", "DE89370400440532013000", "COBADEFFXXX"), ((string)pmt.Element(ns + "PmtMtd"),
                (string)pmt.Element(ns + "ReqdExctnDt"), pmt.Element(ns + "DbtrAcct").Value, pmt.Element(ns + "DbtrAgt").Value));

            XElement[] tx = pmt.Elements(ns + "CdtTrfTxInf").ToArray();
            Assert.Equal(new[] { "PmtId", "Amt", "CdtrAgt", "Cdtr", "CdtrAcct", "RmtInf" }, Children(tx[0]));
            Assert.Equal(new[] { "PmtId", "Amt", "Cdtr", "CdtrAcct", "RmtInf" }, Children(tx[1])); // no BIC: no creditor agent
            XElement amt = tx[0].Element(ns + "Amt").Element(ns + "InstdAmt");
            Assert.Equal(("EUR", "1234.56", "Juergen Mueller-Luedenscheid und Soehne", "DE02120300000000202051", "Lohn Januar Personalnummer 4711"),
                ((string)amt.Attribute("Ccy"), amt.Value, tx[0].Element(ns + "Cdtr").Value, tx[0].Element(ns + "CdtrAcct").Value, tx[0].Element(ns + "RmtInf").Value));
            Assert.Equal(("EUR", "10.00", "Eva Gross"), ((string)tx[1].Element(ns + "Amt").Element(ns + "InstdAmt").Attribute("Ccy"),
                tx[1].Element(ns + "Amt").Value, tx[1].Element(ns + "Cdtr").Value));
        }

        [Fact]
        public void SepaDirectDebitGroupsBySequenceAndNeedsTheCreditorID()
        {
            Sammel("HKDME", "DE02120300000000202051|BYLADEM1001|M-1\t20230115\tFRST", "DE02500105170137075030||M-2\t20220301");
            Sql("INSERT INTO Konten (ID, GläubigerID) VALUES (1, ?)", abCrypt.Crypt("DE98ZZZ09999999999"));
            QuavaVel q = Login();
            XElement doc = XElement.Parse(q.GeneriereSepaXmlSammel(konto, 5));
            XNamespace ns = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02";

            // SeqTp holds for a whole payment information: one per sequence type, RCUR where the mandate names none.
            XElement[] pmt = doc.Element(ns + "CstmrDrctDbtInitn").Elements(ns + "PmtInf").ToArray();
            Assert.Equal(2, pmt.Length);
            Assert.Equal(new[] { "PmtInfId", "PmtMtd", "NbOfTxs", "CtrlSum", "PmtTpInf", "ReqdColltnDt", "Cdtr", "CdtrAcct", "CdtrAgt", "ChrgBr", "CdtrSchmeId", "DrctDbtTxInf" }, Children(pmt[0]));
            Assert.Equal(new[] { ("DD", "CORE", "FRST", "1234.56"), ("DD", "CORE", "RCUR", "10.00") }, pmt.Select(p => ((string)p.Element(ns + "PmtMtd"),
                p.Descendants(ns + "LclInstrm").Single().Value, (string)p.Descendants(ns + "SeqTp").Single(), (string)p.Element(ns + "CtrlSum"))));
            Assert.Equal("DE98ZZZ09999999999SEPA", pmt[0].Element(ns + "CdtrSchmeId").Value);

            XElement tx = pmt[1].Element(ns + "DrctDbtTxInf");
            Assert.Equal(new[] { "PmtId", "InstdAmt", "DrctDbtTx", "DbtrAgt", "Dbtr", "DbtrAcct", "RmtInf" }, Children(tx));
            Assert.Equal(("M-2", "2022-03-01", "NOTPROVIDED"), ((string)tx.Descendants(ns + "MndtId").Single(),
                (string)tx.Descendants(ns + "DtOfSgntr").Single(), tx.Element(ns + "DbtrAgt").Value));

            Sql("UPDATE Konten SET GläubigerID = ''");
            Assert.Equal("", q.GeneriereSepaXmlSammel(konto, 5));
        }

        [Fact]
        public void SepaSingleTransferFromItsOrderRow()
        {
            Sql("INSERT INTO Aufträge (ID, KontoID, Typ, Status, Kennung, Konto_Empf, BLZ_Empf, Name, Währung, Betrag, Vwz, AusfDatum)"
                + " VALUES (3, 1, 0, 0, 'HKCSE', 'DE02120300000000202051', 'BYLADEM1001', 'Jürgen', 'EUR', '5,00', 'Rechnung 7', ?)", abCrypt.Crypt("20240301"));
            QuavaVel q = Login();
            var d = new Database();
            Assert.True(d.OpenDb("Data Source=" + db));
            XElement doc = XElement.Parse(q.GeneriereSepaXmlEinzel(konto, d.ReadDBRow("SELECT * FROM Aufträge WHERE ID = 3"), "HKCSE"));
            XNamespace ns = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
            Assert.Equal(("1", "5.00", "2024-03-01"), ((string)doc.Descendants(ns + "NbOfTxs").First(), (string)doc.Descendants(ns + "InstdAmt").Single(),
                (string)doc.Descendants(ns + "ReqdExctnDt").Single()));
            Assert.StartsWith("A3-", (string)doc.Descendants(ns + "MsgId").Single());
        }
    }
}
