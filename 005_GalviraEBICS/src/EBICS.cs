/*
 * Models EBICS orders on the client side. The base order holds the type, ID, attribute,
 * parameters, order data, collected signatures and return codes. Each subclass presets these for
 * one order type. Download subclasses turn OrderData, once it holds the response, into typed
 * results through ProcessResponseOrderData. Signing appends an EbicsOrderSignature, which
 * BuildUserSignatureDataXml later serializes. EbicsOrderDetails carries one order's details from
 * HVD, HVU or HVZ responses and can merge in another instance; its signers are kept in the
 * read-only EbicsHVSignerInfos list, and HVE and HVS orders sign the digest those details provide.
 */
using System;
using System.Xml;
using Galvira.CryptMath;
using Galvira.Crypt;
using Galvira.SubFS;
using Galvira.SmartCard;
using Galvira.CryptAlg;
using System.Collections;

namespace Galvira.EBICS
{
#region EbicsHVSignerInfos class

/// <summary>
/// Read-only public view of signer entries: only internal Add and Clear change it, and every
/// mutating IList member throws NotSupportedException.
/// </summary>
public class EbicsHVSignerInfos : IList
{
	/// <summary>
	/// Holds only EbicsHVSignerInfo objects, because Add is the single entry point that inserts;
	/// the indexer's cast relies on that.
	/// </summary>
	private ArrayList m_vSignerInfos = new ArrayList();
	
	internal EbicsHVSignerInfos()
	{
	}
	
	/// <summary>
	/// Rejects null so that enumeration and the typed indexer never yield a null entry; returns the
	/// new index from ArrayList.Add.
	/// </summary>
	internal int Add(EbicsHVSignerInfo aSignerInfo)
	{
		if (aSignerInfo == null)
		{
			throw new ArgumentNullException();
		}

		return m_vSignerInfos.Add(aSignerInfo);
	}

	/// <summary>
	/// Used by EbicsOrderDetails before it refills the list, so entries are replaced rather than
	/// appended.
	/// </summary>
	internal void Clear()
	{
		m_vSignerInfos.Clear();
	}

	public bool Contains(EbicsHVSignerInfo aSignerInfo)
	{
		return m_vSignerInfos.Contains(aSignerInfo);
	}

	public int IndexOf(EbicsHVSignerInfo aSignerInfo)
	{
		return m_vSignerInfos.IndexOf(aSignerInfo);
	}

	public EbicsHVSignerInfo this[int nIndex]
	{
		get { return (EbicsHVSignerInfo)m_vSignerInfos[nIndex]; }
	}

	public void CopyTo(Array vArray, int nIndex)
	{
		m_vSignerInfos.CopyTo(vArray, nIndex);
	}

	public int Count
	{
		get { return m_vSignerInfos.Count; }
	}

	public IEnumerator GetEnumerator()
	{
		return m_vSignerInfos.GetEnumerator();
	}
#region IList management
	
	/// <summary>
	/// Explicit IList mutators block changes from outside the assembly even when the object is
	/// handled as a plain IList.
	/// </summary>
	int IList.Add(object aObject)
	{
		throw new NotSupportedException();
	}

	void IList.Clear()
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// An argument of another type makes the cast throw InvalidCastException instead of returning
	/// false.
	/// </summary>
	bool IList.Contains(object aObject)
	{
		return Contains((EbicsHVSignerInfo)aObject);
	}

	int IList.IndexOf(object aObject)
	{
		return IndexOf((EbicsHVSignerInfo)aObject);
	}

	void IList.Insert(int nIndex, object aObject)
	{
		throw new NotSupportedException();
	}

	bool IList.IsFixedSize
	{
		get { return false; }
	}

	/// <summary>
	/// Reports read-only to IList consumers, which matches the throwing mutators above, while
	/// IsFixedSize stays false because the internal Add can still grow the list.
	/// </summary>
	bool IList.IsReadOnly
	{
		get { return true; }
	}

	void IList.Remove(object aObject)
	{
		throw new NotSupportedException();
	}

	void IList.RemoveAt(int nIndex)
	{
		throw new NotSupportedException();
	}

	object IList.this[int nIndex]
	{
		get { return m_vSignerInfos[nIndex]; }
		// The untyped setter is blocked like the other mutators; reading through the untyped
		// indexer returns the stored entry unchanged.
		set { throw new NotSupportedException(); }
	}

	bool ICollection.IsSynchronized
	{
		get { return m_vSignerInfos.IsSynchronized; }
	}

	object ICollection.SyncRoot
	{
		get { return m_vSignerInfos.SyncRoot; }
	}
#endregion	
}

#endregion	// EbicsHVSignerInfos class

#region EbicsOrder class

/// <summary>
/// Base class for all orders. Subclasses set OrderType, Upload, OrderAttribute and OrderParams in
/// their constructors, and download types override ProcessResponseOrderData to parse OrderData.
/// </summary>
public class EbicsOrder
{
	/// <summary>
	/// Builds a four-character ID: a day letter followed by three base-36 digits taken from a
	/// per-second counter. For example, 27 elapsed days gives 27 % 26 = 1, so the first character
	/// is 'B'. A counter of 1000 gives 1000 % 36 = 28 ('2') at index 3, then 27 ('1') at index 2,
	/// then 0 ('A') at index 1, producing "BA12".
	/// </summary>
	public static string CreateNextOrderID()
	{
		char[] rchOrderID = new char[4];
		DateTime aNow = DateTime.Now;
		// Whole seconds counted from a fixed tick offset; dividing by 10,000,000 turns
		// 100-nanosecond ticks into seconds.
		int nTicks = (int)((aNow.Ticks - 630822816000000000L)/10000000);
		// Makes the counter strictly increasing across threads in this process, so two calls
		// within the same second get different digits. The digits still repeat after 46656 steps,
		// because only the counter modulo 36^3 is used.
		lock (g_aLastTickLock) 
		{
			if (nTicks <= g_nLastTick) 
			{
				nTicks = g_nLastTick + 1;
			}
			g_nLastTick = nTicks;
		}
		DateTime aEpoch = new DateTime(2000,1,1);
		TimeSpan aElapsed = aNow - aEpoch;
		// The first character cycles A to Z with the day count since 2000-01-01 and is independent
		// of the bumped counter.
		int nElapsedDays = aElapsed.Days % 26;
		rchOrderID[0] = (char)('A' + nElapsedDays);
		const string sDigitTable36 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		int nRand = nTicks % 46656;	// 46656 = 36 * 36 * 36
		// Fills positions 3 down to 1, so the least significant base-36 digit ends up last; digits
		// 0 to 25 map to A to Z and 26 to 35 map to '0' to '9'.
		for (int i = 3; i > 0; i--)
		{
			int d = nRand % 36;
			nRand = nRand / 36;
			rchOrderID[i] = sDigitTable36[d];
		}
		return new string(rchOrderID);
	}
	/// <summary>
	/// Last counter value handed out, shared by all callers and guarded by g_aLastTickLock.
	/// </summary>
	private static int g_nLastTick;
	private static object g_aLastTickLock = new object();

