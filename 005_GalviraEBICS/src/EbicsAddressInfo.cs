/*
 * Reads an AddressInfo element into read-only name, street, post code and city strings; building
 * XML is not supported and throws NotSupportedException.
 */
#region Using directives
using System;
using System.Xml;
#endregion
namespace Galvira.EBICS
{
	public class EbicsAddressInfo : EbicsElement
	{
		private string m_sName;
		private string m_sStreet;
		private string m_sPostCode;
		private string m_sCity;

		internal void Clear()
		{
			m_sName = null;
			m_sStreet = null;
			m_sPostCode = null;
			m_sCity = null;
		}

		public string Name
		{
			get { return m_sName; }
		}

		public string Street
		{
			get { return m_sStreet; }
		}

		public string PostCode
		{
			get { return m_sPostCode; }
		}

		public string City
		{
			get { return m_sCity; }
		}

		public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion)
		{
			throw new NotSupportedException();
		}

		public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
		{
			if (xmlElement.LocalName != "AddressInfo")
				throw new EbicsException("EbicsAddressInfo Bad XML");

			// Clearing first means any child missing from this element leaves its property null
			// rather than holding a value from an earlier parse.
			Clear();

			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);            
            
			XmlElement e;

			// The indexer returns the first child with this local name in the version's EBICS
			// namespace; a same-named child in another namespace is not found.
			e = xmlElement["Name", sEbicsNamespace];
			if (e != null)
				m_sName = e.InnerText;

			e = xmlElement["Street", sEbicsNamespace];
			if (e != null)
				m_sStreet = e.InnerText;

			e = xmlElement["PostCode", sEbicsNamespace];
			if (e != null)
				m_sPostCode = e.InnerText;

			e = xmlElement["City", sEbicsNamespace];
			if (e != null)
				m_sCity = e.InnerText;
		}

	}
}
