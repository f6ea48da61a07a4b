using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Galvira.EBICS;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Xunit;
using BigInteger = Org.BouncyCastle.Math.BigInteger;

namespace Suite.Tests.GalviraEBICS
{
    // The subscriber's and the bank's keys, generated once for all tests.
    public class EbicsKeys
    {
        public readonly EbicsPrivKey A005 = EbicsPrivKey.Generate(EbicsSecurityCode.A005, 192);
        public readonly EbicsPrivKey A006 = EbicsPrivKey.Generate(EbicsSecurityCode.A006, 192);
        public readonly EbicsPrivKey X002 = EbicsPrivKey.Generate(EbicsSecurityCode.X002, 128);
        public readonly EbicsPrivKey E002 = EbicsPrivKey.Generate(EbicsSecurityCode.E002, 128);
        public readonly EbicsPrivKey BankE002 = EbicsPrivKey.Generate(EbicsSecurityCode.E002, 128);
    }

    // Signatures, encryption, zip and key media of Galvira.EBICS, checked against independent
    // implementations of the standards (System.Security.Cryptography, BouncyCastle, zlib).
    public class EbicsCryptoTests : IClassFixture<EbicsKeys>
    {
        const string Password = "geheim";
        static readonly byte[] OrderData = Encoding.ASCII.GetBytes("Zeile 1\r\nZeile 2\r\n\x1a");
        // The order signature covers the data without CR, LF and ^Z.
        static readonly byte[] OrderHash = Sha256(Encoding.ASCII.GetBytes("Zeile 1Zeile 2"));
        readonly EbicsKeys keys;

        public EbicsCryptoTests(EbicsKeys keys) { this.keys = keys; }

        static byte[] Sha256(byte[] data) { using (var sha = SHA256.Create()) return sha.ComputeHash(data); }

        static EbicsContact NewContact(EbicsSecurityCode signatureVersion) => new EbicsContact
        {
            HostID = "EBIXTEST", PartnerID = "PARTNER1", UserID = "USER0001", Version = EbicsVersion.H004,
            SignatureVersion = signatureVersion, AuthenticationVersion = EbicsSecurityCode.X002,
            EncryptionVersion = EbicsSecurityCode.E002, SecurityMediumType = EbicsSecurityMediumType.Void
        };

        // The contact's own medium (keys in its parameters), holding the given keys.
        static EbicsSecurityMediumVoid NewMedium(EbicsContact contact, params EbicsPrivKey[] keys)
        {
            var medium = new EbicsSecurityMediumVoid(contact);
            medium.Create(null, Password);
            foreach (var key in keys) ((IEbicsSecurityMediumPrivKeys)medium).StorePrivKey(contact, key);
            return medium;
        }

        static RSA SystemRsa(EbicsPubKeyInfo key)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(new RSAParameters { Modulus = key.Modulus.ToArray(), Exponent = key.Exponent.ToArray() });
            return rsa;
        }

        static Aes ZeroIvAes(byte[] key) =>
            new AesManaged { Key = key, IV = new byte[16], Mode = CipherMode.CBC, Padding = PaddingMode.None };

        // zlib (RFC 1950): 2-byte header, deflate data, Adler-32.
        static byte[] Inflate(byte[] zlib)
        {
            using (var input = new DeflateStream(new MemoryStream(zlib, 2, zlib.Length - 6), CompressionMode.Decompress))
            using (var output = new MemoryStream()) { input.CopyTo(output); return output.ToArray(); }
        }

        static string Text(XmlDocument doc, string localName) =>
            doc.SelectSingleNode("//*[local-name()='" + localName + "']").InnerText;

