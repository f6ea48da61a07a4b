/*
 * Builds and reads an order-params element whose tag name is supplied by the caller. It holds an
 * optional list of order types written as one space-separated OrderTypes child. The list is set
 * only by ParseXml.
 */
using System;
using System.Xml;


namespace Galvira.EBICS
{
    // class EbicsHVListOrderParams
    // --------------------------
    public class EbicsHVListOrderParams: EbicsElement
    {
        public EbicsHVListOrderParams(String sOrderParamsTag)
        {
            if(sOrderParamsTag == null) throw new ArgumentNullException();
            // An empty tag would not be a valid XML element name, so it is refused along with
            // null.
            if(sOrderParamsTag == "") throw new ArgumentException("OrderParamsTag");
            m_sOrderParamsTag = sOrderParamsTag;
        }

        public String OrderParamsTag
        {
            get { return m_sOrderParamsTag; }
        }

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion)
        {
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            XmlElement xmlElement = xmlDocument.CreateElement(m_sOrderParamsTag, sNamespace);
            // With no list, the element is written with no OrderTypes child.
            if(m_vsOrderTypes != null) {
                // For example the types { "T01", "T02" } become "T01 T02".
                String sOrderTypes = String.Join(" ", m_vsOrderTypes);
                XmlElement xmlOrderTypes = xmlDocument.CreateElement("OrderTypes", sNamespace);
                xmlOrderTypes.InnerText = sOrderTypes;
                xmlElement.AppendChild(xmlOrderTypes);
            }
            return xmlElement;
        }

        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
        {
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            // The tag is taken from the parsed element itself, so any element name is accepted.
            m_sOrderParamsTag = xmlElement.LocalName;
            m_vsOrderTypes = null;
            String sOrderTypes = EbicsUtil.GetElement(xmlElement, "OrderTypes", sNamespace);
            if(sOrderTypes != null) {
                // Split() with no arguments splits on whitespace; two spaces in a row produce an
                // empty entry.
                m_vsOrderTypes = sOrderTypes.Split();
            }
        }

        private String   m_sOrderParamsTag;
        private String[] m_vsOrderTypes;
    }
}
