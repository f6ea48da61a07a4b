/*
 * Holds one RSA public key as modulus and exponent buffers, with a timestamp and a security
 * version code. It converts the key to and from the EBICS signature, authentication or encryption
 * key XML elements. The version code decides the XML element names and namespace, the digest
 * algorithm for the key digest, and the signature scheme and key exchange that EbicsSecurity
 * supplies to Verify and Encrypt. _Validate, used when building and parsing XML, only requires a
 * version. ValidateKeys also requires both key parts, with lengths inside that version's limits.
 * The digest, verification and encryption methods throw InvalidOperationException unless
 * ValidateKeys passes.
 */
#region Using Directives

using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Galvira.Crypto;

#endregion

namespace Galvira.EBICS
{
/// <summary>
/// Public key information.
/// </summary>
public class EbicsPubKeyInfo : EbicsElement
{
    public EbicsDataBuffer	Modulus
    {
        get
        {
            return m_dModulus;
        }
        set
        {
            m_dModulus = value;
        }
    }

    public EbicsDataBuffer	Exponent
    {
        get
        {
            return m_dExponent;
        }
        set
        {
            m_dExponent = value;
        }
    }

    public DateTime		TimeStamp
    {
        get
        {
            return m_tTimeStamp;
        }
        set
        {
            m_tTimeStamp = value;
        }
    }

    public EbicsSecurityCode	Version
    {
        get
        {
            return m_nVersion;
        }
        set
        {
            // None is always accepted, so a key's version can be cleared. Any other code must pass
            // EbicsSecurity.ValidateCode, or the setter throws and keeps the old version.
            if (value != EbicsSecurityCode.None &&
                !EbicsSecurity.ValidateCode(value))
            {
                throw new ArgumentException();
            }
            m_nVersion = value;
        }
    }

    public bool			ValidateKeys()
    {
        if (m_nVersion == EbicsSecurityCode.None ||
            m_dModulus == null || m_dExponent == null)
        {
            return false;
        }
        EbicsSecurity aEbicsSecurity = new EbicsSecurity(m_nVersion);
        // The modulus byte length must lie within the version's minimum and maximum key length.
        // The exponent only needs at least one byte and at most that maximum.
        if (m_dModulus.Length < aEbicsSecurity.MinKeyLength ||
            m_dModulus.Length > aEbicsSecurity.MaxKeyLength)
        {
            return false;
        }
        if (m_dExponent.Length < 1 ||
            m_dExponent.Length > aEbicsSecurity.MaxKeyLength)
        {
            return false;
        }
        return true;
    }

    public EbicsDataBuffer	GetPubKeyDigest()
    {
        if (!ValidateKeys())
        {
            throw new InvalidOperationException("EbicsPubKeyInfo.GetPubKeyDigest");
        }
        
        CryDigest aCryDigest = null;
        // A004 hashes with RIPEMD-160, X001 and E001 with SHA-1, and every other version with
        // SHA-256. PubKeyDigestAlgorithm reports the matching URI for this choice.
        switch (m_nVersion)
        {
        case EbicsSecurityCode.A004:
            aCryDigest = new CryRipeMD160();
            break;
        case EbicsSecurityCode.X001:
        case EbicsSecurityCode.E001:
            aCryDigest = new CrySHA1();
            break;
        default:
            aCryDigest = new CrySHA256();
            break;
        }

        byte[] vPubKeyDigestInput;
        if (m_nVersion == EbicsSecurityCode.A004)
        {
            // For A004 the digest input is a 256-byte block. The exponent is right-aligned in the
            // first 128 bytes and the modulus in the last 128, with zero padding in front of each;
            // a 3-byte exponent, for example, fills bytes 125 to 127.
            vPubKeyDigestInput = new byte[256];
            Buffer.BlockCopy(m_dExponent.Bytes, m_dExponent.Offset,
                vPubKeyDigestInput, 128 - m_dExponent.Length, m_dExponent.Length);
            Buffer.BlockCopy(m_dModulus.Bytes, m_dModulus.Offset,
                vPubKeyDigestInput, 256 - m_dModulus.Length, m_dModulus.Length);
        }
        else
        {
            // For other versions the input is ASCII text: the exponent and modulus as lowercase
            // hex without leading zeros, joined by one space. Exponent bytes 01 00 01 give
            // "010001", which is trimmed to "10001", so the text starts "10001 ".
            string sModulus = CryUtil.LowerHexFromByteArray(
                m_dModulus.Bytes, m_dModulus.Offset, m_dModulus.Length);
            sModulus = sModulus.TrimStart(new char[] { '0' });

            string sPubKeyText = CryUtil.LowerHexFromByteArray(
                m_dExponent.Bytes, m_dExponent.Offset, m_dExponent.Length).
                TrimStart(new char[] { '0' }) + " " + sModulus;
            vPubKeyDigestInput = Encoding.ASCII.GetBytes(sPubKeyText);
        }

        aCryDigest.Initialize();
        aCryDigest.HashCore(vPubKeyDigestInput);
        return new EbicsDataBuffer(aCryDigest.HashFinal());
    }

