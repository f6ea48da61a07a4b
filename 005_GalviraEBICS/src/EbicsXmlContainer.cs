using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Galvira.SmartCard;
using Galvira.Crypto;

namespace Galvira.EBICS
{
    /// <summary>
    /// Represents an EBICS CONTAINER.
    /// Contains methods to build, modify, and persist the container a whole
    /// </summary>
    public class EbicsXmlContainer : EbicsElement, ICollection<EbicsXmlContainerMessage>
    {
		private string m_sNamespace;
        private string m_sSchemaLocation;

        private string m_sSenderId;
        private string m_sIdType;
        private string m_sTimeStamp;

        private DateTime m_dtCreDtTm;

        private const string XMLSCHEMAINSTANCENAMESPACE = "http://www.w3.org/2001/XMLSchema-instance";
        public const string NAMESPACE_CONTAINER_NNN_002_02 = "urn:conxml:xsd:container.nnn.002.02";
        public const string NAMESPACE_CONTAINER_NNN_003_02 = "urn:conxml:xsd:container.nnn.003.02";


        /// <summary>Returns the 'inner-message' XML tag for a given EBICS order type (PAIN ID) or null if unknown.</summary>
        public static string GetMessageTag(string sPainId)
        {
            if (sPainId == null) { throw new ArgumentNullException(); }
            if (sPainId.Length != 15) { return null; }
            switch (sPainId.Substring(0, 9))
            {
                case "pain.001.": return "MsgPain001";
                case "pain.008.": return "MsgPain008";
                case "pain.002.": return "MsgPain002";
                default: return null;
            }
        }

        /// <summary>Returns the XML namespace for a given EBICS order type (PAIN ID) or null if unknown.</summary>
        public static string GetNamespace(string sPainId)
        {
            switch(sPainId)
            {
                case "pain.001.002.03":
                case "pain.008.002.02":
                case "pain.002.002.03":
                    return NAMESPACE_CONTAINER_NNN_002_02;
                case "pain.001.003.03":
                case "pain.008.003.02":
                case "pain.002.003.03":
                    return NAMESPACE_CONTAINER_NNN_003_02;
                default:
                    return null;
            }
        }

        /// <summary>Returns the XML name of the XSD schema file for the given XML namespace or null if unknown.</summary>
        public static string GetSchemaLocation(string sNamespace)
        {
            switch (sNamespace)
            {
                case NAMESPACE_CONTAINER_NNN_002_02: return "container.nnn.002.02.xsd";
                case NAMESPACE_CONTAINER_NNN_003_02: return "container.nnn.003.02.xsd";
                default: return null;
            }
        }


        List<EbicsXmlContainerMessage> m_vMessages = new List<EbicsXmlContainerMessage>();


        /// <summary>
        /// Creates an empty, modifiable container object without any inner messages other than the creation time stamp.
        /// </summary>
        /// <param name="sNamespace">Optional namespace to use in the CONTAINER element and to expect for inner messages. Leave null to derive from first added inner message.</param>
        /// <param name="sSchemaLocation">Optional relative path/file name of XML schema file. Leave null.</param>
        public EbicsXmlContainer(string sNamespace = null, string sSchemaLocation = null)
        {
            m_sNamespace = sNamespace;
            m_sSchemaLocation = sSchemaLocation;
        }


		/// <summary>Namespace to use in the CONTAINER element and to expect for inner messages. May be null (if not known yet).</summary>
        public string Namespace
        {
			get { return m_sNamespace; }
        }

        /// <summary>Optional relative path/filename of the XSD schema to use for the CONTAINER element.</summary>
        public string SchemaLocation
        {
            get { return m_sSchemaLocation; }
            set { m_sSchemaLocation = value; }
        }

        /// <summary>Sender ID of the inner messages. Leave null to create a container without envelope.</summary>
        public string SenderId
        {
            get { return m_sSenderId; }
            set
            {
                if (value != null && value.Length > 22) { throw new ArgumentException(); }
                m_sSenderId = value;
            }
        }

        /// <summary>ID type of the optional CONTAINER envelope. Leave null to use default ("EBIC").</summary>
        public string IdType
        {
            get { return m_sIdType; }
            set
            {
                if (value != null && value.Length > 4) { throw new ArgumentException(); }
                m_sIdType = value;
            }
        }

        /// <summary>Optional time stamp of the CONTAINER envelope. Leave null to generate automatically.</summary>
        public string TimeStamp
        {
            get { return m_sTimeStamp; }
        }

        /// <summary>Returns the creation time stamp of this CONTAINER.</summary>
        public DateTime CreationDateTime
        {
            get { return m_dtCreDtTm; }
        }


