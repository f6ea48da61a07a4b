/*
 * Represents one order signature and moves it between three forms: properties, the 512-byte A004
 * binary signature file, and XML. BuildXml writes an A004 signature as an OrderSignature element
 * holding the Base64 of BuildSignatureFile, and any other version as an OrderSignatureData element
 * with child elements. ParseXml reads either element; for OrderSignature it builds a buffer from
 * the element text and hands it to ParseSignatureFile. The setters check the version, the order
 * type length and the ID lengths, while the parse methods write the fields directly.
 * DateTimeSigned defaults to the moment the object was created.
 */
using System;
using System.Xml;
using System.Text;

namespace Galvira.EBICS
{
	/// <summary>
	/// EbicsOrderSignature
	/// </summary>
	public class EbicsOrderSignature : EbicsElement
	{
		public EbicsOrderSignature()
		{
			// The public constructor starts with A004, the only version that BuildSignatureFile
			// accepts.
			m_nSignatureVersion = EbicsSecurityCode.A004;
			m_tDateTimeSigned = System.DateTime.Now;
		}

		internal EbicsOrderSignature(EbicsSecurityCode nSignatureVersion, string sOrderType, EbicsDataBuffer dSignatureValue, string sPartnerID, string sUserID)
		{
			m_nSignatureVersion = nSignatureVersion;
			m_sOrderType = sOrderType;
			m_dSignatureValue = dSignatureValue;
			m_sPartnerID = sPartnerID;
			m_sUserID = sUserID;
			m_tDateTimeSigned = System.DateTime.Now;
		}

		public EbicsSecurityCode SignatureVersion
		{
			get { return m_nSignatureVersion; }
			set
			{
				// Only A004, A005 and A006 can be set; None or any other code throws
				// ArgumentException.
				switch (value)
				{
					case EbicsSecurityCode.A004:
					case EbicsSecurityCode.A005:
					case EbicsSecurityCode.A006:
						m_nSignatureVersion = value;
						break;
					
					default:
						throw new ArgumentException();
				}
			}
		}

		/// <summary>
		/// Three-letter short name of order type. If OrderType is not null, it must be 3 characters long.
		/// </summary>
		public string OrderType
		{
			get					{ return m_sOrderType; }

			set
			{
				// Null is allowed and clears the order type; "STA" passes, while "ST" throws.
				if (value != null)
				{
					if (value.Length != 3)
						throw new ArgumentException();
				}

				m_sOrderType = value;
			}
		}

		public EbicsDataBuffer SignatureValue
		{
			get { return m_dSignatureValue; }
			set { m_dSignatureValue = value; }
		}

		public string PartnerID
		{
			get					{ return m_sPartnerID; }
			set
			{
				// Null clears the ID; an empty string, or one longer than
				// EbicsContact.MAXPARTNERIDLENGTH, throws.
				if (value != null)
				{
					if (value == string.Empty)
						throw new ArgumentException();
					if (value.Length > EbicsContact.MAXPARTNERIDLENGTH)
						throw new ArgumentException();
				}

				m_sPartnerID = value;
			}
		}

		public string UserID
		{
			get					{ return m_sUserID; }
			set
			{
				// Same rule as PartnerID, bounded by EbicsContact.MAXUSERIDLENGTH.
				if (value != null)
				{
					if (value == string.Empty)
						throw new ArgumentException();
					if (value.Length > EbicsContact.MAXUSERIDLENGTH)
						throw new ArgumentException();
				}

				m_sUserID = value;
			}
		}

		public System.DateTime DateTimeSigned
		{
			get { return m_tDateTimeSigned; }
			set { m_tDateTimeSigned = value; }
		}

