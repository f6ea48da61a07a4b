// Stand-in for an EBICS bank server (none can be had here): the bank side of EBICS H004 as 005 Galvira.EBICS
// speaks it. HEV; INI and HIA store the subscriber's keys; HPB returns the bank's keys; the downloads STA (MT940
// statements), HKD (the partner's accounts) and PTK (the bank's protocol) come from the data folder; the uploads
// CCT, CDD, CDB, CD1, AZV and IZV are decrypted, unzipped, checked against the signer's INI key and stored.
// Every request but INI and HIA must carry a valid X002 AuthSignature. Data folder:
//   bank.xml                 host ID, URL, partners with their users and accounts (read on every request)
//   statements/<number>.sta  MT940 statements of an account
//   keys/X002.xml, E002.xml  the bank's keys, made on the first start
//   subscribers/<partner>.<user>.INI.xml, .HIA.xml   the subscriber's key orders as received
//   uploads/<partner>_<order ID>.<order type>         the uploaded files
//   protocol/<partner>.txt   the protocol that PTK returns; bank.log  one line per request
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace EbicsBank
{
    /// <summary>An EBICS return code (symbolic name) that ends the processing of a request.</summary>
    class EbicsError : Exception
    {
        public readonly string Name;
        public readonly bool Business;

        public EbicsError(string name, bool business = false) : base(name)
        {
            Name = name;
            Business = business;
        }
    }

    class Bank
    {
        const string H004 = "urn:org:ebics:H004", H000 = "http://www.ebics.org/H000", S001 = "http://www.ebics.org/S001",
            Ds = "http://www.w3.org/2000/09/xmldsig#", Static = "/*/e:header/e:static/", Range = Static + "e:OrderDetails/e:StandardOrderParams/e:DateRange/e:";
        const int SegmentLength = 1048576;
        static readonly string[] Uploads = { "CCT", "CDD", "CDB", "CD1", "AZV", "IZV" }, Downloads = { "STA", "HKD", "PTK" };
        static readonly Encoding Cp1252 = Encoding.GetEncoding(1252), Latin1 = Encoding.GetEncoding(28591);
        static readonly Dictionary<string, string> Codes = new Dictionary<string, string>
        {
            { "EBICS_OK", "000000" }, { "EBICS_DOWNLOAD_POSTPROCESS_DONE", "011000" }, { "EBICS_DOWNLOAD_POSTPROCESS_SKIPPED", "011001" },
            { "EBICS_AUTHENTICATION_FAILED", "061001" }, { "EBICS_INVALID_REQUEST", "061002" }, { "EBICS_INTERNAL_ERROR", "061099" },
            { "EBICS_INVALID_USER_OR_USER_STATE", "091002" }, { "EBICS_USER_UNKNOWN", "091003" }, { "EBICS_INVALID_ORDER_TYPE", "091005" },
            { "EBICS_UNSUPPORTED_ORDER_TYPE", "091006" }, { "EBICS_BANK_PUBKEY_UPDATE_REQUIRED", "091008" }, { "EBICS_INVALID_XML", "091010" },
            { "EBICS_INVALID_HOST_ID", "091011" }, { "EBICS_TX_UNKNOWN_TXID", "091101" }, { "EBICS_TX_SEGMENT_NUMBER_EXCEEDED", "091104" },
            { "EBICS_INVALID_ORDER_DATA_FORMAT", "090004" }, { "EBICS_NO_DOWNLOAD_DATA_AVAILABLE", "090005" },
            { "EBICS_INVALID_SIGNATURE_FILE_FORMAT", "091111" }, { "EBICS_KEYMGMT_UNSUPPORTED_VERSION_SIGNATURE", "091201" },
            { "EBICS_KEYMGMT_UNSUPPORTED_VERSION_AUTHENTICATION", "091202" }, { "EBICS_KEYMGMT_UNSUPPORTED_VERSION_ENCRYPTION", "091203" },
            { "EBICS_SIGNATURE_VERIFICATION_FAILED", "091301" }, { "EBICS_SIGNER_UNKNOWN", "091304" },
        };
        static readonly Dictionary<string, string> OrderTexts = new Dictionary<string, string>
        {
            { "INI", "Signaturschlüssel des Teilnehmers" }, { "HIA", "Auth.- und Verschlüsselungsschlüssel" },
            { "HPB", "Abholung der Bankschlüssel" }, { "STA", "Kontoauszüge (MT940)" }, { "HKD", "Kunden- und Teilnehmerdaten" },
            { "PTK", "Kundenprotokoll" }, { "CCT", "SEPA-Überweisungen" }, { "CDD", "SEPA-Basislastschriften" },
            { "CDB", "SEPA-Firmenlastschriften" }, { "CD1", "SEPA-Lastschriften COR1" }, { "AZV", "Auslandszahlungsverkehr (DTAZV)" },
            { "IZV", "Inlandszahlungsverkehr (DTAUS)" },
        };

        readonly string data;
        readonly RSACryptoServiceProvider authKey, encryptionKey;
        readonly Dictionary<string, Transaction> transactions = new Dictionary<string, Transaction>();

        /// <summary>One order exchange that spans several requests.</summary>
        class Transaction
        {
            public string ID, OrderType, PartnerID, UserID, OrderID;
            public bool Upload;
            public byte[] Key;
            public XmlDocument Signatures;
            public int NumSegments, Received;
            public MemoryStream Data = new MemoryStream();
            public List<string> Segments = new List<string>();
        }

        class Request
        {
            public XmlDocument Doc;
            public XmlNamespaceManager Ns;
            public XmlElement Partner;
            public string PartnerID, UserID, OrderType;

            public string Text(string xpath) => Doc.SelectSingleNode(xpath, Ns)?.InnerText;
        }

        class Reply
        {
            public string Root = "ebicsResponse", Phase, TransactionID, OrderID, Data, KeyDigest, TransactionKey,
                Technical = "EBICS_OK", Business = "EBICS_OK";
            public int NumSegments, Segment;
            public bool Last, Done;
        }

        public Bank(string dataFolder)
        {
            data = dataFolder;
            authKey = BankKey("X002");
            encryptionKey = BankKey("E002");
        }

        XmlElement Settings
        {
            get
            {
                var doc = new XmlDocument();
                doc.Load(Path.Combine(data, "bank.xml"));
                return doc.DocumentElement;
            }
        }

        public string HostID => Settings.GetAttribute("hostId");

        public string Url => Settings.GetAttribute("url");

        RSACryptoServiceProvider BankKey(string version)
        {
            string file = Path.Combine(data, "keys", version + ".xml");
            var rsa = new RSACryptoServiceProvider(2048);
            if (File.Exists(file))
                rsa.FromXmlString(File.ReadAllText(file));
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, rsa.ToXmlString(true));
            }
            return rsa;
        }

        public byte[] Handle(byte[] body, string remote)
        {
            lock (transactions)
            {
                var q = new Request { Doc = new XmlDocument() };
                var r = new Reply();
                try
                {
                    try { q.Doc.Load(new MemoryStream(body)); }
                    catch (XmlException) { throw new EbicsError("EBICS_INVALID_XML"); }
                    q.Ns = new XmlNamespaceManager(q.Doc.NameTable);
                    q.Ns.AddNamespace("e", H004);
                    q.Ns.AddNamespace("ds", Ds);
                    if (q.Doc.DocumentElement.LocalName == "ebicsHEVRequest")
                        return Hev(q, remote);
                    if (q.Doc.DocumentElement.NamespaceURI != H004)
                        throw new EbicsError("EBICS_INVALID_REQUEST");
                    if (q.Text(Static + "e:HostID") != HostID)
                        throw new EbicsError("EBICS_INVALID_HOST_ID");
                    switch (q.Doc.DocumentElement.LocalName)
                    {
                        case "ebicsUnsecuredRequest": KeyManagement(q, r); break;
                        case "ebicsNoPubKeyDigestsRequest": BankKeys(q, r); break;
                        case "ebicsRequest": Transact(q, r); break;
                        default: throw new EbicsError("EBICS_INVALID_REQUEST");
                    }
                }
                catch (Exception e)
                {
                    var error = e as EbicsError ?? new EbicsError("EBICS_INTERNAL_ERROR");
                    if (!(e is EbicsError)) Console.Error.WriteLine(e);
                    if (error.Business) r.Business = error.Name; else r.Technical = error.Name;
                    r.Data = null;
                    r.NumSegments = 0;
                    r.Done = true;
                }
                string result = r.Technical != "EBICS_OK" && !r.Technical.StartsWith("EBICS_DOWNLOAD") ? r.Technical : r.Business;
                if (r.Done && q.Partner != null) Protocol(q, r.OrderID, result);
                Log(remote, q.Doc.DocumentElement?.LocalName + " " + q.OrderType + " " + r.Phase + " " + q.PartnerID + "/" + q.UserID +
                    ": " + Codes[r.Technical] + " " + Codes[r.Business]);
                return Bytes(Build(r));
            }
        }

        byte[] Hev(Request q, string remote)
        {
            var doc = new XmlDocument();
            XmlElement root = Add(doc, "ebicsHEVResponse", null, H000), code = Add(root, "SystemReturnCode", null, H000);
            string name = q.Doc.DocumentElement["HostID", H000]?.InnerText == HostID ? "EBICS_OK" : "EBICS_INVALID_HOST_ID";
            Add(code, "ReturnCode", Codes[name], H000);
            Add(code, "ReportText", ReportText(name), H000);
            if (name == "EBICS_OK") Add(root, "VersionNumber", "02.50", H000).SetAttribute("ProtocolVersion", "H004");
            Log(remote, "ebicsHEVRequest: " + Codes[name]);
            return Bytes(doc);
        }

        // INI and HIA: the subscriber's public keys, zipped and unencrypted, each sent once.
        void KeyManagement(Request q, Reply r)
        {
            r.Root = "ebicsKeyManagementResponse";
            q.OrderType = q.Text(Static + "e:OrderDetails/e:OrderType");
            Subscriber(q, q.Text(Static + "e:PartnerID"), q.Text(Static + "e:UserID"), false);
            r.Done = true;
            if (q.OrderType != "INI" && q.OrderType != "HIA")
                throw new EbicsError("EBICS_INVALID_ORDER_TYPE");
            string file = KeyFile(q.PartnerID, q.UserID, q.OrderType);
            if (File.Exists(file))
                throw new EbicsError("EBICS_INVALID_USER_OR_USER_STATE");
            var order = new XmlDocument();
            try { order.Load(new MemoryStream(Crypto.Unzip(Convert.FromBase64String(q.Text("/*/e:body/e:DataTransfer/e:OrderData"))))); }
            catch (Exception) { throw new EbicsError("EBICS_INVALID_ORDER_DATA_FORMAT", true); }
            if (q.OrderType == "INI")
                CheckVersion(order, "SignaturePubKeyInfo", "A005 A006", "EBICS_KEYMGMT_UNSUPPORTED_VERSION_SIGNATURE");
            else
            {
                CheckVersion(order, "AuthenticationPubKeyInfo", "X002", "EBICS_KEYMGMT_UNSUPPORTED_VERSION_AUTHENTICATION");
                CheckVersion(order, "EncryptionPubKeyInfo", "E002", "EBICS_KEYMGMT_UNSUPPORTED_VERSION_ENCRYPTION");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            order.Save(file);
        }

        void CheckVersion(XmlDocument order, string info, string versions, string error)
        {
            string version;
            try { PublicKey(order, info, out version); }
            catch (Exception) { throw new EbicsError("EBICS_INVALID_ORDER_DATA_FORMAT", true); }
            if (!versions.Split(' ').Contains(version))
                throw new EbicsError(error, true);
        }

        // HPB: the bank's authentication and encryption keys, encrypted for the subscriber.
        void BankKeys(Request q, Reply r)
        {
            r.Root = "ebicsKeyManagementResponse";
            q.OrderType = q.Text(Static + "e:OrderDetails/e:OrderType");
            Subscriber(q, q.Text(Static + "e:PartnerID"), q.Text(Static + "e:UserID"), true);
            Authenticate(q);
            r.Done = true;
            if (q.OrderType != "HPB")
                throw new EbicsError("EBICS_INVALID_ORDER_TYPE");
            var doc = new XmlDocument();
            XmlElement root = Add(doc, "HPBResponseOrderData");
            root.SetAttribute("xmlns:ds", Ds);
            foreach (var key in new[] { ("Authentication", "X002", authKey), ("Encryption", "E002", encryptionKey) })
            {
                XmlElement info = Add(root, key.Item1 + "PubKeyInfo"), value = Add(Add(info, "PubKeyValue"), "ds:RSAKeyValue", null, Ds);
                RSAParameters p = key.Item3.ExportParameters(false);
                Add(value, "ds:Modulus", Convert.ToBase64String(p.Modulus), Ds);
                Add(value, "ds:Exponent", Convert.ToBase64String(p.Exponent), Ds);
                Add(info, key.Item1 + "Version", key.Item2);
            }
            Add(root, "HostID", HostID);
            r.Data = Convert.ToBase64String(Encrypt(q, r, Bytes(doc)));
        }

        // ebicsRequest: initialisation, transfer of segments and receipt of an upload or download.
        void Transact(Request q, Reply r)
        {
            r.Phase = q.Text("/*/e:header/e:mutable/e:TransactionPhase");
            if (r.Phase == "Initialisation")
            {
                Initialise(q, r);
                return;
            }
            Transaction t;
            r.TransactionID = q.Text(Static + "e:TransactionID");
            if (r.TransactionID == null || !transactions.TryGetValue(r.TransactionID, out t))
                throw new EbicsError("EBICS_TX_UNKNOWN_TXID");
            q.OrderType = t.OrderType;
            r.OrderID = t.OrderID;
            Subscriber(q, t.PartnerID, t.UserID, true);
            Authenticate(q);
            if (r.Phase == "Receipt")
            {
                transactions.Remove(t.ID);
                r.Done = true;
                r.Technical = q.Text("/*/e:body/e:TransferReceipt/e:ReceiptCode") == "0"
                    ? "EBICS_DOWNLOAD_POSTPROCESS_DONE" : "EBICS_DOWNLOAD_POSTPROCESS_SKIPPED";
                return;
            }
            r.Segment = int.Parse(q.Text("/*/e:header/e:mutable/e:SegmentNumber"));
            if (!t.Upload)
            {
                if (r.Segment < 1 || r.Segment > t.Segments.Count)
                    throw new EbicsError("EBICS_TX_SEGMENT_NUMBER_EXCEEDED");
                r.Data = t.Segments[r.Segment - 1];
                r.Last = r.Segment == t.Segments.Count;
                return;
            }
            if (r.Segment != t.Received + 1 || r.Segment > t.NumSegments)
                throw new EbicsError("EBICS_TX_SEGMENT_NUMBER_EXCEEDED");
            byte[] segment = Convert.FromBase64String(q.Text("/*/e:body/e:DataTransfer/e:OrderData"));
            t.Data.Write(segment, 0, segment.Length);
            t.Received = r.Segment;
            if (t.Received == t.NumSegments)
            {
                transactions.Remove(t.ID);
                r.Done = true;
                Store(q, t);
            }
        }

        void Initialise(Request q, Reply r)
        {
            q.OrderType = q.Text(Static + "e:OrderDetails/e:OrderType");
            Subscriber(q, q.Text(Static + "e:PartnerID"), q.Text(Static + "e:UserID"), true);
            Authenticate(q);
            if (q.Text(Static + "e:BankPubKeyDigests/e:Authentication") != Crypto.Digest(authKey.ExportParameters(false))
                || q.Text(Static + "e:BankPubKeyDigests/e:Encryption") != Crypto.Digest(encryptionKey.ExportParameters(false)))
                throw new EbicsError("EBICS_BANK_PUBKEY_UPDATE_REQUIRED");
            var t = new Transaction { ID = Hex(16), OrderType = q.OrderType, PartnerID = q.PartnerID, UserID = q.UserID };
            if (Uploads.Contains(q.OrderType))
            {
                const string info = "/*/e:body/e:DataTransfer/e:DataEncryptionInfo/";
                if (q.Text(info + "e:EncryptionPubKeyDigest") != Crypto.Digest(encryptionKey.ExportParameters(false)))
                    throw new EbicsError("EBICS_BANK_PUBKEY_UPDATE_REQUIRED");
                t.Upload = true;
                t.NumSegments = int.Parse(q.Text(Static + "e:NumSegments"));
                try
                {
                    t.Key = encryptionKey.Decrypt(Convert.FromBase64String(q.Text(info + "e:TransactionKey")), false);
                    byte[] signatures = Convert.FromBase64String(q.Text("/*/e:body/e:DataTransfer/e:SignatureData"));
                    t.Signatures = new XmlDocument();
                    t.Signatures.Load(new MemoryStream(Crypto.Unzip(Crypto.Aes(t.Key, false, signatures))));
                }
                catch (Exception) { throw new EbicsError("EBICS_INVALID_SIGNATURE_FILE_FORMAT", true); }
                do t.OrderID = (char)('A' + Convert.ToByte(Hex(1), 16) % 26) + Hex(2).Substring(1);
                while (Directory.Exists(Path.Combine(data, "uploads")) && Directory.GetFiles(Path.Combine(data, "uploads"), "*_" + t.OrderID + ".*").Any());
                r.OrderID = t.OrderID;
            }
            else
            {
                byte[] order;
                switch (q.OrderType)
                {
                    case "STA": order = Statements(q); break;
                    case "HKD": order = Accounts(q); break;
                    case "PTK": order = ProtocolText(q); break;
                    default: throw new EbicsError("EBICS_UNSUPPORTED_ORDER_TYPE");
                }
                if (order.Length == 0)
                    throw new EbicsError("EBICS_NO_DOWNLOAD_DATA_AVAILABLE", true);
                byte[] encrypted = Encrypt(q, r, order);
                for (int i = 0; i < encrypted.Length; i += SegmentLength)
                    t.Segments.Add(Convert.ToBase64String(encrypted, i, Math.Min(SegmentLength, encrypted.Length - i)));
                r.NumSegments = t.Segments.Count;
                r.Segment = 1;
                r.Last = t.Segments.Count == 1;
                r.Data = t.Segments[0];
            }
            transactions[t.ID] = t;
            r.TransactionID = t.ID;
        }

        // The end of an upload: the order data, decrypted and unzipped, is stored once every order signature in it
        // verifies with the signer's INI key (over SHA-256 of the data without CR, LF and ^Z).
        void Store(Request q, Transaction t)
        {
            byte[] order;
            try { order = Crypto.Unzip(Crypto.Aes(t.Key, false, t.Data.ToArray())); }
            catch (Exception) { throw new EbicsError("EBICS_INVALID_ORDER_DATA_FORMAT", true); }
            byte[] hash = Crypto.Sha256(order.Where(b => b != 0x0D && b != 0x0A && b != 0x1A).ToArray());
            XmlNodeList signatures = t.Signatures.GetElementsByTagName("OrderSignatureData", S001);
            if (signatures.Count == 0)
                throw new EbicsError("EBICS_SIGNATURE_VERIFICATION_FAILED", true);
            foreach (XmlElement signature in signatures)
            {
                string partner = signature["PartnerID", S001]?.InnerText, user = signature["UserID", S001]?.InnerText, version;
                if (partner != q.PartnerID || user == null || !File.Exists(KeyFile(partner, user, "INI")))
                    throw new EbicsError("EBICS_SIGNER_UNKNOWN", true);
                RSAParameters key = UserKey(partner, user, "INI", "SignaturePubKeyInfo", out version);
                if (signature["SignatureVersion", S001]?.InnerText != version || !Crypto.VerifyOrderSignature(version, key, hash,
                        Convert.FromBase64String(signature["SignatureValue", S001]?.InnerText ?? "")))
                    throw new EbicsError("EBICS_SIGNATURE_VERIFICATION_FAILED", true);
            }
            string file = Path.Combine(data, "uploads", t.PartnerID + "_" + t.OrderID + "." + t.OrderType);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, order);
        }

        // STA: the MT940 statements of the partner's accounts; with a date range only those whose closing balance
        // (:62F: or :62M:, D/C mark, then YYMMDD) lies in it.
        byte[] Statements(Request q)
        {
            var text = new StringBuilder();
            foreach (XmlElement account in q.Partner.GetElementsByTagName("account"))
            {
                string file = Path.Combine(data, "statements", account.GetAttribute("number") + ".sta");
                if (!File.Exists(file)) continue;
                var statement = new StringBuilder();
                DateTime date = DateTime.MinValue;
                foreach (string line in File.ReadAllLines(file, Latin1))
                {
                    statement.Append(line).Append("\r\n");
                    if (line.StartsWith(":62")) date = DateTime.ParseExact(line.Substring(6, 6), "yyMMdd", CultureInfo.InvariantCulture);
                    if (line != "-") continue;
                    if (InRange(q, date)) text.Append(statement);
                    statement.Clear();
                }
            }
            return Latin1.GetBytes(text.ToString());
        }

        // HKD: the partner's address and accounts, and its users.
        byte[] Accounts(Request q)
        {
            var doc = new XmlDocument();
            XmlElement root = Add(doc, "HKDResponseOrderData"), partner = Add(root, "PartnerInfo"), address = Add(partner, "AddressInfo");
            foreach (string field in new[] { "Name", "Street", "PostCode", "City", "Country" })
            {
                string value = q.Partner.GetAttribute(char.ToLower(field[0]) + field.Substring(1));
                if (value != "") Add(address, field, value);
            }
            Add(Add(partner, "BankInfo"), "HostID", HostID);
            foreach (XmlElement account in q.Partner.GetElementsByTagName("account"))
            {
                XmlElement info = Add(partner, "AccountInfo");
                info.SetAttribute("ID", account.GetAttribute("id"));
                info.SetAttribute("Currency", account.GetAttribute("currency"));
                info.SetAttribute("Description", account.GetAttribute("description"));
                foreach (var number in new[] { ("AccountNumber", "number", "false"), ("AccountNumber", "iban", "true"),
                                               ("BankCode", "bankCode", "false"), ("BankCode", "bic", "true") })
                    if (account.GetAttribute(number.Item2) != "")
                        Add(info, number.Item1, account.GetAttribute(number.Item2)).SetAttribute("international", number.Item3);
                Add(info, "AccountHolder", account.GetAttribute("holder"));
            }
            foreach (XmlElement user in q.Partner.GetElementsByTagName("user"))
            {
                XmlElement info = Add(root, "UserInfo");
                bool ini = File.Exists(KeyFile(q.PartnerID, user.GetAttribute("id"), "INI")), hia = File.Exists(KeyFile(q.PartnerID, user.GetAttribute("id"), "HIA"));
                // Status: 1 ready, 2 new, 3 INI done, 4 HIA done.
                Add(info, "UserID", user.GetAttribute("id")).SetAttribute("Status", ini && hia ? "1" : ini ? "3" : hia ? "4" : "2");
                Add(info, "Name", user.GetAttribute("name"));
                Add(Add(info, "Permission"), "OrderTypes", string.Join(" ", Uploads.Concat(Downloads)));
            }
            return Bytes(doc);
        }

        // PTK: the entries of the partner's protocol (in the date range, if one is given).
        byte[] ProtocolText(Request q)
        {
            string file = ProtocolFile(q.PartnerID);
            if (!File.Exists(file)) return new byte[0];
            var text = new StringBuilder();
            foreach (string entry in File.ReadAllText(file, Cp1252).Split(new[] { "\r\n\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                if (InRange(q, DateTime.ParseExact(entry.Substring(0, 8), "dd.MM.yy", CultureInfo.InvariantCulture)))
                    text.Append(entry).Append("\r\n\r\n");
            return Cp1252.GetBytes(text.ToString());
        }

        bool InRange(Request q, DateTime date)
        {
            string start = q.Text(Range + "Start"), end = q.Text(Range + "End");
            return (start == null || date >= XmlConvert.ToDateTime(start, "yyyy-MM-dd"))
                && (end == null || date <= XmlConvert.ToDateTime(end, "yyyy-MM-dd"));
        }

        // One entry of the protocol in the layout of PTK: time, action [code]; order text, type, ID; result [code].
        void Protocol(Request q, string orderID, string result)
        {
            string action = Uploads.Contains(q.OrderType) ? "Einreichung [01]" : Downloads.Contains(q.OrderType) ? "Abholung [02]" : "Schlüsselverwaltung [03]";
            string order;
            OrderTexts.TryGetValue(q.OrderType ?? "", out order);
            string entry = DateTime.Now.ToString("dd.MM.yy HH:mm:ss", CultureInfo.InvariantCulture) + " " + action + "\r\n" +
                "         Auftrag : " + (order ?? "").PadRight(42) + q.OrderType + (orderID != null ? " " + orderID : "") + "\r\n" +
                "         Ergebnis: " + result + " " + Codes[result] + (result == "EBICS_OK" ? " [00]" : " [99]") + "\r\n\r\n";
            Directory.CreateDirectory(Path.GetDirectoryName(ProtocolFile(q.PartnerID)));
            File.AppendAllText(ProtocolFile(q.PartnerID), entry, Cp1252);
        }

        string ProtocolFile(string partnerID) => Path.Combine(data, "protocol", partnerID + ".txt");

        void Log(string remote, string text)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + remote + " " + text;
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(data, "bank.log"), line + Environment.NewLine);
        }

        // The subscriber must be a user of a partner in bank.xml, and for all but INI and HIA have sent both.
        void Subscriber(Request q, string partnerID, string userID, bool ready)
        {
            q.PartnerID = partnerID;
            q.UserID = userID;
            q.Partner = Settings.SelectNodes("partner").Cast<XmlElement>().FirstOrDefault(p => p.GetAttribute("id") == partnerID
                && p.SelectNodes("user").Cast<XmlElement>().Any(u => u.GetAttribute("id") == userID));
            if (q.Partner == null)
                throw new EbicsError("EBICS_USER_UNKNOWN");
            if (ready && !(File.Exists(KeyFile(partnerID, userID, "INI")) && File.Exists(KeyFile(partnerID, userID, "HIA"))))
                throw new EbicsError("EBICS_INVALID_USER_OR_USER_STATE");
        }

        // X002: SHA-256 of the canonical form of every element marked authenticate='true' is the DigestValue of
        // ds:SignedInfo, whose canonical form is signed (PKCS#1 v1.5, SHA-256) with the subscriber's HIA key.
        void Authenticate(Request q)
        {
            string version;
            var signedInfo = q.Doc.SelectSingleNode("/*/e:AuthSignature/ds:SignedInfo", q.Ns);
            try
            {
                byte[] digest = Crypto.Sha256(Crypto.C14n(q.Doc, "//*[@authenticate='true']"));
                if (signedInfo != null && q.Text("/*/e:AuthSignature/ds:SignedInfo/ds:Reference/ds:DigestValue") == Convert.ToBase64String(digest)
                    && Crypto.Rsa(UserKey(q.PartnerID, q.UserID, "HIA", "AuthenticationPubKeyInfo", out version)).VerifyHash(
                        Crypto.Sha256(Crypto.C14n(signedInfo, ".")),
                        Convert.FromBase64String(q.Text("/*/e:AuthSignature/ds:SignatureValue")), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                    return;
            }
            catch (FormatException) { }
            throw new EbicsError("EBICS_AUTHENTICATION_FAILED");
        }

        string KeyFile(string partnerID, string userID, string orderType) =>
            Path.Combine(data, "subscribers", partnerID + "." + userID + "." + orderType + ".xml");

        RSAParameters UserKey(string partnerID, string userID, string orderType, string info, out string version)
        {
            var order = new XmlDocument();
            order.Load(KeyFile(partnerID, userID, orderType));
            return PublicKey(order, info, out version);
        }

        // A public key of INI or HIA order data: <info>/PubKeyValue/ds:RSAKeyValue and the version beside it.
        static RSAParameters PublicKey(XmlDocument order, string info, out string version)
        {
            var element = (XmlElement)order.GetElementsByTagName(info, order.DocumentElement.NamespaceURI)[0];
            version = element[info.Replace("PubKeyInfo", "Version"), element.NamespaceURI].InnerText;
            return new RSAParameters
            {
                Modulus = Convert.FromBase64String(element.GetElementsByTagName("Modulus", Ds)[0].InnerText),
                Exponent = Convert.FromBase64String(element.GetElementsByTagName("Exponent", Ds)[0].InnerText),
            };
        }

        // Download data, zipped and E002-encrypted with a new transaction key for the subscriber's HIA encryption key.
        byte[] Encrypt(Request q, Reply r, byte[] order)
        {
            string version;
            RSAParameters key = UserKey(q.PartnerID, q.UserID, "HIA", "EncryptionPubKeyInfo", out version);
            byte[] transactionKey = new byte[16];
            RandomNumberGenerator.Create().GetBytes(transactionKey);
            r.KeyDigest = Crypto.Digest(key);
            r.TransactionKey = Convert.ToBase64String(Crypto.Rsa(key).Encrypt(transactionKey, false));
            return Crypto.Aes(transactionKey, true, Crypto.Zip(order));
        }

        XmlDocument Build(Reply r)
        {
            var doc = new XmlDocument();
            XmlElement root = Add(doc, r.Root), header = Add(root, "header"), body;
            root.SetAttribute("Version", "H004");
            root.SetAttribute("Revision", "1");
            header.SetAttribute("authenticate", "true");
            XmlElement fixedPart = Add(header, "static"), mutable = Add(header, "mutable");
            if (r.TransactionID != null) Add(fixedPart, "TransactionID", r.TransactionID);
            if (r.NumSegments > 0) Add(fixedPart, "NumSegments", r.NumSegments.ToString());
            if (r.Phase != null) Add(mutable, "TransactionPhase", r.Phase);
            if (r.Segment > 0) Add(mutable, "SegmentNumber", r.Segment.ToString()).SetAttribute("lastSegment", r.Last ? "true" : "false");
            if (r.OrderID != null) Add(mutable, "OrderID", r.OrderID);
            Add(mutable, "ReturnCode", Codes[r.Technical]);
            Add(mutable, "ReportText", ReportText(r.Technical));
            body = Add(root, "body");
            if (r.Data != null)
            {
                XmlElement transfer = Add(body, "DataTransfer");
                if (r.KeyDigest != null)
                {
                    XmlElement info = Add(transfer, "DataEncryptionInfo"), digest = Add(info, "EncryptionPubKeyDigest", r.KeyDigest);
                    info.SetAttribute("authenticate", "true");
                    digest.SetAttribute("Version", "E002");
                    digest.SetAttribute("Algorithm", "http://www.w3.org/2001/04/xmlenc#sha256");
                    Add(info, "TransactionKey", r.TransactionKey);
                }
                Add(transfer, "OrderData", r.Data);
            }
            Add(body, "ReturnCode", Codes[r.Business]).SetAttribute("authenticate", "true");
            return doc;
        }

        static string ReportText(string name) =>
            "[" + name + "] " + (name == "EBICS_OK" ? "OK" : name.Substring(6).Replace('_', ' ').ToLowerInvariant());

        static XmlElement Add(XmlNode parent, string name, string text = null, string ns = H004)
        {
            XmlElement element = (parent.OwnerDocument ?? (XmlDocument)parent).CreateElement(name, ns);
            if (text != null) element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }

        static byte[] Bytes(XmlDocument doc)
        {
            var stream = new MemoryStream();
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) })) doc.Save(writer);
            return stream.ToArray();
        }

        static string Hex(int bytes)
        {
            byte[] b = new byte[bytes];
            RandomNumberGenerator.Create().GetBytes(b);
            return BitConverter.ToString(b).Replace("-", "");
        }
    }
}