        [Fact]
        public void A005OrderSignatureIsPkcs1Sha256()
        {
            var contact = NewContact(EbicsSecurityCode.A005);
            var order = new EbicsOrderAZV(OrderData);
            order.Sign(contact, NewMedium(contact, keys.A005));

            byte[] signature = order.OrderSignatures[0].SignatureValue.ToArray();
            var key = keys.A005.GetPublicKeyInfo();
            Assert.True(SystemRsa(key).VerifyHash(OrderHash, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            Assert.True(key.Verify(signature, OrderHash));
            Assert.False(key.Verify(signature, Sha256(Encoding.ASCII.GetBytes("Zeile 1Zeile 3"))));
        }

        [Fact]
        public void A006OrderSignatureIsPssOverTheHash()
        {
            var contact = NewContact(EbicsSecurityCode.A006);
            var order = new EbicsOrderAZV(OrderData);
            order.Sign(contact, NewMedium(contact, keys.A006));

            byte[] signature = order.OrderSignatures[0].SignatureValue.ToArray();
            var key = keys.A006.GetPublicKeyInfo();
            // A006: RSASSA-PSS, SHA-256, MGF1-SHA-256, 32 bytes of salt, applied to the order data hash.
            var pss = new PssSigner(new RsaEngine(), new Sha256Digest(), 32);
            pss.Init(false, new RsaKeyParameters(false, new BigInteger(1, key.Modulus.ToArray()), new BigInteger(1, key.Exponent.ToArray())));
            pss.BlockUpdate(OrderHash, 0, OrderHash.Length);
            Assert.True(pss.VerifySignature(signature));
            Assert.True(key.Verify(signature, OrderHash));
            signature[10] ^= 1;
            Assert.False(key.Verify(signature, OrderHash));
        }

        [Fact]
        public void E002UploadIsEncryptedWithATransactionKeyForTheBank()
        {
            var contact = NewContact(EbicsSecurityCode.A006);
            contact.BankEncryptionPubKey = keys.BankE002.GetPublicKeyInfo();
            var medium = NewMedium(contact, keys.A006, keys.X002, keys.E002);
            var order = new EbicsOrderAZV(OrderData);
            order.Sign(contact, medium);
            XmlDocument request = new EbicsTransaction(contact, order, medium).BuildRequest();

            Assert.Equal(contact.BankEncryptionPubKey.GetPubKeyDigest().ToBase64(), Text(request, "EncryptionPubKeyDigest"));
            var bankRsa = keys.BankE002.RSA;
            var pkcs1 = new Pkcs1Encoding(new RsaEngine());
            pkcs1.Init(false, new RsaKeyParameters(true, new BigInteger(1, bankRsa.Modulus.ToBytes()), new BigInteger(1, bankRsa.PrivateExponent.ToBytes())));
            byte[] encryptedKey = Convert.FromBase64String(Text(request, "TransactionKey"));
            byte[] transactionKey = pkcs1.ProcessBlock(encryptedKey, 0, encryptedKey.Length);
            Assert.Equal(16, transactionKey.Length);

            // AES-128-CBC, zero IV; the last padding byte gives the padding length.
            byte[] encrypted = Convert.FromBase64String(Text(request, "SignatureData"));
            byte[] padded = ZeroIvAes(transactionKey).CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
            byte[] zipped = padded.Take(padded.Length - padded[padded.Length - 1]).ToArray();
            var signatureData = new XmlDocument();
            signatureData.LoadXml(Encoding.UTF8.GetString(Inflate(zipped)));
            Assert.Equal(order.OrderSignatures[0].SignatureValue.ToBase64(), Text(signatureData, "SignatureValue"));
        }

        [Fact]
        public void E001EncryptsWithTwoKeyTripleDesInCbcMode()
        {
            IEbicsCipher cipher = EbicsCipherFactory.CreateCipher(EbicsSecurityCode.E001);
            byte[] key = cipher.GenerateTransactionKey();
            byte[] data = Encoding.ASCII.GetBytes("Zeile 1\r\nZeile 1\r\n"); // two equal blocks
            var buffer = new EbicsDataBuffer((byte[])data.Clone());
            cipher.Encrypt(key, buffer);
            var des = new TripleDESCryptoServiceProvider { Key = key, IV = new byte[8], Mode = CipherMode.CBC, Padding = PaddingMode.None };
            byte[] decrypted = des.CreateDecryptor().TransformFinalBlock(buffer.ToArray(), 0, buffer.Length);
            Assert.Equal(data, decrypted.Take(data.Length));
        }

        [Fact]
        public void CanonicalXmlEscapesTextAndAttributesApart()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<a xmlns='urn:x' b='1&gt;0 &quot;q&quot;'>\"hi\" <![CDATA[x<y]]></a>");
            Assert.Equal("<a xmlns=\"urn:x\" b=\"1>0 &quot;q&quot;\">\"hi\" x&lt;y</a>",
                Encoding.UTF8.GetString(EbicsCanonicalizer.CanonicalXml(doc.DocumentElement).ToArray()));
        }

        [Fact]
        public void E002DownloadIsDecryptedWithTheUserKey()
        {
            var contact = NewContact(EbicsSecurityCode.A006);
            var medium = NewMedium(contact, keys.A006, keys.X002, keys.E002);
            var order = new EbicsOrderSTA();
            var transaction = new EbicsTransaction(contact, order, medium);

            byte[] statement = Encoding.ASCII.GetBytes(":20:STARTUMS\r\n:25:10020030/1234567\r\n-");
            byte[] transactionKey = new byte[16];
            new Random(5).NextBytes(transactionKey);
            byte[] zipped = EbicsZipper.Zip(new EbicsDataBuffer(statement)).ToArray();
            int pad = 16 - zipped.Length % 16;
            byte[] padded = zipped.Concat(new byte[pad - 1]).Concat(new[] { (byte)pad }).ToArray();
            byte[] encrypted = ZeroIvAes(transactionKey).CreateEncryptor().TransformFinalBlock(padded, 0, padded.Length);
            var userKey = keys.E002.GetPublicKeyInfo();
            string response =
                "<ebicsResponse xmlns='urn:org:ebics:H004' Version='H004' Revision='1'><header authenticate='true'>" +
                "<static><TransactionID>0123456789ABCDEF0123456789ABCDEF</TransactionID><NumSegments>1</NumSegments></static>" +
                "<mutable><TransactionPhase>Initialisation</TransactionPhase><SegmentNumber lastSegment='true'>1</SegmentNumber>" +
                "<ReturnCode>000000</ReturnCode><ReportText>[EBICS_OK] OK</ReportText></mutable></header>" +
                "<body><DataTransfer><DataEncryptionInfo authenticate='true'><EncryptionPubKeyDigest Version='E002' " +
                "Algorithm='http://www.w3.org/2001/04/xmlenc#sha256'>" + userKey.GetPubKeyDigest().ToBase64() + "</EncryptionPubKeyDigest>" +
                "<TransactionKey>" + Convert.ToBase64String(((RSACryptoServiceProvider)SystemRsa(userKey)).Encrypt(transactionKey, false)) +
                "</TransactionKey></DataEncryptionInfo><OrderData>" + Convert.ToBase64String(encrypted) + "</OrderData></DataTransfer>" +
                "<ReturnCode authenticate='true'>000000</ReturnCode></body></ebicsResponse>";
            var xml = new XmlDocument();
            xml.LoadXml(response);

            Assert.True(transaction.ProcessResponse(xml));
            Assert.Equal(statement, order.OrderData.ToArray());
            Assert.True(order.Success);
        }

