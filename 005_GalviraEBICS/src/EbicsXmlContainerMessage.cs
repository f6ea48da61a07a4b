using System;
using System.Xml;
using Galvira.Crypto;
using Galvira.SmartCard;

namespace Galvira.EBICS
{
    /// <summary>
    /// Represents one message inside an EbicsXmlContainer.
    /// </summary>
    public class EbicsXmlContainerMessage : EbicsElement
    {
        private string m_sMessageTag;
        private string m_sNamespace;
        private string m_sHashAlgorithm;
        private XmlElement m_aDocument;


        /// <summary>Creates an empty EbicsXmlContainerMessage.</summary>
        /// <param name="sMessageTag">XML tag name of the message including namespace prefix. Defines the message type.</param>
        /// <param name="sNamespace">XML namespace for the containing EBICS CONTAINER element. The message must use the same namespace internally.</param>
        public EbicsXmlContainerMessage(string sMessageTag, string sNamespace)
        {
            if (sMessageTag == null || sNamespace == null) { throw new ArgumentNullException(); }
            if (sMessageTag == "" || sNamespace == "") { throw new ArgumentException(); }
            m_sMessageTag = sMessageTag;
            m_sNamespace = sNamespace;
            Clear();
        }

        /// <summary>XML element name including namespace prefix ("prefix:LocalName").</summary>
        public string MessageTag
        {
            get { return m_sMessageTag; }
        }

        /// <summary>XML message namespace. This namespace is also the namespace of the hash values in the EBICS CONTAINER element.</summary>
        public string Namespace
        {
            get { return m_sNamespace; }
        }

        /// <summary>Sets the message hash algorithm name. Set to null for no message hash.</summary>
        public string HashAlgorithm
        {
            get { return m_sHashAlgorithm; }
            set { m_sHashAlgorithm = value; }
        }

        /// <summary>Sets the XML document to be carried by this message.</summary>
        public XmlElement Document
        {
            get { return m_aDocument; }
            set { m_aDocument = value; }
        }


        /// <summary>Updates the HashValue element in the given XmlElement message.</summary>
        public void HashXml(XmlElement xmlMsgRoot)
        {
            if (xmlMsgRoot == null) { throw new ArgumentNullException(); }
            if (String.IsNullOrEmpty(m_sHashAlgorithm)) { return; }
            XmlElement xmlHashValue = xmlMsgRoot["HashValue"];
            string sHash = EbicsCanonicalizer.CanonicalXml(xmlMsgRoot["Document"]).ComputeDigest(_CreateDigest()).ToHex();
            xmlHashValue.InnerText = sHash;
        }

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion)
        {
            XmlElement xmlMessage = xmlDocument.CreateElement(m_sMessageTag, m_sNamespace);

            XmlNode xmlDocumentCopy;
            if (xmlDocument != m_aDocument.OwnerDocument)
            {
                xmlDocumentCopy = xmlDocument.ImportNode(m_aDocument, /* deep: */ true);
            }
            else
            {
                xmlDocumentCopy = m_aDocument;
            }
            xmlMessage.AppendChild(xmlDocumentCopy);

            if (!String.IsNullOrEmpty(m_sHashAlgorithm))
            {
                XmlElement xmlHashAlgorithm = xmlDocument.CreateElement("HashAlgorithm", m_sNamespace);
                xmlHashAlgorithm.InnerText = m_sHashAlgorithm;
                xmlMessage.InsertBefore(xmlHashAlgorithm, xmlDocumentCopy);

                XmlElement xmlHashValue = xmlDocument.CreateElement("HashValue", m_sNamespace);
                xmlHashValue.InnerText = "X";
                xmlMessage.InsertBefore(xmlHashValue, xmlHashAlgorithm);
            }

            return xmlMessage;
        }


        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
        {
            if (xmlElement.LocalName != m_sMessageTag.Substring(m_sMessageTag.IndexOf(':') + 1)) { throw new EbicsException("EbicsXmlContainerMessage: Wrong tag " + xmlElement.LocalName); }
            Clear();

            string sHashValue = null;

            XmlElement xmlHashValue = xmlElement["HashValue", m_sNamespace];
            if (xmlHashValue != null)
            {
                sHashValue = xmlHashValue.InnerText.ToUpperInvariant();
            }

            XmlElement xmlHashAlgorithm = xmlElement["HashAlgorithm", m_sNamespace];
            if (xmlHashAlgorithm != null)
            {
                m_sHashAlgorithm = xmlHashAlgorithm.InnerText;
            }

            m_aDocument = xmlElement["Document"];
            if(m_aDocument != null && sHashValue != null)
            {
                string sCalculatedHashValue = EbicsCanonicalizer.CanonicalXml(m_aDocument).ComputeDigest(_CreateDigest()).ToHex();
                if (sHashValue != sCalculatedHashValue) { throw new EbicsException("EbicsXmlContainerMessage: Wrong hash value!"); }
            }
        }

        internal void Clear()
        {
            m_sHashAlgorithm = "SHA256";
            m_aDocument = null;
        }


        private CryDigest _CreateDigest()
        {
            return new CrySHA256();
        }

    } // class
}
