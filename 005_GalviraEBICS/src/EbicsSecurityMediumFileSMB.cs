/*
 * Keeps EBICS private keys in a password-protected key file and exposes them through the
 * security-medium interfaces. A medium moves from Null to Selected through Select, which loads the
 * file. It moves on to Authenticated through Authenticate, which unlocks the file and turns each
 * stored user into an EbicsContact plus up to three EbicsPrivKey entries. Create goes straight to
 * Authenticated with a new, empty file. GetPubKey, SignHash, Decrypt and the private-key members
 * then look keys up by user, host and security-code bits through _FindKey; StorePrivKey rebuilds
 * every user record from the in-memory lists and saves the whole file, and Release resets
 * everything so Select can run again.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Galvira.Crypto;
using Galvira.Util;

namespace Galvira.EBICS
{
	public class EbicsSecurityMediumFileSMB : IEbicsSecurityMedium, IEbicsSecurityMediumPrivKeys
	{
		/// <summary>
		/// Null until Create or a successful Select; Release disposes it and sets it back to null.
		/// </summary>
		private CryKeyFile m_aKeyFile;
		/// <summary>
		/// Moves from Null to Selected to Authenticated; most methods throw
		/// InvalidOperationException when called in any other state than the one they need.
		/// </summary>
		private EbicsSecurityMediumState m_nState;
		private EbicsSecurityMediumErrorCode m_nLastError;
		/// <summary>
		/// The key-file path given to Create or Select, reused by ChangePIN and _Save as the place
		/// the file is written back to.
		/// </summary>
		private string m_sSecurityMediumID;

		public bool Create(string sSecurityMediaID
			, string sPIN		)
		{
			if (sSecurityMediaID == null || sPIN == null)
			{
				throw new ArgumentNullException();
			}
			
			if (sSecurityMediaID == string.Empty)
			{
				throw new ArgumentException();
			}

			// Only a medium that holds no key file may create one, so Release must run first on a
			// medium that is already selected or created.
			if (m_aKeyFile != null)
			{
				throw new InvalidOperationException();
			}

			m_aKeyFile = new CryKeyFile();
			m_aKeyFile.Create(CryKeyFileFormat.EbicsH003, sPIN);
			m_aKeyFile.Save(sSecurityMediaID);
			
			// A freshly created file is already unlocked with the PIN, so no Authenticate call
			// follows; the lists are cleared because the new file holds no users yet.
			m_nState = EbicsSecurityMediumState.Authenticated;
			m_nLastError = EbicsSecurityMediumErrorCode.Success;
			m_sSecurityMediumID = sSecurityMediaID;

			m_vContacts.Clear();
			m_vPrivKeys.Clear();
						
			return true;
		}

		public EbicsSecurityMediumType SecurityMediumType 
		{ 
			get
			{ 
				return EbicsSecurityMediumType.File;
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
				return "0100";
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
				return m_sSecurityMediumID;
			}
		}

		public EbicsPasswordInfo GetPasswordInfo()
		{
			return new EbicsPasswordInfo()
			{
				Heading = Txt.Get("EbicsSecurityMediumFileSMB_PasswordHeading")
				, Prompt = Txt.Get("EbicsSecurityMediumFileSMB_PasswordPrompt")
				, PasswordLabel = Txt.Get("EbicsSecurityMediumFileSMB_PasswordLabel")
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

			// Only the Selected state is accepted; once Authenticate has succeeded the state is
			// Authenticated and this throws.
			if (m_nState != EbicsSecurityMediumState.Selected)
			{
				// 	Security medium must be selected!
				throw new InvalidOperationException();
			}
			
			// The old PIN is checked against the file again; a wrong PIN sets LastError to
			// WrongPIN through _SetLastError, and nothing is saved.
			CryKeyFileResult nRes = m_aKeyFile.Authenticate(sOldPIN);
			if (nRes != CryKeyFileResult.Success)
			{
				_SetLastError(nRes);
				return false;
			}

			// The new password is applied in memory and only persists because the file is saved to
			// the same path right after.
			m_aKeyFile.ChangePassword(sNewPIN);
			m_aKeyFile.Save(m_sSecurityMediumID);
			
			return true;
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

			// A second Select without Release throws, even for the same path.
			if (m_nState != EbicsSecurityMediumState.Null)
			{
				// Security medium already selected!
				throw new InvalidOperationException();
			}

			try
			{
				if (!File.Exists(sSecurityMediaID))
				{
					m_nLastError = EbicsSecurityMediumErrorCode.NoSecurityMedia;
					return false;
				}

				// Loading into a local instance leaves the field untouched when the load fails, so
				// a failed Select keeps the medium in the Null state.
				CryKeyFile aKeyFile = new CryKeyFile();
				CryKeyFileResult nRes = aKeyFile.Load(sSecurityMediaID);
				if (nRes != CryKeyFileResult.Success)
				{
					EbicsUtil.TraceLine("SMB.Select: Failed to load key file.");
					_SetLastError(nRes);
					return false;
				}

				m_aKeyFile = aKeyFile;	// assign atomically
				
				m_sSecurityMediumID = sSecurityMediaID;
				m_nState = EbicsSecurityMediumState.Selected;
				
				return true;
			}
			catch (System.Exception e)
			{
				// Any exception from the existence check or loading is traced and reported as
				// BadSecurityMedia with a false result.
				EbicsUtil.TraceLine("SMB.Select: Exception");
				EbicsUtil.TraceLine(e.ToString());
				m_nLastError = EbicsSecurityMediumErrorCode.BadSecurityMedia;
				return false;
			}
		}
		
		/// <summary>
		/// Contacts and private keys unlocked from the file; filled by Authenticate, extended by
		/// StorePrivKey and emptied by Create and Release.
		/// </summary>
		private List<EbicsContact> m_vContacts = new List<EbicsContact>();
		private List<EbicsPrivKey> m_vPrivKeys = new List<EbicsPrivKey>();

		public bool Authenticate(string sPIN)
		{
			if (sPIN == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Selected)
			{
				// Security medium must be selected!
				throw new InvalidOperationException();
			}

			// A failed authentication leaves the state at Selected with LastError set, so the
			// caller can retry with another PIN.
			if (!_SetLastError(m_aKeyFile.Authenticate(sPIN)))
			{
				return false;
			}

			// Each user record becomes one contact; its keys are collected per type, and if a
			// record holds two keys of the same type the later one wins.
			foreach (CryKeyFileUserData aUserData in m_aKeyFile.UserDatas)
			{
				EbicsContact aContact = new EbicsContact();
				aContact.HostID = aUserData.BankName;
				aContact.PartnerID = aUserData.CustID;
				aContact.UserID = aUserData.UserID;
				aContact.SecurityMedium = this.SecurityMedium;
				aContact.SecurityMediumType = EbicsSecurityMediumType.File;
				aContact.SecurityMediumID = m_sSecurityMediumID;
				aContact.SecurityMediumClassName = this.GetType().FullName;
				aContact.SecurityMediumAssemblyName = null;
				aContact.HostURL = aUserData.CommAddress;
				aContact.Parameters["CountryCode"] = aUserData.CountryCode;
				aContact.Parameters["BankCode"] = aUserData.BankCode;
				
				m_vContacts.Add(aContact);

				EbicsPrivKey aSigKey = null;
				EbicsPrivKey aCryptKey = null;
				EbicsPrivKey aAuthKey = null;

				foreach (CryKeyFileKeyInfo aKeyInfo in aUserData.UserKeys)
				{
					// SigningVersion
					EbicsSecurityCode nVersion;
					// The key number selects the family of codes: 2 gives A004/X001/E001, 5 gives
					// A005/X002/E002, and any other number, for example 6, gives A006/X002/E002.
					switch (aKeyInfo.KeyNumber)
					{
						case 2:  nVersion = EbicsSecurityCode.A004 | EbicsSecurityCode.X001 | EbicsSecurityCode.E001; break;
						case 5:  nVersion = EbicsSecurityCode.A005 | EbicsSecurityCode.X002 | EbicsSecurityCode.E002; break;
						default: nVersion = EbicsSecurityCode.A006 | EbicsSecurityCode.X002 | EbicsSecurityCode.E002; break;
					}

					switch (aKeyInfo.KeyType)
					{
						case 0:  // Signing-Key A004, A005, A006
						{
							// Masking keeps only the signature part of the code set; the timestamp
							// is set to DateTime.MinValue.
							aSigKey = new EbicsPrivKey(nVersion & EbicsSecurityCode.SignatureMask, DateTime.MinValue, aKeyInfo.KeyRSA);
							aSigKey.UserID = aContact.UserID;
							aSigKey.HostID = aContact.HostID;
							break;
						}
						
						case 1:  // Encryption-Key E001, E002
						{
							aCryptKey = new EbicsPrivKey(nVersion & EbicsSecurityCode.EncryptionMask, DateTime.MinValue, aKeyInfo.KeyRSA);
							aCryptKey.UserID = aContact.UserID;
							aCryptKey.HostID = aContact.HostID;
							break;
						}
						
						case 2:  // Authentication-Key X001, X002
						{
							aAuthKey = new EbicsPrivKey(nVersion & EbicsSecurityCode.AuthenticationMask, DateTime.MinValue, aKeyInfo.KeyRSA);
							aAuthKey.UserID = aContact.UserID;
							aAuthKey.HostID = aContact.HostID;
							break;
						}
						
						// An unrecognised key type ends authentication with BadSecurityMedia;
						// contacts and keys added for earlier users stay in the lists while the
						// state remains Selected.
						default:
						{
							EbicsUtil.TraceLine("SMB.Authenticate: Unknown key type.");
							m_nLastError = EbicsSecurityMediumErrorCode.BadSecurityMedia;
							return false;
						}
					}
				}

				// A record without its own authentication key reuses the encryption key: its code
				// is the encryption code shifted right by eight bits, and it shares the RSA key
				// and timestamp, which _Save detects by comparing private exponents.
				if (aAuthKey == null && aCryptKey != null)
				{
					aAuthKey = new EbicsPrivKey((EbicsSecurityCode)((int)aCryptKey.SecurityCode >> 8), aCryptKey.TimeStamp, aCryptKey.RSA);
					aAuthKey.UserID = aContact.UserID;
					aAuthKey.HostID = aContact.HostID;
				}
				
				if (aCryptKey != null)
				{
					// The protocol version comes from the encryption code alone: E001 selects
					// H002, E002 selects H004, and any other code leaves Version unchanged.
					switch (aCryptKey.SecurityCode)
					{
						case EbicsSecurityCode.E001:
							aContact.Version = EbicsVersion.H002;
							break;
						
						case EbicsSecurityCode.E002:
							aContact.Version = EbicsVersion.H004;
							break;
					}
				}
				
				// Keys are added in signature, encryption, authentication order, which is also the
				// order in which _FindKey meets them for a given user and host.
				if (aSigKey != null)
				{
					aContact.SignatureVersion = aSigKey.SecurityCode;
					m_vPrivKeys.Add(aSigKey);
				}

				if (aCryptKey != null)
				{
					aContact.EncryptionVersion = aCryptKey.SecurityCode;
					m_vPrivKeys.Add(aCryptKey);
				}
				
				if (aAuthKey != null)
				{
					aContact.AuthenticationVersion = aAuthKey.SecurityCode;
					m_vPrivKeys.Add(aAuthKey);
				}
			}
						
			// The state only switches after every user record has been converted.
			m_nState = EbicsSecurityMediumState.Authenticated;
			return true;
		}

		public void Release()
		{
			// Disposing the file and clearing all fields and lists resets the medium fully, so
			// Select or Create may be called afterwards.
			if (m_aKeyFile != null)
			{
				m_aKeyFile.Dispose();
				m_aKeyFile = null;
			}

			m_nState = EbicsSecurityMediumState.Null;
			m_nLastError = EbicsSecurityMediumErrorCode.Success;
			m_sSecurityMediumID = null;

			m_vContacts.Clear();
			m_vPrivKeys.Clear();
		}

		public EbicsContact[] GetStoredContacts()
		{
			// Returns a copy, so callers cannot alter the internal list; it is empty until
			// Authenticate or StorePrivKey fills it.
			return m_vContacts.ToArray();
		}

		public EbicsPubKeyInfo GetPubKey(EbicsContact aContact
			, EbicsSecurityCode nCode)
		{
			if (aContact == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated!
				throw new InvalidOperationException();
			}
			
			// A missing key is not treated as an error here: the result is null while LastError
			// reads Success.
			m_nLastError = EbicsSecurityMediumErrorCode.Success;

			EbicsPrivKey aPrivKey = _FindKey(aContact, nCode);
			if (aPrivKey == null)
			{
				return null;
			}

			return aPrivKey.GetPublicKeyInfo();
		}
		
		public byte[] SignHash(EbicsContact aContact
			, EbicsSecurityCode nCode
			, byte[] vbHash		)
		{
			if (aContact == null)
			{
				throw new ArgumentNullException();
			}

			if (vbHash == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated!
				throw new InvalidOperationException();
			}

			EbicsPrivKey aPrivKey = _FindKey(aContact, nCode);
			// Unlike GetPubKey, signing and decrypting throw when no matching key exists instead
			// of returning null.
			if (aPrivKey == null)
			{
				throw new InvalidOperationException();
			}

			return aPrivKey.SignHash(vbHash);
		}

		public byte[] Decrypt(EbicsContact aContact
			, EbicsSecurityCode nCode
			, byte[] vbCrypt		)
		{
			if (aContact == null)
			{
				throw new ArgumentNullException();
			}

			if (vbCrypt == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated!
				throw new InvalidOperationException();
			}

			EbicsPrivKey aPrivKey = _FindKey(aContact, nCode);
			if (aPrivKey == null)
			{
				throw new InvalidOperationException();
			}

			return aPrivKey.Decrypt(vbCrypt);
		}
		
		public EbicsSecurityMediumErrorCode LastError
		{
			get
			{
				return m_nLastError;
			}
		}


		#region IEbicsSecurityMediumPrivKeys

		void IEbicsSecurityMediumPrivKeys.StorePrivKey(EbicsContact aContact, EbicsPrivKey aPrivKey)
		{			
			if (aContact == null || aPrivKey == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated
				throw new InvalidOperationException();
			}

			// A contact not yet in the list is added so that _Save writes a user record for it.
			if (!m_vContacts.Contains(aContact))
			{
				m_vContacts.Add(aContact);
			}
			
			// The first stored key for the same user and host whose code shares any bit with the
			// new key's code is replaced; only that one key is removed.
			EbicsPrivKey aStoredKey = _FindKey(aContact, aPrivKey.SecurityCode);
			if (aStoredKey != null)
			{
				m_vPrivKeys.Remove(aStoredKey);
			}

			m_vPrivKeys.Add(aPrivKey);
			// The whole file is rebuilt and saved on every store; the new key is only written if
			// its code overlaps the contact's signature, encryption or authentication version,
			// because _Save looks keys up by those.
			_Save();
		}

		EbicsPrivKey IEbicsSecurityMediumPrivKeys.GetPrivKey(EbicsContact aContact, EbicsSecurityCode nCode)
		{
			if (aContact == null)
			{
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated)
			{
				// Security medium must be selected and authenticated!
				throw new InvalidOperationException();
			}
			
			// Unlike SignHash, a missing key yields null rather than an exception.
			m_nLastError = EbicsSecurityMediumErrorCode.Success;
			return _FindKey(aContact, nCode);
		}

		#endregion

		/// <summary>
		/// Returns the first key in list order whose user and host match the contact and whose code
		/// shares at least one bit with nCode; a combined mask such as A005|X002 returns whichever
		/// of those two keys comes first.
		/// </summary>
		private EbicsPrivKey _FindKey(EbicsContact aContact, EbicsSecurityCode nCode)
		{
			foreach (EbicsPrivKey aPrivKey in m_vPrivKeys)
			{
				if (aPrivKey.UserID == aContact.UserID 
					&& aPrivKey.HostID == aContact.HostID 
					&& (aPrivKey.SecurityCode & nCode) != 0 )
				{
					return aPrivKey;
				}
			}

			return null;
		}
		
		private bool _SetLastError(CryKeyFileResult nRes)
		{
			// Maps key-file results to error codes and returns true only for Success; a result
			// outside the listed cases returns false without touching m_nLastError, so the
			// previous error stays visible.
			switch (nRes)
			{
				case CryKeyFileResult.WrongDigest:
				case CryKeyFileResult.CryptoError:
				case CryKeyFileResult.InvalidFile:
					m_nLastError = EbicsSecurityMediumErrorCode.BadSecurityMedia;
					return false;
				
				case CryKeyFileResult.WrongPassword:
					m_nLastError = EbicsSecurityMediumErrorCode.WrongPIN;
					return false;
				
				case CryKeyFileResult.Success:
					return true;
				
				default:	// should not happen
					return false;
			}
		}

		//
		//	Save the stored keys, so they can be saved persistent into the keyfile
		//
		private void _Save()
		{
			// Create the UserDatas in the key file
			m_aKeyFile.UserDatas.Clear();
			
			// Each contact becomes one user record; CountryCode and BankCode come back from the
			// parameters Authenticate filled in, and every record is written with EbicsTCP and
			// Normal key status.
			foreach (EbicsContact aContact in m_vContacts)
			{
				CryKeyFileUserData aUserData = new CryKeyFileUserData();
				aUserData.CountryCode = (string) aContact.Parameters["CountryCode"];
				aUserData.BankCode = (string) aContact.Parameters["BankCode"];
				aUserData.BankName = aContact.HostID;
				aUserData.UserID = aContact.UserID;
				aUserData.CustID = aContact.PartnerID;
				aUserData.CommService = (byte)CryKeyFileUserData.CommServiceType.EbicsTCP;
				aUserData.CommAddress = aContact.HostURL;
				aUserData.KeyStatus = (byte)CryKeyFileUserData.KeyStatusType.Normal;

				EbicsPrivKey aSigKey = _FindKey(aContact, aContact.SignatureVersion);
				if (aSigKey != null)
				{
					CryKeyFileKeyInfo aKeyInfo = _CreateKeyInfo(aContact, aSigKey);
					aUserData.UserKeys.Add(aKeyInfo);
				}
				
				EbicsPrivKey aCryptKey = _FindKey(aContact, aContact.EncryptionVersion);
				if (aCryptKey != null)
				{
					CryKeyFileKeyInfo aKeyInfo = _CreateKeyInfo(aContact, aCryptKey);
					aUserData.UserKeys.Add(aKeyInfo);
				}
				
				EbicsPrivKey aAuthKey = _FindKey(aContact, aContact.AuthenticationVersion);
				// An authentication key with the same private exponent as the encryption key is
				// the one Authenticate derived, so it is left out and the file keeps a single
				// shared key; a distinct authentication key gets its own entry.
				if (aAuthKey != null && (aCryptKey == null || aAuthKey.RSA.PrivateExponent != aCryptKey.RSA.PrivateExponent))
				{
					CryKeyFileKeyInfo aKeyInfo = _CreateKeyInfo(aContact, aAuthKey);
					aUserData.UserKeys.Add(aKeyInfo);
				}

				m_aKeyFile.UserDatas.Add(aUserData);
			}
			
			// The rebuilt records overwrite the file at the path from Create or Select.
			m_aKeyFile.Save(m_sSecurityMediumID);
		}
						
		/// <summary>
		/// Builds one key entry; the key type comes from the first matching mask in signature,
		/// encryption, authentication order.
		/// </summary>
		private static CryKeyFileKeyInfo _CreateKeyInfo(EbicsContact aContact, EbicsPrivKey aEbicsKey)
		{
			CryKeyFileKeyInfo aKeyInfo = new CryKeyFileKeyInfo();
			aKeyInfo.KeyRSA = aEbicsKey.RSA;
			aKeyInfo.KeyVersion = 1;
			
			if ((aEbicsKey.SecurityCode & EbicsSecurityCode.SignatureMask) != 0)
			{
				aKeyInfo.KeyType = (byte)CryKeyFileKeyInfo.KeyTypeNames.Sign;
			}
			else if ((aEbicsKey.SecurityCode & EbicsSecurityCode.EncryptionMask) != 0)
			{
				aKeyInfo.KeyType = (byte)CryKeyFileKeyInfo.KeyTypeNames.Crypt;
			}
			else if ((aEbicsKey.SecurityCode & EbicsSecurityCode.AuthenticationMask) != 0)
			{
				aKeyInfo.KeyType = (byte)CryKeyFileKeyInfo.KeyTypeNames.Auth;
			}

			// The key number follows the contact's signature version, not the key's own code, so
			// all keys of a contact share it: A004 gives 2, A005 gives 5, A006 gives 6, which
			// Authenticate maps back to the same family; any other version leaves KeyNumber unset
			// here.
			switch (aContact.SignatureVersion)
			{
				case EbicsSecurityCode.A004:  aKeyInfo.KeyNumber = 2;  break;
				case EbicsSecurityCode.A005:  aKeyInfo.KeyNumber = 5;  break;
				case EbicsSecurityCode.A006:  aKeyInfo.KeyNumber = 6;  break;
			}
			
			return aKeyInfo;
		}
	}
}
