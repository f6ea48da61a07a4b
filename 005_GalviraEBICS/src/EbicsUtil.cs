/*
 * Static helpers shared by the EBICS classes. They resolve a host ID to a server URL through a
 * built-in table of ID/URL pairs, format public-key fingerprints as hex, and check the character
 * layout of BIC and IBAN strings. They also turn EBICS return codes into a message text or a
 * message box, and convert XmlDocuments to and from streams and data buffers as UTF-8 without
 * byte-order mark. TraceLine and TraceXml write to System.Diagnostics.Trace, which is how
 * EbicsTransport logs each exchange. The element helpers build and read namespace-qualified child
 * elements, while NextSibling matches elements by local name only.
 */
namespace Galvira.EBICS
{
    using System;
    using System.Diagnostics;

    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    using Galvira.Util;

    // Klasse EbicsUtil.
    //
    // Implementiert diverse Routinen.
    //

    #region EbicsUtil

    public static class EbicsUtil
    {
        #region Public Consts

        /// <summary>
        /// These are the namespace URI of the W3C XML Signature standard and the identifiers of its
        /// SHA-1 and SHA-256 digest methods.
        /// </summary>
        public const string DSigNamespaceURI = "http://www.w3.org/2000/09/xmldsig#";
        public const string DSigSHA1URI = "http://www.w3.org/2000/09/xmldsig#sha1";
        public const string DSigSHA256URI = "http://www.w3.org/2001/04/xmlenc#sha256";

        #endregion

        #region Static operations

        // Methode GetKnownHostURL()
        //
        // Parameter:
        //   [in] sHostID
        //          Übergeben Sie in diesem Parameter die "Host-ID".
        //   Rückgabewert
        //          Der Rückgabewert liefert die zugehörige URL; im Falle einer unbekannte
        //          sHostID null.
        //
        // Diese statisch implementierte Methode wertet sHostID innerhalb einer Liste von
        // bekannten Host-IDs aus.
        //
        // Exceptions:
        //   ArgumentException
        //
        public static string GetKnownHostURL(string sHostID)
        {
            if (sHostID == null)
            {
                throw new ArgumentNullException();
            }

            if (sHostID == string.Empty)
            {
                throw new ArgumentException();
            }

            string sHostURL = null;

            // The table holds each ID at an even index and its URL at the next odd index, so the
            // loop steps by 2. Matching is case-sensitive, an ID listed in more than one pair
            // resolves to its first pair, and an unknown ID returns null.
            for (int i = 0; i < g_vsHostTable.Length; i += 2)
            {
                if (g_vsHostTable[i] == sHostID)
                {
                    sHostURL = g_vsHostTable[i + 1];
                    break;
                }
            }

            return sHostURL;
        }

        public static string[] GetAllKnownHosts()
        {
            // Takes the entry at every even index. An ID stored in more than one pair appears once
            // per pair, so the result can contain repeats.
            string[] vsHosts = new string[g_vsHostTable.Length / 2];

            for (int i = 0; i < vsHosts.Length; i++)
            {
                vsHosts[i] = g_vsHostTable[2 * i];
            }

            return vsHosts;
        }

        // Methode FormatFingerprint()
        //
        // Parameter:
        //   [in] aPubKey
        //          Übergeben Sie in diesem Parameter die Public-Key-Information.
        //   [in] nPart
        //          Dieser Wert spezifiziert, welcher Teil des Fingerabdruckes gewünscht ist.
        //   Rückgabewert
        //          Der Rückgabewert liefert eine Zeichenkette mit den hexadezimal formatierten
        //          Bytes des Public-Key-Digests.
        //
        // Diese statisch implementierte Methode formatiert den Fingerabdruck des Public-Key
        // entweder zweizeilig, einzeilig oder nur dessen erste bzw. zweite Hälfte.
        //
        // Exceptions:
        //   ArgumentException
        //
        public static string FormatFingerprint(EbicsPubKeyInfo aPubKey)
        {
            // Defaults to the two-line layout.
            return FormatFingerprint(aPubKey, EbicsFingerprintPart.Multiline);
        }

