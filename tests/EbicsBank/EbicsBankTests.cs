using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Galvira.EBICS;
using Xunit;

namespace Suite.Tests.EbicsBank
{
    // The EBICS bank stand-in, started with its start script on a copy of its data folder and a free port, and a
    // subscriber of it that has sent its keys (INI, HIA) and taken the bank's keys (HPB) through 005's own calls.
    public class EbicsBankFixture : IDisposable
    {
        public const string HostID = "LOOPBANK", PartnerID = "PARTNER1", UserID = "USER0001", Password = "geheim";
        public readonly string Data = Path.Combine(Path.GetTempPath(), "EbicsBank-" + Guid.NewGuid().ToString("N"));
        public readonly string Shipped, Url;
        public readonly EbicsContact Contact;
        public readonly EbicsSecurityMediumVoid Medium;
        public readonly EbicsOrderINI Ini;
        public readonly EbicsOrderHIA Hia;
        public readonly EbicsOrderHPB Hpb;
        readonly Process server;

        public EbicsBankFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Suite.slnx"))) root = Path.GetDirectoryName(root);
            Shipped = Path.Combine(root, "stubs", "EbicsBank", "data");
            Directory.CreateDirectory(Path.Combine(Data, "statements"));
            File.Copy(Path.Combine(Shipped, "bank.xml"), Path.Combine(Data, "bank.xml"));
            foreach (string file in Directory.GetFiles(Path.Combine(Shipped, "statements")))
                File.Copy(file, Path.Combine(Data, "statements", Path.GetFileName(file)));

            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "https://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/ebics";
            free.Stop();
            var start = new ProcessStartInfo("bash", "\"" + Path.Combine(root, "stubs", "EbicsBank", "start.sh") + "\" \"" + Data + "\"")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            start.EnvironmentVariables["EBICSBANK_URL"] = Url;
            var output = new StringBuilder();
            var listening = new ManualResetEventSlim();
            DataReceivedEventHandler read = (sender, e) =>
            {
                lock (output) output.AppendLine(e.Data);
                if (e.Data != null && e.Data.Contains("listening")) listening.Set();
            };
            server = new Process { StartInfo = start };
            server.OutputDataReceived += read;
            server.ErrorDataReceived += read;
            server.Start();
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            try
            {
                if (!listening.Wait(120000))
                    throw new InvalidOperationException("The bank did not start: " + output);

                Contact = NewContact();
                Medium = new EbicsSecurityMediumVoid(Contact);
                Medium.Create(null, Password);
                Ini = Contact.SendUserKey(Medium);
                Hia = Contact.SendSystemKeys(Medium);
                Hpb = Contact.DownloadBankKeys(Medium);
                // What EbicsAdmin.AcceptBankKeys does once the user has confirmed the fingerprints.
                Contact.BankAuthenticationPubKey = Hpb.AuthenticationPubKeyInfo;
                Contact.BankEncryptionPubKey = Hpb.EncryptionPubKeyInfo;
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public EbicsContact NewContact() => new EbicsContact
        {
            HostID = HostID, HostURL = Url, PartnerID = PartnerID, UserID = UserID, Version = EbicsVersion.H004,
            SignatureVersion = EbicsSecurityCode.A006, AuthenticationVersion = EbicsSecurityCode.X002,
            EncryptionVersion = EbicsSecurityCode.E002, SecurityMediumType = EbicsSecurityMediumType.Void
        };

        public string Upload(string orderID, string orderType) => Path.Combine(Data, "uploads", PartnerID + "_" + orderID + "." + orderType);

        public void Dispose()
        {
            if (!server.HasExited) server.Kill();
            server.WaitForExit();
            Directory.Delete(Data, true);
        }
    }

    // 005's key exchange, uploads and downloads against the bank stand-in over HTTPS.
    public class EbicsBankTests : IClassFixture<EbicsBankFixture>
    {
        const string DsNamespace = "http://www.w3.org/2000/09/xmldsig#";
        static readonly byte[] CreditTransfer = Encoding.UTF8.GetBytes(
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<Document xmlns=\"urn:iso:std:iso:20022:tech:xsd:pain.001.001.03\">\r\n" +
            "<CstmrCdtTrfInitn><GrpHdr><MsgId>MSG-1</MsgId><NbOfTxs>1</NbOfTxs><CtrlSum>12.50</CtrlSum></GrpHdr></CstmrCdtTrfInitn>\r\n</Document>\r\n");
        readonly EbicsBankFixture bank;

        public EbicsBankTests(EbicsBankFixture bank) { this.bank = bank; }

        static EbicsOrder NewCreditTransfer() => new EbicsOrder
        {
            OrderType = "CCT", Upload = true, OrderAttribute = "OZHNN", OrderParams = new EbicsStandardOrderParams(),
            OrderData = new EbicsDataBuffer(CreditTransfer)
        };

        static string[] Moduli(string file, string ns = DsNamespace)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            return doc.GetElementsByTagName("Modulus", ns).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        [Fact]
        public void PingListsTheBanksVersion()
        {
            var ping = new EbicsPing { HostID = EbicsBankFixture.HostID, HostURL = bank.Url };
            Assert.Equal(EbicsErrorClass.Information, ping.Send());
            Assert.Equal(EbicsVersion.H004, ping.Versions.Single().ProtocolVersion);
        }