	private string m_sOrderType;
	private bool m_fUpload;
	private string m_sOrderID;
	private string m_sOrderAttribute;
	private EbicsElement m_aOrderParams;
	/// <summary>
	/// Created eagerly, so OrderSignatures is never null and Sign can append without checks.
	/// </summary>
	private EbicsOrderSignatures m_vOrderSignatures = new EbicsOrderSignatures();
	private EbicsDataBuffer m_dOrderData;
	/// <summary>
	/// Both return codes stay null until SetReturnCodes is called; Success reads them.
	/// </summary>
	private EbicsReturnCode m_aTechnicalReturnCode;
	private EbicsReturnCode m_aBusinessReturnCode;
	
	public EbicsOrder()
	{
	}

	public string OrderType
	{
		get { return m_sOrderType; }
		// Null is accepted so the type can be cleared; any non-null value must be exactly three
		// characters, otherwise an ArgumentException is thrown and the old value is kept.
		set
		{
			if (value != null && value.Length != 3)
			{
				throw new ArgumentException("OrderType");
			}
			m_sOrderType = value;
		}
	}

	public bool Upload
	{
		get { return m_fUpload; }
		set { m_fUpload = value; }
	}

	public string OrderID
	{
		get { return m_sOrderID; }
		// A non-null ID must be four characters, the same length that CreateNextOrderID produces.
		set
		{
			if (value != null && value.Length != 4)
			{
				throw new ArgumentException("OrderID");
			}
			m_sOrderID = value;
		}
	}
	
	public string OrderAttribute
	{
		get { return m_sOrderAttribute; }
		// A non-null attribute must be five characters, such as the "DZHNN" or "OZHNN" values set
		// by the subclasses.
		set
		{
			if (value != null && value.Length != 5)
			{
				throw new ArgumentException("OrderAttribute");
			}
			m_sOrderAttribute = value;
		}
	}

	public EbicsElement OrderParams
	{
		get { return m_aOrderParams; }
		set { m_aOrderParams = value; }
	}
	
	public EbicsOrderSignatures OrderSignatures
	{
		get { return m_vOrderSignatures; }
	}

	/// <summary>
	/// Wraps every signature gathered by Sign in a UserSignatureData root in the signature
	/// namespace for the given version, keeping the order in which they were added. With no
	/// signatures the root element is empty.
	/// </summary>
	public XmlDocument BuildUserSignatureDataXml(EbicsVersion nVersion)
	{
		string sSignatureNamespace = EbicsVersionConverter.GetSignatureNamespace(nVersion);
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement userSignatureData = xmlDocument.CreateElement("UserSignatureData", sSignatureNamespace);
		xmlDocument.AppendChild(userSignatureData);
		foreach (EbicsOrderSignature aOrderSignature in m_vOrderSignatures)
		{
			XmlElement xmlElement = aOrderSignature.BuildXml(xmlDocument, nVersion);
			userSignatureData.AppendChild(xmlElement);
		}
		return xmlDocument;
	}

	public EbicsDataBuffer OrderData
	{
		get { return m_dOrderData; }
		set { m_dOrderData = value; }
	}

	public EbicsReturnCode TechnicalReturnCode
	{
		get { return m_aTechnicalReturnCode; }
	}

	public EbicsReturnCode BusinessReturnCode
	{
		get { return m_aBusinessReturnCode; }
	}
	
	/// <summary>
	/// False until SetReturnCodes has supplied both codes; after that, both the technical and the
	/// business code must report success.
	/// </summary>
	public bool Success
	{
		get
		{
			if (m_aTechnicalReturnCode == null|| m_aBusinessReturnCode == null)
				return false;
			
			return m_aTechnicalReturnCode.Success && m_aBusinessReturnCode.Success;
		}
	}

	/// <summary>
	/// Hashes OrderData with the digest algorithm of the contact's signature version, lets the
	/// security medium sign that hash, and appends the result tagged with the order type, partner
	/// and user. Each call adds another signature. The medium must be authenticated, and OrderType
	/// and OrderData must already be set, otherwise an exception is thrown before anything changes.
	/// </summary>
	public virtual void Sign(EbicsContact aContact, IEbicsSecurityMedium aSecurityMedium)
	{
		if (aContact == null || aSecurityMedium == null)
		{
			throw new ArgumentNullException();
		}

		if (aSecurityMedium.State != EbicsSecurityMediumState.Authenticated)
		{
			throw new ArgumentException("SecurityMedium not Authenticated");
		}
		
		if (m_sOrderType == null || m_dOrderData == null)
		{
			throw new InvalidOperationException();
		}
		
		EbicsSecurityCode nSignatureVersion = aContact.SignatureVersion;
		
		// The security object is derived from the contact's signature version, so the digest
		// algorithm matches the version passed to SignHash and stored in the signature.
		EbicsSecurity aSecurity = new EbicsSecurity(nSignatureVersion);
		
		Galvira.Crypto.CryDigestAlgorithm aHashAlg = aSecurity.GetDigestAlgorithm();
		EbicsDigestFilter aFilter = new EbicsDigestFilter(aHashAlg);
		EbicsDataBuffer dDigest = m_dOrderData.ComputeDigest(aFilter);

		byte[] vbDigest = dDigest.ToArray();
		byte[] vbSignature = aSecurityMedium.SignHash(aContact, nSignatureVersion, vbDigest);
		
		EbicsOrderSignature aSignature = new EbicsOrderSignature(
			nSignatureVersion, m_sOrderType, new EbicsDataBuffer(vbSignature),
			aContact.PartnerID, aContact.UserID);

		m_vOrderSignatures.Add(aSignature);	
	}

