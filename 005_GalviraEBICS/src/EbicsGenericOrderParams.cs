/*
 * Wraps an EbicsParameters collection as a GenericOrderParams XML element. The collection is
 * created once and only ever reached through Parameters.
 */
using System;
using System.Xml;


namespace Galvira.EBICS
{
    // class EbicsGenericOrderParams
    // ----------------------------
    public class EbicsGenericOrderParams: EbicsElement
    {
        public EbicsGenericOrderParams() {}

        public EbicsParameters Parameters {
            get { return m_vParameters; }
        }

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion) {
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            XmlElement xmlGenericOrderParams = xmlDocument.CreateElement("GenericOrderParams", sNamespace);
            // The parameters write their own children into the new element.
            m_vParameters.AppendXml(xmlGenericOrderParams, nVersion);
            return xmlGenericOrderParams;
        }

        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion) {
            // Only the local name is checked before the parameters read the element's children.
            if(xmlElement.LocalName != "GenericOrderParams") throw new EbicsException("EbicsGenericOrderParams: Bad XML");
            m_vParameters.ExtractXml(xmlElement, nVersion);
        }

        private EbicsParameters m_vParameters = new EbicsParameters();
    }
}