    public string		PubKeyDigestAlgorithm
    {
        get
        {
            // Returns the value for the Algorithm attribute: null for no version and for A004, the
            // SHA-1 URI for X001 and E001, and the SHA-256 URI otherwise, matching the digest
            // GetPubKeyDigest uses.
            switch (m_nVersion)
            {
            case EbicsSecurityCode.None:
                return null;
            case EbicsSecurityCode.A004:
                return null;
            case EbicsSecurityCode.X001:
            case EbicsSecurityCode.E001:
                return "http://www.w3.org/2000/09/xmldsig#sha1";
            default:
                return "http://www.w3.org/2001/04/xmlenc#sha256";
            }
        }
    }

    public XmlElement		BuildPubKeyDigestXml(
        XmlDocument		xmlDocument,
        string			sRootTag,
        string			sNamespace)
    {
        if (!ValidateKeys())
        {
            throw new InvalidOperationException(
                "EbicsPubKeyInfo.BuildPubKeyDigestXml");
        }
        // The element carries the version and algorithm as attributes and the Base64 key digest as
        // its text.
        XmlElement xmlElement = xmlDocument.CreateElement(sRootTag, sNamespace);
        xmlElement.SetAttribute("Version",
            EbicsSecurity.CodeToString(m_nVersion));
        xmlElement.SetAttribute("Algorithm", PubKeyDigestAlgorithm);
        xmlElement.InnerText = GetPubKeyDigest().ToBase64();
        return xmlElement;
    }