	/// <summary>
	/// The base implementation does nothing, so upload orders need no response processing; download
	/// subclasses override it.
	/// </summary>
	public virtual void ProcessResponseOrderData(EbicsVersion nVersion)
	{
	}
	
	/// <summary>
	/// Both codes are replaced together, so Success never mixes results from different responses.
	/// </summary>
	internal void SetReturnCodes(EbicsReturnCode aTechnicalReturnCode, EbicsReturnCode aBusinessReturnCode)
	{
		m_aTechnicalReturnCode = aTechnicalReturnCode;
		m_aBusinessReturnCode = aBusinessReturnCode;
	}
	
}

#endregion	// EbicsOrder class

#region EbicsOrderAZV class

/// <summary>
/// Upload order for foreign payment data. The byte constructor chains to the parameterless one so
/// the presets are applied before OrderData is assigned.
/// </summary>
public class EbicsOrderAZV : EbicsOrder
{
	public EbicsOrderAZV(byte[] vbDtazvData) : this()
	{
		OrderData = new EbicsDataBuffer(vbDtazvData);
	}
	
	public EbicsOrderAZV()
	{
		OrderType = "AZV";
		Upload = true;
		OrderAttribute = "OZHNN";
		OrderParams = new EbicsStandardOrderParams();
	}
}

#endregion	// EbicsOrderAZV class

#region EbicsOrderDetails class

/// <summary>
/// Details of one order as reported in HVD, HVU or HVZ responses. ParseXml fills it from XML,
/// BuildXml writes it back in a fixed element order, and AugmentOrderDetails merges in a second
/// instance for the same order.
/// </summary>
public class EbicsOrderDetails : EbicsElement
{
	private string m_sLocalName;
	
	private string m_sOrderType;
	private string m_sOrderID;
	private EbicsDataBuffer m_aDataDigest;
	private EbicsSecurityCode m_nSignatureVersion;
	private string m_sDisplayFile;
	private bool m_fOrderDataAvailable;
	private int m_nOrderDataSize;
	private bool m_fOrderDetailsAvailable;
	
	private EbicsPaymentOrderDetails m_aPaymentOrderDetails;
	
	private bool m_fSigningInfo;
	private bool m_fReadyToBeSigned;
	private int m_nNumSigRequired;
	private int m_nNumSigDone;
	
	private EbicsHVSignerInfos m_vSignerInfos;
	private EbicsHVSignerInfo m_aOriginatorInfo;

	/// <summary>
	/// Payment details and the signer list are created up front, so both getters return non-null
	/// objects before any parse or merge.
	/// </summary>
	public EbicsOrderDetails()
	{
		m_aPaymentOrderDetails = new EbicsPaymentOrderDetails();
		m_vSignerInfos = new EbicsHVSignerInfos();
	}

	public string OrderType
	{
		get { return m_sOrderType; }
	}

	public string OrderID
	{
		get { return m_sOrderID; }
	}

	public int OrderDataSize
	{
		get { return m_nOrderDataSize; }
	}
	public string DisplayFile
	{
		get { return m_sDisplayFile; }
	}

	public EbicsDataBuffer DataDigest
	{
		get { return m_aDataDigest; }
	}
	public EbicsSecurityCode SignatureVersion
	{
		get { return m_nSignatureVersion; }
	}

	public bool OrderDataAvailable
	{
		get { return m_fOrderDataAvailable; }
	}
	public bool OrderDetailsAvailable
	{
		get { return m_fOrderDetailsAvailable; }
	}

	public EbicsPaymentOrderDetails PaymentOrderDetails
	{
		get { return m_aPaymentOrderDetails; }
	}

	public bool SigningInfo
	{
		get { return m_fSigningInfo; }
	}
	public bool ReadyToBeSigned
	{
		get { return m_fReadyToBeSigned; }
	}
	public int NumSigRequired
	{
		get { return m_nNumSigRequired; }
	}
	public int NumSigDone
	{
		get { return m_nNumSigDone; }
	}

	public EbicsHVSignerInfos SignerInfos
	{
		get { return m_vSignerInfos; }
	}
	public EbicsHVSignerInfo OriginatorInfo
	{
		get { return m_aOriginatorInfo; }
	}

