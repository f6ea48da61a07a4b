/*
 * Holds one account description and converts it to and from an AccountInfo element in the EBICS
 * namespace for a given version. BuildXml writes ID and Currency as attributes and the numbers,
 * bank codes and holder as child elements. ParseXml reads the same shape back, first calling Clear
 * so that any field absent from the element ends up null. An international flag on the
 * AccountNumber and BankCode elements decides which of two fields a value belongs to: the national
 * account number or the IBAN, and the national bank code or the BIC.
 */
#region Using directives
using System.Xml;
#endregion

namespace Galvira.EBICS
{
	#region class EbicsAccountInfo
	public class EbicsAccountInfo : EbicsElement
	{
		private string m_sID;
		private string m_sCurrency;
		private string m_sAcctNo;
		private string m_sIBAN;
		private string m_sBankCode;
		private string m_sBIC;
		private string m_sAcctHolder;

		/// <summary>
		/// Resets every field to null; ParseXml calls it before reading, so no value from an
		/// earlier parse survives.
		/// </summary>
		internal void Clear()
		{
			m_sID = null;
			m_sCurrency = null;
			m_sAcctNo = null;
			m_sIBAN = null;
			m_sBankCode = null;
			m_sBIC = null;
			m_sAcctHolder = null;
		}

		public string ID
		{
			get { return m_sID; }
			set { m_sID = value; }
		}

		public string Currency
		{
			get { return m_sCurrency; }
			set { m_sCurrency = value; }
		}

		public string AcctNo
		{
			get { return m_sAcctNo; }
			set { m_sAcctNo = value; }
		}

		public string IBAN
		{
			get { return m_sIBAN; }
			set { m_sIBAN = value; }
		}

		public string BankCode
		{
			get { return m_sBankCode; }
			set { m_sBankCode = value; }
		}

		public string BIC
		{
			get { return m_sBIC; }
			set { m_sBIC = value; }
		}

		public string AccountHolder
		{
			get { return m_sAcctHolder; }
			set { m_sAcctHolder = value; }
		}

		public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion)
		{
			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);

			XmlElement xml = xmlDocument.CreateElement("AccountInfo", sEbicsNamespace);

			if (m_sID != null)
			{
				xml.SetAttribute("ID", m_sID);
			}

			if (m_sCurrency != null)
			{
				xml.SetAttribute("Currency", m_sCurrency);
			}

			// international = false
			XmlElement xmlNode = EbicsUtil.AppendElement(xml, "AccountNumber",
													sEbicsNamespace, m_sAcctNo);
			// The result of AppendElement is tagged only when it is an element; a null result
			// leaves nothing to tag.
			if(xmlNode != null)
			{
				xmlNode.SetAttribute("international", "false");
			}

			// international = true
			xmlNode = EbicsUtil.AppendElement(xml, "AccountNumber",
													sEbicsNamespace, m_sIBAN);

			if(xmlNode != null)
			{
				xmlNode.SetAttribute("international", "true");
			}

			// international = false
			xmlNode = EbicsUtil.AppendElement(xml, "BankCode",
													sEbicsNamespace, m_sBankCode);
			if(xmlNode != null)
			{
				xmlNode.SetAttribute("international", "false");
			}

			// international = true
			xmlNode = EbicsUtil.AppendElement(xml, "BankCode",
													sEbicsNamespace, m_sBIC);
			if(xmlNode != null)
			{
				xmlNode.SetAttribute("international", "true");
			}

			EbicsUtil.AppendElement(xml, "AccountHolder", sEbicsNamespace, m_sAcctHolder);

			return xml;
		}

		public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
		{
			if (xmlElement.LocalName != "AccountInfo")
				throw new EbicsException("EbicsAccountInfo: Bad XML");

			Clear();

			string sAttrValue = xmlElement.GetAttribute("ID");

			// GetAttribute yields an empty string for a missing attribute, so an empty ID is
			// treated the same as no ID and the field stays null.
			if (sAttrValue != null && sAttrValue != "")
			{
				m_sID = sAttrValue;
			}

			sAttrValue = xmlElement.GetAttribute("Currency");

			if (sAttrValue != null && sAttrValue != "")
			{
				m_sCurrency = sAttrValue;
			}

			// Walks direct children only and skips text and comments. Children are matched by
			// local name alone, so their namespace is not checked, unknown names are ignored, and
			// a repeated name overwrites the earlier value.
			for ( XmlNode aChildNode = xmlElement.FirstChild; 
				aChildNode != null; aChildNode = aChildNode.NextSibling)
			{
				if (aChildNode.NodeType == XmlNodeType.Element)
				{
					xmlElement = (XmlElement)(aChildNode);

					string value = xmlElement.InnerText;
					bool international = false;

					sAttrValue = xmlElement.GetAttribute("international");

					// A missing international attribute means national. XmlConvert.ToBoolean
					// accepts true, false, 1 or 0 and throws FormatException on anything else, for
					// example "yes".
					if (sAttrValue != null && sAttrValue != "")
					{
						international = XmlConvert.ToBoolean(sAttrValue);
					}

					switch (xmlElement.LocalName)
					{
						case "AccountNumber":
							if (international)
								m_sIBAN = value;
							else
								m_sAcctNo = value;
							break;
						case "BankCode":
							if (international)
								m_sBIC = value;
							else
								m_sBankCode = value;
							break;
						case "AccountHolder":
							m_sAcctHolder = value;
							break;
					}
				}
			}
		}
	}
	#endregion
}
