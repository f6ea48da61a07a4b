/*
 * Builds and reads an order-params element with a caller-supplied tag that names one order by
 * PartnerID, OrderType and OrderID. The setters check lengths, with null meaning the field is
 * unset. ParseXml replaces all four fields from the element it is given.
 */
using System;
using System.Xml;


namespace Galvira.EBICS
{
    // class EbicsHVPickOrderParams
    // --------------------------
    public class EbicsHVPickOrderParams: EbicsElement
    {
        public EbicsHVPickOrderParams(String sOrderParamsTag) {
            if(sOrderParamsTag == null) throw new ArgumentNullException();
            if(sOrderParamsTag == "") throw new ArgumentException("OrderParamsTag");
            m_sOrderParamsTag = sOrderParamsTag;
        }

        public String OrderParamsTag {
            get { return m_sOrderParamsTag; }
        }

        public String PartnerID {
            get { return m_sPartnerID; }
            set {
                if(value != null) {
                    // Null clears the value; otherwise it must be between 1 and
                    // EbicsContact.MAXPARTNERIDLENGTH characters long.
                    if(value == String.Empty || value.Length > EbicsContact.MAXPARTNERIDLENGTH) throw new ArgumentException("PartnerID");
                }
                m_sPartnerID = value;
            }
        }

        public String OrderType {
            get { return m_sOrderType; }
            set {
                // Must be exactly three characters, or null.
                if(value != null && value.Length != 3) throw new ArgumentException("OrderType");
                m_sOrderType = value;
            }
        }

        public String OrderID {
            get { return m_sOrderID; }
            set {
                // Must be exactly four characters, or null.
                if(value != null && value.Length != 4) throw new ArgumentException("OrderID");
                m_sOrderID = value;
            }
        }

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion) {
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            XmlElement xmlElement = xmlDocument.CreateElement(m_sOrderParamsTag, sNamespace);
            // The children are written in the order PartnerID, OrderType, OrderID; how a null
            // value is handled is up to EbicsUtil.AppendElement.
            EbicsUtil.AppendElement(xmlElement, "PartnerID", sNamespace, m_sPartnerID);
            EbicsUtil.AppendElement(xmlElement, "OrderType", sNamespace, m_sOrderType);
            EbicsUtil.AppendElement(xmlElement, "OrderID", sNamespace, m_sOrderID);
            return xmlElement;
        }

        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion) {
            // The tag is taken from the parsed element, with no check of its name.
            m_sOrderParamsTag = xmlElement.LocalName;
            m_sPartnerID = null;
            m_sOrderType = null;
            m_sOrderID = null;
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            // Parsed values are assigned to the fields directly, so the setters' length rules are
            // not applied to them.
            m_sPartnerID = EbicsUtil.GetElement(xmlElement, "PartnerID", sNamespace);
            m_sOrderType = EbicsUtil.GetElement(xmlElement, "OrderType", sNamespace);
            m_sOrderID = EbicsUtil.GetElement(xmlElement, "OrderID", sNamespace);
        }

        private String m_sOrderParamsTag;
        private String m_sPartnerID;
        private String m_sOrderType;
        private String m_sOrderID;
    }
}