	/// <summary>
	/// Merges another instance into this one. A conflicting non-null OrderType or OrderID throws
	/// before any field is touched. Other values follow different rules. DataDigest and
	/// SignatureVersion are copied only as a pair, and only when the source has a digest. The two
	/// availability flags are always overwritten. OrderDataSize is taken only while the local value
	/// is still 0. Signing fields are copied only when the source has SigningInfo. The signer list
	/// is replaced even when the source list is empty. OriginatorInfo is replaced only when the
	/// source has one.
	/// </summary>
	public void AugmentOrderDetails(EbicsOrderDetails aOrderDetails)
	{
		if (aOrderDetails == null)
		{
			throw new ArgumentNullException();
		}
		
		if (aOrderDetails.OrderType != null && m_sOrderType != null && m_sOrderType != aOrderDetails.OrderType)
		{
			throw new ArgumentException("OrderType");
		}
		
		if (aOrderDetails.OrderID != null && m_sOrderID != null && m_sOrderID != aOrderDetails.OrderID)
		{
			throw new ArgumentException("OrderID");
		}
		
		if (aOrderDetails.OrderType != null)
		{
			m_sOrderType = aOrderDetails.OrderType;
		}
		
		if (aOrderDetails.OrderID != null)
		{
			m_sOrderID = aOrderDetails.OrderID;
		}
		
		AugmentPaymentDetails(aOrderDetails);
		
		if (aOrderDetails.DataDigest != null)
		{
			m_aDataDigest = aOrderDetails.DataDigest;
			m_nSignatureVersion = aOrderDetails.SignatureVersion;
		}
		m_fOrderDataAvailable = aOrderDetails.OrderDataAvailable;
		m_fOrderDetailsAvailable = aOrderDetails.OrderDetailsAvailable;
		
		// A size already known from an earlier parse or merge wins, so a later source reporting 0
		// cannot erase it.
		if (m_nOrderDataSize == 0)
		{
			m_nOrderDataSize = aOrderDetails.OrderDataSize;
		}
		
		if (aOrderDetails.SigningInfo)
		{
			m_fSigningInfo = true;
			m_fReadyToBeSigned = aOrderDetails.ReadyToBeSigned;
			m_nNumSigRequired = aOrderDetails.NumSigRequired;
			m_nNumSigDone = aOrderDetails.NumSigDone;
		}
		// Clears the local signer list first so repeated merges replace the signers instead of
		// accumulating duplicates.
		m_vSignerInfos.Clear();
		foreach (EbicsHVSignerInfo aSignerInfo in aOrderDetails.SignerInfos)
		{
			m_vSignerInfos.Add(aSignerInfo);
		}
		
		if (aOrderDetails.OriginatorInfo != null)
		{
			m_aOriginatorInfo = aOrderDetails.OriginatorInfo;
		}
	}
	
	/// <summary>
	/// Takes over the source's display file and parses it into the local payment details, then
	/// merges the source's structured payment details on top of them.
	/// </summary>
	public void AugmentPaymentDetails(EbicsOrderDetails aOrderDetails)
	{
		if (aOrderDetails.DisplayFile != null)
		{
			m_sDisplayFile = aOrderDetails.DisplayFile;
			m_aPaymentOrderDetails.ParseDisplayFile(m_sDisplayFile);
		}
		
		EbicsPaymentOrderDetails aPaymentOrderDetails = aOrderDetails.PaymentOrderDetails;
		if (aPaymentOrderDetails != null)
		{
			m_aPaymentOrderDetails.AugmentPaymentOrderDetails(aPaymentOrderDetails);
		}
	}

	/// <summary>
	/// Writes OrderType, OrderID, DataDigest, DisplayFile, the availability flags and size, the
	/// payment details, SigningInfo, each SignerInfo and OriginatorInfo, in that order. Optional
	/// parts are left out when their fields are unset.
	/// </summary>
	public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion)
	{
		string sMsgNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
		
		XmlElement xmlElement = xmlDocument.CreateElement("OrderDetails", sMsgNamespace);
		
		EbicsUtil.AppendElement(xmlElement, "OrderType", sMsgNamespace, m_sOrderType);
		EbicsUtil.AppendElement(xmlElement, "OrderID", sMsgNamespace, m_sOrderID);
		
		if (m_aDataDigest != null)
		{
			XmlElement xmlDataDigest = xmlDocument.CreateElement("DataDigest", sMsgNamespace);
			xmlDataDigest.InnerText = m_aDataDigest.ToBase64();
			// The SignatureVersion attribute is written only when a version is known; ParseXml
			// treats a missing attribute as None, so the round trip keeps the value.
			if (m_nSignatureVersion != EbicsSecurityCode.None)
			{
				xmlDataDigest.SetAttribute("SignatureVersion", EbicsSecurity.CodeToString(m_nSignatureVersion));
			}
			xmlElement.AppendChild(xmlDataDigest);
		}
		
		if (m_sDisplayFile != null)
		{
			// The display text is stored through a data buffer and written as Base64, which
			// ParseXml reverses through EbicsDataBuffer and ToString.
			EbicsDataBuffer dFileString = new EbicsDataBuffer();
			dFileString.AppendString(m_sDisplayFile);
			EbicsUtil.AppendElement(xmlElement, "DisplayFile", sMsgNamespace, dFileString.ToBase64());
		}
		
		EbicsUtil.AppendElement(xmlElement, "OrderDataAvailable", sMsgNamespace, XmlConvert.ToString(m_fOrderDataAvailable));
		EbicsUtil.AppendElement(xmlElement, "OrderDataSize", sMsgNamespace, XmlConvert.ToString(m_nOrderDataSize));
		EbicsUtil.AppendElement(xmlElement, "OrderDetailsAvailable", sMsgNamespace, XmlConvert.ToString(m_fOrderDetailsAvailable));

		if  (m_aPaymentOrderDetails != null)
		{
			m_aPaymentOrderDetails.AppendXml(xmlElement, xmlDocument, nVersion);
		}

		if (m_fSigningInfo)
		{
			XmlElement xmlSigningInfo = xmlDocument.CreateElement("SigningInfo", sMsgNamespace);
			xmlSigningInfo.SetAttribute("readyToBeSigned", XmlConvert.ToString(m_fReadyToBeSigned));
			xmlSigningInfo.SetAttribute("NumSigRequired", XmlConvert.ToString(m_nNumSigRequired));
			xmlSigningInfo.SetAttribute("NumSigDone", XmlConvert.ToString(m_nNumSigDone));
			xmlElement.AppendChild(xmlSigningInfo);
		}
		
		foreach (EbicsHVSignerInfo aSignerInfo in m_vSignerInfos)
		{
			xmlElement.AppendChild(aSignerInfo.BuildXml(xmlDocument, nVersion));
		}
		
		if (m_aOriginatorInfo != null)
		{
			xmlElement.AppendChild(m_aOriginatorInfo.BuildXml(xmlDocument, nVersion));
		}
		
		return xmlElement;
	}