        public static string FormatFingerprint(EbicsPubKeyInfo aPubKey, EbicsFingerprintPart nPart)
        {
            if (aPubKey == null)
            {
                throw new ArgumentNullException();
            }
            
            // The digest is split at nHalf = nLength / 2. For a 32-byte digest, Multiline gives
            // two lines of 16 hex pairs and Singleline one line of 32 pairs. FirstHalf shows bytes
            // 0-15 and SecondHalf bytes 16-31. With an odd length such as 33, Multiline puts the
            // last byte on a third line and the two half variants leave it out.
            byte[] vbInput = aPubKey.GetPubKeyDigest().ToArray();
            int nLength = vbInput.Length;
            int nHalf = nLength / 2;
            string sOutput = null;

            switch (nPart)
            {
                case EbicsFingerprintPart.Multiline:   sOutput = FormatHex(vbInput, nHalf);  break;
                case EbicsFingerprintPart.Singleline:  sOutput = FormatHex(vbInput, nLength);  break;
                case EbicsFingerprintPart.FirstHalf:   sOutput = FormatHex(vbInput, 0, nHalf, nHalf);  break;
                case EbicsFingerprintPart.SecondHalf:  sOutput = FormatHex(vbInput, nHalf, nHalf, nHalf);  break;
            }
            
            // An nPart outside the four handled cases leaves sOutput null.
            return sOutput;
        }

