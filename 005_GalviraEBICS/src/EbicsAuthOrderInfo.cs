/*
 * Holds the order details read from an OrderInfo XML element: order type, transfer direction,
 * order format, description and the number of signatures required. The object is filled only
 * through ParseXml, which first calls Clear and then copies each child element found in the
 * version's EBICS namespace, so any element that is absent keeps its default. The properties are
 * read-only and BuildXml is not supported, so this type only reads the data.
 */
using System;
using System.Xml;

namespace Galvira.EBICS
{
	public class EbicsAuthOrderInfo : EbicsElement
	{
		public string OrderType
		{
			get { return m_sOrderType; }
		}

		public EbicsTransferType TransferType
		{
			get { return m_nTransferType; }
		}

		public string OrderFormat
		{
			get { return m_sOrderFormat; }
		}

		public string Description
		{
			get { return m_sDescription; }
		}

		public int NumSigRequired
		{
			get { return m_nNumSigRequired; }
		}

		public override System.Xml.XmlElement BuildXml(System.Xml.XmlDocument xmlDocument, EbicsVersion nVersion)
		{
			// Not supported.
			throw new System.NotSupportedException();
		}

		public override void ParseXml(System.Xml.XmlElement xmlElement, EbicsVersion nVersion)
		{
			// Only the local name is checked; the element's own namespace is not compared here.
			if (xmlElement.LocalName != "OrderInfo")
				throw new EbicsException("EbicsAuthOrderInfo bad XML");

			// Resetting first means a second parse never keeps values from an earlier element.
			this.Clear();

			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);

			System.Xml.XmlElement xmlOrderType = xmlElement["OrderType", sEbicsNamespace];
			if (xmlOrderType != null)
				m_sOrderType = xmlOrderType.InnerText;

			System.Xml.XmlElement xmlTransferType = xmlElement["TransferType", sEbicsNamespace];
			if (xmlTransferType != null)
			{
				// Any text other than exactly "Upload" or "Download" leaves TransferType at
				// Unknown.
				switch (xmlTransferType.InnerText)
				{
					case "Upload":
						m_nTransferType = EbicsTransferType.Upload;
						break;

					case "Download":
						m_nTransferType = EbicsTransferType.Download;
						break;
				}
			}

			System.Xml.XmlElement xmlOrderFormat = xmlElement["OrderFormat", sEbicsNamespace];
			if (xmlOrderFormat != null)
				m_sOrderFormat = xmlOrderFormat.InnerText;

			System.Xml.XmlElement xmlDescription = xmlElement["Description", sEbicsNamespace];
			if (xmlDescription != null)
				m_sDescription = xmlDescription.InnerText;

			System.Xml.XmlElement xmlNumSigRequired = xmlElement["NumSigRequired", sEbicsNamespace];
			// XmlConvert.ToInt32 throws a FormatException for text that is not an integer, such as
			// "two".
			if (xmlNumSigRequired != null)
				m_nNumSigRequired = XmlConvert.ToInt32(xmlNumSigRequired.InnerText);
		}

		internal void Clear()
		{
			m_sOrderType = null;
			m_nTransferType = EbicsTransferType.Unknown;
			m_sOrderFormat = null;
			m_sDescription = null;
			m_nNumSigRequired = 0;
		}

		/// <summary>
		/// These defaults match what Clear sets: null strings, Unknown direction and zero
		/// signatures.
		/// </summary>
		string m_sOrderType = null;
		EbicsTransferType m_nTransferType = EbicsTransferType.Unknown;
		string m_sOrderFormat = null;
		string m_sDescription = null;
		int m_nNumSigRequired = 0;
	}
}