	/// <summary>
	/// Resets every field first so a reused instance keeps nothing from an earlier parse, then
	/// reads each part only when it is present. A malformed OrderDataSize is ignored and leaves the
	/// size at 0. Malformed boolean or SigningInfo counter values are not caught, so they throw.
	/// </summary>
	public override void ParseXml(XmlElement xmlElement, EbicsVersion nVersion)
	{
		m_sOrderType = null;
		m_sOrderID = null;
		m_aDataDigest = null;
		m_nSignatureVersion = EbicsSecurityCode.None;
		m_sDisplayFile = null;
		m_fOrderDataAvailable = false;
		m_nOrderDataSize = 0;
		m_fOrderDetailsAvailable = false;
		
		// A fresh payment-details object replaces the old one, because its own ParseXml is not
		// shown to reset it.
		m_aPaymentOrderDetails = new EbicsPaymentOrderDetails();
		
		m_fSigningInfo = false;
		m_fReadyToBeSigned = false;
		m_nNumSigRequired = 0;
		m_nNumSigDone = 0;
		
		m_vSignerInfos.Clear();
		m_aOriginatorInfo = null;

		m_sLocalName = xmlElement.LocalName;
		string sMsgNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
		
		m_sOrderType = EbicsUtil.GetElement(xmlElement, "OrderType", sMsgNamespace);
		m_sOrderID =  EbicsUtil.GetElement(xmlElement, "OrderID", sMsgNamespace);
		
		XmlElement xmlDataDigest = xmlElement["DataDigest", sMsgNamespace];
		if (xmlDataDigest != null)
		{
			// The element text is handed to EbicsDataBuffer as a string, the same decoding used
			// for DisplayFile below.
			m_aDataDigest = new EbicsDataBuffer(xmlDataDigest.InnerText);
			string sSignVersion = xmlDataDigest.GetAttribute("SignatureVersion");
			if (sSignVersion != null && sSignVersion != "")
			{
				m_nSignatureVersion = EbicsSecurity.CodeFromString(sSignVersion);
			}
		}
		
		string sDisplayFile = EbicsUtil.GetElement(xmlElement, "DisplayFile", sMsgNamespace);
		if (sDisplayFile != null)
		{
			EbicsDataBuffer dDisplayDataStr = new EbicsDataBuffer(sDisplayFile);
			m_sDisplayFile = dDisplayDataStr.ToString();
		}
		
		string sOrderDataAvailable = EbicsUtil.GetElement(xmlElement, "OrderDataAvailable", sMsgNamespace);
		
		if (sOrderDataAvailable != null)
		{
			m_fOrderDataAvailable = XmlConvert.ToBoolean(sOrderDataAvailable);
		}
		
		string sOrderDataSize = EbicsUtil.GetElement(xmlElement, "OrderDataSize", sMsgNamespace);
		if (sOrderDataSize != null)
		{
			try { m_nOrderDataSize = XmlConvert.ToInt32(sOrderDataSize); } catch {}
		}
		
		string sOrderDetailsAvailable = EbicsUtil.GetElement(xmlElement, "OrderDetailsAvailable", sMsgNamespace);
		if (sOrderDetailsAvailable != null)
		{
			m_fOrderDetailsAvailable = XmlConvert.ToBoolean(sOrderDetailsAvailable);
		}
		
		// Payment data is read from a nested HVZPaymentOrderDetailsStructure when there is one;
		// otherwise it is looked for directly under the order details element.
		XmlElement xmlPaymentOrderDetails = xmlElement["HVZPaymentOrderDetailsStructure", sMsgNamespace];
		if (xmlPaymentOrderDetails != null)
		{
			m_aPaymentOrderDetails.ParseXml(xmlPaymentOrderDetails, nVersion);
		}
		else
		{
			m_aPaymentOrderDetails.ParseXml(xmlElement, nVersion);
		}
		
		// The display file is parsed after the structured payment data, so its values are applied
		// last.
		if (m_sDisplayFile != null)
		{
			m_aPaymentOrderDetails.ParseDisplayFile(m_sDisplayFile);
		}
		
		XmlElement xmlSigningInfo = xmlElement["SigningInfo", sMsgNamespace];
		if (xmlSigningInfo != null)
		{
			m_fSigningInfo = true;
			
			// GetAttribute returns an empty string for a missing attribute, so each empty value
			// leaves its default of false or 0.
			string sReadyToBeSigned = xmlSigningInfo.GetAttribute("readyToBeSigned");
			if (sReadyToBeSigned != null && sReadyToBeSigned != "")
			{
				m_fReadyToBeSigned = XmlConvert.ToBoolean(sReadyToBeSigned);
			}
			
			string sNumSigRequired = xmlSigningInfo.GetAttribute("NumSigRequired");
			if (sNumSigRequired != null && sNumSigRequired != "")
			{
				m_nNumSigRequired = XmlConvert.ToInt32(sNumSigRequired);
			}
			
			string sNumSigDone = xmlSigningInfo.GetAttribute("NumSigDone");
			if (sNumSigDone != null && sNumSigDone != "")
			{
				m_nNumSigDone = XmlConvert.ToInt32(sNumSigDone);
			}
		}
		
		// Starts at the first SignerInfo child and moves on through EbicsUtil.NextSibling until it
		// returns null. Each element's local name is passed to the new signer entry.
		for (XmlElement xmlSignerInfo = xmlElement["SignerInfo", sMsgNamespace]; xmlSignerInfo != null; xmlSignerInfo = EbicsUtil.NextSibling(xmlSignerInfo))
		{
			EbicsHVSignerInfo aSignerInfo = new EbicsHVSignerInfo(xmlSignerInfo.LocalName);
			aSignerInfo.ParseXml(xmlSignerInfo, nVersion);
			m_vSignerInfos.Add(aSignerInfo);
		}
		
		XmlElement xmlOriginatorInfo = xmlElement["OriginatorInfo", sMsgNamespace];
		if (xmlOriginatorInfo != null)
		{
			m_aOriginatorInfo = new EbicsHVSignerInfo(xmlOriginatorInfo.LocalName);
			m_aOriginatorInfo.ParseXml(xmlOriginatorInfo, nVersion);
		}
	}

}

#endregion	// EbicsOrderDetails class

#region EbicsOrderHIA class