        /// <summary>
        /// Only ASCII 0-9 count, so other Unicode digits are rejected. An empty string returns true
        /// because the loop finds nothing to reject.
        /// </summary>
        public static bool IsDigits(string s)
        {
            // null

            if (s == null)
            {
                return false;
            }

            // check digits
            
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] < '0' || s[i] > '9')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only ASCII A-Z pass, so lowercase and accented letters fail. An empty string returns
        /// true.
        /// </summary>
        public static bool IsUpperAscii(string s)
        {
            // null

            if (s == null)
            {
                return false;
            }

            // check upper case ascii
            
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] < 'A' || s[i] > 'Z')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Accepts ASCII A-Z and 0-9 only. An empty string returns true.
        /// </summary>
        public static bool IsDigitsOrUpperAscii(string s)
        {
            // null

            if (s == null)
            {
                return false;
            }

            // check digits or upper case ascii

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];

                if (c < 'A' || c > 'Z')
                {
                    if (c < '0' || c > '9')
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Checks form only: 8 or 11 characters, the first six A-Z, the rest A-Z or 0-9. Lowercase
        /// input or a digit among the first six characters makes it return false.
        /// </summary>
        public static bool IsBIC(string sBIC)
        {
            // null

            if (sBIC == null)
            {
                return false;
            }

            // length

            if (sBIC.Length != 8 && sBIC.Length != 11)
            {
                return false;
            }

            // first six characters, check upper case ascii
            
            if (!IsUpperAscii(sBIC.Substring(0, 6)))
            {
                return false;
            }

            // remaining characters, check digits or upper case ascii

            if (!IsDigitsOrUpperAscii(sBIC.Substring(6)))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Checks form only: 6 to 34 characters, two letters A-Z followed by two digits, and only
        /// A-Z or 0-9 throughout. The check digits are tested for being digits but not computed,
        /// and spaces or lowercase letters make it return false.
        /// </summary>
        public static bool IsIBAN(string sIBAN)
        {
            // null

            if (sIBAN == null)
            {
                return false;
            }

            // length

            if (sIBAN.Length < 6 || sIBAN.Length > 34)
            {
                return false;
            }
            
            // first two characters, check upper case ascii
            
            if (!IsUpperAscii(sIBAN.Substring(0, 2)))
            {
                return false;
            }
            
            // next two characters (checksum), check digits 

            if (!IsDigits(sIBAN.Substring(2, 2)))
            {
                return false;
            }

            // all characters, check digits or upper case ascii

            if (!IsDigitsOrUpperAscii(sIBAN))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Unlike string.Trim, this accepts null and returns null for it.
        /// </summary>
        public static string Trim(string s)
        {
            // null

            if (s == null)
            {
                return null;
            }

            return s.Trim();
        }

        /// <summary>
        /// A code equal to EBICS_OK counts as absent, so the result is null when both codes are
        /// null or OK. Otherwise the text is the Txt.Get header, an empty line, and one line for
        /// each remaining code, technical first.
        /// </summary>
        public static string BuildReturnCodeMessage(EbicsReturnCode aTechnicalReturnCode, EbicsReturnCode aBusinessReturnCode)
        {
            if (aTechnicalReturnCode != null)
            {
                if (aTechnicalReturnCode.ReturnCode == EbicsReturnCode.EBICS_OK)
                {
                    aTechnicalReturnCode = null;
                }
            }

            if (aBusinessReturnCode != null)
            {
                if (aBusinessReturnCode.ReturnCode == EbicsReturnCode.EBICS_OK)
                {
                    aBusinessReturnCode = null;
                }
            }

            if (aTechnicalReturnCode == null && aBusinessReturnCode == null)
            {
                return null;
            }

            StringBuilder sbRetVal = new StringBuilder();

            sbRetVal.Append(Txt.Get("EbicsUtil_TransactionError"));
            sbRetVal.Append(Environment.NewLine);
            sbRetVal.Append(Environment.NewLine);

            if (aTechnicalReturnCode != null)
            {
                sbRetVal.Append(aTechnicalReturnCode.ToString());
                sbRetVal.Append(Environment.NewLine);
            }

            if (aBusinessReturnCode != null)
            {
                sbRetVal.Append(aBusinessReturnCode.ToString());
                sbRetVal.Append(Environment.NewLine);
            }

            return sbRetVal.ToString();
        }

        // Methode EvaluateOrderResult()
        //
        // Parameter:
        //   [in] aOrder
        //          Dieser Parameter übernimmt eine Referenz auf ein geeignetes Auftrags-Objekt.
        //   Rückgabewert
        //          Fehlermeldung bei technischen oder geschäftlichen Fehlern, sonst null.
        //
        // Diese statisch implementierte Methode prüft die technischen und geschäftlichen
        // ReturnCodes der EBICS-Antwort und liefert im Fehlerfalle einen Meldungstext.
        //
        // Exceptions:
        //   ArgumentException
        //
        public static string EvaluateOrderResult(EbicsOrder aOrder)
        {
            if (aOrder == null)
            {
                throw new ArgumentNullException();
            }

            // Without a technical return code the result is null, even if a business code is set.
            if (aOrder.TechnicalReturnCode == null)
            {
                return null;
            }

            if (aOrder.TechnicalReturnCode.Error || (aOrder.BusinessReturnCode != null && aOrder.BusinessReturnCode.Error))
            {
                return BuildReturnCodeMessage(aOrder.TechnicalReturnCode, aOrder.BusinessReturnCode);
            }

            return null;
        }
        
        /// <summary>
        /// Returns true when EvaluateOrderResult reports no error. Otherwise it shows the text in a
        /// modal message box with an error icon and returns false once the box is closed.
        /// </summary>
        public static bool ShowOrderResult(string sCaption, EbicsOrder aOrder)
        {
            if (sCaption == null || aOrder == null)
            {
                throw new ArgumentNullException();
            }

            string message = EvaluateOrderResult(aOrder);

            if (message != null)
            {
                MessageBox.Show(message, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        // Methode XmlToData()
        //
        // Parameter:
        //   [in] xmlDocument
        //          Dieses XML-Dokument wird in den EBICS-Datenpuffer transformiert.
        //   Rückgabewert
        //          Der Rückgabewert liefert den EBICS-Datenpuffer.
        //
        // Diese statische Methode transformiert ein XML-Dokument in den EBICS-Datenpuffer.
        //
        // Exceptions:
        //   ArgumentException
        //
        public static EbicsDataBuffer XmlToData(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException();
            }

            // The MemoryStream is closed before ToArray, which still returns the written bytes
            // after closing. The buffer therefore holds exactly what XmlToStream wrote.
            MemoryStream aStream = new MemoryStream();

            try
            {
                XmlToStream(xmlDocument, aStream);
            }
            finally
            {
                aStream.Close();
            }

            return new EbicsDataBuffer(aStream.ToArray());
        }

        public static void XmlToStream(XmlDocument xmlDocument, Stream aStream)
        {
            if (xmlDocument == null || aStream == null)
            {
                throw new ArgumentNullException();
            }

            // The flag is set on the caller's document and stays set after the call.
            xmlDocument.PreserveWhitespace = true;

            XmlWriterSettings aSettings = new XmlWriterSettings();
            // With CloseOutput false, closing the writer leaves aStream open. The caller keeps
            // ownership: SendRequest closes the request stream itself, and XmlToData reads the
            // MemoryStream afterwards.
            aSettings.CloseOutput = false;
            // UTF-8 without byte-order mark, matching the charset that SendRequest declares in its
            // Content-Type.
            aSettings.Encoding = new UTF8Encoding(false);
            XmlWriter aWriter = XmlWriter.Create(aStream, aSettings);

            try
            {
                xmlDocument.WriteTo(aWriter);
                aWriter.Flush();
            }
            finally
            {
                aWriter.Close();
            }
        }

        // Methode DataToXml()
        //
        // Parameter:
        //   [in] EbicsDataBuffer d
        //          Dieser Datenpuffer wird in ein XML-Dokument transformiert.
        //   Rückgabewert
        //          Der Rückgabewert liefert das XML-Dokument.
        //
        // Diese statische Methode transformiert den EBICS-Datenpuffer in ein XML-Dokument.
        //
        // Exceptions:
        //   ArgumentException
        //
        public static XmlDocument DataToXml(EbicsDataBuffer d)
        {
            if (d == null)
            {
                throw new ArgumentNullException();
            }

            XmlDocument xmlDocument = null;

            // The using block disposes the stream even if parsing throws. The explicit Close
            // inside it runs only on success.
            using (Stream aStream = d.OpenRead())
            {
                xmlDocument = StreamToXml(aStream);
                aStream.Close();
            }

            return xmlDocument;
        }

        public static XmlDocument StreamToXml(Stream aStream)
        {
            if (aStream == null)
            {
                throw new ArgumentNullException();
            }

            XmlDocument doc = new XmlDocument();

            // PreserveWhitespace has to be set before Load, because it decides whether whitespace
            // nodes are kept while parsing. Malformed input makes Load throw an XmlException.
            doc.PreserveWhitespace = true;
            
            doc.Load(aStream);
            
            return doc;
        }
        
        public static string FormatXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException();
            }

            // 40000 is only the starting capacity; the builder grows for larger documents.
            StringBuilder aStrBuilder = new StringBuilder(40000);

            XmlWriterSettings aSettings = new XmlWriterSettings();
            aSettings.Indent = true;
            aSettings.IndentChars = "\t";
            aSettings.Encoding = new UTF8Encoding(false);
            XmlWriter aWriter = XmlWriter.Create(aStrBuilder, aSettings);

            try
            {
                xmlDocument.WriteTo(aWriter);
                aWriter.Flush();
            }
            finally
            {
                aWriter.Close();
            }

            return aStrBuilder.ToString();
        }
        
        public static void TraceXml(XmlDocument xmlDocument)
        {
            // Traces the tab-indented form from FormatXml, so the trace can differ in whitespace
            // from the bytes actually sent or received.
            TraceLine(FormatXml(xmlDocument));
        }

        public static void TraceLine(string sText, params object[] vaParams)
        {
            // string.Format runs only when arguments are given. Text containing braces, such as
            // XML or header dumps, is therefore written as it is instead of being parsed as a
            // format string.
            Trace.WriteLine(vaParams.Length != 0 ? string.Format(sText, vaParams) : sText);
        }
        
        internal static XmlElement AppendElement(XmlElement xmlParent, string sElementTag, string sElementNamespace, string sElementValue)
        {
            if (xmlParent == null || sElementTag == null || sElementNamespace == null)
            {
                throw new ArgumentNullException();
            }

            if (sElementTag == string.Empty || sElementNamespace == string.Empty)
            {
                throw new ArgumentException();
            }

            // A null value adds nothing and returns null, so optional fields can be passed
            // straight through. An empty string still creates an empty element.
            if (sElementValue != null)
            {
                XmlElement xmlElem = xmlParent.OwnerDocument.CreateElement(sElementTag, sElementNamespace);
                xmlElem.InnerText = sElementValue;
                xmlParent.AppendChild(xmlElem);
                return xmlElem;
            }

            return null;
        }

        internal static string GetElement(XmlElement xmlParent, string sElementTag, string sElementNamespace)
        {
            if (xmlParent == null || sElementTag == null || sElementNamespace == null)
            {
                throw new ArgumentNullException();
            }

            if (sElementTag == string.Empty || sElementNamespace == string.Empty)
            {
                throw new ArgumentException();
            }

            // The indexer returns the first direct child element with this local name and
            // namespace URI. The result is null if there is none, otherwise that element's
            // InnerText, which includes the text of nested elements.
            XmlElement xmlElement = xmlParent[sElementTag, sElementNamespace];

            if (xmlElement == null)
            {
                return null;
            }

            return xmlElement.InnerText;
        }

        // Helper method for locating elements without namespaces knowlege;
        public static XmlElement NextSibling(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException();
            }

            // Skips non-element nodes such as whitespace or comments and stops at the first
            // following element. That element is returned only if its local name equals the
            // current one, whatever its namespace; otherwise the result is null. Example: in <A/>
            // <!--x--> <A/> <B/>, starting at the first A returns the second A, and starting at
            // the second A returns null.
            XmlNode xmlNode = xmlElement.NextSibling;

            for (; ; )
            {
                if (xmlNode == null)
                {
                    xmlElement = null;
                    break;
                }

                if (xmlNode.NodeType == XmlNodeType.Element)
                {
                    // xmlElement still refers to the starting element here, because it is
                    // reassigned only as the loop ends.
                    if (xmlNode.LocalName == xmlElement.LocalName)
                    {
                        xmlElement = (XmlElement) xmlNode;
                    }
                    else
                    {
                        xmlElement = null;
                    }
                    
                    break;
                }

                xmlNode = xmlNode.NextSibling;
            }

            return xmlElement;
        }

        public static void ValidateXml(XmlDocument xmlDocument, EbicsVersion nVersion, bool fSignatureNamespace)
        {
        }

        #endregion
        
        #region Internal and private methods

        internal static string FormatHex(byte[] vb, int nOffset, int nLength, int nColumns)
        {
            StringBuilder sbHex = new StringBuilder(256);

            for (int i = 0; i < nLength; i++)
            {
                sbHex.Append(vb[nOffset + i].ToString("X2"));

                if (i + 1 < nLength)
                {
                    if (((i + 1) % nColumns) == 0)
                    {
                        sbHex.Append(Environment.NewLine);
                    }
                    else
                    {
                        sbHex.Append(' ');
                    }
                }
            }

            return sbHex.ToString();
        }

        internal static string FormatHex(byte[] vb, int nColumns)
        {
            // Formats the whole array. FormatFingerprint calls it with nHalf columns for the
            // two-line layout and with the full length for one line.
            return FormatHex(vb, 0, vb.Length, nColumns);
        }
        
        #endregion

        #region Private static data

        // Liste der bekannten Hosts;
        // gemäß http://www.ebics.org.

        static string[] g_vsHostTable = new string[]
        {
            // Multivia
            "EBICSGAD",
            "https://ebics.multivia-suite.de/ebicsweb/ebicsweb",

            // Fiducia
            "FIDUCIA1",
            "https://ebics.fiducia.de/apps/CS",
            "FIDUCIA2",
            "https://ebics.fiducia.de/apps/CS",
            "FIDUCIA3",
            "https://ebics.fiducia.de/apps/CS",
            "FIDUCIA4",
            "https://ebics.fiducia.de/apps/CS",

            // Commerzbank
            "CBKEBIX1",
            "https://ebicsveu.commerzbank.com/ebicsweb/ebicsweb",

            // Deutsche Bank
            "DEUBAGTB",
            "https://ebics.db.com/ebicsweb/ebicsweb",

            // Sparkasse
            "EBICSSPK",
            "https://sparkasse.prosystemsit.de/ebicsweb/ebicsweb",

            // Dresdner
            "DRESDNER",
            "https://ebics.dresdner-bank.de/cs/CS",

            // Post Bank
            "POSTBANK",
            "https://ebanking.postbank.de/tristan/ebics",

            // Apotheken- und Ärztebank
            "APO",
            "https://multicash.apobank.de/",

            // SEB
            "SEBAGIBS",
            "https://www.seb-multiweb.de/mv-ebics",

            // Freiburger
            "BFS",
            "https://ebics.sozialbank.de",

            // Hamburger Sparkasse AG
            "HASPA",
            "https://ebics.efis3.de",

            // Hypovereinsbank
            "HVB",
            "https://multiweb.hypovereinsbank.de/mv-ebics/ebics",

            // HSH Nordbank
            "ELKOKL02",
            "https://ebanking.hsh-nordbank-banking.de/tristan/ebics",

            // SDV Bank
            "SDVEBIXP",
            "https://ebics.sparda.de/ebicsweb/ebicsweb",

            // Helaba
            "HELABA",
            "https://www.ebics.helaba.de/EBICS/",

            // Santander Consumer Bank
            "SANEBICS",
            "https://ebics.santanderbank.de/ebics",

            // Sparkasse Marburg Biedenkopf
            "EBICSVB",
            "https://ebics.zv-mittelhessen.de/",

            // EDEKA Bank
            "EDEKA",
            "https://ebics.edekabank.de/ebics/",

            // Sparkasse Marburg Biedenkopf
            "EBICSVB",
            "https://ebics.zv-mittelhessen.de/",
            
            // Commet Ebics V3 Server
            "CSEBICS",
            "https://ebics.directlink-server.ch/ebicsserver/ebics.aspx",

            // Eb@ics la banque Wormser Frères / EBIXQUAL
            "EBIXQUAL",
            "https://server-ebics.webank.fr:28103/WbkPortalFileTransfert/EbicsProtocol"
        };

        #endregion
    }

    #endregion
}
