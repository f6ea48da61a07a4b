/*
 * Keeps EBICS private keys inside a password-protected SubFile container, one container entry per
 * security code. A caller first creates a container with Create or opens one with Select. The
 * caller then passes the PIN to Authenticate, which opens the container and loads every stored key
 * blob into an in-memory table keyed by security code. Signing, decryption, public key lookup and
 * key storage require the authenticated state and work from that table. Failures return false and
 * record a translated code in LastError. Release closes the container and empties the table.
 */
using System;
using System.IO;
using System.Collections;
using Galvira.SubFileSystem;

namespace Galvira.EBICS
{
	//*************************************************************************
	//  Class: EbicsSecurityMediumFile
	//
	/// <summary>
	/// An EBICS security medium based on a <see cref="SubFile"/>
	/// coupled with a key store.
	/// </summary>
	//*************************************************************************

	public class EbicsSecurityMediumFile : IEbicsSecurityMedium, IEbicsSecurityMediumPrivKeys
	{
        // Constants

        private const int EBICSFILE_CLUSTERSIZE = 4096;
        /// <summary>
        /// Passed together with the PIN both when a container is created and when its password is
        /// changed, so both paths use the same count.
        /// </summary>
        private const int EBICSFILE_PASSITERATIONS = 10000;
        /// <summary>
        /// No flag set; the same value is passed to Create and to ChangePassword.
        /// </summary>
        private const SubFileSecurityFlags EBICSFILE_SECURITYFLAGS = 0;

        /// <summary>
        /// Identifier handed to SubFile.Create for every key file this class creates, alongside the
        /// fixed cluster size, flags and Blowfish cipher.
        /// </summary>
        private static readonly Guid EBICSFILE_GUID = new Guid(
            0xFCE40F1F,
            0x59CE,
            0x44B7,
            0x96, 0x5E, 0x51, 0x92, 0x87, 0x4E, 0xA1, 0xE0
            );

        //---------------------------------------------------------------------
        // Member: Create
        //
        /// <summary>
		/// Creates a new EBICS key file.
		/// </summary>
		/// <param name="sSecurityMediaID">Filename of the key file.</param>
        /// <param name="sPIN">PIN.</param>
		/// <returns>True if operation was succesful, false if not. If not, the
		/// exact error can be retrieved from the <see cref="LastError"/>
		/// property.</returns>
		/// <remarks>
		/// If the <paramref name="sSecurityMediaID"/> parameter is an empty
		/// string, a <see cref="ArgumentException"/> will be thrown.
		/// If the <paramref name="sSecurityMediaID"/> or the
		/// <paramref name="sPIN"/> parameter is null, an
		/// <see cref="ArgumentNullException"/> will be thrown.
		/// </remarks>
        //---------------------------------------------------------------------

        public bool Create(string sSecurityMediaID, string sPIN)
        {
            // Null checks come before the empty-ID check, so a null ID throws
            // ArgumentNullException rather than ArgumentException.
            if (sSecurityMediaID == null || sPIN == null)
            {
                throw new ArgumentNullException();
            }

            if (sSecurityMediaID == string.Empty)
            {
                throw new ArgumentException();
            }

            // One object holds at most one container. Calling Create while a file is already
            // created or selected throws, so Release must come first.
            if (m_aFile != null)
            {
                throw new InvalidOperationException();
            }

            SubFile aFile = new SubFile();
            SubFileResult nRetCode;

            nRetCode = aFile.Create(
                sSecurityMediaID,
                EBICSFILE_CLUSTERSIZE,
                sPIN,
                EBICSFILE_PASSITERATIONS,
                EBICSFILE_GUID,
                EBICSFILE_SECURITYFLAGS,
                SubFileCipher.Blowfish
                );

            // The new SubFile is kept only on success. A failed Create leaves m_aFile null, so
            // Create or Select can be tried again.
            if (nRetCode == SubFileResult.Success)
            {
                m_aFile = aFile;
                return true;
            }

            _SetLastError(nRetCode);
            return false;
        }

        //---------------------------------------------------------------------
        // Member: SecurityMediumType
        //
        //---------------------------------------------------------------------

        public EbicsSecurityMediumType SecurityMediumType
        {
            get
            {
                return EbicsSecurityMediumType.File;
            }
        }

        //---------------------------------------------------------------------
        // Member: SupportedSecurityCodes
        //
        //---------------------------------------------------------------------

        public EbicsSecurityCode SupportedSecurityCodes
        {
            get
            {
                return EbicsSecurityCode.A004 | EbicsSecurityCode.A005 | EbicsSecurityCode.A006 |
                    EbicsSecurityCode.X001 | EbicsSecurityCode.X002 |
                    EbicsSecurityCode.E001 | EbicsSecurityCode.E002;
            }
        }

