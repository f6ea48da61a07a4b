/*
 * Holds an optional date range as a DateRange XML element with date-only Start and End children.
 * DateTime.MinValue means unset. A range is valid when both ends are unset, or when both are set
 * and Start is not after End. BuildXml and ParseXml both enforce this rule.
 */
using System;
using System.Xml;


namespace Galvira.EBICS
{
    // class EbicsDateRange
    // -------------------
    public class EbicsDateRange: EbicsElement
    {
        public EbicsDateRange() {}

        public DateTime DateRangeStart {
            get { return m_tDateRangeStart; }
            set { m_tDateRangeStart = value; }
        }

        public DateTime DateRangeEnd {
            get { return m_tDateRangeEnd; }
            set {
                // MaxValue is refused for End; MinValue is allowed and means no end.
                if(value == DateTime.MaxValue) throw new ArgumentOutOfRangeException("EbicsDateRange.DateRangeEnd");
                m_tDateRangeEnd = value;
            }
        }

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion) {
            // A half-set range (only one end set) or a reversed range throws before any XML is
            // built.
            if(!_Validate()) throw new InvalidOperationException("EbicsDateRange.BuildXml");
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            XmlElement xmlDateRange = xmlDocument.CreateElement("DateRange", sNamespace);
            // Unset ends are left out, so an empty range yields an empty DateRange element.
            if(m_tDateRangeStart != DateTime.MinValue) {
                XmlElement xmlStart = xmlDocument.CreateElement("Start", sNamespace);
                // Written in "yyyy-MM-dd" form, so any time of day in the value is dropped.
                xmlStart.InnerText = System.Xml.XmlConvert.ToString(m_tDateRangeStart, "yyyy-MM-dd");
                xmlDateRange.AppendChild(xmlStart);
            }
            if(m_tDateRangeEnd != DateTime.MinValue) {
                XmlElement xmlEnd = xmlDocument.CreateElement("End", sNamespace);
                xmlEnd.InnerText = System.Xml.XmlConvert.ToString(m_tDateRangeEnd, "yyyy-MM-dd");
                xmlDateRange.AppendChild(xmlEnd);
            }
            return xmlDateRange;
        }

        public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion) {
            // Only the local name is checked, not the namespace of the element itself.
            if(xmlElement.LocalName != "DateRange") throw new EbicsException("EbicsDateRange: Bad XML");
            String sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            // Both ends are reset first so that values from an earlier parse do not survive when a
            // child is missing.
            m_tDateRangeStart = DateTime.MinValue;
            m_tDateRangeEnd = DateTime.MinValue;
            XmlElement xmlDateRange = xmlElement;
            if(xmlDateRange != null) {
                String sDateRangeStart = EbicsUtil.GetElement(xmlDateRange, "Start", sNamespace);
                if(sDateRangeStart != null) {
                    m_tDateRangeStart = System.Xml.XmlConvert.ToDateTime(sDateRangeStart, "yyyy-MM-dd");
                }
                String sDateRangeEnd = EbicsUtil.GetElement(xmlDateRange, "End", sNamespace);
                if(sDateRangeEnd != null) {
                    m_tDateRangeEnd = System.Xml.XmlConvert.ToDateTime(sDateRangeEnd, "yyyy-MM-dd");
                }
            }
            // Rejects input with only Start or only End, or with Start after End, though the
            // fields keep the parsed values.
            if(!_Validate()) throw new EbicsException("EbicsDateRange: Bad XML");
        }

        private bool _Validate() {
            // Both unset is a valid, empty range.
            if(m_tDateRangeStart == DateTime.MinValue && m_tDateRangeEnd == DateTime.MinValue) return true;
            if(m_tDateRangeStart == DateTime.MinValue || m_tDateRangeEnd == DateTime.MinValue || m_tDateRangeStart > m_tDateRangeEnd) return false;
            return true;
        }

        private DateTime m_tDateRangeStart;
        private DateTime m_tDateRangeEnd;
    }
}