/// <summary>
/// Upload order that sends the user's authentication and encryption public keys. The constructor
/// builds the order data itself, so no further setup is needed before sending.
/// </summary>
public class EbicsOrderHIA : EbicsOrder
{
	public EbicsOrderHIA(EbicsContact aContact, IEbicsSecurityMedium aSecurityMedium)
	{
		if (aContact == null || aSecurityMedium == null)
		{
			throw new ArgumentNullException();
		}
		// Both key versions must be set on the contact, because they choose which keys are fetched
		// from the medium.
		if (aContact.AuthenticationVersion == EbicsSecurityCode.None || aContact.EncryptionVersion == EbicsSecurityCode.None)
		{
			throw new ArgumentException();
		}

		EbicsPubKeyInfo aAuthKey = aSecurityMedium.GetPubKey(aContact, aContact.AuthenticationVersion);
		EbicsPubKeyInfo aEncKey = aSecurityMedium.GetPubKey(aContact, aContact.EncryptionVersion);
		
		// A medium without either key makes the constructor throw before any property is set.
		if (aAuthKey == null || aEncKey == null)
		{
			throw new EbicsException("Security medium does not contain authentication or encryption key");
		}

		OrderType = "HIA";
		Upload = true;
		OrderAttribute = "DZNNN";
		
		XmlDocument xmlOrderData = EbicsOrderHIA.BuildOrderData(aContact, aAuthKey, aEncKey);
		EbicsUtil.TraceLine("---- HIA OrderData");
		EbicsUtil.TraceXml(xmlOrderData);
		OrderData = EbicsUtil.XmlToData(xmlOrderData);
	}

	/// <summary>
	/// Builds an HIARequestOrderData document containing the authentication key, the encryption
	/// key, PartnerID and UserID, in that order, in the namespace of the contact's EBICS version.
	/// The ds prefix is declared on the root so the key elements can use it.
	/// </summary>
	public static XmlDocument BuildOrderData(EbicsContact aContact, EbicsPubKeyInfo aAuthKey, EbicsPubKeyInfo aEncKey)
	{
		if (aContact == null || aAuthKey == null || aEncKey == null)
		{
			throw new ArgumentNullException();
		}
		EbicsVersion nVersion = aContact.Version;
		string sMsgNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
		
		XmlDocument xmlOrderData = new XmlDocument();
		XmlElement rqOrderData = xmlOrderData.CreateElement("HIARequestOrderData", sMsgNamespace);
		rqOrderData.SetAttribute("xmlns:ds", "http://www.w3.org/2000/09/xmldsig#");
		xmlOrderData.AppendChild(rqOrderData);

		XmlElement xmlAuthSig = aAuthKey.BuildXml(xmlOrderData, nVersion);
		rqOrderData.AppendChild(xmlAuthSig);

		XmlElement xmlEncSig = aEncKey.BuildXml(xmlOrderData, nVersion);
		rqOrderData.AppendChild(xmlEncSig);
		
		XmlElement xmlPartnerID = xmlOrderData.CreateElement("PartnerID", sMsgNamespace);
		xmlPartnerID.InnerText = aContact.PartnerID;
		rqOrderData.AppendChild(xmlPartnerID);

		XmlElement xmlUserID = xmlOrderData.CreateElement("UserID", sMsgNamespace);
		xmlUserID.InnerText = aContact.UserID;
		rqOrderData.AppendChild(xmlUserID);
		
		return xmlOrderData;
	}
}

#endregion EbicsOrderHIA class

#region EbicsOrderHPB class

/// <summary>
/// Download order for the bank's public keys. After ProcessResponseOrderData the two key properties
/// hold the parsed keys; before that they are null.
/// </summary>
public class EbicsOrderHPB : EbicsOrder
{
	public EbicsOrderHPB()
	{
		OrderType = "HPB";
		Upload = false;
		OrderAttribute = "DZHNN";
	}

	private EbicsPubKeyInfo m_aAuthenticationPubKeyInfo;
	private EbicsPubKeyInfo m_aEncryptionPubKeyInfo;

	public EbicsPubKeyInfo AuthenticationPubKeyInfo
	{
		get { return m_aAuthenticationPubKeyInfo; }
	}

	public EbicsPubKeyInfo EncryptionPubKeyInfo
	{
		get { return m_aEncryptionPubKeyInfo; }
	}
	
	/// <summary>
	/// Requires an HPBResponseOrderData root that contains both key elements, and throws an
	/// EbicsException otherwise. Both keys are parsed into locals first and stored only at the end,
	/// so a failure leaves any previously parsed keys untouched.
	/// </summary>
	public override void ProcessResponseOrderData(EbicsVersion nVersion)
	{
		if (OrderData == null)
		{
			throw new InvalidOperationException();
		}
		string sMsgNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
		
		XmlDocument xmlDocument = EbicsUtil.DataToXml(OrderData);
		
		XmlElement xmlOrderData = xmlDocument.DocumentElement;
		if (xmlOrderData == null)
		{
			throw new EbicsException("EbicsOrderHPB: No response document!");
		}
		if (xmlOrderData.LocalName != "HPBResponseOrderData")
		{
			throw new EbicsException("EbicsOrderHPB: Wrong response document!");
		}

		XmlElement xmlAuthenticationPubKeyInfo = xmlOrderData["AuthenticationPubKeyInfo", sMsgNamespace];
		if (xmlAuthenticationPubKeyInfo == null)
		{
			throw new EbicsException("EbicsOrderHPB: No AuthenticationPubKeyInfo!");
		}
		EbicsPubKeyInfo aAuthenticationPubKeyInfo = new EbicsPubKeyInfo();
		aAuthenticationPubKeyInfo.ParseXml(xmlAuthenticationPubKeyInfo, nVersion);
		
		XmlElement xmlEncryptionPubKeyInfo = xmlOrderData["EncryptionPubKeyInfo", sMsgNamespace];
		if (xmlEncryptionPubKeyInfo == null)
		{
			throw new EbicsException("EbicsOrderHPB: No EncryptionPubKeyInfo!");
		}
		EbicsPubKeyInfo aEncryptionPubKeyInfo = new EbicsPubKeyInfo();
		aEncryptionPubKeyInfo.ParseXml(xmlEncryptionPubKeyInfo, nVersion);

		m_aAuthenticationPubKeyInfo = aAuthenticationPubKeyInfo;
		m_aEncryptionPubKeyInfo = aEncryptionPubKeyInfo;
	}
}