        //---------------------------------------------------------------------
        // Member: SecurityMedium
        //
        //---------------------------------------------------------------------

        public string SecurityMedium
        {
            get
            {
                return "0100";
            }
        }

        //---------------------------------------------------------------------
        // Member: State
        //
        //---------------------------------------------------------------------

        public EbicsSecurityMediumState State
        {
            get
            {
                // Starts at Null, so having no file, or any SubFile state other than selected or
                // authenticated, reports Null.
                EbicsSecurityMediumState nState = EbicsSecurityMediumState.Null;

                if (m_aFile != null)
                {
                    switch (m_aFile.State)
                    {
                        case SubFileState.MediumSelected:

                            nState = EbicsSecurityMediumState.Selected;
                            break;

                        case SubFileState.MediumAuthenticated:

                            nState = EbicsSecurityMediumState.Authenticated;
                            break;
                    }
                }

                return nState;
            }
        }

        //---------------------------------------------------------------------
        // Member: SecurityMediumID
        //
        //---------------------------------------------------------------------

        public string SecurityMediumID
        {
            get
            {
                // Null until Create or Select has succeeded, and again after Release.
                if (m_aFile == null)
                {
                    return null;
                }

                return m_aFile.Filename;
            }
        }

        //---------------------------------------------------------------------
        // Member: GetPasswordInfo
        //
        //---------------------------------------------------------------------

        public EbicsPasswordInfo GetPasswordInfo()
        {
            // Builds the texts a caller shows when asking for the key file password; nothing here
            // depends on the container's state.
            EbicsPasswordInfo aPasswordInfo = new EbicsPasswordInfo();

            aPasswordInfo.Heading =
                Galvira.Util.Txt.Get("EbicsSecurityMediumFile_PasswordHeading");

            aPasswordInfo.Prompt =
                Galvira.Util.Txt.Get("EbicsSecurityMediumFile_PasswordPrompt");

            aPasswordInfo.PasswordLabel =
                Galvira.Util.Txt.Get("EbicsSecurityMediumFile_PasswordLabel");

            return aPasswordInfo;
        }

        //---------------------------------------------------------------------
        // Member: CanChangePIN
        //
        //---------------------------------------------------------------------

        public bool CanChangePIN
        {
            get
            {
                return true;
            }
        }

        //---------------------------------------------------------------------
        // Member: ChangePIN
        //
        //---------------------------------------------------------------------

        public bool ChangePIN(string sOldPIN, string sNewPIN)
        {
            if (sOldPIN == null || sNewPIN == null)
            {
                throw new ArgumentNullException();
            }

            // ChangePIN requires a container that is selected but not yet authenticated. Calling
            // it after Authenticate throws.
            if (m_aFile == null || m_aFile.State != SubFileState.MediumSelected)
            {
                throw new InvalidOperationException();
            }

            SubFileResult nRetCode;

            // Opening with the old PIN verifies it. A wrong old PIN stops here with LastError set,
            // before any password change is attempted.
            nRetCode = m_aFile.Open(sOldPIN);

            if (nRetCode != SubFileResult.Success)
            {
                _SetLastError(nRetCode);
                return false;
            }

            // Uses the same iteration count and flags as Create.
            nRetCode = m_aFile.ChangePassword(
                sNewPIN,
                EBICSFILE_PASSITERATIONS,
                EBICSFILE_SECURITYFLAGS
                );

            if (nRetCode != SubFileResult.Success)
            {
                _SetLastError(nRetCode);
                return false;
            }

            // No keys are loaded here; _LoadPrivKeys is called only from Authenticate, so the key
            // table stays empty after a PIN change.
            return true;
        }

        //---------------------------------------------------------------------
        // Member: Select
        //
        //---------------------------------------------------------------------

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

            // Same single-container rule as Create: an already held file must be released first.
            if (m_aFile != null)
            {
                throw new InvalidOperationException();
            }

            SubFile aFile = new SubFile();
            SubFileResult nRetCode;

            // Only locates the container; the PIN is checked later by Authenticate.
            nRetCode = aFile.Select(sSecurityMediaID);

            if (nRetCode == SubFileResult.Success)
            {
                m_aFile = aFile;
                return true;
            }

            _SetLastError(nRetCode);
            return false;
        }

        //---------------------------------------------------------------------
        // Member: Authenticate
        //
        //---------------------------------------------------------------------