    public override XmlElement	BuildXml(
        XmlDocument		xmlDocument,
        EbicsVersion		nVersion)
    {
        // Only a version is required here; a missing modulus, exponent or timestamp is simply left
        // out of the XML.
        if (!_Validate())
        {
            throw new InvalidOperationException("EbicsPubKeyInfo.BuildXml");
        }
        string sPubKeyInfoTag;
        string sVersionTag;
        string sNamespace;
        // Signature versions use the signature namespace of the protocol version, while
        // authentication and encryption versions use the EBICS namespace; any other code throws.
        switch (m_nVersion)
        {
        case EbicsSecurityCode.A004:
        case EbicsSecurityCode.A005:
        case EbicsSecurityCode.A006:
            sPubKeyInfoTag = "SignaturePubKeyInfo";
            sVersionTag = "SignatureVersion";
            sNamespace = EbicsVersionConverter.GetSignatureNamespace(nVersion);
            break;
        case EbicsSecurityCode.X001:
        case EbicsSecurityCode.X002:
            sPubKeyInfoTag = "AuthenticationPubKeyInfo";
            sVersionTag = "AuthenticationVersion";
            sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            break;
        case EbicsSecurityCode.E001:
        case EbicsSecurityCode.E002:
            sPubKeyInfoTag = "EncryptionPubKeyInfo";
            sVersionTag = "EncryptionVersion";
            sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            break;
        default:
            throw new InvalidOperationException();
        }
        string sSigNamespace = "http://www.w3.org/2000/09/xmldsig#";

        // The root element holds PubKeyValue and then the version element. PubKeyValue holds
        // ds:RSAKeyValue, with Modulus before Exponent, followed by TimeStamp. The ds prefix is
        // bound to the XML signature namespace.
        XmlElement xmlElement = xmlDocument.CreateElement(sPubKeyInfoTag, sNamespace);
                XmlElement xmlPubKeyValue = xmlDocument.CreateElement("PubKeyValue", sNamespace);
                xmlElement.AppendChild(xmlPubKeyValue);
            XmlElement xmlRSAKeyValue = xmlDocument.CreateElement("ds:RSAKeyValue", sSigNamespace);
            xmlPubKeyValue.AppendChild(xmlRSAKeyValue);
        if (m_dModulus != null)
        {
            XmlElement xmlModulus = xmlDocument.CreateElement("ds:Modulus", sSigNamespace);
            xmlModulus.InnerText = m_dModulus.ToBase64();
            xmlRSAKeyValue.AppendChild(xmlModulus);
        }
        if (m_dExponent != null)
        {
            XmlElement xmlExponent = xmlDocument.CreateElement("ds:Exponent", sSigNamespace);
            xmlExponent.InnerText = m_dExponent.ToBase64();
            xmlRSAKeyValue.AppendChild(xmlExponent);
        }
        // DateTime.MinValue marks an unset timestamp, and ParseXml also uses that value when no
        // TimeStamp is present. The value is written as UTC.
        if (m_tTimeStamp != DateTime.MinValue)
        {
            XmlElement xmlTimeStamp = xmlDocument.CreateElement("TimeStamp", sNamespace);
            xmlTimeStamp.InnerText = XmlConvert.ToString(m_tTimeStamp,
                XmlDateTimeSerializationMode.Utc);
            xmlPubKeyValue.AppendChild(xmlTimeStamp);
        }
        XmlElement xmlVersion = xmlDocument.CreateElement(sVersionTag, sNamespace);
        xmlVersion.InnerText = EbicsSecurity.CodeToString(m_nVersion);
        xmlElement.AppendChild(xmlVersion);
        return xmlElement;
    }

    public override void	ParseXml(
        XmlElement		xmlElement,
        EbicsVersion		nVersion)
    {
        // All fields are cleared first, so nothing from an earlier key survives when the XML lacks
        // an element; the version is reset to the enum's zero value.
        m_dModulus = null;
        m_dExponent = null;
        m_tTimeStamp = DateTime.MinValue;
        m_nVersion = 0;

        string sSigNamespace = "http://www.w3.org/2000/09/xmldsig#";
        string sVersionTag = null;
        string sNamespace;
        // The element's local name picks the version tag and the namespace for PubKeyValue,
        // TimeStamp and the version; the RSA parts are always looked up in the XML signature
        // namespace.
        switch (xmlElement.LocalName)
        {
        case "SignaturePubKeyInfo":
            sVersionTag = "SignatureVersion";
            sNamespace = EbicsVersionConverter.GetSignatureNamespace(nVersion);
            break;
        case "AuthenticationPubKeyInfo":
            sVersionTag = "AuthenticationVersion";
            sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            break;
        case "EncryptionPubKeyInfo":
            sVersionTag = "EncryptionVersion";
            sNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
            break;
        default:
            throw new EbicsException("EbicsPubKeyInfo: Unknown tag!");
        }
        // A missing PubKeyValue, RSAKeyValue, Modulus, Exponent or TimeStamp is tolerated and
        // leaves that field at its cleared value.
        XmlElement xmlPubKeyValue = xmlElement["PubKeyValue", sNamespace];
        if (xmlPubKeyValue != null)
        {
            XmlElement xmlKeyValue = xmlPubKeyValue["RSAKeyValue", sSigNamespace];
            if (xmlKeyValue != null)
            {
                XmlElement xmlChild = xmlKeyValue["Modulus", sSigNamespace];
                if (xmlChild != null)
                {
                    m_dModulus = new EbicsDataBuffer(xmlChild.InnerText);
                }
                xmlChild = xmlKeyValue["Exponent", sSigNamespace];
                if (xmlChild != null)
                {
                    m_dExponent = new EbicsDataBuffer(xmlChild.InnerText);
                }
            }
            XmlElement xmlTimeStamp = xmlPubKeyValue["TimeStamp", sNamespace];
            if (xmlTimeStamp != null)
            {
                // The timestamp is read with its kind left Unspecified, whereas BuildXml writes it
                // converted to UTC.
                m_tTimeStamp = XmlConvert.ToDateTime(
                    xmlTimeStamp.InnerText, XmlDateTimeSerializationMode.Unspecified);
            }
        }
        XmlElement xmlVersion = xmlElement[sVersionTag, sNamespace];
        if (xmlVersion != null)
        {
            m_nVersion = EbicsSecurity.CodeFromString(xmlVersion.InnerText);
        }
        // Only a missing version, or one that parses to None, fails here. Key lengths are checked
        // by ValidateKeys when the key is used.
        if (!_Validate())
        {
            throw new EbicsException("EbicsPubKeyInfo: Invalid data!");
        }
    }

