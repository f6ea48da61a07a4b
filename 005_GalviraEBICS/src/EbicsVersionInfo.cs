using System;
using System.Xml;

namespace Galvira.EBICS
{
	/// <summary>
	/// Represents info about a particular EBICS protocol version.
	/// </summary>

	public class EbicsVersionInfo : EbicsElement, IComparable
	{
		private EbicsVersion	m_nProtocolVersion;
		private string			m_sVersionNumber;


		/// <summary>
		/// Constructs an empty <see cref="EbicsVersionInfo"/>.
		/// </summary>

		public EbicsVersionInfo()
		{
		}
		
		/// <summary>
		/// For internal use only.
		/// </summary>

		public EbicsVersionInfo(EbicsVersion nProtocolVersion, string sVersionNumber)
		{
			m_nProtocolVersion = nProtocolVersion;
			m_sVersionNumber = sVersionNumber;
		}


		// ** PROPERTIES

		/// <summary>
		/// The EBICS protocol version (EBICS-1 H000, EBICS-2 H003, or EBICS-3 H004).
		/// </summary>

		public EbicsVersion ProtocolVersion
		{
			get { return m_nProtocolVersion; }
			set { m_nProtocolVersion = value; }
		}

		/// <summary>
		/// The protocol version number, such as "02020".
		/// </summary>

		public string VersionNumber
		{
			get { return m_sVersionNumber; }
			set { m_sVersionNumber = value; }
		}


		// ** EbicsElement OVERRIDES

		/// <summary>
		/// Builds the XML document from this element.
		/// </summary>

		public override XmlElement BuildXml( XmlDocument xmlDocument, EbicsVersion nVersion )
		{
			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
			XmlElement xmlParent = xmlDocument.CreateElement("VersionNumber",sEbicsNamespace);
			xmlParent.SetAttribute("ProtocolVersion",EbicsVersionConverter.ToString(m_nProtocolVersion));
			xmlParent.InnerText = m_sVersionNumber;
			return xmlParent;
		}

		/// <summary>
		/// Parses the XML document to restore this element.
		/// </summary>

		public override void ParseXml( XmlElement xmlParent, EbicsVersion nVersion )
		{
			if ( xmlParent.LocalName != "VersionNumber" )
				throw new EbicsException("EbicsVersionInfo: Bad XML");

			m_nProtocolVersion = EbicsVersion.H000;

			m_sVersionNumber = null;
			m_sVersionNumber = xmlParent.InnerText;

			m_nProtocolVersion = EbicsVersionConverter.FromString(xmlParent.GetAttribute("ProtocolVersion"));
		}


		// ** OVERRIDES

		public override string ToString()
		{
			if ( m_sVersionNumber == null ) return EbicsVersionConverter.ToString(m_nProtocolVersion);

			string sVersion = m_sVersionNumber;
			if ( sVersion.Length == 5 )
			{
				int nStart=0; int nEnd=5;
				if ( sVersion[0] == '0' ) nStart = 1; // for display, skip leading zero
				if ( sVersion[4] == '0' ) nEnd = 4; // for display, skip trailing zero
				sVersion = sVersion.Substring(nStart,nEnd-nStart);
			}
			return "EBICS " + sVersion + " (" + EbicsVersionConverter.ToString(m_nProtocolVersion) + ")";
		}

		public int CompareTo( Object obj )
		{
			EbicsVersionInfo aOther = (EbicsVersionInfo)obj;
			return m_sVersionNumber.CompareTo(aOther.m_sVersionNumber);
		}

	} // class EbicsVersionInfo

}