        public bool Authenticate(string sPIN)
        {
            if (sPIN == null)
            {
                throw new ArgumentNullException();
            }

            // Authenticate requires a prior successful Select or Create that left the SubFile in
            // the selected state.
            if (m_aFile == null || m_aFile.State != SubFileState.MediumSelected)
            {
                throw new InvalidOperationException();
            }

            SubFileResult nRetCode;

            nRetCode = m_aFile.Open(sPIN);

            if (nRetCode != SubFileResult.Success)
            {
                _SetLastError(nRetCode);
                return false;
            }

            // The result also depends on loading the keys. A short read of any entry makes
            // Authenticate return false with BadSecurityMedia even though the container opened.
            return _LoadPrivKeys();
        }

        //---------------------------------------------------------------------
        // Member: Release
        //
        //---------------------------------------------------------------------

        public void Release()
        {
            if (m_aFile != null)
            {
                m_aFile.Close();
                m_aFile = null;
            }

            // The key table is cleared even when no file was open, so keys from a previous medium
            // never carry over to the next one.
            m_vPrivKeys.Clear();
        }

        //---------------------------------------------------------------------
        // Member: GetStoredContacts
        //
        //---------------------------------------------------------------------

        public EbicsContact[] GetStoredContacts()
        {
            // Returns null rather than an empty array, so callers must test for null.
            return null;
        }

        //---------------------------------------------------------------------
        // Member: GetPubKey
        //
        //---------------------------------------------------------------------

        public EbicsPubKeyInfo GetPubKey(EbicsContact aContact, EbicsSecurityCode nCode)
        {
            if (m_aFile == null || m_aFile.State != SubFileState.MediumAuthenticated)
            {
                throw new InvalidOperationException();
            }

            // LastError is reset to Success, so a null result below signals that no key exists for
            // this code rather than a failure.
            m_nLastError = EbicsSecurityMediumErrorCode.Success;

            // A Hashtable indexer yields null for a missing key, which the null check below relies
            // on.
            EbicsPrivKey aPrivKey = (EbicsPrivKey)m_vPrivKeys[nCode];

            if (aPrivKey == null)
            {
                return null;
            }

            return aPrivKey.GetPublicKeyInfo();
        }

        //---------------------------------------------------------------------
        // Member: SignHash
        //
        //---------------------------------------------------------------------

        public byte[] SignHash(EbicsContact aContact, EbicsSecurityCode nCode, byte[] vbHash)
        {
            if (vbHash == null)
            {
                throw new ArgumentNullException();
            }

            if (m_aFile == null || m_aFile.State != SubFileState.MediumAuthenticated)
            {
                throw new InvalidOperationException();
            }

            // Unlike GetPubKey, a missing key here throws InvalidOperationException instead of
            // returning null.
            EbicsPrivKey aPrivKey = (EbicsPrivKey)m_vPrivKeys[nCode];

            if (aPrivKey == null)
            {
                throw new InvalidOperationException();
            }

            return aPrivKey.SignHash(vbHash);
        }

        //---------------------------------------------------------------------
        // Member: Decrypt
        //
        //---------------------------------------------------------------------

        public byte[] Decrypt(EbicsContact aContact, EbicsSecurityCode nCode, byte[] vbCrypt)
        {
            if (vbCrypt == null)
            {
                throw new ArgumentNullException();
            }

            if (m_aFile == null || m_aFile.State != SubFileState.MediumAuthenticated)
            {
                throw new InvalidOperationException();
            }

            // A missing key for this code throws, the same as in SignHash.
            EbicsPrivKey aPrivKey = (EbicsPrivKey)m_vPrivKeys[nCode];

            if (aPrivKey == null)
            {
                throw new InvalidOperationException();
            }

            return aPrivKey.Decrypt(vbCrypt);
        }

        //---------------------------------------------------------------------
        // Member: LastError
        //
        //---------------------------------------------------------------------

        public EbicsSecurityMediumErrorCode LastError
        {
            get
            {
                return m_nLastError;
            }
        }

        //---------------------------------------------------------------------
        // Member: StorePrivKey
        //
        //---------------------------------------------------------------------

        void IEbicsSecurityMediumPrivKeys.StorePrivKey(
            EbicsContact aContact,
            EbicsPrivKey aPrivKey
            )
        {
            // aContact is checked for null here, but the key is stored under its own SecurityCode
            // only.
            if (aContact == null || aPrivKey == null)
            {
                throw new ArgumentNullException();
            }

            if (m_aFile == null || m_aFile.State != SubFileState.MediumAuthenticated)
            {
                throw new InvalidOperationException();
            }

            // The table is updated before the write, so the key is usable in memory at once. A key
            // with the same security code replaces the earlier one, both here and in its container
            // entry.
            m_vPrivKeys[aPrivKey.SecurityCode] = aPrivKey;

            _SavePrivKey(aPrivKey);
        }

        //---------------------------------------------------------------------
        // Member: GetPrivKey
        //
        //---------------------------------------------------------------------