        [Fact]
        public void ZipperWritesZlibAndChecksAdler32()
        {
            byte[] data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat(":61:2301310131CR100,00NTRFNONREF\r\n", 300)));
            byte[] zipped = EbicsZipper.Zip(new EbicsDataBuffer(data)).ToArray();
            Assert.Equal(data, Inflate(zipped));
            Assert.Equal(data, EbicsZipper.Unzip(new EbicsDataBuffer(zipped)).ToArray());
            // Adler-32 of "Wikipedia" is 0x11E60398, stored big-endian at the end.
            byte[] wiki = EbicsZipper.Zip(new EbicsDataBuffer(Encoding.ASCII.GetBytes("Wikipedia"))).ToArray();
            Assert.Equal(new byte[] { 0x11, 0xE6, 0x03, 0x98 }, wiki.Skip(wiki.Length - 4).ToArray());
            zipped[zipped.Length - 1] ^= 1;
            Assert.Throws<FormatException>(() => EbicsZipper.Unzip(new EbicsDataBuffer(zipped)));
        }

        [Fact]
        public void KeyFileExportReloadAndPassword()
        {
            var contact = NewContact(EbicsSecurityCode.A006);
            NewMedium(contact, keys.A006, keys.X002, keys.E002);
            string file = Path.GetTempFileName();
            try
            {
                Assert.Equal(EbicsSecurityMediumErrorCode.Success, contact.ExportKeys(file, Password));

                var keyFile = new EbicsSecurityMediumFileSMB();
                Assert.True(keyFile.Select(file));
                Assert.False(keyFile.Authenticate("falsch"));
                Assert.Equal(EbicsSecurityMediumErrorCode.WrongPIN, keyFile.LastError);
                Assert.Equal("Falsches Passwort.", EbicsSecurityMediumError.GetErrorText(EbicsSecurityMediumType.File, file, keyFile.LastError));
                Assert.True(keyFile.Authenticate(Password));

                Assert.Equal("USER0001", keyFile.GetStoredContacts().Single().UserID);
                Assert.Equal(keys.E002.GetPublicModulus(), keyFile.GetPubKey(contact, EbicsSecurityCode.E002).Modulus.ToArray());
                Assert.True(keys.A006.GetPublicKeyInfo().Verify(keyFile.SignHash(contact, EbicsSecurityCode.A006, OrderHash), OrderHash));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void SubFileMediumStoresKeysAndRefusesForeignFiles()
        {
            var contact = NewContact(EbicsSecurityCode.A006);
            string file = Path.GetTempFileName(), foreign = Path.GetTempFileName();
            try
            {
                var medium = new EbicsSecurityMediumFile();
                Assert.True(medium.Create(file, Password));
                ((IEbicsSecurityMediumPrivKeys)medium).StorePrivKey(contact, keys.A006);
                medium.Release();

                medium = new EbicsSecurityMediumFile();
                Assert.True(medium.Select(file));
                Assert.False(medium.Authenticate("falsch"));
                Assert.Equal(EbicsSecurityMediumErrorCode.WrongPIN, medium.LastError);
                Assert.True(medium.Authenticate(Password));
                Assert.Equal(keys.A006.GetPublicModulus(), medium.GetPubKey(contact, EbicsSecurityCode.A006).Modulus.ToArray());
                medium.Release();

                // A key file of the other format is refused, so callers can fall back to it.
                new EbicsSecurityMediumFileSMB().Create(foreign, Password);
                var other = new EbicsSecurityMediumFile();
                Assert.False(other.Select(foreign));
                Assert.Equal(EbicsSecurityMediumErrorCode.BadSecurityMedia, other.LastError);
            }
            finally { File.Delete(file); File.Delete(foreign); }
        }
    }
}
