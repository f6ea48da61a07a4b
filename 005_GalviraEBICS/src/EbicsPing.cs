using System;
using System.Xml;
using System.Collections.Generic;

namespace Galvira.EBICS
{
	/// <summary>
	/// This class implements the cleartext &lt;ebicsHEVRequest> message, used
	/// to identify the EBICS protocol versions supported by a particular bank.
	/// </summary>

	public class EbicsPing
	{
		private	string	m_sHostID;
		private	string	m_sHostURL;
		private int		m_nHostTimeout;
		private	string	m_sEbicsHevNamespace;
		
		private EbicsReturnCode		m_aSystemReturnCode;
		private EbicsVersionInfo[]	m_vVersions;


		// ** CONSTRUCTION

		public EbicsPing()

		{
			m_sEbicsHevNamespace = EbicsVersionConverter.GetEbicsNamespace(EbicsVersion.H000);
		}
		

		// ** PROPERTIES

		/// <summary>
		/// The HostID of the bank to query.
		/// </summary>

		public string HostID
		{
			get { return m_sHostID; }
			set
			{
				string sHostID = EbicsUtil.Trim(value);
				if ( sHostID != null && (sHostID == string.Empty || sHostID.Length > EbicsContact.MAXHOSTIDLENGTH) )
				{
					throw new ArgumentException("HostID");
				}
				m_sHostID = sHostID;
			}
		}

		/// <summary>
		/// The bank's URL. (Must be HTTPS.)
		/// </summary>

		public string HostURL
		{
			get { return m_sHostURL; }
			set
			{
				string sHostURL = EbicsUtil.Trim(value);
				if ( sHostURL != null )
				{
					if ( new Uri(sHostURL).Scheme != Uri.UriSchemeHttps )
						throw new ArgumentException();
				}
				m_sHostURL = sHostURL;
			}
		}

		/// <summary>
		/// The desired timeout of the bank request, in milliseconds.
		/// </summary>

		public int HostTimeout
		{
			get { return m_nHostTimeout == 0 ? EbicsContact.DEFAULTHOSTTIMEOUT : m_nHostTimeout; }
			set
			{
				if ( value < 0 ) throw new ArgumentOutOfRangeException();
				m_nHostTimeout = value;
			}
		}

		/// <summary>
		/// The <see cref="EbicsReturnCode"/> from the <see cref="Send"/> operation.
		/// To check the EBICS-level status of the request, test the <see cref="EbicsReturnCode.ErrorClass"/>
		/// property.
		/// </summary>

		public EbicsReturnCode SystemReturnCode
		{
			get { return m_aSystemReturnCode; }
		}

		/// <summary>
		/// Returns an array of <see cref="EbicsVersionInfo"/> objects representing the EBICS protocol
		/// versions supported by the bank.
		/// </summary>

		public EbicsVersionInfo[] Versions
		{
			get { return m_vVersions; }
		}


		// ** PUBLIC METHODS

		/// <summary>
		/// Sends the query (blocking) to retrieve the bank's versions.
		/// </summary>

		public EbicsErrorClass Send()
		{
			if ( m_sHostID == null ) throw new EbicsException("EbicsPing: No HostID!");
			if ( m_sHostURL == null ) throw new EbicsException("EbicsPing: No HostURL!");

			EbicsTransport aTransport = new EbicsTransport();
			m_aSystemReturnCode = null;
			m_vVersions = null;

			XmlDocument xmlRequest = _BuildRequest();
			if ( xmlRequest == null ) throw new EbicsException("EbicsPing: No Request?");
				
			XmlDocument xmlResponse = aTransport.SendRequest(xmlRequest,HostURL,HostTimeout);
			if ( xmlResponse == null ) throw new EbicsException("EbicsPing: No Response!");

			return _ProcessResponse(xmlResponse);
		}


		// ** PRIVATE METHODS

		private XmlDocument _BuildRequest()
		{
			XmlDocument xmlEbicsDoc = new XmlDocument();

			// Create EBICS root node:
			XmlElement xmlDocRoot = xmlEbicsDoc.CreateElement("ebicsHEVRequest",m_sEbicsHevNamespace);
			xmlEbicsDoc.AppendChild(xmlDocRoot);

			// HostID element (Text)
			XmlElement xmlHostID = xmlEbicsDoc.CreateElement("HostID",m_sEbicsHevNamespace);
			xmlHostID.InnerText = m_sHostID;
			xmlDocRoot.AppendChild(xmlHostID);

			return xmlEbicsDoc;
		}

		private EbicsErrorClass _ProcessResponse(XmlDocument xmlDocument)
		{
			XmlElement xmlDocRoot = xmlDocument.DocumentElement;
			
			if ( xmlDocRoot == null )
			{
				throw new EbicsException("Response message does not have a root element.");
			}

			// process SystemReturnCode
			XmlElement xmlRetCodeElem = _GetElement(xmlDocRoot,"SystemReturnCode");
				string sRetCode = _GetElement(xmlRetCodeElem,"ReturnCode").InnerText;
				string sRepText = _GetElement(xmlRetCodeElem,"ReportText").InnerText;

			m_aSystemReturnCode = new EbicsReturnCode(sRetCode,sRepText,false);

			//iterate the "VersionNumber" nodes:
			List<EbicsVersionInfo> vVersions = new List<EbicsVersionInfo>();
			XmlElement xmlVersion = xmlDocRoot["VersionNumber",m_sEbicsHevNamespace];
			while ( xmlVersion != null )
			{
				EbicsVersionInfo aVInfo = new EbicsVersionInfo();
				aVInfo.ParseXml(xmlVersion,EbicsVersion.H000);
				vVersions.Add(aVInfo);

				xmlVersion = EbicsUtil.NextSibling(xmlVersion);
			}
			m_vVersions = vVersions.ToArray();

			EbicsErrorClass nEbicsError = EbicsErrorClass.Undefined;
			if ( m_aSystemReturnCode != null )
			{
				nEbicsError = m_aSystemReturnCode.ErrorClass;
			}
			return nEbicsError;
		}

		private XmlElement _GetElement(XmlElement xmlParentElement, string sElementName)
		{
			XmlElement xmlElement = xmlParentElement[sElementName,m_sEbicsHevNamespace];
			if (xmlElement == null)
			{
				throw new EbicsException("Required <" + sElementName + "> element missing.");
			}
			return xmlElement;
		}
	}
}