        EbicsPrivKey IEbicsSecurityMediumPrivKeys.GetPrivKey(
            EbicsContact aContact,
            EbicsSecurityCode nCode
            )
        {
            if (aContact == null)
            {
                throw new ArgumentNullException();
            }

            if (m_aFile == null || m_aFile.State != SubFileState.MediumAuthenticated)
            {
                throw new InvalidOperationException();
            }

            // Returns null without an error when no key is stored for the code. LastError is reset
            // first so a caller can tell that case from a failure.
            m_nLastError = EbicsSecurityMediumErrorCode.Success;

            return (EbicsPrivKey)m_vPrivKeys[nCode];
        }

        //---------------------------------------------------------------------
        // Member: _SetLastError
        //
        //---------------------------------------------------------------------

        private void _SetLastError(SubFileResult nRes)
        {
            // Success leaves LastError unchanged. Every SubFile result not listed here becomes
            // BadSecurityMedia.
            switch (nRes)
            {
                case SubFileResult.Success:

                    break;

                case SubFileResult.WrongPassword:

                    m_nLastError = EbicsSecurityMediumErrorCode.WrongPIN;
                    break;

                case SubFileResult.WrongVolumeGuid:

                    m_nLastError = EbicsSecurityMediumErrorCode.WrongSecurityMedia;
                    break;

                case SubFileResult.FileOpenError:

                    m_nLastError = EbicsSecurityMediumErrorCode.NoSecurityMedia;
                    break;

                default:

                    m_nLastError = EbicsSecurityMediumErrorCode.BadSecurityMedia;
                    break;
            }
        }

        //---------------------------------------------------------------------
        // Member: _SavePrivKey
        //
        //---------------------------------------------------------------------

        private void _SavePrivKey(EbicsPrivKey aPrivKey)
        {
            EbicsDataBuffer aBlob = aPrivKey.ExportKeyBlob();
            // The entry name is derived from the security code, so each code has at most one entry
            // and saving again reuses it.
            string sFileName = EbicsSecurity.CodeToString(aPrivKey.SecurityCode);
            SubDirEntry aEntry = m_aFile.RootDir.GetEntry(sFileName);

            // A missing entry is created with the WipeFree flag; an existing entry is written
            // through OpenWrite as found.
            if (aEntry == null)
            {
                aEntry = m_aFile.RootDir.CreateEntry(
                    sFileName,
                    SubDirEntryFlags.WipeFree
                    );
            }

            using (Stream aStream = aEntry.OpenWrite())
            {
                // Writes only the Length bytes starting at Offset, not the whole backing array of
                // the buffer.
                aStream.Write(aBlob.Bytes, aBlob.Offset, aBlob.Length);
                aStream.Close();
            }
        }

        //---------------------------------------------------------------------
        // Member: _LoadPrivKeys
        //
        //---------------------------------------------------------------------

        private bool _LoadPrivKeys()
        {
            // Every root directory entry is treated as a key blob and passed to ImportKeyBlob.
            SubDirEntry[] vEntries = m_aFile.RootDir.GetEntries();

            foreach (SubDirEntry aEntry in vEntries)
            {
                int iSize = aEntry.Size;
                byte[] vBuf = new byte[iSize];
                int iBytes;

                using (Stream aStream = aEntry.OpenRead())
                {
                    // A single Read call must return the whole entry; any shortfall fails loading.
                    iBytes = aStream.Read(vBuf, 0, iSize);
                }

                if (iBytes != iSize)
                {
                    // Keys loaded from earlier entries stay in the table after this failure until
                    // Release clears it.
                    m_nLastError = EbicsSecurityMediumErrorCode.BadSecurityMedia;
                    return false;
                }

                EbicsPrivKey aPrivKey = EbicsPrivKey.ImportKeyBlob(
                    new EbicsDataBuffer(vBuf)
                    );

                // Keyed by the security code stored in the blob, not by the entry name. If two
                // entries carry the same code, the one read later wins.
                m_vPrivKeys[aPrivKey.SecurityCode] = aPrivKey;
            }

            return true;
        }

        //*********************************************************************
        //  Private Members
        //*********************************************************************

        private SubFile m_aFile;
        /// <summary>
        /// Maps EbicsSecurityCode to EbicsPrivKey. It is filled by Authenticate and StorePrivKey,
        /// and emptied only by Release.
        /// </summary>
        private Hashtable m_vPrivKeys = new Hashtable();
        /// <summary>
        /// Set by _SetLastError and by a failed _LoadPrivKeys, and reset to Success by GetPubKey
        /// and GetPrivKey. Successful Create, Select, Authenticate and ChangePIN calls leave it
        /// unchanged.
        /// </summary>
        private EbicsSecurityMediumErrorCode m_nLastError;
	}
}