#endregion	// EbicsOrderHPB class

#region EbicsOrderHTD class

/// <summary>
/// Download order whose response is parsed into an EbicsHTDResponseOrderData available through
/// ResponseOrderData.
/// </summary>
public class EbicsOrderHTD : EbicsOrder
{
	public EbicsOrderHTD()
	{
		OrderType = "HTD";
		Upload = false;
		OrderAttribute = "DZHNN";
		OrderParams = new EbicsStandardOrderParams();
	}

	private EbicsHTDResponseOrderData m_aResponseOrderData;

	public EbicsHTDResponseOrderData ResponseOrderData
	{
		get { return m_aResponseOrderData; }
	}

	/// <summary>
	/// A conversion failure is reported as an EbicsException after the raw order data has been
	/// traced. The root element must be HTDResponseOrderData. Each successful call replaces the
	/// previous result.
	/// </summary>
	public override void ProcessResponseOrderData(EbicsVersion nVersion)
	{
		if (OrderData == null)
		{
			throw new InvalidOperationException();
		}
		EbicsUtil.TraceLine("--- HTD reponse OrderData");
		XmlDocument xmlDocument = null;
		try
		{	
			xmlDocument = EbicsUtil.DataToXml(OrderData);
			EbicsUtil.TraceXml(xmlDocument);
		}
		catch
		{
			EbicsUtil.TraceLine(OrderData.ToString());
			throw new EbicsException("EbicsOrderHTD: Bad response document!");
		}
		
		XmlElement xmlOrderData = xmlDocument.DocumentElement;
		if (xmlOrderData == null)
		{
			throw new EbicsException("EbicsOrderHTD: No response document!");
		}
		if (xmlOrderData.LocalName != "HTDResponseOrderData")
		{
			throw new EbicsException("EbicsOrderHTD: Wrong response document!");
		}
		
		m_aResponseOrderData = new EbicsHTDResponseOrderData();
		m_aResponseOrderData.ParseXml(xmlOrderData, nVersion);
	}
}

#endregion	// EbicsOrderHTD class

#region EbicsOrderHVD class

/// <summary>
/// Download order for the details of one order; SetOrderParams must name that order before sending.
/// </summary>
public class EbicsOrderHVD : EbicsOrder
{
	public EbicsOrderHVD()
	{
		OrderType = "HVD";
		Upload = false;
		OrderAttribute = "DZHNN";
		OrderParams = new EbicsHVPickOrderParams("HVDOrderParams");
	}

	/// <summary>
	/// Copies the target order's ID and type, plus the given partner, into the pick parameters. The
	/// cast works only while OrderParams is still the EbicsHVPickOrderParams set by the
	/// constructor.
	/// </summary>
	public void SetOrderParams(string sPartnerID, EbicsOrderDetails aOrderDetails)
	{
		if (sPartnerID == null || aOrderDetails == null)
		{
			throw new ArgumentNullException();
		}
		
		EbicsHVPickOrderParams aOrderParams = (EbicsHVPickOrderParams)OrderParams;
		aOrderParams.OrderID = aOrderDetails.OrderID;
		aOrderParams.OrderType = aOrderDetails.OrderType;
		aOrderParams.PartnerID = sPartnerID;
	}
	
	private EbicsOrderDetails m_aResponseOrderDetails;
	
	public EbicsOrderDetails ResponseOrderDetails
	{
		get { return m_aResponseOrderDetails; }
	}

	/// <summary>
	/// Requires an HVDResponseOrderData root and parses it into a new EbicsOrderDetails, so a
	/// failed parse leaves the earlier result in place until the new object is assigned.
	/// </summary>
	public override void ProcessResponseOrderData(EbicsVersion nVersion)
	{
		if (OrderData == null)
		{
			throw new InvalidOperationException();
		}
		EbicsUtil.TraceLine("---- HVD response OrderData");
		XmlDocument xmlDocument = null;
		try
		{	
			xmlDocument = EbicsUtil.DataToXml(OrderData);
			EbicsUtil.TraceXml(xmlDocument);
		}
		catch
		{
			EbicsUtil.TraceLine(OrderData.ToString());
			throw new EbicsException("EbicsOrderHVD: Bad response document!");
		}
		
		XmlElement xmlOrderData = xmlDocument.DocumentElement;
		if (xmlOrderData == null)
		{
			throw new EbicsException("EbicsOrderHVD: No response document!");
		}
		if (xmlOrderData.LocalName != "HVDResponseOrderData")
		{
			throw new EbicsException("EbicsOrderHVD: Wrong response document!");
		}
		
		m_aResponseOrderDetails = new EbicsOrderDetails();
		m_aResponseOrderDetails.ParseXml(xmlOrderData, nVersion);
	}
}

#endregion	// EbicsOrderHVD class

#region EbicsOrderHVE class

/// <summary>
/// Pick order of type HVE: it signs the digest of a pending order obtained through SetOrderParams.
/// </summary>
public class EbicsOrderHVE : EbicsOrderHVPick
{
	public EbicsOrderHVE() : base("HVE")
	{
	}
}

#endregion	// EbicsOrderHVE class

#region EbicsOrderHV List class

/// <summary>
/// Download base for order lists: the parameters element and the expected response root are both
/// named from the order type, such as "HVUOrderParams" and "HVUResponseOrderData".
/// </summary>
public class EbicsOrderHVList : EbicsOrder
{
	private ArrayList m_vOrderDetails;

	protected EbicsOrderHVList(string sOrderType)
	{
		m_vOrderDetails = new ArrayList();

		OrderType = sOrderType;
		Upload = false;
		OrderAttribute = "DZHNN";
		OrderParams = new EbicsHVListOrderParams(sOrderType + "OrderParams");
	}

	public EbicsOrderDetails[] ResponseOrderDetails
	{
		// Returns a new array on every read, so callers cannot change the internal list.
		get { return (EbicsOrderDetails[])m_vOrderDetails.ToArray(typeof(EbicsOrderDetails)); }
	}