		/// <summary>
		/// Builds binary signature file as described in GEC Mi (20070221) Section 5.6.2.1.2.3.
		/// </summary>
		public EbicsDataBuffer BuildSignatureFile()
		{
			// The binary file exists only for A004; any other version throws
			// InvalidOperationException.
			if (m_nSignatureVersion != EbicsSecurityCode.A004)
				throw new System.InvalidOperationException("EbicsOrderSignature.BuildSignatureFile");

			// {512 bytes}
			//  "A004"
			//  "1024"
			//  <OrderType: ASCII Length 3>
			//  {pad zeros: left}
			//  {signature: 128 bytes}
			//  <UserID: ASCII, left aligned, space fill, 8 bytes>
			//  {pad spaces: 128 bytes}
			//  <Timestamp yyyymmdd + " " + hhmmss + " ": ASCII Length 16>
			//  <Order timestamp: ASCII Length 16, or spaces>
			//  {pad zeros: 8 bytes}
			//  {pad zeros: 197 bytes}

			EbicsDataBuffer dSignatureFile = new EbicsDataBuffer(512);
			dSignatureFile.AppendString("A004");
			dSignatureFile.AppendString("1024");

			// The order type must be exactly 3 characters here to keep the later fields at their
			// offsets.
			dSignatureFile.AppendString(m_sOrderType);
			// A signature shorter than 128 bytes is left-padded with zeros; a 127-byte signature,
			// for example, gets one zero in front.
			dSignatureFile.AppendBytes(0x00, 128-m_dSignatureValue.Length); // pad zeros in front of signature
			dSignatureFile.AppendDataBuffer(m_dSignatureValue);


			// The check runs after the first fields are written, so a 9-character ID throws and
			// the partly filled local buffer is dropped.
			if (m_sUserID.Length > 8)
				throw new EbicsException("User ID too long for A004");

			dSignatureFile.AppendString(m_sUserID);
			dSignatureFile.AppendBytes(0x20, 8 - m_sUserID.Length);

			dSignatureFile.AppendBytes(0x20, 128); // pad spaces


			// The first timestamp is the time the file is built, in the format "yyyyMMdd HHmmss ",
			// which is 8 + 1 + 6 + 1 = 16 characters.
			string sTimestamp = System.DateTime.Now.ToString("yyyyMMdd HHmmss ");
			dSignatureFile.AppendString(sTimestamp);

			// A MinValue signing time is written as 16 spaces, which ParseSignatureFile reads back
			// as MinValue.
			if (m_tDateTimeSigned != System.DateTime.MinValue)
			{
				string sOrderTimestamp = m_tDateTimeSigned.ToString("yyyyMMdd HHmmss ");
				dSignatureFile.AppendString(sOrderTimestamp);
			}
			else
				dSignatureFile.AppendBytes(0x20, 16);

			dSignatureFile.AppendBytes(0x00, 8);
			// The totals match the layout: 4 + 4 + 3 + 128 + 8 + 128 + 16 + 16 + 8 + 197 = 512
			// bytes.
			dSignatureFile.AppendBytes(0x00, 197); // pad zeroes to end of array

			return dSignatureFile;
		}

		public void ParseSignatureFile(EbicsDataBuffer dSignatureFile)
		{
			// dSignatureFile
			// {512 bytes}
			//  "A004"
			//  "1024"
			//  <OrderType: ASCII Length 3>
			//  {signature: 128 bytes}
			//  <UserID: ASCII, left aligned, space fill, 8 bytes>
			//  {pad spaces: 128 bytes}
			//  <Timestamp of client signing: ASCII Length 16>
			//  <Timestamp of order signing: ASCII Length 16>
			//  {remaining bytes}

			if (dSignatureFile == null)
				throw new System.ArgumentNullException();

			const int cbLength = 512;

			if (dSignatureFile.Length != cbLength)
				throw new System.ArgumentException();

			System.Text.Encoding asc = System.Text.Encoding.ASCII;
			// Positions are counted from the buffer's Offset into its Bytes array.
			int nIndex = dSignatureFile.Offset;

			if (asc.GetString(dSignatureFile.Bytes, nIndex, 4) != "A004")
				throw new System.FormatException("SignatureFile:Version");

			nIndex += 4;

			if (asc.GetString(dSignatureFile.Bytes, nIndex, 4) != "1024")
				throw new System.FormatException("SignatureFile:ModulusLength");

			nIndex += 4;

			string sOrderType = asc.GetString(dSignatureFile.Bytes, nIndex, 3);
			nIndex += 3;

			// The 128 signature bytes are taken as they stand, including any leading zero padding.
			EbicsDataBuffer dSignatureValue = new EbicsDataBuffer(dSignatureFile.Bytes, nIndex, 128);
			nIndex += 128; // sig value

			System.String sUserID = EbicsUtil.Trim(asc.GetString(dSignatureFile.Bytes, nIndex, 8));
			nIndex += 8; // userid of signer
			nIndex += 128; // pad spaces

			// The client signing timestamp is skipped; only the order signing timestamp is kept.
			nIndex += 16; // timestamp of client signing
			string sTimestamp = asc.GetString(dSignatureFile.Bytes, nIndex, 16);
			nIndex += 16; // timestamp of order signing

			// PartnerID is not in the file and is left as it was; ParseXml sets it from the
			// attribute.
			m_nSignatureVersion = EbicsSecurityCode.A004;
			m_sOrderType = sOrderType;
			m_dSignatureValue = dSignatureValue;
			m_sUserID = sUserID;
			// An all-blank timestamp becomes MinValue; any other text must match "yyyyMMdd HHmmss
			// " exactly, or ParseExact throws a FormatException.
			m_tDateTimeSigned = (sTimestamp.Trim().Length == 0) ? System.DateTime.MinValue : System.DateTime.ParseExact(sTimestamp, "yyyyMMdd HHmmss ", null);
		}