        [Fact]
        public void KeyExchangeGivesTheBankTheUserKeysAndTheUserTheBankKeys()
        {
            Assert.True(bank.Ini.Success);
            Assert.True(bank.Hia.Success);
            Assert.True(bank.Hpb.Success);
            string subscriber = Path.Combine(bank.Data, "subscribers", EbicsBankFixture.PartnerID + "." + EbicsBankFixture.UserID);
            Assert.Equal(new[] { bank.Medium.GetPubKey(bank.Contact, EbicsSecurityCode.A006).Modulus.ToBase64() }, Moduli(subscriber + ".INI.xml"));
            Assert.Equal(new[] { EbicsSecurityCode.X002, EbicsSecurityCode.E002 }.Select(v => bank.Medium.GetPubKey(bank.Contact, v).Modulus.ToBase64()),
                Moduli(subscriber + ".HIA.xml"));
            Assert.Equal(Moduli(Path.Combine(bank.Data, "keys", "X002.xml"), ""), new[] { bank.Hpb.AuthenticationPubKeyInfo.Modulus.ToBase64() });
            Assert.Equal(Moduli(Path.Combine(bank.Data, "keys", "E002.xml"), ""), new[] { bank.Hpb.EncryptionPubKeyInfo.Modulus.ToBase64() });
        }

        [Fact]
        public void CreditTransferUploadIsStoredByTheBank()
        {
            var order = NewCreditTransfer();
            Assert.Equal(EbicsErrorClass.Information, bank.Contact.Send(order, bank.Medium));
            Assert.True(order.Success);
            Assert.Equal(CreditTransfer, File.ReadAllBytes(bank.Upload(order.OrderID, "CCT")));
        }

        [Fact]
        public void UploadSignedWithAKeyTheBankDoesNotKnowIsRefused()
        {
            // The subscriber's own authentication and encryption keys, but a signature key that was never sent by INI.
            var contact = bank.NewContact();
            contact.BankAuthenticationPubKey = bank.Contact.BankAuthenticationPubKey;
            contact.BankEncryptionPubKey = bank.Contact.BankEncryptionPubKey;
            var medium = new EbicsSecurityMediumVoid(contact);
            medium.Create(null, EbicsBankFixture.Password);
            var keys = (IEbicsSecurityMediumPrivKeys)medium;
            keys.StorePrivKey(contact, EbicsPrivKey.Generate(EbicsSecurityCode.A006, 256));
            foreach (var version in new[] { EbicsSecurityCode.X002, EbicsSecurityCode.E002 })
                keys.StorePrivKey(contact, ((IEbicsSecurityMediumPrivKeys)bank.Medium).GetPrivKey(bank.Contact, version));

            var order = NewCreditTransfer();
            Assert.Equal(EbicsErrorClass.NonRecoverableError, contact.Send(order, medium));
            Assert.Equal(EbicsReturnCode.EBICS_SIGNATURE_VERIFICATION_FAILED, order.BusinessReturnCode.ReturnCode);
            Assert.False(order.Success);
            Assert.False(File.Exists(bank.Upload(order.OrderID, "CCT")));
        }

        [Fact]
        public void StatementDownloadIsTheBanksMt940()
        {
            var order = new EbicsOrderSTA();
            Assert.Equal(EbicsErrorClass.Note, bank.Contact.Send(order, bank.Medium));
            Assert.True(order.Success);
            Assert.Equal(File.ReadAllBytes(Path.Combine(bank.Shipped, "statements", "1234567890.sta")), order.OrderData.ToArray());
        }

        [Fact]
        public void AccountDownloadListsThePartnersAccounts()
        {
            // HKD as 002 asks for it: a generic download order.
            var order = new EbicsOrder { OrderType = "HKD", Upload = false, OrderAttribute = "DZHNN", OrderParams = new EbicsStandardOrderParams() };
            bank.Contact.Send(order, bank.Medium);
            Assert.True(order.Success);
            XmlDocument hkd = EbicsUtil.DataToXml(order.OrderData);
            string ns = EbicsVersionConverter.GetEbicsNamespace(EbicsVersion.H004);
            Assert.Equal("Muster GmbH", hkd.GetElementsByTagName("AddressInfo", ns)[0]["Name", ns].InnerText);
            var accounts = hkd.GetElementsByTagName("AccountInfo", ns).Cast<XmlElement>().Select(e =>
            {
                var account = new EbicsAccountInfo();
                account.ParseXml(e, EbicsVersion.H004);
                return account.AcctNo + " " + account.BankCode + " " + account.IBAN + " " + account.BIC + " " + account.Currency + " " + account.AccountHolder;
            });
            Assert.Equal(new[]
            {
                "1234567890 10020030 DE54100200301234567890 LOOPDEBBXXX EUR Muster GmbH",
                "1234567891 10020030 DE27100200301234567891 LOOPDEBBXXX EUR Muster GmbH",
            }, accounts);
        }

        [Fact]
        public void ProtocolDownloadReportsTheKeyExchange()
        {
            var order = new EbicsOrderPTK();
            bank.Contact.Send(order, bank.Medium);
            Assert.True(order.Success);
            var entries = order.ProtocolEntries.Cast<EbicsProtocolEntry>().Take(3).ToArray();
            Assert.Equal(new[] { "INI", "HIA", "HPB" }, entries.Select(e => e.OrderType));
            Assert.All(entries, e => Assert.Equal(0, e.ResultCode));
        }
    }
}