	public override void ProcessResponseOrderData(EbicsVersion nVersion)
	{
		if (OrderData == null)
		{
			throw new InvalidOperationException();
		}
		EbicsUtil.TraceLine("---- " + OrderType + " response OrderData");
		XmlDocument xmlDocument = null;
		try
		{	
			xmlDocument = EbicsUtil.DataToXml(OrderData);
			EbicsUtil.TraceXml(xmlDocument);
		}
		catch
		{
			EbicsUtil.TraceLine(OrderData.ToString());
			throw new EbicsException("EbicsOrderHVList: Bad response document!");
		}
		
		XmlElement xmlOrderData = xmlDocument.DocumentElement;
		if (xmlOrderData == null)
		{
			throw new EbicsException("EbicsOrderHVList: No response document!");
		}
		// The root name is derived from OrderType; an HVZ order therefore accepts only
		// HVZResponseOrderData.
		if (xmlOrderData.LocalName != OrderType + "ResponseOrderData")
		{
			throw new EbicsException("EbicsOrderHVList: Wrong response document!");
		}
		string sMsgNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
		
		// Cleared only after the document has passed both checks, so an invalid response keeps the
		// earlier list.
		m_vOrderDetails.Clear();
		for (XmlElement xmlOrderDetails = xmlOrderData["OrderDetails", sMsgNamespace]; xmlOrderDetails != null; xmlOrderDetails = EbicsUtil.NextSibling(xmlOrderDetails))
		{
			EbicsOrderDetails aOrderDetails = new EbicsOrderDetails();
			aOrderDetails.ParseXml(xmlOrderDetails, nVersion);
			m_vOrderDetails.Add(aOrderDetails);
		}
	}
}

#endregion	// EbicsOrderHV List class

#region EbicsOrderHV Pick class

/// <summary>
/// Base for orders that act on an existing order. Sign does not hash OrderData; it signs the digest
/// remembered from the EbicsOrderDetails passed to SetOrderParams.
/// </summary>
public class EbicsOrderHVPick : EbicsOrder
{
	private string m_sOriginalOrderType;
	private EbicsDataBuffer m_aDataDigest;
	private EbicsSecurityCode m_nSignatureVersion;
	
	protected EbicsOrderHVPick(string sOrderType)
	{
		OrderType = sOrderType;
		Upload = true;
		OrderAttribute = "UZHNN";
		OrderParams = new EbicsHVPickOrderParams(sOrderType + "OrderParams");
	}

	/// <summary>
	/// Besides filling the pick parameters, keeps the original order type, its digest and its
	/// signature version for a later Sign call. The cast relies on the parameters set by the
	/// constructor.
	/// </summary>
	public void SetOrderParams(string sPartnerID, EbicsOrderDetails aOrderDetails)
	{
		if (sPartnerID == null || aOrderDetails == null)
		{
			throw new ArgumentNullException();
		}
		
		EbicsHVPickOrderParams aOrderParams = (EbicsHVPickOrderParams)OrderParams;
		aOrderParams.OrderID = aOrderDetails.OrderID;
		aOrderParams.OrderType = aOrderDetails.OrderType;
		aOrderParams.PartnerID = sPartnerID;
		
		m_sOriginalOrderType = aOrderDetails.OrderType;
		m_aDataDigest = aOrderDetails.DataDigest;
		m_nSignatureVersion = aOrderDetails.SignatureVersion;
	}

	/// <summary>
	/// Preconditions: the medium must be authenticated, SetOrderParams must have supplied a digest,
	/// and a known digest signature version must match the contact's version. The signature is
	/// tagged with the original order's type rather than this order's type.
	/// </summary>
	public override void Sign(EbicsContact aContact, IEbicsSecurityMedium aSecurityMedium)
	{
		if (aContact == null || aSecurityMedium == null)
		{
			throw new ArgumentNullException();
		}

		if (aSecurityMedium.State != EbicsSecurityMediumState.Authenticated)
		{
			throw new ArgumentException("SecurityMedium not Authenticated");
		}
		
		if (m_aDataDigest == null)
		{
			throw new InvalidOperationException("DataDigest not set");
		}
		
		// A version of None means the details did not state one, so the check is skipped and the
		// contact's version is used.
		if (m_nSignatureVersion != EbicsSecurityCode.None && m_nSignatureVersion != aContact.SignatureVersion)
		{
			throw new InvalidOperationException("DataDigest SignatureVersion does not match");
		}
		
		byte[] vbDigest = m_aDataDigest.ToArray();
		byte[] vbSignature = aSecurityMedium.SignHash(aContact, aContact.SignatureVersion, vbDigest);
		
		EbicsOrderSignature aSignature = new EbicsOrderSignature(
			aContact.SignatureVersion, m_sOriginalOrderType, new EbicsDataBuffer(vbSignature),
			aContact.PartnerID, aContact.UserID);

		OrderSignatures.Add(aSignature);	
	}
}

#endregion	// EbicsOrderHVPick class

#region EbicsOrderHVS class

/// <summary>
/// Pick order of type HVS, using the same parameters and signing as HVE.
/// </summary>
public class EbicsOrderHVS : EbicsOrderHVPick
{
	public EbicsOrderHVS() : base("HVS")
	{
	}
}

#endregion	// EbicsOrderHVS class

#region EbicsOrderHVU class

/// <summary>
/// List order of type HVU; its results come from EbicsOrderHVList.ResponseOrderDetails.
/// </summary>
public class EbicsOrderHVU : EbicsOrderHVList
{
	public EbicsOrderHVU() : base("HVU")
	{
	}
}

#endregion	// EbicsOrderHVU class

#region EbicsOrderHVZ class

/// <summary>
/// List order of type HVZ; it expects an HVZResponseOrderData root with OrderDetails children.
/// </summary>
public class EbicsOrderHVZ : EbicsOrderHVList
{
	public EbicsOrderHVZ() : base("HVZ")
	{
	}
}

#endregion	// EbicsOrderHVZ class

}	// Galvira.EBICS
