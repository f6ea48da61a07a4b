using System;
using System.Collections;
using Galvira.Util;
using Galvira.Crypto;

namespace Galvira.EBICS
{
	//
	// class EbicsSecurityMediumVoid.
	//
	// Supported EBICS Contact Security Medium.
	//
	// This security medium stores the private keys of an EbicsContact object.
	//
	// It can only be used to store keys on the local PC.
	//
	// The individual keys are encrypted with AES using a key derived from the
	// security medium password.
	//
	public class EbicsSecurityMediumVoid : IEbicsSecurityMedium, 
		IEbicsSecurityMediumPrivKeys
	{
		private EbicsContact m_aContact;
		private EbicsSecurityMediumState m_nState;
		private string m_sSecurityMediumID;
		private EbicsSecurityMediumErrorCode m_nLastError;

		// Key shared between all security functions of a security medium.
		private byte[] m_vbPassKey;

		private Hashtable m_vPrivKeys = new Hashtable();

		// The NAMEPREFIX is used to form the EbicsContact.Parameter name that the
		// private keys are saved under.
		private const int PASSWORDMINLENGTH = 0;
		private const int PASSWORDMAXLENGTH = 256;
		private const string NAMEPREFIX = "_EbicsSecurityMediumVoid_";
		private const string PASSWORDVERIFYHASHNAME = "_EbicsSecurityMediumVoid_PasswordVerifyHash";


		//
		// class constructor.
		//
		public EbicsSecurityMediumVoid(EbicsContact aContact)
		{
			if (aContact == null) {
				throw new ArgumentNullException();
			}

			m_aContact = aContact;
		}

		//
		// Create.
		//
		// Create a security medium.  This assigns a PIN to the device, and clears
		// any private keys saved to the EbicsContact.
		//
		// The device must not have been selected or authenticated yet.  Upon 
		// successful return, the device will be in the Authenticated state.
		//
		public bool Create(string sSecurityMediaID, string sPassword)
		{
			if (sPassword == null) {
				throw new ArgumentNullException();
			}

			if (m_nState != 0) {
				throw new InvalidOperationException();
			}

			// Generate a verification hash.
			m_aContact.Parameters[PASSWORDVERIFYHASHNAME] = _ComputePasswordVerifyHash(sPassword);

			// Generate a key derived from the password.
			m_vbPassKey = _DerivePassKey(sPassword);

			// Clear any private keys.
			m_vPrivKeys.Clear();

			m_aContact.BeginUpdate();

			// Initialize keys.
			for (EbicsSecurityCode nCode = EbicsSecurityCode.A004; nCode != 0; nCode = (EbicsSecurityCode) ((int) nCode << 1)) {
				if ((nCode & SupportedSecurityCodes) != 0) {
					string sParamName = NAMEPREFIX + EbicsSecurity.CodeToString(nCode);
					m_aContact.Parameters[sParamName] = null;
				}
			}

			m_aContact.EndUpdate();

			m_nState = EbicsSecurityMediumState.Authenticated;
			m_sSecurityMediumID = sSecurityMediaID;
			
			return true;  // success
		}


		//
		// SecurityMediumType.
		//
		public EbicsSecurityMediumType SecurityMediumType
		{
			get { 
				return EbicsSecurityMediumType.Void;
			}
		}

		//
		// SupportedSecurityCodes.
		//
		public EbicsSecurityCode SupportedSecurityCodes 
		{
			get {
				return (EbicsSecurityCode.A004 | EbicsSecurityCode.A005 | EbicsSecurityCode.A006 |
					    EbicsSecurityCode.X001 | EbicsSecurityCode.X002 | 
					    EbicsSecurityCode.E001 | EbicsSecurityCode.E002);
			}
		}


		//
		// SecurityMedium.
		//
		// Returns a 4-character string identifying the security medium.
		//
		public string SecurityMedium
		{
			// Use the ESMID 0000 for Void security medium.  This is a custom ID that we've
			// defined, as there is no EBICS ESMID reserved for this purpose.

			get { return "0000"; }
		}

		//
		// State.
		//
		public EbicsSecurityMediumState State
		{
			get { return m_nState; }
		}

		//
		// SecurityMediaID.
		//
		public string SecurityMediumID
		{
			get { return m_sSecurityMediumID; }
		}


		//
		// GetPasswordInfo.
		//
		public EbicsPasswordInfo GetPasswordInfo()
		{
			EbicsPasswordInfo aPasswordInfo = new EbicsPasswordInfo();

			aPasswordInfo.Heading = Txt.Get("EbicsSecurityMediumVoid_PasswordHeading");
			aPasswordInfo.Prompt = Txt.Get("EbicsSecurityMediumVoid_PasswordPrompt");
			aPasswordInfo.PasswordLabel = Txt.Get("EbicsSecurityMediumVoid_PasswordLabel");

			return aPasswordInfo;
		}


		//
		// CanChangePIN.
		// 
		public bool CanChangePIN
		{
			get { return true; }
		}

		//
		// ChangePIN.
		//
		// Change the PIN code that is used to login to the security medium.
		//
		public bool ChangePIN(string sOldPassword, string sNewPassword)
		{
			if (sOldPassword == null || sNewPassword == null) {
				throw new ArgumentNullException();
			}

			if (m_nState != EbicsSecurityMediumState.Selected) {
				throw new InvalidOperationException();
			}

			if (
				sOldPassword.Length < PASSWORDMINLENGTH || sOldPassword.Length > PASSWORDMAXLENGTH ||
				sNewPassword.Length < PASSWORDMINLENGTH || sNewPassword.Length > PASSWORDMAXLENGTH
				) {
				m_nLastError = EbicsSecurityMediumErrorCode.BadPIN;
				return false;
			}

			// Check the verification hash for the old password.
			bool fSuccess = Authenticate(sOldPassword);

			if (fSuccess) {

				// Load all the private keys using the current encrypting key.
				for (EbicsSecurityCode nCode = EbicsSecurityCode.A004; nCode != 0; nCode = (EbicsSecurityCode) ((int) nCode << 1)) {
					if ((nCode & SupportedSecurityCodes) != 0) {
						_GetPrivKey(nCode);
					}
				}

				// Generate a new verification hash and key.
				m_aContact.Parameters[PASSWORDVERIFYHASHNAME] = _ComputePasswordVerifyHash(sNewPassword);
				m_vbPassKey = _DerivePassKey(sNewPassword);

				// Save all the private keys using the new encrypting key.
				foreach (DictionaryEntry entry in m_vPrivKeys) {
					_SaveKey((EbicsPrivKey) entry.Value);
				}
			}

			return fSuccess;
		}


		//
		// Select.
		//
		// Select a security medium, and gain unauthenticated access to the device 
		// functions.
		//
		// Returns false on failure, and LastError will be set.
		//
		public bool Select(string sSecurityMediaID)
		{
			m_nState = EbicsSecurityMediumState.Selected;
			m_sSecurityMediumID = sSecurityMediaID;
			
			return true;  // success
		}

		//
		// Authenticate.
		//
		// After calling Select(), this method is used to login to the device.  
		//
		// Performing post-authorization operations such as generating keys and 
		// signing require the device to be authenticated.
		//
		// Returns false on failure, and LastError will be set.
		//
		public bool Authenticate(string sPassword)
		{
			if (sPassword == null) {
				throw new ArgumentNullException();
			}

			if (
				sPassword.Length < PASSWORDMINLENGTH || sPassword.Length > PASSWORDMAXLENGTH
				) {
				m_nLastError = EbicsSecurityMediumErrorCode.BadPIN;
				return false;
			}

			string sVerificationHash = (string) m_aContact.Parameters[PASSWORDVERIFYHASHNAME];
			if (sVerificationHash == null) {
				m_nLastError = EbicsSecurityMediumErrorCode.BadSecurityMedia;
				return false;
			}

			// Compare the verification hashes.
			string sVerificationHash2 = _ComputePasswordVerifyHash(sPassword);
			if (sVerificationHash != sVerificationHash2) {
				m_nLastError = EbicsSecurityMediumErrorCode.WrongPIN;
				return false;
			}

			// Generate a key derived from the password.
			m_vbPassKey = _DerivePassKey(sPassword);

			m_nState = EbicsSecurityMediumState.Authenticated;
			
			return true;  // success
		}

		//
		// Release.
		//
		// Give up any device access or exclusivity, and return to the Null state.
		//
		// This method will never fail.
		//
		public void Release()
		{
			m_nState = EbicsSecurityMediumState.Null;
			m_sSecurityMediumID = null;
			m_nLastError = EbicsSecurityMediumErrorCode.NoSecurityMedia;
			m_vbPassKey = null;
			m_vPrivKeys.Clear();
		}


		//
		// GetStoredContacts.
		//
		// This method reads all the EbicsContacts on a security medium.
		//
		// Returns null on failure, and LastError will be set.
		//
		public EbicsContact[] GetStoredContacts()
		{
			// A void security medium doesn't store contacts.
			return null;
		}


		//
		// GetPubKey.
		//
		// This method returns an EbicsPubKeyInfo object containing the public key 
		// portion of an RSA key pair.
		//
		// That public key can then be sent to the host (EBICS bank) by using the
		// INI upload command.
		//
		// Returns null if the key is not present.
		//
		public EbicsPubKeyInfo GetPubKey(
			EbicsContact aContact,
			EbicsSecurityCode nCode
			)
		{
			if (aContact == null) {
				throw new ArgumentNullException();
			}

			if ((object) aContact != (object) m_aContact) {
				throw new ArgumentException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated) {
				throw new InvalidOperationException();
			}

			EbicsPrivKey aPrivKey = _GetPrivKey(nCode);
			if (aPrivKey == null) {
				return null;
			}

			return aPrivKey.GetPublicKeyInfo();
		}


		//
		// SignHash.
		//
		// This method computes the digital signature for a hash value using the
		// stored private key of the given security code.
		//
		public byte[] SignHash(
			EbicsContact aContact,
			EbicsSecurityCode nCode,
			byte[] vbHash
			)
		{
			if (aContact == null || vbHash == null) {
				throw new ArgumentNullException();
			}

			if ((object) aContact != (object) m_aContact) {
				throw new ArgumentException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated) {
				throw new InvalidOperationException();
			}

			EbicsPrivKey aPrivKey = _GetPrivKey(nCode);
			if (aPrivKey == null) {
				throw new InvalidOperationException();
			}

			return aPrivKey.SignHash(vbHash);
		}


		//
		// Decrypt.
		//
		// This method decrypts a block of data using the stored private key of
		// the given security code.
		//
		public byte[] Decrypt(
			EbicsContact aContact,
			EbicsSecurityCode nCode,
			byte[] vbCrypt
		)
		{
			if (aContact == null || vbCrypt == null) {
				throw new ArgumentNullException();
			}

			if ((object) aContact != (object) m_aContact) {
				throw new ArgumentException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated) {
				throw new InvalidOperationException();
			}

			EbicsPrivKey aPrivKey = _GetPrivKey(nCode);
			if (aPrivKey == null) {
				throw new InvalidOperationException();
			}

			return aPrivKey.Decrypt(vbCrypt);
		}


		//
		// LastError property.
		//
		// After a method such as Authenticate() has failed, use this property to find
		// out the reason why it failed.
		//
		public EbicsSecurityMediumErrorCode LastError
		{
			get { return m_nLastError; }
		}


		#region IEbicsSecurityMediumPrivKeys Members

		//
		// StorePrivKey.
		//
		// Save a private key to a security medium that can store a key for the 
		// indicated contact.
		//
		void IEbicsSecurityMediumPrivKeys.StorePrivKey(EbicsContact aContact, EbicsPrivKey aPrivKey)
		{
			if (aContact == null || aPrivKey == null) {
				throw new ArgumentNullException();
			}

			if ((object) aContact != (object) m_aContact) {
				throw new ArgumentException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated) {
				throw new InvalidOperationException();
			}

			_StorePrivKey(aPrivKey);
		}


		//
		// GetPrivKey.
		//
		// Retrieve a private key from a security medium.
		//
		// Returns null if the key is not present.
		//
		EbicsPrivKey IEbicsSecurityMediumPrivKeys.GetPrivKey(
			EbicsContact aContact,
			EbicsSecurityCode nCode
		)
		{
			if (aContact == null) {
				throw new ArgumentNullException();
			}

			if ((object) aContact != (object) m_aContact) {
				throw new ArgumentException();
			}

			if (m_nState != EbicsSecurityMediumState.Authenticated) {
				throw new InvalidOperationException();
			}

			return _GetPrivKey(nCode);
		}

		#endregion


		//
		// _StorePrivKey.
		//
		// Save a private key to a security medium that can store a key for the 
		// indicated contact.
		//
		private void _StorePrivKey(EbicsPrivKey aPrivKey)
		{
			m_vPrivKeys[aPrivKey.SecurityCode] = aPrivKey;
			_SaveKey(aPrivKey);
		}


		//
		// _GetPrivKey.
		//
		// Retrieve the EbicsPrivKey object containing the private key
		// stored on the security medium, if it is present.
		//
		// It first looks in our private key dictionary.  If not found, 
		// it loads the key from the EbicsContact parameters.
		//
		// Returns null if the key is not present.
		//
		private EbicsPrivKey _GetPrivKey(EbicsSecurityCode nCode)
		{
			EbicsPrivKey aPrivKey = (EbicsPrivKey) m_vPrivKeys[nCode];
			if (aPrivKey == null) {
				aPrivKey = _LoadKey(nCode);

				if (aPrivKey != null) {
					aPrivKey.UserID = m_aContact.UserID;
					aPrivKey.HostID = m_aContact.HostID;
					m_vPrivKeys[nCode] = aPrivKey;
				}
			}

			return aPrivKey;
		}


		//
		// _SaveKey.
		//
		// Save the private key object to EbicsContact storage on the PC.
		//
		// Save it in base-64 so XmlDoc doesn't mangle it.
		//
		private void _SaveKey(EbicsPrivKey aPrivKey)
		{
			EbicsSecurityCode nCode = aPrivKey.SecurityCode;
			string sParamName = NAMEPREFIX + EbicsSecurity.CodeToString(nCode);

			EbicsDataBuffer aBlob = aPrivKey.ExportKeyBlob();

			// this encrypts the keyblob with the password key.
			byte[] vbKeyBlob = _PassKeyEncryptDecrypt(aBlob.ToArray(), true);

			string sBase64 = Convert.ToBase64String(vbKeyBlob, 0, vbKeyBlob.Length);

			m_aContact.Parameters[sParamName] = sBase64;
		}


		//
		// _LoadKey.
		//
		// Read a private key from EbicsContact storage and instantiate
		// it as an EbicsPrivKey object and return it.
		//
		// The base-64 encoding is needed because the XmlDoc would mangle 
		// the raw data.
		//
		private EbicsPrivKey _LoadKey(EbicsSecurityCode nCode)
		{
			string sParamName = NAMEPREFIX + EbicsSecurity.CodeToString(nCode);
			string sBase64 = (string) m_aContact.Parameters[sParamName];
			if (sBase64 == null) {
				return null;
			}

			byte[] vbKeyBlob = Convert.FromBase64String(sBase64);

			return EbicsPrivKey.ImportKeyBlob(
				new EbicsDataBuffer(_PassKeyEncryptDecrypt(vbKeyBlob, false))
				);
		}


		//
		// _DerivePassKey.
		//
		// To protect the stored private key values, this method derives an AES key
		// from the password that can be used to encrypt or decrypt those values.
		//
		// It's important that no cleartext data be stored in ebx files -- they are
		// just ordinary files on the user's hard disk, and can be easily copied off
		// to a different location or even a different PC.  So the password-derived
		// key must be used to encrypt all private keys before they are saved.
		//
		// The pass key is computed from the RIPEMD-160 hash of a concatenation of
		// the salt value and the password, extended to 256 bits by a running XOR.
		//
		private static byte[] _DerivePassKey(string sPassword)
		{
			// Salt placeholder; set the deployment's own 32-byte value.
			byte[] vbSalt = {
				0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 
				0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 
				0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22
			};

			byte[] vbHash = _ComputeHash(sPassword, vbSalt);

			// extend to 256-bits for AES key.
			byte[] vbKey = new byte[32];
			byte x = 0;
			int nHashLen = vbHash.Length;
			for (int i = 0; i < 32; i++) {
				x = (byte) (x ^ vbHash[i % nHashLen]);
				vbKey[i] = x;
			}

			return vbKey;
		}


		//
		// _ComputePasswordVerifyHash.
		//
		// This function computes a hash that can be stored unprotected and compared
		// against a subsequent login.  As a password verification data, its 
		// cryptographic integrity need not be of the highest of concern, but it does 
		// require that a brute-force attack not be possible.
		//
		// It's important that the salt value used with this function be a different 
		// value than the salt used in the _DerivePassKey() function, or else the same
		// pass key would always result.
		//
		// The salt chosen must have at least 128 bits of entropy to avert a brute-force
		// attack.  8 or 16 bytes will do the trick.
		//
		private static string _ComputePasswordVerifyHash(string sPassword)
		{
			// Salt placeholder; set the deployment's own 32-byte value.
			byte[] vbSalt = {
				0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 
				0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 
				0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11
			};

			byte[] vbHash = _ComputeHash(sPassword, vbSalt);

			return Convert.ToBase64String(vbHash, 0, vbHash.Length);
		}


		//
		// _ComputeHash.
		//
		// This computes the RIPEMD-160 hash of a concatenation of the salt 
		// and password values.
		//
		// The length of the salt value is assumed to be 8 bytes or more.
		//
		private static byte[] _ComputeHash(string sPassword, byte[] vbSalt)
		{
			byte[] vbData1 = System.Text.Encoding.Unicode.GetBytes(sPassword);

			CryDigest aRipeMD160 = new CryRipeMD160();
			aRipeMD160.HashCore(vbSalt);
			aRipeMD160.HashCore(vbData1);
			return aRipeMD160.HashFinal();
		}


		//
		// _PassKeyEncryptDecrypt.
		//
		// Encrypt or decrypt a block of data with our password key using AES in
		// ECB mode and no padding, thus the byte array must be a multiple of the
		// cipher block size.
		//
		private byte[] _PassKeyEncryptDecrypt(byte[] vbData, bool fEncrypt)
		{
			CryAES aAES = new CryAES(32);
			aAES.Initialize(m_vbPassKey, fEncrypt);

			int nBlockSize = aAES.BlockSize;
			byte[] vbOut = new byte[vbData.Length];

			for (int p = 0; p < vbData.Length; p += nBlockSize) {
				aAES.CryptBlock(vbData, p, vbOut, p);
			}

			return vbOut;
		}
	}
}