		public override XmlElement BuildXml(System.Xml.XmlDocument xmlDocument, EbicsVersion nVersion)
		{
			string sSignatureNamespace = EbicsVersionConverter.GetSignatureNamespace(nVersion);

			if (m_nSignatureVersion == EbicsSecurityCode.A004)
			{
				XmlElement xmlOrderSignature = xmlDocument.CreateElement("OrderSignature", sSignatureNamespace);

				// The PartnerID is carried as an attribute, since the binary file has no field for
				// it.
				if (m_sPartnerID != null)
					xmlOrderSignature.SetAttribute("PartnerID", m_sPartnerID);

				EbicsDataBuffer dSignatureFile = this.BuildSignatureFile();
				xmlOrderSignature.InnerText = dSignatureFile.ToBase64();

				return xmlOrderSignature;
			}
			else
			{
				XmlElement xmlOrderSignatureData = xmlDocument.CreateElement("OrderSignatureData", sSignatureNamespace);

				EbicsUtil.AppendElement(xmlOrderSignatureData, "SignatureVersion", sSignatureNamespace, EbicsSecurity.CodeToString(m_nSignatureVersion));
				// SignatureValue is left out when it is unset; the other three child elements are
				// always appended.
				if (m_dSignatureValue != null)
					EbicsUtil.AppendElement(xmlOrderSignatureData, "SignatureValue", sSignatureNamespace, m_dSignatureValue.ToBase64());

				EbicsUtil.AppendElement(xmlOrderSignatureData, "PartnerID", sSignatureNamespace, m_sPartnerID);
				EbicsUtil.AppendElement(xmlOrderSignatureData, "UserID", sSignatureNamespace, m_sUserID);

				return xmlOrderSignatureData;
			}
		}

		public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
		{
			string sSignatureNamespace = EbicsVersionConverter.GetSignatureNamespace(nVersion);

			// Resets everything except the order type and signing time before reading, so fields
			// missing from the XML end up null or None.
			m_nSignatureVersion = EbicsSecurityCode.None;
			m_dSignatureValue = null;
			m_sPartnerID = null;
			m_sUserID = null;

			if (xmlElement.LocalName == "OrderSignature")
			{
				m_sPartnerID = xmlElement.GetAttribute("PartnerID");
				// GetAttribute returns an empty string for a missing attribute, which is mapped
				// back to null.
				if (m_sPartnerID == string.Empty)
					m_sPartnerID = null;

				EbicsDataBuffer dSignatureFile = new EbicsDataBuffer(xmlElement.InnerText);
				this.ParseSignatureFile(dSignatureFile);
			}
			else if (xmlElement.LocalName == "OrderSignatureData")
			{
				// In OrderSignatureData, each absent child leaves its field at the reset value.
				string sSignatureVersion = EbicsUtil.GetElement(xmlElement, "SignatureVersion", sSignatureNamespace);
				if (sSignatureVersion != null)
					m_nSignatureVersion = EbicsSecurity.CodeFromString(sSignatureVersion);

				string sSignatureValue = EbicsUtil.GetElement(xmlElement, "SignatureValue", sSignatureNamespace);
				if (sSignatureValue != null)
					m_dSignatureValue = new EbicsDataBuffer(sSignatureValue);

				m_sPartnerID = EbicsUtil.GetElement(xmlElement, "PartnerID", sSignatureNamespace);
				m_sUserID = EbicsUtil.GetElement(xmlElement, "UserID", sSignatureNamespace);
			}
			else
				throw new EbicsException("EbicsOrderSignature: Unknown signature element!");
		}

		EbicsSecurityCode m_nSignatureVersion = EbicsSecurityCode.None;
		string m_sOrderType = null;
		EbicsDataBuffer m_dSignatureValue = null;
		string m_sPartnerID = null;
		string m_sUserID = null;
		System.DateTime m_tDateTimeSigned = System.DateTime.MinValue;
	}
}
