/*
 * Uses a chip card reached through a PC/SC resource manager and ZkaSigApi as an EBICS security
 * medium, with the card's EFID in hex serving as the medium ID. Detect and Select both open a
 * context, list the readers and connect to each card in turn. Select keeps the matching card and
 * the open context, while other cards are unpowered and released. Authenticate verifies the CSA
 * password, after which GetPubKey reads public keys, SignHash signs or authenticates hashes and
 * Decrypt decrypts on the card. Card status words, or the local values -1, -2 and -3, are kept in
 * m_nLastSW and surface through LastError; Release unpowers the card and frees the context.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Galvira.Crypto;
using Galvira.SmartCard;
using Galvira.Util;

namespace Galvira.EBICS
{
	/// <summary>
	/// Supports the Seccos's that are embedded in German bank cards.
	/// </summary>
	public class EbicsSecurityMediumSeccos : IEbicsSecurityMedium
	{
		/// <summary>
		/// The connected signature application of the selected card; set only by a successful
		/// Select and cleared by Release.
		/// </summary>
		private ZkaSigApi				m_aSigApi;
		private EbicsSecurityMediumState	m_nState;
		private string					m_sSelectedTokenID;
		/// <summary>
		/// Last card status word, 0x9000 after a successful command, or a local code: -1 from
		/// Create, -2 when no card matched in Select, -3 when the context failed or an exception
		/// occurred in Select.
		/// </summary>
		private int						m_nLastSW;
		/// <summary>
		/// Kept open while a card is selected, because the connection in m_aSigApi was made through
		/// it; Release frees it.
		/// </summary>
		private SCardResourceManager	m_aCardResourceManager;
		
		// Detect
		// Returns the Efid of the first card it finds, or null, if no card was found.
		public static string Detect()
		{
			string		sEfidFound = null;
			
			// A null manager means no smart-card context could be established, and Detect reports
			// this the same way as finding no card.
			SCardResourceManager aCardResourceManager = _GetCardResourceManager();
			if (aCardResourceManager == null)
			{
				return null;
			}
			
			try
			{
				// List readers
				ArrayList vReaders = new ArrayList();
				aCardResourceManager.ListReaders(vReaders);
			
				// Connect to each card
				foreach (string sReaderName in vReaders)
				{
					ZkaSigApi aSigApi = _ConnectCard(aCardResourceManager, sReaderName);
					if (aSigApi != null)
					{
						// The EFID bytes become the hex string that Select later compares against
						// its argument.
						sEfidFound = CardHex.FromByteArray(aSigApi.EFID);
						
						// Release first card found
						_ReleaseCard(aSigApi, SCardDisposition.SCARD_UNPOWER_CARD);
						
						// Stop at first card found
						break;
					}					
				}
			}
			finally
			{
				// Release Resource Manager settings
				aCardResourceManager.ReleaseContext();
				aCardResourceManager.Dispose();
				aCardResourceManager = null;
			}

			return sEfidFound;
		}
		
		public bool ChangeSignaturePIN(string sOldPIN, string sNewPIN)
		{
			if (sOldPIN == null || sNewPIN == null)
			{
				throw new ArgumentNullException();
			}
			
			if (m_nState != EbicsSecurityMediumState.Selected)
			{
				// Security medium must be selected!
				throw new InvalidOperationException();
			}

			// Changes the signature PIN, as opposed to the CSA password changed by ChangePIN;
			// requires Selected, and succeeds only for status 0x9000.
			m_nLastSW = m_aSigApi.ZkaChangeSignaturePin (sOldPIN, sNewPIN);
			return m_nLastSW == 0x9000;
		}
		
		public EbicsSecurityMediumType SecurityMediumType 
		{ 
			get
			{ 
				return EbicsSecurityMediumType.SmartCard;
			}
		}
		
		public EbicsSecurityCode SupportedSecurityCodes 
		{ 
			get
			{ 
				return EbicsSecurityCode.A004 | EbicsSecurityCode.A005 | EbicsSecurityCode.A006
					| EbicsSecurityCode.X001 | EbicsSecurityCode.X002 
					| EbicsSecurityCode.E001 | EbicsSecurityCode.E002;
			}
		}

		public string SecurityMedium
		{
			get
			{
				return "0200";
			}
		}

		public EbicsSecurityMediumState State
		{ 
			get
			{ 
				return m_nState;
			}
		}
		 
		public string SecurityMediumID
		{
			get
			{
				return m_sSelectedTokenID;
			}
		}
		
		public EbicsPasswordInfo GetPasswordInfo()
		{
			// The password rules allow 4 to 8 characters of any kind.
			return new EbicsPasswordInfo()
			{
				MinLength = 4
				, MaxLength = 8
				, DigitsOnly = false
				, Heading = Txt.Get("EbicsSecurityMediumSeccos_CardFormHeading")
				, Prompt = Txt.Get("EbicsSecurityMediumSeccos_CsaPinPrompt")
				, PasswordLabel = Txt.Get("EbicsSecurityMediumSeccos_CsaPinLabel")
			};
		}

		public bool CanChangePIN 
		{ 
			get
			{ 
				return true;
			}
		}
		
		public bool ChangePIN(string sOldPIN, string sNewPIN)
		{
			if (sOldPIN == null || sNewPIN == null)
			{
				throw new ArgumentNullException();
			}
			
			if (m_nState != EbicsSecurityMediumState.Selected)
			{
				// Security medium must be selected!
				throw new InvalidOperationException();
			}

			// Changes the CSA password that Authenticate verifies; only allowed while Selected, so
			// after Authenticate it throws.
			m_nLastSW = m_aSigApi.ZkaChangeCsaPassword(sOldPIN, sNewPIN);
			return m_nLastSW == 0x9000;
		}

		public bool Create(string sSecurityMediaID, string sPIN)
		{
			// We don't create new secret keys for card connections
			m_nLastSW = -1;
			// Always fails with status -1, since card keys are not created through this class.
			return false;
		}

		public bool Select(string sSecurityMediaID)
		{
			if (sSecurityMediaID == null)
			{
				throw new ArgumentNullException();
			}
			
			if (sSecurityMediaID == string.Empty)
			{
				throw new ArgumentException();
			}

			if (m_nState != EbicsSecurityMediumState.Null)
			{
				// Security medium already selected!
				throw new InvalidOperationException();
			}

			// Clears any status left from earlier calls so a code set below is not mixed up with
			// an old one.
			m_nLastSW = 0;

			SCardResourceManager aCardResourceManager = _GetCardResourceManager();
			if (aCardResourceManager == null)
			{
				m_nLastSW = -3;
				return false;
			}
			
			try
			{
				// List readers
				ArrayList vReaders = new ArrayList();
				aCardResourceManager.ListReaders(vReaders);
			
				// Connect to each card
				foreach (string sReaderName in vReaders)
				{
					// A card whose signature application cannot be started yields null and is
					// skipped.
					ZkaSigApi aSigApi = _ConnectCard(aCardResourceManager, sReaderName);
					if (aSigApi != null)
					{
						string sEfid = CardHex.FromByteArray(aSigApi.EFID);
						// The match is an exact string comparison, so the ID must be written the
						// way CardHex produces it.
						if (sEfid == sSecurityMediaID)
						{
							m_aSigApi = aSigApi;
							m_nState = EbicsSecurityMediumState.Selected;
							m_sSelectedTokenID = sEfid;
							// Storing the manager in the field lets the finally block skip
							// releasing it, since the selected connection still depends on it.
							m_aCardResourceManager = aCardResourceManager;
							break;
						}
						
						// Cards that do not match are unpowered and released right away.
						_ReleaseCard(aSigApi, SCardDisposition.SCARD_UNPOWER_CARD);
					}					
				}

				if (m_nState != EbicsSecurityMediumState.Selected)
				{
					m_nLastSW = -2;
				}
			}
			catch
			{
				// Any exception while listing or connecting is reported as -3 and the method
				// returns false.
				m_nLastSW = -3;
			}
			finally
			{
				// On every failure path, including exceptions, the context is freed here because
				// no other reference to it survives.
				if (m_nState != EbicsSecurityMediumState.Selected)
				{
					// Release Resource Manager settings
					aCardResourceManager.ReleaseContext();
					aCardResourceManager.Dispose();
					aCardResourceManager = null;
				}
			}

			return m_nState == EbicsSecurityMediumState.Selected;
		}

		public bool Authenticate(string sPIN)
		{
			if (m_nState != EbicsSecurityMediumState.Selected)
			{
				// Security medium must be selected!
				throw new InvalidOperationException();
			}
			
			bool bRes = false;
			try
			{
				// A null PIN leads to the secure verification call, which is given no PIN.
				bRes = _VerifyCsaPassword(sPIN);
				if (bRes)
				{
					m_nState = EbicsSecurityMediumState.Authenticated;
				}
			}
			catch (ZkaSigException ee)
			{
				// Only card exceptions are caught and turned into a false result with their status
				// word; other exceptions reach the caller.
				m_nLastSW = ee.SW;
			}
			
			return bRes;
		}
				
		public void Release()
		{
			if (m_aSigApi != null)
			{
				// The card is unpowered before the context is released, the reverse of the order
				// in which Select opened them.
				_ReleaseCard(m_aSigApi, SCardDisposition.SCARD_UNPOWER_CARD);
				m_aSigApi = null;
			}
			
			if (m_aCardResourceManager != null)
			{
				// Release Resource Manager settings
				m_aCardResourceManager.ReleaseContext();
				m_aCardResourceManager.Dispose();
				m_aCardResourceManager = null;
			}
			
			m_nState = EbicsSecurityMediumState.Null;
			m_sSelectedTokenID = null;
		}
		
		public EbicsContact[] GetStoredContacts()
		{
			// Null rather than an empty array: no contacts are read from the card.
			return null;
		}
		
		public EbicsPubKeyInfo GetPubKey(EbicsContact aContact
			, EbicsSecurityCode nCode
			)
		{
			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated!
				throw new InvalidOperationException();
			}
			
			EbicsPubKeyInfo aPubKeyInfo = null;
			
			try
			{
				// Read public key.
				byte[] vKeyObjs = m_aSigApi.ZkaReadPublicKey(_GetKeyID(nCode));
				if (vKeyObjs == null)
				{
					m_nLastSW = 0;	// not an error
					return null;
				}
				
				// Parse it	
				CardDataObjectList aDOL = new CardDataObjectList();
				aDOL.Parse(vKeyObjs);
				
				// Tag 0x81 of the parsed data objects is taken as the modulus and tag 0x82 as the
				// exponent.
				byte[] vMod = aDOL.Find(0x81, false).Value;
				byte[] vExp = aDOL.Find(0x82, false).Value;
				
				aPubKeyInfo = new EbicsPubKeyInfo();
				aPubKeyInfo.Modulus = new EbicsDataBuffer(vMod);
				aPubKeyInfo.Exponent = new EbicsDataBuffer(vExp);
				aPubKeyInfo.Version = nCode;
			}
			catch (ZkaSigException ee)
			{
				m_nLastSW = ee.SW;
			}
			
			return aPubKeyInfo;
		}
		
		
		public byte[] SignHash(EbicsContact aContact
			, EbicsSecurityCode nCode
			, byte[] vbHash		)
		{
			if (vbHash == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated!
				throw new InvalidOperationException();
			}

			byte[] vbSignature = null;
			
			try
			{
				// A-codes sign after verifying the signature PIN, X-codes run a CSA
				// authentication; argument and NotSupported exceptions are not caught here and
				// reach the caller, while a card exception returns null with its status word
				// stored.
				switch (nCode)
				{
					case EbicsSecurityCode.A004:
					{
						// The expected length is 20 bytes for A004 and X001 and 32 bytes for the
						// other codes, matching the hash named in each message.
						if (vbHash.Length != 20)
						{
							throw new ArgumentException("RIPEMD-160 hash value expected.", "vbInput");
						}
						// The signature PIN is verified before every A-code signature; if
						// verification fails, no signature is made, null is returned and m_nLastSW
						// holds the failing status.
						if (_VerifySignaturePin(null))
						{
							vbSignature = m_aSigApi.ZkaDigitalSignature(ZkaAlgRef.eAlg_Dig_RipeMD160_9796_2, vbHash);
						}
						break;
					}

					case EbicsSecurityCode.A005:
					{
						if (vbHash.Length != 32)
						{
							throw new ArgumentException("SHA-256 hash value expected.", "vbInput");
						}
						if (_VerifySignaturePin(null))
						{
							vbSignature = m_aSigApi.ZkaDigitalSignature(ZkaAlgRef.eAlg_Dig_SHA256_9796_2, vbHash);
						}
						break;
					}

					case EbicsSecurityCode.A006:
					{
						if (vbHash.Length != 32)
						{
							throw new ArgumentException("SHA-256 hash value expected.", "vbInput");
						}
						if (_VerifySignaturePin(null))
						{
							vbSignature = m_aSigApi.ZkaDigitalSignature(ZkaAlgRef.eAlg_Dig_SHA256_9796_2_PSS_PR, vbHash);
						}
						break;
					}
					
					case EbicsSecurityCode.X001:
					{
						if (vbHash.Length != 20)
						{
							throw new ArgumentException("SHA-1 hash value expected.", "vbInput");
						}
						// X-codes need no extra PIN; the hash is first wrapped into a PKCS
						// digest-info structure for the card operation.
						byte[] vbInput = CrySignaturePKCS.GetDigestInfo(vbHash, CryDigestAlgorithm.eSHA1);
						vbSignature = m_aSigApi.ZkaCsAuthentication(ZkaAlgRef.eAlg_Csa_RipeMD160_PKCS1, vbInput);
						break;
					}

					case EbicsSecurityCode.X002:
					{
						if (vbHash.Length != 32)
						{
							throw new ArgumentException("SHA-256 hash value expected.", "vbInput");
						}
						byte[] vbInput = CrySignaturePKCS.GetDigestInfo(vbHash, CryDigestAlgorithm.eSHA256);
						vbSignature = m_aSigApi.ZkaCsAuthentication(ZkaAlgRef.eAlg_Csa_RipeMD160_PKCS1, vbInput);
						break;
					}

					default:
						throw new NotSupportedException();
				}
			}
			catch (ZkaSigException ee)
			{
				m_nLastSW = ee.SW;
			}
			
			return vbSignature;		
		}

		public byte[] Decrypt(EbicsContact aContact
			, EbicsSecurityCode nCode
			, byte[] vbCrypt		)
		{
			if (vbCrypt == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated!
				throw new InvalidOperationException();
			}

			byte[] vbPlain = null;

			try
			{
				// Only E001 and E002 reach the card; any other code throws NotSupportedException,
				// which the catch below does not handle.
				if (nCode == EbicsSecurityCode.E001 || nCode == EbicsSecurityCode.E002)
				{
					vbPlain = m_aSigApi.ZkaDecrypt(vbCrypt);
				}
				else
				{
					throw new NotSupportedException();
				}
			}
			catch (ZkaSigException ee)
			{
				m_nLastSW = ee.SW;
			}

			return vbPlain;
		}
		
		public EbicsSecurityMediumErrorCode LastError
		{
			get
			{
				// The raw status word is cast directly to the error code enumeration.
				return (EbicsSecurityMediumErrorCode)m_nLastSW;
			}
		}

		
		// * * * * * * * PRIVATE

		#region Private Methods

		private static SCardResourceManager _GetCardResourceManager()
		{
			SCardResourceManager aCardResourceManager = new SCardResourceManager();
			try
			{
				// The context is opened at user scope; if that fails or throws, the manager is
				// disposed and null is returned.
				if (!aCardResourceManager.EstablishContext(SCardContextScope.SCARD_SCOPE_USER))
				{
					aCardResourceManager.Dispose();
					aCardResourceManager = null;
				}
			}
			catch
			{
				aCardResourceManager.Dispose();
				aCardResourceManager = null;
			}

			return aCardResourceManager;			
		}
		
		private static ZkaSigApi _ConnectCard(SCardResourceManager aCardResourceManager, string sReaderName)
		{
			CardExpress aCardExpress = new CardExpress(aCardResourceManager);
			ZkaSigApi aSigApi = new ZkaSigApi();
			
			bool bCardConnected = false;
			bool bAppInited = false;
			
			try
			{
				// The card is opened in exclusive mode with T0 or T1 allowed, so no other
				// application can use it while the connection is held.
				bCardConnected = aCardExpress.Connect(
					sReaderName
					, SCardAccessMode.SCARD_SHARE_EXCLUSIVE				// Share mode of the card.
					, SCardProtocolIdentifiers.SCARD_PROTOCOL_T0 | SCardProtocolIdentifiers.SCARD_PROTOCOL_T1		// Protocol that the card will use.
					);
				
				if (bCardConnected)
				{
					bAppInited = aSigApi.ZkaInitSignatureApplication(aCardExpress );
				}
			}
			catch
			{
			}
			finally
			{
				// A connected card whose signature application failed to start is disposed here;
				// exceptions inside the try are swallowed and also lead to a null result.
				if (!bAppInited && bCardConnected)
				{
					aCardExpress.Dispose();
					aCardExpress = null;
				}
			}
			
			if (!bAppInited)
			{
				return null;
			}
			
			return aSigApi;
		}
		
		private static void _ReleaseCard(ZkaSigApi aSigApi, SCardDisposition nDisposition)
		{
			try
			{
				// The card handle is read before the application is finished, then disconnected
				// with the given disposition and disposed; all exceptions are swallowed, so
				// releasing never raises one.
				CardExpress aCardExpress = aSigApi.CardHandle;
				aSigApi.ZkaFiniSignatureApplication();
				if (aCardExpress != null)
				{
					aCardExpress.Disconnect(nDisposition);
					aCardExpress.Dispose();
				}
			}
			catch
			{
			}
		}
		
		private ZkaKeyID _GetKeyID(EbicsSecurityCode nOperation)
		{
			switch (nOperation)
			{
				case EbicsSecurityCode.A004:
				case EbicsSecurityCode.A005:
				case EbicsSecurityCode.A006:
					return ZkaKeyID.ZKA_AUT_KEY;

				case EbicsSecurityCode.X001:
				case EbicsSecurityCode.X002:
					return ZkaKeyID.ZKA_CSA_KEY;

				
				case EbicsSecurityCode.E001:
				case EbicsSecurityCode.E002:
					// Encryption uses the CSA key slot when the card's KeyFlag is set, otherwise
					// the encryption key slot.
					return m_aSigApi.KeyFlag ? ZkaKeyID.ZKA_CSA_KEY : ZkaKeyID.ZKA_ENC_KEY;

			}

			// Unknown codes throw ArgumentException, which GetPubKey does not catch.
			throw new ArgumentException("SecurityOperation");
		}
		
		private bool _VerifyCsaPassword(string sPIN)
		{
			if (sPIN == null)
			{
				m_nLastSW = m_aSigApi.ZkaVerifyCsaPasswordSecure();
			}
			else
			{
				m_nLastSW = m_aSigApi.ZkaVerifyCsaPassword(sPIN);
			}
			
			// The status is stored before the comparison, so a failed verification leaves its
			// status word readable through LastError.
			return m_nLastSW == 0x9000;
		}
		
		private bool _VerifySignaturePin(string sPIN)
		{
			if (sPIN == null)
			{
				// A null PIN selects the secure verification variant; SignHash always calls it
				// that way.
				m_nLastSW = m_aSigApi.ZkaVerifySignaturePinSecure();
			}
			else
			{
				m_nLastSW = m_aSigApi.ZkaVerifySignaturePin(sPIN);
			}
			
			return m_nLastSW == 0x9000;
		}
		#endregion
	}
}
