/*
 * Builds an INI upload order that carries the user's public signature key. The constructor fetches
 * that key from the security medium for the contact's signature version and turns it into order
 * data. For A004 keys the data is a fixed 512-byte binary record from BuildOrderDataA004. For
 * other keys it is a SignaturePubKeyOrderData XML document from BuildOrderData, which is traced
 * and then converted to bytes.
 */
using System;
using System.Xml;

namespace Galvira.EBICS
{
	public class EbicsOrderINI : EbicsOrder
	{
		public EbicsOrderINI(EbicsContact aContact, IEbicsSecurityMedium aSecurityMedium)
		{
			if (aContact == null || aSecurityMedium == null)
				throw new ArgumentNullException();
			// A contact without a signature version has no key to send, so it is rejected before
			// the medium is asked.
			if (aContact.SignatureVersion == EbicsSecurityCode.None)
				throw new ArgumentException();

			EbicsPubKeyInfo aSigKey = aSecurityMedium.GetPubKey(aContact, aContact.SignatureVersion);
			if (aSigKey == null)
				throw new EbicsException("Security medium does not contain signature key");

			this.OrderType = EbicsOrderTypes.INI;
			this.Upload = true;
			this.OrderAttribute = EbicsOrderAttributes.DZNNN;
			// The version of the fetched key decides the format, not the contact's setting.
			if (aSigKey.Version == EbicsSecurityCode.A004)
			{
				this.OrderData = EbicsOrderINI.BuildOrderDataA004(aContact, aSigKey);
			}
			else
			{
				System.Xml.XmlDocument xmlOrderData = EbicsOrderINI.BuildOrderData(aContact, aSigKey);
				EbicsUtil.TraceLine("---- INI OrderData");
				EbicsUtil.TraceXml(xmlOrderData);
				this.OrderData = EbicsUtil.XmlToData(xmlOrderData);
			}
		}

		public static System.Xml.XmlDocument BuildOrderData(EbicsContact aContact, EbicsPubKeyInfo aSigKey)
		{
			if (aContact == null || aSigKey == null)
				throw new ArgumentNullException();

			EbicsVersion nEbicsVersion = aContact.Version;
			string sSignatureNamespace = EbicsVersionConverter.GetSignatureNamespace(nEbicsVersion);

			System.Xml.XmlDocument xmlRequestData = new System.Xml.XmlDocument();

			// xml SignaturePubKeyOrderData

			System.Xml.XmlElement xmlPubKeyOrderData = xmlRequestData.CreateElement("SignaturePubKeyOrderData", sSignatureNamespace);
			// Declares the ds prefix on the root so the key info elements below can use XML
			// digital signature names.
			xmlPubKeyOrderData.SetAttribute("xmlns:ds", "http://www.w3.org/2000/09/xmldsig#");
			xmlRequestData.AppendChild(xmlPubKeyOrderData);

			// Key info is appended first, then PartnerID and then UserID.
			System.Xml.XmlElement xmlSigPubKeyInfo = aSigKey.BuildXml(xmlRequestData, nEbicsVersion);
			xmlPubKeyOrderData.AppendChild(xmlSigPubKeyInfo);

			System.Xml.XmlElement xmlPartnerID = xmlRequestData.CreateElement("PartnerID", sSignatureNamespace);
			xmlPartnerID.InnerText = aContact.PartnerID;
			xmlPubKeyOrderData.AppendChild(xmlPartnerID);

			System.Xml.XmlElement xmlUserID = xmlRequestData.CreateElement("UserID", sSignatureNamespace);
			xmlUserID.InnerText = aContact.UserID;
			xmlPubKeyOrderData.AppendChild(xmlUserID);

			return xmlRequestData;
		}

		/// <summary>
		/// Builds A004 SignaturePubKeyOrderData as described in GEC Mi (20070221) Section 5.5.0.1.2.
		/// </summary>
		public static EbicsDataBuffer BuildOrderDataA004(EbicsContact aContact, EbicsPubKeyInfo aSigKey)
		{
			if (aContact == null || aSigKey == null)
				throw new ArgumentNullException();

			// Only A004 keys fit this binary layout; other versions go through BuildOrderData.
			if (aSigKey.Version != EbicsSecurityCode.A004)
				throw new ArgumentException();

			EbicsDataBuffer dExpo = aSigKey.Exponent;
			EbicsDataBuffer dModu = aSigKey.Modulus;

			EbicsDataBuffer dSigKeyOrderData = new EbicsDataBuffer(512);

			// {512 bytes} 
			// "A004"
			// <UserID> (ASCII, left aligned, SPACE fill, 8 bytes)
			// "1024"
			// {pad zeros: left}
			// {public exponent}
			// "1024"
			// {pad zeros: left}
			// {public modulus}
			// {pad spaces: 236 bytes}

			dSigKeyOrderData.AppendString(EbicsSecurityCodeNames.A004);

			string sUserID = aContact.UserID;
			// The user ID field is 8 bytes wide; a 5-character ID, for example, is followed by 3
			// spaces.
			if (sUserID.Length > 8)
				throw new EbicsException("User ID too long for A004");

			dSigKeyOrderData.AppendString(sUserID);
			dSigKeyOrderData.AppendBytes(0x20, 8 - sUserID.Length);

			dSigKeyOrderData.AppendString("1024");
			// Left-pads the exponent with zeros to 128 bytes, so a 3-byte exponent gets 125 zeros
			// in front of it.
			dSigKeyOrderData.AppendBytes(0x00, 128 - dExpo.Length);
			dSigKeyOrderData.AppendDataBuffer(dExpo);

			dSigKeyOrderData.AppendString("1024");
			dSigKeyOrderData.AppendBytes(0x00, 128 - dModu.Length);
			dSigKeyOrderData.AppendDataBuffer(dModu);

			// The field sizes add up to the full record: 4 + 8 + 4 + 128 + 4 + 128 + 236 = 512.
			dSigKeyOrderData.AppendBytes(0x20, 236);

			return dSigKeyOrderData;
		}
	}
}