    public bool			Verify(
        byte[]			vbSignature,
        byte[]			vbHash)
    {
        if (!ValidateKeys())
        {
            throw new InvalidOperationException("EbicsPubKeyInfo.GetPubKeyDigest");
        }

        // The RSA key, signature scheme and digest algorithm all come from this key's version, and
        // vbHash is passed to VerifyHash as a hash of that digest algorithm.
        CryRSA aCryRSA = _GetRSA();
        EbicsSecurity aEbicsSecurity = new EbicsSecurity(m_nVersion);
        CrySignature aCrySignature = aEbicsSecurity.GetSignatureScheme(aCryRSA);
        CryDigestAlgorithm nDigestAlgorithm = aEbicsSecurity.GetDigestAlgorithm();
        return aCrySignature.VerifyHash(vbHash, nDigestAlgorithm, vbSignature);
    }

    public byte[]		Encrypt(
        byte[]			vbInput)
    {
        if (!ValidateKeys())
        {
            throw new InvalidOperationException("EbicsPubKeyInfo.Encrypt");
        }

        CryRSA aCryRSA = _GetRSA();
        EbicsSecurity aEbicsSecurity = new EbicsSecurity(m_nVersion);
        CryKeyExchange aCryKeyExchange = aEbicsSecurity.GetKeyExchange(aCryRSA);
        // The version's key exchange first encodes the input and then encrypts it with the public
        // key; only the encrypted bytes are returned.
        byte[] vbKey = aCryKeyExchange.EncodeKey(vbInput);

        byte[] vbData = aCryKeyExchange.Encrypt(vbKey);
        return vbData;
    }

    //Implementation

    private bool		_Validate()
    {
        if (m_nVersion == EbicsSecurityCode.None)
        {
            return false;
        }
        return true;
    }

    private CryRSA		_GetRSA()
    {
        // Builds a CryRSA from the decoded modulus and exponent, passing null as the third
        // argument. Every caller runs ValidateKeys first, so both buffers are non-null here.
        CryNN aCryModulus = CryNN.Decode(
            m_dModulus.Bytes, m_dModulus.Offset, m_dModulus.Length);
        CryNN aCryExponent = CryNN.Decode(
            m_dExponent.Bytes, m_dExponent.Offset, m_dExponent.Length);
        return new CryRSA(aCryModulus, aCryExponent, null);
    }

    private EbicsDataBuffer	m_dModulus;
    private EbicsDataBuffer	m_dExponent;
    private DateTime		m_tTimeStamp;
    private EbicsSecurityCode	m_nVersion;
}

}
