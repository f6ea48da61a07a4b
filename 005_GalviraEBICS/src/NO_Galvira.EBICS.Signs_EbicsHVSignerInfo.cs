/*
 * Represents one signer entry (partner, user, name, timestamp and authorisation level) under a
 * caller-chosen element tag. Public code can only read the values. They are filled by ParseXml,
 * which resets every field first, and written back by BuildXml. Missing parts are skipped on
 * output and become null, or MinValue for the timestamp, on input.
 */
using System;
using System.Xml;


namespace Galvira.EBICS
{
    // class EbicsHVSignerInfo
    // ---------------------
    public class EbicsHVSignerInfo: EbicsElement
    {
        //  Constructors
        //  ------------

        internal EbicsHVSignerInfo(String sElementTag) {
            if(sElementTag == null) throw new ArgumentNullException();
            // An empty tag would not be a valid element name, so only a non-empty one is accepted.
            if(sElementTag == "") throw new ArgumentException("ElementTag");
            m_sElementTag = sElementTag;
        }


        //  Properties
        //  ----------

        internal String ElementTag {
            get { return m_sElementTag; }
        }
        public String PartnerID {
            get { return m_sPartnerID; }
        }
        public String UserID {
            get { return m_sUserID; }
        }
        public String Name {
            get { return m_sName; }
        }
        public DateTime Timestamp {
            get { return m_tTimestamp; }
        }
        public String AuthorisationLevel {
            get { return m_sAuthorisationLevel; }
        }


        //  Methods
        //  -------

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion) {
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            XmlElement xmlElement = xmlDocument.CreateElement(m_sElementTag, sNamespace);
            EbicsUtil.AppendElement(xmlElement, "PartnerID", sNamespace, m_sPartnerID);
            EbicsUtil.AppendElement(xmlElement, "UserID", sNamespace, m_sUserID);
            EbicsUtil.AppendElement(xmlElement, "Name", sNamespace, m_sName);
            // A MinValue timestamp means unset, and no Timestamp child is written for it.
            if(m_tTimestamp > DateTime.MinValue) {
                // Utc mode converts the value to UTC before formatting, so a local time is
                // shifted.
                String sTimestamp = XmlConvert.ToString(m_tTimestamp, XmlDateTimeSerializationMode.Utc);
                EbicsUtil.AppendElement(xmlElement, "Timestamp", sNamespace, sTimestamp);
            }
            if(m_sAuthorisationLevel != null) {
                XmlElement xmlPermission = xmlDocument.CreateElement("Permission", sNamespace);
                // The level is written as an attribute of a Permission child rather than as text.
                xmlPermission.SetAttribute("AuthorisationLevel", m_sAuthorisationLevel);
                xmlElement.AppendChild(xmlPermission);
            }
            return xmlElement;
        }

        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion) {
            // The tag follows the parsed element's name, so BuildXml afterwards writes the same
            // tag.
            m_sElementTag = xmlElement.LocalName;
            m_sPartnerID = null;
            m_sUserID = null;
            m_sName = null;
            m_tTimestamp = DateTime.MinValue;
            m_sAuthorisationLevel = null;
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            m_sPartnerID = EbicsUtil.GetElement(xmlElement, "PartnerID", sNamespace);
            m_sUserID = EbicsUtil.GetElement(xmlElement, "UserID", sNamespace);
            m_sName = EbicsUtil.GetElement(xmlElement, "Name", sNamespace);
            String sTimestamp = EbicsUtil.GetElement(xmlElement, "Timestamp", sNamespace);
            if(sTimestamp != null) {
                // RoundtripKind keeps the offset or UTC marker from the text in the DateTime's
                // Kind.
                m_tTimestamp = XmlConvert.ToDateTime(sTimestamp, XmlDateTimeSerializationMode.RoundtripKind);
            }
            XmlElement xmlPermission = xmlElement["Permission", sNamespace];
            if(xmlPermission != null) {
                String sAuthorisationLevel = xmlPermission.GetAttribute("AuthorisationLevel");
                // GetAttribute returns "" when the attribute is absent, and that case is stored as
                // null to match "not set".
                m_sAuthorisationLevel = (sAuthorisationLevel != "") ? sAuthorisationLevel : null;
            }
        }


        // Fields
        //--------

        private String    m_sElementTag;
        private String    m_sPartnerID;
        private String    m_sUserID;
        private String    m_sName;
        private DateTime  m_tTimestamp;
        private String    m_sAuthorisationLevel;
    }
}
