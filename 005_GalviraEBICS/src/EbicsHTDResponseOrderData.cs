/*
 * Reads the HTD response order data into address, account and order-info objects; building it back
 * as XML is not supported. ParseXml clears all three holders and then fills them from a
 * PartnerInfo child. The holders are created once in the constructor and exposed through read-only
 * properties, so a caller's references stay valid across parses.
 */
using System;
using System.Xml;

namespace Galvira.EBICS
{
    // class EbicsHTDResponseOrderData
    // -----------------------------
    public class EbicsHTDResponseOrderData : EbicsElement
    {
        public EbicsHTDResponseOrderData() {
            m_aAddressInfo = new EbicsAddressInfo();
            m_vAccountInfos = new EbicsAccountInfos();
            m_vAuthOrderInfos = new EbicsAuthOrderInfos();
        }

        public EbicsAddressInfo AddressInfo {
            get { return m_aAddressInfo; }
        }

        public EbicsAccountInfos AccountInfos {
            get { return m_vAccountInfos; }
        }

        public EbicsAuthOrderInfos OrderInfos {
            get { return m_vAuthOrderInfos; }
        }

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion) {
            throw new NotSupportedException();
        }

        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion) {
            if(xmlElement.LocalName != "HTDResponseOrderData") throw new EbicsException("EbicsHTDResponseOrderData: Bad XML");

            // Cleared first so that a second parse does not mix with the data from a first one.
            m_aAddressInfo.Clear();
            m_vAccountInfos.Clear();
            m_vAuthOrderInfos.Clear();

            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            XmlElement xmlPartnerInfo = xmlElement["PartnerInfo", sNamespace];
            // If PartnerInfo is missing, all three holders stay empty and no error is raised.
            if(xmlPartnerInfo != null) {
                XmlElement xmlAddressInfo = xmlPartnerInfo["AddressInfo", sNamespace];
                if(xmlAddressInfo != null) m_aAddressInfo.ParseXml(xmlAddressInfo, nVersion);
                // Starts at the first AccountInfo child and moves on with EbicsUtil.NextSibling
                // until it returns null, parsing each element as one account.
                for(XmlElement xmlAccountInfo = xmlPartnerInfo["AccountInfo", sNamespace]; xmlAccountInfo != null; xmlAccountInfo = EbicsUtil.NextSibling(xmlAccountInfo)) {
                    EbicsAccountInfo aAccountInfo = new EbicsAccountInfo();
                    aAccountInfo.ParseXml(xmlAccountInfo, nVersion);
                    m_vAccountInfos.Add(aAccountInfo);
                }
                // Walks the same way from the first OrderInfo child, adding one EbicsAuthOrderInfo
                // per element.
                for(XmlElement xmlOrderInfo = xmlPartnerInfo["OrderInfo", sNamespace]; xmlOrderInfo != null; xmlOrderInfo = EbicsUtil.NextSibling(xmlOrderInfo)) {
                    EbicsAuthOrderInfo aAuthOrderInfo = new EbicsAuthOrderInfo();
                    aAuthOrderInfo.ParseXml(xmlOrderInfo, nVersion);
                    m_vAuthOrderInfos.Add(aAuthOrderInfo);
                }
            }
        }

        private EbicsAddressInfo m_aAddressInfo;
        private EbicsAccountInfos m_vAccountInfos;
        private EbicsAuthOrderInfos m_vAuthOrderInfos;
    }
}
