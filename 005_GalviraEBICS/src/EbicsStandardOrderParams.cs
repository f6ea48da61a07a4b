/*
 * Holds the optional date range of an EBICS StandardOrderParams element, writing it as a DateRange
 * child when set and reading it back from one. Both methods take the namespace from the EBICS
 * version, so a DateRange child in another namespace is not found.
 */
using System;
using System.Xml;

namespace Galvira.EBICS
{
	//
	// EbicsStandardOrderParams.
	//
	public class EbicsStandardOrderParams : EbicsElement
	{
		private EbicsDateRange m_aDateRange;

		//
		// Constructors.
		//
		public EbicsStandardOrderParams() 
		{
		}

		public EbicsStandardOrderParams(DateTime tFrom, DateTime tTo)
		{
			// A MinValue start means no range at all, and the end is then ignored.
			if (tFrom != DateTime.MinValue) {

				// An open end becomes today, e.g. (1 March, MinValue) gives 1 March through
				// DateTime.Today at construction time.
				if (tTo == DateTime.MinValue) {
					tTo = DateTime.Today;
				}

				m_aDateRange = new EbicsDateRange();
				m_aDateRange.DateRangeStart = tFrom;
				m_aDateRange.DateRangeEnd = tTo;
			}
		}

		//
		// Public Properties.
		//
		public EbicsDateRange DateRange
		{
			get { return m_aDateRange; }
			set { m_aDateRange = value; }
		}


		//
		// Public Methods.
		//
		public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion)
		{
			string sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);

			XmlElement xmlStandardOrderParams = xmlDocument.CreateElement("StandardOrderParams", sNamespace);

			if (m_aDateRange != null) {
				xmlStandardOrderParams.AppendChild(m_aDateRange.BuildXml(xmlDocument, nVersion));
			}

			return xmlStandardOrderParams;
		}


		public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
		{
			string sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);

			// Only the local name is checked, not the element's namespace.
			if (xmlElement.LocalName != "StandardOrderParams") {
				throw new EbicsException("EbicsStandardOrderParams: Bad XML");
			}

			// Cleared first so that parsing XML without a DateRange child leaves no range from an
			// earlier parse.
			m_aDateRange = null;

			XmlElement xmlChild = xmlElement["DateRange", sNamespace];
			if (xmlChild != null) {
				m_aDateRange = new EbicsDateRange();
				m_aDateRange.ParseXml(xmlChild, nVersion);
			}
		}
	}
}