        /// <summary>Adds the given XmlElement as a new inner message to this CONTAINER.</summary>
        /// <param name="xmlDocument">The XmlElement containing the message to add. Must NOT be a complete document with XML Declaration!</param>
        /// <param name="sMessageTag">Required when the message does not contain a tag using a PAIN namespace (such as MsgEbicsTransport)</param>
        /// <param name="sNamespace">Required when the message does not contain a tag using a PAIN namespace (such as MsgEbicsTransport)</param>
        /// <returns>The EbicsXmlContainerMessage object wrapping the inner message.</returns>
        public EbicsXmlContainerMessage AddMessage(XmlElement xmlDocument, string sMessageTag = null, string sNamespace = null)
        {
            if (xmlDocument == null) { throw new ArgumentNullException(); }

            string sMessageNamespace = xmlDocument.NamespaceURI;
            Regex aRegex = new Regex(@"(pain\.\d{3}\.\d{3}\.\d{2})");
            Match aMatch = aRegex.Match(sMessageNamespace);
            string sPainId;

            if (aMatch.Success)
            {
                sPainId = aMatch.Groups[1].Value;
                if (String.IsNullOrEmpty(sMessageTag)) { sMessageTag = GetMessageTag(sPainId); }
                if (String.IsNullOrEmpty(sNamespace)) { sNamespace = GetNamespace(sPainId); }
            }

            if (String.IsNullOrEmpty(sMessageTag) || String.IsNullOrEmpty(sNamespace))
            {
                throw new ArgumentException();
            }

            EbicsXmlContainerMessage aMessage = new EbicsXmlContainerMessage(sMessageTag, sNamespace);
            aMessage.Document = xmlDocument;
            Add(aMessage);
            return aMessage;
        }

        /// <summary>Parses the given data buffer to XML and adds the element as a new inner message to this CONTAINER.</summary>
        /// <param name="aMessageBuffer">The buffer containing the XML message to add. Must NOT be a complete document with XML Declaration!</param>
        /// <param name="sMessageTag">Required when the message does not contain a tag using a PAIN namespace (such as MsgEbicsTransport)</param>
        /// <param name="sNamespace">Required when the message does not contain a tag using a PAIN namespace (such as MsgEbicsTransport)</param>
        /// <returns>The EbicsXmlContainerMessage object wrapping the inner message.</returns>
        public EbicsXmlContainerMessage AddMessage(EbicsDataBuffer aMessageBuffer, string sMessageTag = null, string sNamespace = null)
        {
            if (aMessageBuffer == null) { throw new ArgumentNullException(); }

            XmlDocument xmlMessageDocument = EbicsUtil.DataToXml(aMessageBuffer);
            return AddMessage(xmlMessageDocument.DocumentElement, sMessageTag, sNamespace);
        }


        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion)
        {
            if (String.IsNullOrEmpty(m_sNamespace)) { m_sNamespace = NAMESPACE_CONTAINER_NNN_003_02; }
            if (m_dtCreDtTm == DateTime.MinValue) { m_dtCreDtTm = DateTime.Now; }
            XmlElement xmlContainer = xmlDocument.CreateElement("conxml", m_sNamespace);
            xmlContainer.SetAttribute("xmlns", m_sNamespace);

            if (m_sSchemaLocation != null)
            {
                xmlContainer.SetAttribute("xmlns:xsi", XMLSCHEMAINSTANCENAMESPACE);
                xmlContainer.SetAttribute("schemaLocation", XMLSCHEMAINSTANCENAMESPACE, m_sNamespace + " " + m_sSchemaLocation);
            }

            if (!String.IsNullOrEmpty(m_sSenderId))
            {
                XmlElement xmlContainerId = xmlDocument.CreateElement("ContainerId", m_sNamespace);
                xmlContainer.AppendChild(xmlContainerId);

                EbicsUtil.AppendElement(xmlContainerId, "SenderId", m_sNamespace, m_sSenderId);
                if (String.IsNullOrEmpty(m_sIdType)) { m_sIdType = "EBIC"; }
                EbicsUtil.AppendElement(xmlContainerId, "IdType", m_sNamespace, m_sIdType);
                if (String.IsNullOrEmpty(m_sTimeStamp)) { m_sTimeStamp = m_dtCreDtTm.ToString("HHmmssfff"); }
                EbicsUtil.AppendElement(xmlContainerId, "TimeStamp", m_sNamespace, m_sTimeStamp);
            }

            EbicsUtil.AppendElement(xmlContainer, "CreDtTm", m_sNamespace, XmlConvert.ToString(m_dtCreDtTm.ToUniversalTime(), "yyyy-MM-ddTHH:mm:ss") + "Z");

            foreach (var aMessage in m_vMessages)
            {
                XmlElement xmlMessage = aMessage.BuildXml(xmlDocument, nVersion);
                xmlContainer.AppendChild(xmlMessage);
                aMessage.HashXml(xmlMessage);
            }

            return xmlContainer;
        }


        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
        {
            if (xmlElement.LocalName != "conxml") { throw new EbicsException("EbicsXmlContainer: Wrong tag " + xmlElement.LocalName); }

            m_sNamespace = xmlElement.NamespaceURI;
            m_sSchemaLocation = null;
            m_sSenderId = null;
            m_sIdType = null;
            m_sTimeStamp = null;
            m_dtCreDtTm = DateTime.MinValue;
            m_vMessages.Clear();

            if (String.IsNullOrEmpty(m_sNamespace)) { throw new EbicsException("EbicsXmlContainer: Missing conxml namespace!"); }

            XmlAttribute xmlSchemaLocationA = xmlElement.Attributes["schemaLocation", XMLSCHEMAINSTANCENAMESPACE];
            if (xmlSchemaLocationA != null && !String.IsNullOrEmpty(xmlSchemaLocationA.Value))
            {
                string[] vSchemaLocation = _Split(xmlSchemaLocationA.Value);
                for (int i = 1; i < vSchemaLocation.Length; i++)
                {
                    if (vSchemaLocation[i - 1] == m_sNamespace)
                    {
                        m_sSchemaLocation = vSchemaLocation[i];
                        break;
                    }
                }
            }

            XmlElement xmlContainerId = xmlElement["ContainerId", m_sNamespace];
            if (xmlContainerId != null)
            {
                m_sSenderId = EbicsUtil.GetElement(xmlContainerId, "SenderId", m_sNamespace);
                m_sIdType = EbicsUtil.GetElement(xmlContainerId, "IdType", m_sNamespace);
                m_sTimeStamp = EbicsUtil.GetElement(xmlContainerId, "TimeStamp", m_sNamespace);
            }

            XmlElement xmlCreDtTm = xmlElement["CreDtTm", m_sNamespace];
            m_dtCreDtTm = XmlConvert.ToDateTime(xmlCreDtTm.InnerText, XmlDateTimeSerializationMode.Local);

            for (XmlNode xmlChild = xmlCreDtTm.NextSibling; xmlChild != null; xmlChild = xmlChild.NextSibling)
            {
                if (xmlChild.NodeType == XmlNodeType.Element)
                {
                    EbicsXmlContainerMessage aMessage = new EbicsXmlContainerMessage(xmlChild.LocalName, m_sNamespace);
                    aMessage.ParseXml((XmlElement)xmlChild, nVersion);
                    m_vMessages.Add(aMessage);
                }
            }
        }


