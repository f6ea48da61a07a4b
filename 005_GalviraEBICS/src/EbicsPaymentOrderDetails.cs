/*
 * Holds the summary of a batch of payment orders: order count, total amount, currency, checksum
 * strings and the first order's party and account data. These values are filled either from a
 * line-based "Name: Value" display text or from XML, and are written back to XML. ParseDisplayFile
 * maps German and English labels to fields, and for most fields keeps the first value it finds.
 * Its two number helpers choose German or invariant formatting from the shape of the value.
 * ParseXml clears all fields before reading, AppendXml writes everything except the title and
 * checksums, and AugmentPaymentOrderDetails copies over only the non-empty values of another
 * instance.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Text.RegularExpressions;
using System.IO;

namespace Galvira.EBICS
{
	/// <summary>
	/// This represents the "HVZPaymentOrderDetails" element of the HVZ (DE) response document.
	/// </summary>
	public class EbicsPaymentOrderDetails : EbicsElement
	{
		private	string				m_sTitle;
		private	int					m_nTotalOrders;
		/// <summary>
		/// Zero serves as "not yet set" for this field and for the order count, so a real total of
		/// zero can be replaced by a later matching line.
		/// </summary>
		private	decimal				m_nTotalAmount;
		private	string				m_sCurrency;
		private	string				m_sFirstOrderPartyInfo;
		private	string				m_sAcctNoCheckSum;
		private	string				m_sBankCodeCheckSum;
		private	EbicsAccountInfo	m_aFirstOrderAccountInfo;


		// ** PROPERTIES


		/// <summary>
		/// The report title.
		/// </summary>

		public string Title		{ get { return m_sTitle;} }

		/// <summary>
		/// The total numbers of payment orders processed.
		/// </summary>
		
		public int TotalOrders	{ get { return m_nTotalOrders; } }

		/// <summary>
		/// The total amount of the payment orders processed.
		/// </summary>

		public decimal TotalAmount	{ get { return m_nTotalAmount; } }

		/// <summary>
		/// The currency identifier (e.g. EUR, Euro) of the payment orders processed.
		/// </summary>

		public string Currency		{ get { return m_sCurrency; } }

		/// <summary>
		/// The sender, payer or debitor party info string.
		/// </summary>

		public string FirstOrderPartyInfo	{ get { return m_sFirstOrderPartyInfo; } }

		/// <summary>
		/// The sender/payer/debitor account-number checksum.
		/// </summary>

		public string AcctNoCheckSum	{ get { return m_sAcctNoCheckSum; } }

		/// <summary>
		/// The sender/payer/debitor bank-code checksum.
		/// </summary>

		public string BankCodeCheckSum	{ get { return m_sBankCodeCheckSum; } }

		/// <summary>
		/// The sender/payer/debitor account information.
		/// </summary>

		public EbicsAccountInfo FirstOrderAccountInfo	{ get { return m_aFirstOrderAccountInfo; } }


		// ** PUBLIC METHODS

		/// <summary>
		/// Discards all data parsed from the XML and/or payment order details file.
		/// </summary>

		public void Clear()
		{
			m_sTitle			= null;
			m_nTotalOrders		= 0;
			m_nTotalAmount		= 0;
			m_sCurrency			= null;
			m_sFirstOrderPartyInfo		= null;
			m_sBankCodeCheckSum			= null;
			m_sAcctNoCheckSum		= null;
			m_aFirstOrderAccountInfo	= null;
		}

		/// <summary>
		/// Parses the HVZ payment order details "TA" file.
		/// </summary>

		public void ParseDisplayFile( string sDisplayFile )
		{
			// This method never calls Clear, and most fields keep their first value, so a second
			// call on the same instance keeps earlier values unless Clear runs first.
			StringReader aReader = new StringReader(sDisplayFile);

			while ( true )
			{
				string sLine = aReader.ReadLine();
				if ( sLine == null ) break;

				sLine = sLine.Trim();
				if ( sLine == "" ) continue;

				string sName = null;
				string sValue = null;

				// A line without a colon can only be a title. The first one that is not a "===="
				// underline becomes the title with all spaces removed, so "Payment Orders" becomes
				// "PaymentOrders". Any later colon-free line is ignored.
				int k = sLine.IndexOf(':');
				if ( k < 0 )
				{
					if ( m_sTitle == null )
					{
						if ( !sLine.StartsWith("====") )
						{
							m_sTitle = sLine.Replace(" ","");
						}
					}
					continue; // for this iteration
				}
					
				// The post-increment cuts the name at the colon and then moves k past it. For
				// "Kontonummer: 1234", k is 11, the name is "Kontonummer" and the value is "1234".
				// A line ending in a colon gets an empty value.
				sName = sLine.Substring(0,k++).Trim();

				if ( k < sLine.Length ) sValue = sLine.Substring(k).Trim();
				else							sValue = "";

				switch ( sName )
				{
				case "Bankleitzahl":
				case "Bank-Code":
					// The account info object is created lazily by whichever account label comes
					// first. EbicsUtil.IsBIC decides whether the value goes into the BIC or the
					// bank-code slot, and each slot keeps its first value.
					if ( m_aFirstOrderAccountInfo == null )
					{
						m_aFirstOrderAccountInfo = new EbicsAccountInfo();
					}
					if ( EbicsUtil.IsBIC(sValue) )
					{
						if ( m_aFirstOrderAccountInfo.BIC != null ) break;
						m_aFirstOrderAccountInfo.BIC = sValue;
					}
					else
					{
						if ( m_aFirstOrderAccountInfo.BankCode != null ) break;
						m_aFirstOrderAccountInfo.BankCode = sValue;
					}
					break;

				case "Kontonummer":
					if ( m_aFirstOrderAccountInfo == null )
					{
						m_aFirstOrderAccountInfo = new EbicsAccountInfo();
					}
					// The same value is routed to IBAN or plain account number by
					// EbicsUtil.IsIBAN. A later line never overwrites a filled slot.
					if ( EbicsUtil.IsIBAN(sValue) )
					{
						if ( m_aFirstOrderAccountInfo.IBAN != null ) break;
						m_aFirstOrderAccountInfo.IBAN = sValue;
					}
					else
					{
						if ( m_aFirstOrderAccountInfo.AcctNo != null ) break;
						m_aFirstOrderAccountInfo.AcctNo = sValue;
					}
					break;

				case "Kontowaehrung":
				// Each label is accepted both with the umlaut and with its "ae" spelling.
				case "Kontow\u00E4hrung":
					if ( m_aFirstOrderAccountInfo == null )
					{
						m_aFirstOrderAccountInfo = new EbicsAccountInfo();
					}
					if ( m_aFirstOrderAccountInfo.Currency != null ) break;
					m_aFirstOrderAccountInfo.Currency = sValue;
					break;

				case "Auftraggeberdaten":
				case "Auftraggeber":
					if ( m_sFirstOrderPartyInfo != null ) break;
					m_sFirstOrderPartyInfo = sValue;
					break;

				case "Anzahl der Zahlungssaetze":
				case "Anzahl der Datensaetze T":
				case "Anzahl der Zahlungss\u00E4tze":
				case "Anzahl der Datens\u00E4tze T":
					// The first parsed count wins. If parsing fails the count stays 0, so a later
					// count label can still set it.
					if ( m_nTotalOrders != 0 ) break;
					_ParseTotalOrders(sValue);
					break;

				case "Summe der Betraege (EUR)":
				case "Summe der Betraege EURO":
				case "Summe der Betr\u00E4ge (EUR)":
				case "Summe der Betr\u00E4ge EURO":
					if ( m_nTotalAmount != 0 ) break;
					// EUR-specific labels record "EUR" as the currency together with the amount.
					// The generic sum labels below pass null, which leaves the currency null.
					_ParseTotalAmount(sValue,"EUR");
					break;

				case "Summe aller Betraege":
				case "Summe aller Betr\u00E4ge":
				case "Kontrollsumme":
					if ( m_nTotalAmount != 0 ) break;
					_ParseTotalAmount(sValue,null);
					break;

				// Unlike the other fields, both checksums are overwritten by each later
				// occurrence, so the last value wins.
				case "Summe der Kontonummern":
					m_sAcctNoCheckSum = sValue;
					break;

				case "Summe der Bank-Codes":
				case "Summe der Bankleitzahlen":
					m_sBankCodeCheckSum = sValue;
					break;

				default:
					// Other labels are matched loosely. Any label starting with "Anzahl" is taken
					// as the count while none is set. Otherwise a label matching "Summe", then
					// anything, then "EUR" is taken as the EUR total while none is set.
					if ( sName.StartsWith("Anzahl") && m_nTotalOrders == 0 )
					{
						EbicsUtil.TraceLine("Assuming Total Orders: \"{0}\"",sName);
						_ParseTotalOrders(sValue);
					}
					else
					{
						Regex re = new Regex(@"^Summe.+EUR.*");
						if ( re.IsMatch(sName) )
						{
							if ( m_nTotalAmount == 0 )
							{
								EbicsUtil.TraceLine("Assuming Total Amount: \"{0}\"",sName);
								_ParseTotalAmount(sValue,"EUR");
							}
						}
					}
					break;
				}
			}
		}


		// ** EbicsElement OVERRIDES


		/// <summary>
		/// Builds the XML document from this element.
		/// </summary>

		public override XmlElement BuildXml( XmlDocument xmlDocument, EbicsVersion nVersion )
		{
			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
			XmlElement xmlParentElement = xmlDocument.CreateElement("HVZPaymentOrderDetailsStructure",sEbicsNamespace);

			AppendXml(xmlParentElement,xmlDocument,nVersion);
			return xmlParentElement;
		}

		/// <summary>
		/// Parses the XML document to restore this element.
		/// </summary>

		public override void ParseXml( XmlElement xmlElement, EbicsVersion nVersion )
		{
			// Clearing first keeps fields that are missing from this XML from holding values from
			// an earlier parse.
			Clear();

			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);

			string	sTotalOrders = EbicsUtil.GetElement(xmlElement,"TotalOrders",sEbicsNamespace);
			// XmlConvert throws on malformed numbers instead of leaving the field at 0.
			if ( sTotalOrders != null ) m_nTotalOrders = XmlConvert.ToInt32(sTotalOrders);
			
			string	sTotalAmount = EbicsUtil.GetElement(xmlElement,"TotalAmount",sEbicsNamespace);
			if ( sTotalAmount != null ) m_nTotalAmount = XmlConvert.ToDecimal(sTotalAmount);

			m_sCurrency = EbicsUtil.GetElement(xmlElement,"Currency",sEbicsNamespace);

			XmlElement xmlFirstOrderInfo = xmlElement["FirstOrderInfo",sEbicsNamespace];
			if ( xmlFirstOrderInfo != null )
			{
				m_sFirstOrderPartyInfo = EbicsUtil.GetElement(xmlFirstOrderInfo,"OrderPartyInfo",sEbicsNamespace);

				XmlElement xmlAccountInfo = xmlFirstOrderInfo["AccountInfo",sEbicsNamespace];
				if ( xmlAccountInfo != null )
				{
					EbicsAccountInfo aAccountInfo = new EbicsAccountInfo();
					aAccountInfo.ParseXml(xmlAccountInfo,nVersion);

					m_aFirstOrderAccountInfo = aAccountInfo;
				}
			}
		}

		
		// ** INTERNAL METHODS


		internal void AppendXml( XmlElement xmlParent, XmlDocument xmlDocument, EbicsVersion nVersion )
		{
			string	sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);

			EbicsUtil.AppendElement(xmlParent,"TotalOrders",sEbicsNamespace,XmlConvert.ToString(m_nTotalOrders));
			EbicsUtil.AppendElement(xmlParent,"TotalAmount",sEbicsNamespace,XmlConvert.ToString(m_nTotalAmount));

			EbicsUtil.AppendElement(xmlParent,"Currency",sEbicsNamespace,m_sCurrency);
			
			// The FirstOrderInfo element is written only when party info or account info exists.
			// This matches ParseXml, which reads that block only if the element is present.
			if ( m_sFirstOrderPartyInfo != null || m_aFirstOrderAccountInfo != null )
			{
				XmlElement xmlFirstOrderInfo = xmlDocument.CreateElement("FirstOrderInfo",sEbicsNamespace);
				EbicsUtil.AppendElement(xmlFirstOrderInfo,"OrderPartyInfo",sEbicsNamespace,m_sFirstOrderPartyInfo);
				
				if ( m_aFirstOrderAccountInfo != null )
				{
					XmlElement xmlAccountInfo = m_aFirstOrderAccountInfo.BuildXml(xmlDocument,nVersion);
					xmlFirstOrderInfo.AppendChild(xmlAccountInfo);
				}

				xmlParent.AppendChild(xmlFirstOrderInfo);
			}
		}

		/// <summary>
		/// Updates this message with values from the one passed.
		/// </summary>

		internal void AugmentPaymentOrderDetails( EbicsPaymentOrderDetails aPaymentOrderDetails )
		{
			// Zero and null count as absent, so they never erase existing values. The account info
			// is assigned by reference, so both instances share the same object.
			if ( aPaymentOrderDetails.TotalOrders != 0 )
			{
				m_nTotalOrders = aPaymentOrderDetails.TotalOrders;
			}
			if ( aPaymentOrderDetails.TotalAmount != 0 )
			{
				m_nTotalAmount = aPaymentOrderDetails.TotalAmount;
			}
			if ( aPaymentOrderDetails.Currency != null )
			{
				m_sCurrency = aPaymentOrderDetails.Currency;
			}
			if ( aPaymentOrderDetails.FirstOrderPartyInfo != null )
			{
				m_sFirstOrderPartyInfo = aPaymentOrderDetails.FirstOrderPartyInfo;
			}
			if ( aPaymentOrderDetails.FirstOrderAccountInfo != null )
			{
				m_aFirstOrderAccountInfo = aPaymentOrderDetails.FirstOrderAccountInfo;
			}
		}



		// ** PRIVATE METHODS

		private void _ParseTotalOrders( string sValue )
		{
			// German formatting uses '.' as the thousands separator, so "1.234" parses to 1234. A
			// value that does not parse leaves the count unchanged.
			CultureInfo de_DE = new CultureInfo("de-DE",false);

			int n;
			if ( int.TryParse(sValue,
				NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign,
				de_DE.NumberFormat,out n) )
			{
				m_nTotalOrders = n;
			}
		}

		private void _ParseTotalAmount( string sValue, string sCurrency )
		{
			CultureInfo oInfo = null;

			// The first pair of patterns describes German amounts ("1.234,56" or "1,23"), and the
			// second pair describes invariant ones ("1,234.56"). "1,23" matches re1 and becomes
			// 1.23. "1,234" fails both German patterns and matches re4, so it becomes 1234. "1234"
			// matches re1, which gives the same value under either culture.
			Regex re1 = new Regex(@"^\d{1,15}(\,\d{1,2})?$");
			Regex re2 = new Regex(@"^\d{1,3}(\.\d{3}){0,4}(\,\d{1,2})?$");

			Regex re3 = new Regex(@"^\d{1,15}(\.\d{1,2})?$");
			Regex re4 = new Regex(@"^\d{1,3}(\,\d{3}){0,4}(\.\d{1,2})?$");

			if ( re1.IsMatch(sValue) || re2.IsMatch(sValue) )
			{
				oInfo = new CultureInfo("de-DE",false);
			}
			else if ( re3.IsMatch(sValue) || re4.IsMatch(sValue) )
			{
				oInfo = CultureInfo.InvariantCulture;
			}

			// A value that matches no pattern, such as one with a currency suffix, leaves both the
			// amount and the currency unchanged, so a later label can still supply them.
			if ( oInfo != null )
			{
				m_nTotalAmount = decimal.Parse(sValue,
					NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
					oInfo.NumberFormat);

				m_sCurrency = sCurrency;
			}
		}

	}
}