        public void Add(EbicsXmlContainerMessage aMsg)
        {
            if (aMsg == null) { throw new ArgumentNullException(); }
            if (String.IsNullOrEmpty(m_sNamespace)) { m_sNamespace = aMsg.Namespace; }
            if (aMsg.Namespace != m_sNamespace) { throw new NotSupportedException("EbicsXmlContainer: Wrong Namespace!"); }
            if (m_vMessages.Count > 0 && m_vMessages[0].MessageTag != aMsg.MessageTag) { throw new NotSupportedException("EbicsXmlContainer: Wrong MessageTag!"); }
            m_vMessages.Add(aMsg);
        }


        void ICollection<EbicsXmlContainerMessage>.Clear()
        {
            m_vMessages.Clear();
        }

        public bool Contains(EbicsXmlContainerMessage aMsg)
        {
            return m_vMessages.Contains(aMsg);
        }

        public void CopyTo(EbicsXmlContainerMessage[] vArray, int nIndex)
        {
            m_vMessages.CopyTo(vArray, nIndex);
        }

        public int Count
        {
            get { return m_vMessages.Count; }
        }

        bool ICollection<EbicsXmlContainerMessage>.IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(EbicsXmlContainerMessage aMsg)
        {
            return m_vMessages.Remove(aMsg);
        }

        public IEnumerator<EbicsXmlContainerMessage> GetEnumerator()
        {
            return m_vMessages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_vMessages.GetEnumerator();
        }


        /// <summary>Splits given string to tokens at whitespace characters.</summary>
        private static string[] _Split(string s)
        {
            List<string> vTokens = new List<string>();
            s = s.Trim() + ' ';
            int iBegin = 0;
            bool fToken = true;
            for (int i = 0; i < s.Length; i++)
            {
                Char ci = s[i];
                bool fWhite = (ci == ' ' || ci == '\t' || ci == '\r' || ci == '\n');
                if (fToken)
                {
                    if (fWhite)
                    {
                        vTokens.Add(s.Substring(iBegin, i - iBegin));
                        fToken = false;
                    }
                }
                else
                {
                    if (!fWhite)
                    {
                        iBegin = i;
                        fToken = true;
                    }
                }
            }
            return vTokens.ToArray();
        }

    } // class
}
