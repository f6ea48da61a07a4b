/*
 * Holds the connection and key settings of one EBICS contact, runs its bank orders, and saves or
 * loads those settings as an XML element. Property setters check their input, store the value only
 * when it differs, and then report the change to the attached contact folder through _SetUpdate.
 * BeginUpdate and EndUpdate can defer those reports so that a batch of changes reaches the folder
 * once. Order methods build a security medium from the stored medium settings, get a password
 * through EbicsPasswordForm, and pass the authenticated medium to the overloads that sign or send.
 * The key bootstrapping methods read the user public keys from the medium, or create and store new
 * private keys, before they send the INI or HIA order. BuildXml and ParseXml write and read the
 * same set of element names, so a contact saved by one can be restored by the other.
 */
namespace Galvira.EBICS
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;

    using Galvira.Crypto;
    using Galvira.SubFS;

    /// <summary>
    /// A contact is an EbicsElement, so it overrides BuildXml and ParseXml, and it shares its
    /// changes with an optional IEbicsContactFolder.
    /// </summary>
    public class EbicsContact : EbicsElement
    {
        #region New constructors

        /// <summary>
        /// A new contact gets a fresh GUID, protocol version H002, medium number "0000", and key
        /// versions X001, E001 and A004. ParseXml falls back to the same values when elements are
        /// missing.
        /// </summary>
        public EbicsContact()
            : base()
        {
            m_tContactGuid = CryUtil.GenerateGuid();

            m_nVersion = EbicsVersion.H002;
            m_sSecurityMedium = "0000";

            m_nAuthenticationVersion = EbicsSecurityCode.X001;
            m_nEncryptionVersion = EbicsSecurityCode.E001;
            m_nSignatureVersion = EbicsSecurityCode.A004;

            m_vParameters = new EbicsParameters();
            // The parameter set is created here and never replaced, so this one subscription makes
            // every change it signals count as a change of the contact.
            m_vParameters.Changed += new EventHandler(Parameters_Changed);
        }

        #endregion

        #region Properties

        // Contact folder.

        public IEbicsContactFolder ContactFolder
        {
            get
            {
                return m_aContactFolder;
            }

            // Setting the folder does not itself trigger an update. Without a folder, _SetUpdate
            // records nothing, so changes made before attaching are never reported.
            set
            {
                m_aContactFolder = value;
            }
        }

        // Contact GUID.

        public Guid ContactGuid
        {
            get
            {
                // Only the constructor and ParseXml assign the GUID. There is no setter, so the
                // identity stays fixed apart from loading from XML.
                return m_tContactGuid;
            }
        }

        // Contact name.

        public string ContactName
        {
            get
            {
                return m_sContactName;
            }

            // Surrounding whitespace is removed before the compare, so " Bank " and "Bank" count
            // as the same name. A name that is empty after trimming throws ArgumentException.
            set
            {
                string sContactName = value.Trim();
                if (sContactName == String.Empty)
                {
                    throw new ArgumentException();
                }

                if (m_sContactName != sContactName)
                {
                    m_sContactName = sContactName;
                    _SetUpdate();
                }
            }
        }

        // EBICS version.

        public EbicsVersion Version
        {
            get
            {
                return m_nVersion;
            }

            // No range check is made here. Any EbicsVersion value is stored, and it is written out
            // by EbicsVersionConverter in BuildXml.
            set
            {
                if (m_nVersion != value)
                {
                    m_nVersion = value;
                    _SetUpdate();
                }
            }
        }

        // Host ID.

        public string HostID
        {
            get
            {
                return m_sHostID;
            }

            // When EbicsUtil.Trim returns null, the length check is skipped and null is stored,
            // which clears the ID and removes its element from BuildXml. A non-null result must be
            // 1 to MAXHOSTIDLENGTH (35) characters long. A 36-character ID throws.
            set
            {
                string sHostID = EbicsUtil.Trim(value);
                if (sHostID != null)
                {
                    if (sHostID == String.Empty || sHostID.Length > MAXHOSTIDLENGTH)
                    {
                        throw new ArgumentException("HostID");
                    }
                }

                if (m_sHostID != sHostID)
                {
                    m_sHostID = sHostID;
                    _SetUpdate();
                }
            }
        }

        // Partner ID.

        public string PartnerID
        {
            get
            {
                return m_sPartnerID;
            }

            // This follows the same pattern as HostID. A null result clears the value. Otherwise
            // the trimmed ID must be 1 to 35 characters, or ArgumentException("PartnerID") is
            // thrown.
            set
            {
                string sPartnerID = EbicsUtil.Trim(value);
                if (sPartnerID != null)
                {
                    if (sPartnerID == String.Empty || sPartnerID.Length > MAXPARTNERIDLENGTH)
                    {
                        throw new ArgumentException("PartnerID");
                    }
                }

                if (m_sPartnerID != sPartnerID)
                {
                    m_sPartnerID = sPartnerID;
                    _SetUpdate();
                }
            }
        }

        // User ID.

        public string UserID
        {
            get
            {
                return m_sUserID;
            }

            // This follows the same pattern as HostID, with MAXUSERIDLENGTH as the limit. The
            // stored user ID is also stamped onto every private key that SendUserKey and
            // SendSystemKeys generate.
            set
            {
                string sUserID = EbicsUtil.Trim(value);
                if (sUserID != null)
                {
                    if (sUserID == String.Empty || sUserID.Length > MAXUSERIDLENGTH)
                    {
                        throw new ArgumentException("UserID");
                    }
                }

                if (m_sUserID != sUserID)
                {
                    m_sUserID = sUserID;
                    _SetUpdate();
                }
            }
        }

        // System ID.

        public string SystemID
        {
            get
            {
                return m_sSystemID;
            }

            // This follows the same pattern as HostID, with MAXSYSTEMIDLENGTH (35) as the limit.
            // Null is accepted and clears the value.
            set
            {
                string sSystemID = EbicsUtil.Trim(value);
                if (sSystemID != null)
                {
                    if (sSystemID == String.Empty || sSystemID.Length > MAXSYSTEMIDLENGTH)
                    {
                        throw new ArgumentException("SystemID");
                    }
                }

                if (m_sSystemID != sSystemID)
                {
                    m_sSystemID = sSystemID;
                    _SetUpdate();
                }
            }
        }

        // Bank authentication key.

        public EbicsPubKeyInfo BankAuthenticationPubKey
        {
            get
            {
                return m_aBankAuthenticationPubKey;
            }

            // Null is allowed and clears the key. A non-null key must carry authentication version
            // X001 or X002. The compare is by reference, so assigning a distinct but equal object
            // still reports a change.
            set
            {
                // An encryption or signature key placed here is rejected because its Version is
                // neither X001 nor X002.
                if (value != null && value.Version != EbicsSecurityCode.X001 && value.Version != EbicsSecurityCode.X002)
                {
                    throw new ArgumentException("BankAuthenticationPubKey");
                }

                // The casts to object force a reference comparison, so any == operator that
                // EbicsPubKeyInfo may define is bypassed.
                if ((object)m_aBankAuthenticationPubKey != (object)value)
                {
                    m_aBankAuthenticationPubKey = value;
                    _SetUpdate();
                }
            }
        }

        // Bank encryption key.

        public EbicsPubKeyInfo BankEncryptionPubKey
        {
            get
            {
                return m_aBankEncryptionPubKey;
            }

            // This mirrors BankAuthenticationPubKey, but only E001 and E002 keys are accepted. The
            // change is also detected by reference identity.
            set
            {
                if (value != null && value.Version != EbicsSecurityCode.E001 && value.Version != EbicsSecurityCode.E002)
                {
                    throw new ArgumentException("BankEncryptionPubKey");
                }

                if ((object)m_aBankEncryptionPubKey != (object)value)
                {
                    m_aBankEncryptionPubKey = value;
                    _SetUpdate();
                }
            }
        }

        // Security medium.

        public string SecurityMedium
        {
            get
            {
                return m_sSecurityMedium;
            }

            // A non-null medium number must be exactly four characters and pass
            // EbicsUtil.IsDigits, so "0000" passes and "12a4" or "123" throw. A null result is
            // stored without checks.
            set
            {
                string sSecurityMedium = EbicsUtil.Trim(value);
                if (sSecurityMedium != null)
                {
                    if (sSecurityMedium.Length != 4 || !EbicsUtil.IsDigits(sSecurityMedium))
                    {
                        throw new ArgumentException("SecurityMedium");
                    }
                }

                if (m_sSecurityMedium != sSecurityMedium)
                {
                    m_sSecurityMedium = sSecurityMedium;
                    _SetUpdate();
                }
            }
        }

        // Security medium type.

        public EbicsSecurityMediumType SecurityMediumType
        {
            get
            {
                return m_nSecurityMediumType;
            }

            // This value drives which implementation CreateSecurityMedium builds. It also limits
            // InternalizeKeyFile to File and ExportKeys to Void or File.
            set
            {
                if (m_nSecurityMediumType != value)
                {
                    m_nSecurityMediumType = value;
                    _SetUpdate();
                }
            }
        }

        // Security medium ID.

        public string SecurityMediumID
        {
            get
            {
                return m_sSecurityMediumID;
            }

            // This value is trimmed but not validated, and ExportKeys passes it to the medium's
            // Select call. InternalizeKeyFile resets it to null when it switches the contact to
            // the Void medium.
            set
            {
                string sSecurityMediumID = EbicsUtil.Trim(value);
                if (m_sSecurityMediumID != sSecurityMediumID)
                {
                    m_sSecurityMediumID = sSecurityMediumID;
                    _SetUpdate();
                }
            }
        }

        // Security medium assembly name.

        public string SecurityMediumAssemblyName
        {
            get
            {
                return m_sSecurityMediumAssemblyName;
            }

            // This value is stored as given, without trimming. If not null, _Create loads the
            // implementing class from this assembly path; if null, from the executing assembly.
            set
            {
                if (value != m_sSecurityMediumAssemblyName)
                {
                    m_sSecurityMediumAssemblyName = value;
                    _SetUpdate();
                }
            }
        }

        // Security medium class name.

        public string SecurityMediumClassName
        {
            get
            {
                return m_sSecurityMediumClassName;
            }

            // When set, this class name overrides the built-in implementations for the Undefined,
            // File and SmartCard medium types, but not for Void. It must name a type that _Create
            // can instantiate.
            set
            {
                if (value != m_sSecurityMediumClassName)
                {
                    m_sSecurityMediumClassName = value;
                    _SetUpdate();
                }
            }
        }

        // User authentication version.

        public EbicsSecurityCode AuthenticationVersion
        {
            get
            {
                return m_nAuthenticationVersion;
            }

            // Only X001 and X002 are accepted. Any other code throws ArgumentException, even when
            // it equals the current value.
            set
            {
                switch (value)
                {
                    case EbicsSecurityCode.X001:
                    case EbicsSecurityCode.X002:
                        if (value != m_nAuthenticationVersion)
                        {
                            m_nAuthenticationVersion = value;
                            _SetUpdate();
                        }
                        break;
                    default:
                        throw new ArgumentException();
                }
            }
        }

        // User encryption version.

        public EbicsSecurityCode EncryptionVersion
        {
            get
            {
                return m_nEncryptionVersion;
            }

            // Only E001 and E002 are accepted, which is the same pair that BankEncryptionPubKey
            // allows for the bank side.
            set
            {
                switch (value)
                {
                    case EbicsSecurityCode.E001:
                    case EbicsSecurityCode.E002:
                        if (value != m_nEncryptionVersion)
                        {
                            m_nEncryptionVersion = value;
                            _SetUpdate();
                        }
                        break;
                    default:
                        throw new ArgumentException();
                }
            }
        }

        // User signature version.

        public EbicsSecurityCode SignatureVersion
        {
            get
            {
                return m_nSignatureVersion;
            }

            // The validation runs before the compare, so A004, A005 and A006 are the only codes
            // this setter stores. The Sign overload still checks for None because ParseXml writes
            // the field without this switch.
            set
            {
                switch (value)
                {
                    case EbicsSecurityCode.A004:
                    case EbicsSecurityCode.A005:
                    case EbicsSecurityCode.A006:
                        break;
                    default:
                        throw new ArgumentException();
                }

                if (value != m_nSignatureVersion)
                {
                    m_nSignatureVersion = value;
                    _SetUpdate();
                }
          }
        }

        // User authentication key.

        public EbicsPubKeyInfo UserAuthenticationPubKey
        {
            // The three user public keys have no setters. They are filled by Send, SendUserKey,
            // SendSystemKeys or ParseXml, and each is null until one of those runs.
            get
            {
                return m_aUserAuthenticationPubKey;
            }
        }

        // User encryption key.

        public EbicsPubKeyInfo UserEncryptionPubKey
        {
            get
            {
                return m_aUserEncryptionPubKey;
            }
        }

        // User signature key.

        public EbicsPubKeyInfo UserSignaturePubKey
        {
            get
            {
                return m_aUserSignaturePubKey;
            }
        }

        // Host URL.

        public string HostURL
        {
            get
            {
                return m_sHostURL;
            }

            set
            {
                string sHostURL = EbicsUtil.Trim(value);
                if (sHostURL != null 
                 && new Uri(sHostURL).Scheme != Uri.UriSchemeHttps)
                {
                    throw new ArgumentException();
                }

                if (m_sHostURL != sHostURL)
                {
                    m_sHostURL = sHostURL;
                    _SetUpdate();
                }
            }
        }

        // Host timeout.

        public int HostTimeout
        {
            // A stored 0 means that no timeout was set, and the getter then returns
            // DEFAULTHOSTTIMEOUT (30000). Because of this, a caller cannot tell an explicit 30000
            // from the default.
            get
            {
                if (m_nHostTimeout != 0)
                {
                    return m_nHostTimeout;
                }

                return EbicsContact.DEFAULTHOSTTIMEOUT;
            }

            set
            {
                // Negative values throw. Setting 0 restores the default, and BuildXml then leaves
                // out the HostTimeout element.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                if (m_nHostTimeout != value)
                {
                    m_nHostTimeout = value;
                    _SetUpdate();
                }
            }
        }

        // Parameters.

        public EbicsParameters Parameters
        {
            // The set is read-only as a reference. Changes inside it reach the folder through
            // Parameters_Changed.
            get
            {
                return m_vParameters;
            }
        }

        #endregion

        #region Methods

        // Creates a new instance of the security medium that is specified by this contact.

        public IEbicsSecurityMedium CreateSecurityMedium()
        {
            // The result depends on the medium type and whether a class name is set. For
            // Undefined, no class name yields null. For File and SmartCard, no class name yields
            // the built-in file or Seccos medium. Void always yields a void medium bound to this
            // contact. Callers turn a null result into an EbicsException.
            IEbicsSecurityMedium aSecurityMedium = null;

            switch (m_nSecurityMediumType)
            {
                case EbicsSecurityMediumType.Undefined:
                    if (m_sSecurityMediumClassName == null)
                    {
                        aSecurityMedium = null;
                    }
                    else
                    {
                        // The cast throws InvalidCastException if the created object does not
                        // implement IEbicsSecurityMedium.
                        aSecurityMedium = (IEbicsSecurityMedium)_Create(m_sSecurityMediumClassName, m_sSecurityMediumAssemblyName);
                    }
                    break;
                case EbicsSecurityMediumType.File:
                    if (m_sSecurityMediumClassName == null)
                    {
                        aSecurityMedium = new EbicsSecurityMediumFile();
                    }
                    else
                    {
                        aSecurityMedium = (IEbicsSecurityMedium)_Create(m_sSecurityMediumClassName, m_sSecurityMediumAssemblyName);
                    }
                    break;
                case EbicsSecurityMediumType.SmartCard:
                    if (m_sSecurityMediumClassName == null)
                    {
                        aSecurityMedium = new EbicsSecurityMediumSeccos();
                    }
                    else
                    {
                        aSecurityMedium = (IEbicsSecurityMedium)_Create(m_sSecurityMediumClassName, m_sSecurityMediumAssemblyName);
                    }
                    break;
                case EbicsSecurityMediumType.Void:
                    // The void medium gets this contact, unlike the others, which are created
                    // without arguments.
                    aSecurityMedium = new EbicsSecurityMediumVoid(this);
                    break;
                default:
                    aSecurityMedium = null;
                    break;
            }

            return aSecurityMedium;
        }

        // Selects the security medium, authenticates it, and returns it for use in other tasks.

        public IEbicsSecurityMedium AuthenticateSecurityMedium()
        {
            // On success, the medium is returned still open, and the caller must Release it. If
            // the password form returns null, the medium is released here and null is returned. If
            // any exception occurs, the medium is released and the exception rethrown.
            IEbicsSecurityMedium aSecurityMedium = this.CreateSecurityMedium();
            if (aSecurityMedium == null)
            {
                throw new EbicsException("Failed to create security medium.");
            }

            // Everything from showing the password form onward sits in the try, so a failure there
            // cannot leave the medium unreleased.
            try
            {
                EbicsPasswordForm aForm = new EbicsPasswordForm();
                string sPasswd = aForm.Authenticate(null, this, aSecurityMedium);
                if (sPasswd != null)
                {
                    return aSecurityMedium;
                }

                aSecurityMedium.Release();
            }
            catch
            {
                aSecurityMedium.Release();
                throw;
            }

            return null;
        }

        // Sign the order.

        public void Sign(EbicsOrder aOrder)
        {
            // This overload owns the whole medium lifetime: it creates the medium, asks for the
            // password, signs, and always releases the medium in the finally block. If the user
            // cancels the password form, the order is left unsigned and no error is raised.
            if (aOrder == null)
            {
                throw new ArgumentNullException();
            }
            // Signing needs the order data as well as the type and attributes, unlike Send, which
            // accepts an order without data.
            if (aOrder.OrderType == null || aOrder.OrderData == null || aOrder.OrderAttribute == null)
            {
                throw new ArgumentException();
            }

            IEbicsSecurityMedium aSecurityMedium = this.CreateSecurityMedium();
            if (aSecurityMedium == null)
            {
                throw new EbicsException("Failed to create security medium.");
            }

            try
			{
				EbicsPasswordForm aForm = new EbicsPasswordForm();
				string sPasswd = aForm.Authenticate(null, this, aSecurityMedium);
				if (sPasswd != null)
				{
					this.Sign(aOrder, aSecurityMedium);
				}
            }
            finally
            {
                aSecurityMedium.Release();
            }
        }

        // Sign the order with the provided security medium.

        public void Sign(EbicsOrder aOrder, IEbicsSecurityMedium aSecurityMedium)
        {
            // This overload leaves the medium's lifetime to the caller, and it requires the medium
            // to be authenticated already. The actual signature is produced by the order itself,
            // using this contact and the medium.
            if (aOrder == null || aSecurityMedium == null)
            {
                throw new ArgumentNullException();
            }
            if (aOrder.OrderType == null || aOrder.OrderData == null || aOrder.OrderAttribute == null)
            {
                throw new ArgumentException();
            }
            if (aSecurityMedium.State != EbicsSecurityMediumState.Authenticated)
            {
                throw new ArgumentException("SecurityMedium not Authenticated");
            }
            // The SignatureVersion setter never stores None, so this case only arises when
            // ParseXml loaded a signature version that maps to None.
            if (m_nSignatureVersion == EbicsSecurityCode.None)
            {
                throw new InvalidOperationException();
            }

            aOrder.Sign(this, aSecurityMedium);
        }

        // Sends an order request to the bank.

        public EbicsErrorClass Send(EbicsOrder aOrder)
        {
            // This follows the same create-authenticate-release pattern as Sign. The result stays
            // EbicsErrorClass.Undefined when the password form is cancelled, because no
            // transaction is run in that case.
            if (aOrder == null)
            {
                throw new ArgumentNullException();
            }
            if (aOrder.OrderType == null || aOrder.OrderAttribute == null)
            {
                throw new ArgumentException();
            }

            IEbicsSecurityMedium aSecurityMedium = this.CreateSecurityMedium();
            if (aSecurityMedium == null)
            {
                throw new EbicsException("Failed to create security medium.");
            }

            EbicsErrorClass nErrorClass = EbicsErrorClass.Undefined;
            try
            {
                EbicsPasswordForm aForm = new EbicsPasswordForm();
                string sPasswd = aForm.Authenticate(null, this, aSecurityMedium);
                if (sPasswd != null)
                {
                    nErrorClass = this.Send(aOrder, aSecurityMedium);
                }
            }
            finally
            {
                aSecurityMedium.Release();
            }
            return nErrorClass;
        }

        // Sends an order request to the bank with the provided security medium.

        public EbicsErrorClass Send(EbicsOrder aOrder, IEbicsSecurityMedium aSecurityMedium)
        {
            // This is the single path through which every order reaches the bank, including the
            // HPB, INI and HIA bootstrapping orders. The caller keeps ownership of the medium.
            if (aOrder == null || aSecurityMedium == null)
            {
                throw new ArgumentNullException();
            }
            if (aOrder.OrderType == null || aOrder.OrderAttribute == null)
            {
                throw new ArgumentException("Incomplete EbicsOrder");
            }
            if (aSecurityMedium.State != EbicsSecurityMediumState.Authenticated)
            {
                throw new ArgumentException("SecurityMedium not Authenticated");
            }

            string sOrderType = aOrder.OrderType;
            // Upload orders that carry no signature yet are signed here automatically. INI and HIA
            // are exempt, so the key-submission orders go out without a signature from this step.
            if (aOrder.Upload)
            {
                if (   sOrderType != EbicsOrderTypes.INI
                    && sOrderType != EbicsOrderTypes.HIA
                    && aOrder.OrderSignatures.Count == 0)
                {
                    aOrder.Sign(this, aSecurityMedium);
                }
            }

            // If any of the three user public keys is missing, all three are read again from the
            // medium using the current version codes. _SetUpdate then reports the refreshed keys
            // to the folder before the transaction starts.
            if (m_aUserAuthenticationPubKey == null || m_aUserEncryptionPubKey == null || m_aUserSignaturePubKey == null)
            {
                m_aUserAuthenticationPubKey = aSecurityMedium.GetPubKey(this, m_nAuthenticationVersion);
                m_aUserEncryptionPubKey = aSecurityMedium.GetPubKey(this, m_nEncryptionVersion);
                m_aUserSignaturePubKey = aSecurityMedium.GetPubKey(this, m_nSignatureVersion);

                _SetUpdate();
            }

            // The transaction receives the contact, the order and the medium, and its Execute
            // result is passed back unchanged as the error class.
            EbicsTransaction aTransaction = new EbicsTransaction(this, aOrder, aSecurityMedium);
            return aTransaction.Execute();
        }

        // Downloads the bank key information, for bootstrapping.

        public EbicsOrderHPB DownloadBankKeys(IEbicsSecurityMedium aSecMedium)
        {
            // The error class that Send returns is discarded here. Callers learn the outcome by
            // inspecting the returned HPB order.
            if (aSecMedium == null)
            {
                throw new ArgumentNullException();
            }

            EbicsOrderHPB aOrderHPB = new EbicsOrderHPB();

            this.Send((EbicsOrder)aOrderHPB, aSecMedium);

            return aOrderHPB;
        }

        // Sends the user signature public key to the bank, for bootstrapping.

        public EbicsOrderINI SendUserKey(IEbicsSecurityMedium aSecMedium)
        {
            // The signature public key is taken from the medium if it already has one. Otherwise a
            // new private key is generated with the default length for the signature version,
            // stored in the medium, and its public part is used. If the medium cannot store
            // private keys, null is returned and nothing is sent.
            if (aSecMedium == null)
            {
                throw new ArgumentNullException();
            }

            bool fKeysGenerated = false;

            // This object is used only to supply DefaultKeyLength for the signature version when a
            // key has to be generated.
            EbicsSecurity aSecurity = new EbicsSecurity(m_nSignatureVersion);

            m_aUserSignaturePubKey = aSecMedium.GetPubKey(this, m_nSignatureVersion);
            if (m_aUserSignaturePubKey == null)
            {
                IEbicsSecurityMediumPrivKeys aSMPrivKeys = aSecMedium as IEbicsSecurityMediumPrivKeys;
                if (aSMPrivKeys == null)
                {
                    return null;
                }
                fKeysGenerated = true;

                EbicsPrivKey aPrivKey = EbicsPrivKey.Generate(m_nSignatureVersion, aSecurity.DefaultKeyLength);

                // The user and host IDs are stamped on the key before StorePrivKey runs, so the
                // stored key is tied to this contact's current IDs.
                aPrivKey.UserID = m_sUserID;
                aPrivKey.HostID = m_sHostID;
                aSMPrivKeys.StorePrivKey(this, aPrivKey);
                // This field is assigned directly, without _SetUpdate. The folder only learns of
                // the new key through a later update, such as the one Send makes when it refreshes
                // missing keys.
                m_aUserSignaturePubKey = aPrivKey.GetPublicKeyInfo();
            }

            EbicsOrderINI aOrderINI = new EbicsOrderINI(this, aSecMedium);

            // INI is an upload order but is exempt from auto-signing in Send, so the new key can
            // be submitted before the bank knows it.
            Send((EbicsOrder)aOrderINI, aSecMedium);

            // The IniLetterNeeded parameter is set only when the bank accepted the order and a new
            // key was generated in this call. Reusing a key that already existed on the medium
            // does not set it.
            if (aOrderINI.Success && fKeysGenerated)
            {
                m_vParameters["IniLetterNeeded"] = true;
            }

            return aOrderINI;
        }

        // Sends the user authentication key and the user encryption key to the bank, for bootstrapping.

        public EbicsOrderHIA SendSystemKeys(IEbicsSecurityMedium aSecMedium)
        {
            // This works like SendUserKey, but for two keys: the authentication key is handled
            // first, then the encryption key. If the medium cannot store private keys and a key is
            // missing, null is returned before anything is sent.
            if (aSecMedium == null)
            {
                throw new ArgumentNullException();
            }

            bool fKeysGenerated = false;

            EbicsSecurity aAuthSecurity = new EbicsSecurity(m_nAuthenticationVersion);

            // The authentication key has to be resolved before the encryption key, because the
            // encryption branch below tries to reuse the stored authentication private key.
            m_aUserAuthenticationPubKey = aSecMedium.GetPubKey(this, m_nAuthenticationVersion);
            if (m_aUserAuthenticationPubKey == null)
            {
                IEbicsSecurityMediumPrivKeys aSMPrivKeys = aSecMedium as IEbicsSecurityMediumPrivKeys;
                if (aSMPrivKeys == null)
                {
                    return null;
                }
                fKeysGenerated = true;

                EbicsPrivKey aPrivKey = EbicsPrivKey.Generate(m_nAuthenticationVersion, aAuthSecurity.DefaultKeyLength);

                aPrivKey.UserID = m_sUserID;
                aPrivKey.HostID = m_sHostID;
                aSMPrivKeys.StorePrivKey(this, aPrivKey);
                m_aUserAuthenticationPubKey = aPrivKey.GetPublicKeyInfo();
            }

            EbicsSecurity aEncSecurity = new EbicsSecurity(m_nEncryptionVersion);

            m_aUserEncryptionPubKey = aSecMedium.GetPubKey(this, m_nEncryptionVersion);
            if (m_aUserEncryptionPubKey == null)
            {
                IEbicsSecurityMediumPrivKeys aSMPrivKeys = aSecMedium as IEbicsSecurityMediumPrivKeys;
                if (aSMPrivKeys == null)
                {
                    return null;
                }
                fKeysGenerated = true;

                EbicsPrivKey aPrivKey;
                // The authentication RSA key, and its timestamp, is reused for encryption only if
                // its length lies within the encryption version's Min and Max key length.
                // Otherwise a fresh key of the default encryption length is generated.
                EbicsPrivKey aAuthPrivKey = aSMPrivKeys.GetPrivKey(this, m_nAuthenticationVersion);
                if (aAuthPrivKey != null
                 && aAuthPrivKey.KeyLength >= aEncSecurity.MinKeyLength
                 && aAuthPrivKey.KeyLength <= aEncSecurity.MaxKeyLength)
                {
                    // The new key object is labelled with the encryption version but shares the
                    // same RSA key as the authentication key, so both public keys sent in HIA have
                    // the same modulus.
                    aPrivKey = new EbicsPrivKey(m_nEncryptionVersion, aAuthPrivKey.TimeStamp, aAuthPrivKey.RSA);
                }
                else
                {
                    aPrivKey = EbicsPrivKey.Generate(m_nEncryptionVersion, aEncSecurity.DefaultKeyLength);
                }
                
                aPrivKey.UserID = m_sUserID;
                aPrivKey.HostID = m_sHostID;
                aSMPrivKeys.StorePrivKey(this, aPrivKey);
                m_aUserEncryptionPubKey = aPrivKey.GetPublicKeyInfo();
            }

            EbicsOrderHIA aOrderHIA = new EbicsOrderHIA(this, aSecMedium);

            this.Send((EbicsOrder)aOrderHIA, aSecMedium);

            // As with INI, IniLetterNeeded is set only for an accepted order in which at least one
            // of the two keys was newly generated.
            if (aOrderHIA.Success && fKeysGenerated)
            {
                m_vParameters["IniLetterNeeded"] = true;
            }

            return aOrderHIA;
        }

        // Transfers all internalized private keys to the configured security medium.

        public void InternalizeKeyFile()
        {
            // This copies the private keys from the file medium into a new void medium, then
            // switches the contact to use that void medium. Only contacts with the File medium
            // type are accepted.
            if (m_nSecurityMediumType != EbicsSecurityMediumType.File)
            {
                throw new InvalidOperationException();
            }

            IEbicsSecurityMedium aSourceMedium = CreateSecurityMedium();
            if (aSourceMedium == null)
            {
                throw new EbicsException("Failed to create security medium.");
            }
            // The source medium must expose private keys, because CopyPrivKeys reads them from it.
            // The medium is not released on this failure path.
            if (!(aSourceMedium is IEbicsSecurityMediumPrivKeys))
            {
                throw new EbicsException("Failed to obtain private keys.");
            }

            EbicsPasswordForm aForm = new EbicsPasswordForm();
            string sPositivePassword = aForm.Authenticate(null, this, aSourceMedium);
            // A cancelled password form releases the source medium and leaves the contact
            // unchanged.
            if (sPositivePassword == null)
            {
                aSourceMedium.Release();
                return;
            }

            // The update is suspended, so the several medium fields changed below reach the folder
            // as one update in EndUpdate.
            this.BeginUpdate();
            try
            {
                EbicsSecurityMediumVoid aVoidMedium = new EbicsSecurityMediumVoid(this);

                try
                {
                    // The void medium is created with the same password that unlocked the source
                    // medium, so the copied keys stay protected by that password.
                    aVoidMedium.Create(null, sPositivePassword);

                    EbicsPrivKey.CopyPrivKeys(this, aSourceMedium, aVoidMedium);
                }
                catch
                {
                    // If creating the void medium or copying the keys fails, the void medium is
                    // released and the exception propagates. The contact's medium settings have
                    // not been touched at that point.
                    aVoidMedium.Release();
                    throw;
                }

                aVoidMedium.Release();

                // The medium fields are written directly, bypassing their setters, and the number
                // comes from the new void medium. The ID, assembly name and class name are
                // cleared, so CreateSecurityMedium will later build the built-in void medium.
                m_sSecurityMedium = aVoidMedium.SecurityMedium;
                m_nSecurityMediumType = EbicsSecurityMediumType.Void;
                m_sSecurityMediumID = null;
                m_sSecurityMediumAssemblyName = null;
                m_sSecurityMediumClassName = null;

                // While updates are suspended, this only sets m_fUpdate. For example, the suspend
                // count goes 0→1 in BeginUpdate, the flag is set here, and EndUpdate brings the
                // count 1→0 and calls Update once.
                _SetUpdate();
            }
            finally
            {
                // EndUpdate also runs when an exception occurs. In that case no change was flagged
                // inside this batch, so nothing is sent to the folder because of it.
                this.EndUpdate();
                aSourceMedium.Release();
            }
        }

        // Exports all private keys of the security medium, using the specified filename and password.

        public EbicsSecurityMediumErrorCode ExportKeys(string sFilename, string sPassword)
        {
            // Unlike the order methods, this method shows no password form. It selects the medium
            // by SecurityMediumID, authenticates with the given password, and encrypts the export
            // file with that same password.
            if (sFilename == null || sPassword == null)
            {
                throw new ArgumentNullException();
            }
            if (sFilename == "")
            {
                throw new ArgumentException();
            }
            // Only Void and File media are accepted, so contacts on a smart card throw
            // InvalidOperationException.
            if (m_nSecurityMediumType != EbicsSecurityMediumType.Void
                && m_nSecurityMediumType != EbicsSecurityMediumType.File)
            {
                throw new InvalidOperationException();
            }

            IEbicsSecurityMedium aSecMedium = this.CreateSecurityMedium();
            if (aSecMedium == null)
            {
                throw new EbicsException("Failed to create security medium.");
            }

            EbicsSecurityMediumFileSMB aSecMediumFile = new EbicsSecurityMediumFileSMB();

            try
            {
                // A failed Select or Authenticate returns the medium's LastError instead of
                // throwing. The finally block still releases both media.
                if (!aSecMedium.Select(m_sSecurityMediumID))
                {
                    return aSecMedium.LastError;
                }
                if (!aSecMedium.Authenticate(sPassword))
                {
                    return aSecMedium.LastError;
                }

                // The target is an SMB key file created at sFilename. CopyPrivKeys then writes
                // every private key of this contact from the source medium into it.
                aSecMediumFile.Create(sFilename, sPassword);

                EbicsPrivKey.CopyPrivKeys(this, aSecMedium, aSecMediumFile);
            }
            finally
            {
                if (aSecMediumFile != null)
                {
                    aSecMediumFile.Release();
                }
                if (aSecMedium != null)
                {
                    aSecMedium.Release();
                }
            }

            // Success is returned only when the select, authenticate, create and copy steps all
            // complete without an early return or an exception.
            return EbicsSecurityMediumErrorCode.Success;
        }

        #endregion

        // Creates the contact management elements as a new XML fragment.

        public override XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nEbicsVersion)
        {
            // The nEbicsVersion argument does not affect the output. Nested key infos and
            // parameters are always written in their H003 form, and ParseXml reads them back the
            // same way.
            if (xmlDocument == null)
            {
                throw new ArgumentNullException();
            }

            XmlElement xmlRoot = xmlDocument.CreateElement("ebicsContact");

            XmlElement xmlVersion = xmlDocument.CreateElement("Version");
            xmlVersion.InnerText = EbicsVersionConverter.ToString(m_nVersion);
            xmlRoot.AppendChild(xmlVersion);

            XmlElement xmlContactGuid = xmlDocument.CreateElement("ContactGuid");
            xmlContactGuid.InnerText = m_tContactGuid.ToString();
            xmlRoot.AppendChild(xmlContactGuid);

            // Optional text values appear only when they are not null. ParseXml then falls back to
            // its defaults for the missing elements.
            if (m_sContactName != null)
            {
                XmlElement xmlContactName  = xmlDocument.CreateElement("ContactName");
                xmlContactName.InnerText = m_sContactName;
                xmlRoot.AppendChild(xmlContactName);
            }

            if (m_sHostID != null)
            {
                XmlElement xmlHostID = xmlDocument.CreateElement("HostID");
                xmlHostID.InnerText = m_sHostID;
                xmlRoot.AppendChild(xmlHostID);
            }

            if (m_sPartnerID != null)
            {
                XmlElement xmlPartnerID = xmlDocument.CreateElement("PartnerID");
                xmlPartnerID.InnerText = m_sPartnerID;
                xmlRoot.AppendChild(xmlPartnerID);
            }

            if (m_sUserID != null)
            {
                XmlElement xmlUserID = xmlDocument.CreateElement("UserID");
                xmlUserID.InnerText = m_sUserID;
                xmlRoot.AppendChild(xmlUserID);
            }

            if (m_sSystemID != null)
            {
                XmlElement xmlSystemID = xmlDocument.CreateElement("SystemID");
                xmlSystemID.InnerText = m_sSystemID;
                xmlRoot.AppendChild(xmlSystemID);
            }

            // The group elements BankPubKeyInfos, SecurityMediumInfos, UserKeyInfos,
            // UserPubKeyInfos, TransportInfos and Parameters are always written, even when empty.
            // ParseXml treats a missing group the same as an empty one.
            XmlElement xmlBankPubKeyInfos = xmlDocument.CreateElement("BankPubKeyInfos");
            xmlRoot.AppendChild(xmlBankPubKeyInfos);

            if (m_aBankAuthenticationPubKey != null)
            {
                // The element names that EbicsPubKeyInfo.BuildXml produces must match the
                // AuthenticationPubKeyInfo and EncryptionPubKeyInfo names that ParseXml looks up.
                XmlElement xmlBankPubKeyInfo = m_aBankAuthenticationPubKey.BuildXml(xmlDocument, EbicsVersion.H003);
                xmlBankPubKeyInfos.AppendChild(xmlBankPubKeyInfo);
            }

            if (m_aBankEncryptionPubKey != null)
            {
                XmlElement xmlBankPubKeyInfo = m_aBankEncryptionPubKey.BuildXml(xmlDocument, EbicsVersion.H003);
                xmlBankPubKeyInfos.AppendChild(xmlBankPubKeyInfo);
            }

            XmlElement xmlSecurityMediumInfos = xmlDocument.CreateElement("SecurityMediumInfos");
            xmlRoot.AppendChild(xmlSecurityMediumInfos);

            if (m_sSecurityMedium != null)
            {
                XmlElement xmlSecurityMedium = xmlDocument.CreateElement("SecurityMedium");
                xmlSecurityMedium.InnerText = m_sSecurityMedium;
                xmlSecurityMediumInfos.AppendChild(xmlSecurityMedium);
            }

            // Undefined is omitted because ParseXml defaults to Undefined. Any other type is
            // stored as its integer value.
            if (m_nSecurityMediumType != EbicsSecurityMediumType.Undefined)
            {
                XmlElement xmlSecurityMediumType = xmlDocument.CreateElement("SecurityMediumType");
                xmlSecurityMediumType.InnerText = XmlConvert.ToString((int)m_nSecurityMediumType);
                xmlSecurityMediumInfos.AppendChild(xmlSecurityMediumType);
            }

            if (m_sSecurityMediumID != null)
            {
                XmlElement xmlSecurityMediumID = xmlDocument.CreateElement("SecurityMediumID");
                xmlSecurityMediumID.InnerText = m_sSecurityMediumID;
                xmlSecurityMediumInfos.AppendChild(xmlSecurityMediumID);
            }

            if (m_sSecurityMediumAssemblyName != null)
            {
                XmlElement xmlSecurityMediumAssemblyName = xmlDocument.CreateElement("SecurityMediumAssemblyName");
                xmlSecurityMediumAssemblyName.InnerText = m_sSecurityMediumAssemblyName;
                xmlSecurityMediumInfos.AppendChild(xmlSecurityMediumAssemblyName);
            }

            if (m_sSecurityMediumClassName != null)
            {
                XmlElement xmlSecurityMediumClassName = xmlDocument.CreateElement("SecurityMediumClassName");
                xmlSecurityMediumClassName.InnerText = m_sSecurityMediumClassName;
                xmlSecurityMediumInfos.AppendChild(xmlSecurityMediumClassName);
            }

            XmlElement xmlUserKeyInfos = xmlDocument.CreateElement("UserKeyInfos");
            xmlRoot.AppendChild(xmlUserKeyInfos);

            // The three key version codes are always written, because they always hold a value.
            XmlElement xmlAuthenticationVersion = xmlDocument.CreateElement("AuthenticationVersion");
            xmlAuthenticationVersion.InnerText = EbicsSecurity.CodeToString(m_nAuthenticationVersion);
            xmlUserKeyInfos.AppendChild(xmlAuthenticationVersion);

            XmlElement xmlEncryptionVersion = xmlDocument.CreateElement("EncryptionVersion");
            xmlEncryptionVersion.InnerText = EbicsSecurity.CodeToString(m_nEncryptionVersion);
            xmlUserKeyInfos.AppendChild(xmlEncryptionVersion);

            XmlElement xmlSignatureVersion = xmlDocument.CreateElement("SignatureVersion");
            xmlSignatureVersion.InnerText = EbicsSecurity.CodeToString(m_nSignatureVersion);
            xmlUserKeyInfos.AppendChild(xmlSignatureVersion);

            XmlElement xmlUserPubKeyInfos = xmlDocument.CreateElement("UserPubKeyInfos");
            xmlRoot.AppendChild(xmlUserPubKeyInfos);

            if (m_aUserAuthenticationPubKey != null)
            {
                XmlElement xmlUserPubKeyInfo = m_aUserAuthenticationPubKey.BuildXml(xmlDocument, EbicsVersion.H003);
                xmlUserPubKeyInfos.AppendChild(xmlUserPubKeyInfo);
            }

            if (m_aUserEncryptionPubKey != null)
            {
                XmlElement xmlUserPubKeyInfo = m_aUserEncryptionPubKey.BuildXml(xmlDocument, EbicsVersion.H003);
                xmlUserPubKeyInfos.AppendChild(xmlUserPubKeyInfo);
            }

            if (m_aUserSignaturePubKey != null)
            {
                XmlElement xmlUserPubKeyInfo = m_aUserSignaturePubKey.BuildXml(xmlDocument, EbicsVersion.H003);
                xmlUserPubKeyInfos.AppendChild(xmlUserPubKeyInfo);
            }

            XmlElement xmlTransportInfos = xmlDocument.CreateElement("TransportInfos");
            xmlRoot.AppendChild(xmlTransportInfos);

            if (m_sHostURL != null)
            {
                XmlElement xmlHostURL = xmlDocument.CreateElement("HostURL");
                xmlHostURL.InnerText = m_sHostURL.ToString();
                xmlTransportInfos.AppendChild(xmlHostURL);
            }

            // Only an explicitly set timeout is saved. A stored 0, which means the default, is
            // left out and loads back as 0.
            if (m_nHostTimeout > 0)
            {
                XmlElement xmlHostTimeout = xmlDocument.CreateElement("HostTimeout");
                xmlHostTimeout.InnerText = System.Xml.XmlConvert.ToString(m_nHostTimeout);
                xmlTransportInfos.AppendChild(xmlHostTimeout);
            }

            XmlElement xmlParameters = xmlDocument.CreateElement("Parameters");
            xmlRoot.AppendChild(xmlParameters);

            m_vParameters.AppendXml(xmlParameters, EbicsVersion.H003);

            return xmlRoot;
        }

        // Parses the contact management elements from an XML fragment.

        public override void ParseXml(XmlElement xmlElement, EbicsVersion nEbicsVersion)
        {
            // The method reads every value into local variables first and assigns the fields only
            // at the end. An exception from Guid parsing or XmlConvert therefore leaves the
            // contact's fields as they were. The setters are bypassed, so values are not validated
            // and no folder update is triggered.
            if (xmlElement == null)
            {
                throw new ArgumentNullException();
            }
            if (xmlElement.LocalName != "ebicsContact")
            {
                throw new ArgumentException();
            }

            // These defaults match the constructor, so a minimal element that holds only
            // ContactGuid gives a contact configured like a new one with that GUID.
            Guid tContactGuid = Guid.Empty;

            string sContactName = null;
            EbicsVersion nVersion = EbicsVersion.H002;
            string sHostID = null;
            string sPartnerID = null;
            string sUserID = null;
            string sSystemID = null;

            EbicsPubKeyInfo aBankAuthenticationPubKey = null;
            EbicsPubKeyInfo aBankEncryptionPubKey = null;

            string sSecurityMedium = "0000";
            EbicsSecurityMediumType nSecurityMediumType = EbicsSecurityMediumType.Undefined;
            string sSecurityMediumID = null;
            string sSecurityMediumAssemblyName = null;
            string sSecurityMediumClassName = null;

            EbicsSecurityCode nAuthenticationVersion = EbicsSecurityCode.X001;
            EbicsSecurityCode nEncryptionVersion = EbicsSecurityCode.E001;
            EbicsSecurityCode nSignatureVersion = EbicsSecurityCode.A004;

            EbicsPubKeyInfo aUserAuthenticationPubKey = null;
            EbicsPubKeyInfo aUserEncryptionPubKey = null;
            EbicsPubKeyInfo aUserSignaturePubKey = null;

            string sHostURL = null;
            int nHostTimeout = 0;

            // ContactGuid is the only required element, and its absence throws EbicsException.
            // Malformed GUID text makes the Guid constructor throw FormatException.
            XmlElement xmlContactGuid = xmlElement["ContactGuid"];
            if (xmlContactGuid == null)
            {
                throw new EbicsException("ContactGuid not found!");
            }
            tContactGuid = new Guid(xmlContactGuid.InnerText);

            XmlElement xmlContactName = xmlElement["ContactName"];
            if (xmlContactName != null)
            {
                sContactName = xmlContactName.InnerText;
            }

            XmlElement xmlVersion = xmlElement["Version"];
            if (xmlVersion != null)
            {
                nVersion = EbicsVersionConverter.FromString(xmlVersion.InnerText);
            }

            XmlElement xmlHostID = xmlElement["HostID"];
            if (xmlHostID != null)
            {
                sHostID = xmlHostID.InnerText;
            }

            XmlElement xmlPartnerID = xmlElement["PartnerID"];
            if (xmlPartnerID != null)
            {
                sPartnerID = xmlPartnerID.InnerText;
            }

            XmlElement xmlUserID = xmlElement["UserID"];
            if (xmlUserID != null)
            {
                sUserID = xmlUserID.InnerText;
            }

            XmlElement xmlSystemID = xmlElement["SystemID"];
            if (xmlSystemID != null)
            {
                sSystemID = xmlSystemID.InnerText;
            }

            XmlElement xmlBankPubKeyInfos = xmlElement["BankPubKeyInfos"];
            if (xmlBankPubKeyInfos != null)
            {
                // Each key is identified by its element name, not by its position. So a saved
                // contact that has only the encryption key still loads it into the encryption
                // slot.
                XmlElement xmlBankAuthenticationPubKeyInfo = xmlBankPubKeyInfos["AuthenticationPubKeyInfo"];
                if (xmlBankAuthenticationPubKeyInfo != null)
                {
                    aBankAuthenticationPubKey = new EbicsPubKeyInfo();
                    aBankAuthenticationPubKey.ParseXml(xmlBankAuthenticationPubKeyInfo, EbicsVersion.H003);
                }

                XmlElement xmlBankEncryptionPubKeyInfo = xmlBankPubKeyInfos["EncryptionPubKeyInfo"];
                if (xmlBankEncryptionPubKeyInfo != null)
                {
                    aBankEncryptionPubKey = new EbicsPubKeyInfo();
                    aBankEncryptionPubKey.ParseXml(xmlBankEncryptionPubKeyInfo, EbicsVersion.H003);
                }
            }

            XmlElement xmlSecurityMediumInfos = xmlElement["SecurityMediumInfos"];
            if (xmlSecurityMediumInfos != null)
            {
                XmlElement xmlSecurityMedium = xmlSecurityMediumInfos["SecurityMedium"];
                if (xmlSecurityMedium != null)
                {
                    sSecurityMedium = xmlSecurityMedium.InnerText;
                }

                XmlElement xmlSecurityMediumType = xmlSecurityMediumInfos["SecurityMediumType"];
                if (xmlSecurityMediumType != null)
                {
                    // The integer is cast to the enum without a range check, so the number is
                    // stored as read.
                    nSecurityMediumType = (EbicsSecurityMediumType)System.Xml.XmlConvert.ToInt32(xmlSecurityMediumType.InnerText);
                }

                XmlElement xmlSecurityMediumID = xmlSecurityMediumInfos["SecurityMediumID"];
                if (xmlSecurityMediumID != null)
                {
                    sSecurityMediumID = xmlSecurityMediumID.InnerText;
                }

                XmlElement xmlSecurityMediumAssemblyName = xmlSecurityMediumInfos["SecurityMediumAssemblyName"];
                if (xmlSecurityMediumAssemblyName != null)
                {
                    sSecurityMediumAssemblyName = xmlSecurityMediumAssemblyName.InnerText;
                }

                XmlElement xmlSecurityMediumClassName = xmlSecurityMediumInfos["SecurityMediumClassName"];
                if (xmlSecurityMediumClassName != null)
                {
                    sSecurityMediumClassName = xmlSecurityMediumClassName.InnerText;
                }
            }

            XmlElement xmlUserKeyInfos = xmlElement["UserKeyInfos"];
            if (xmlUserKeyInfos != null)
            {
                XmlElement xmlAuthenticationVersion = xmlUserKeyInfos["AuthenticationVersion"];
                if (xmlAuthenticationVersion != null)
                {
                    nAuthenticationVersion = EbicsSecurity.CodeFromString(xmlAuthenticationVersion.InnerText);
                }

                XmlElement xmlEncryptionVersion = xmlUserKeyInfos["EncryptionVersion"];
                if (xmlEncryptionVersion != null)
                {
                    nEncryptionVersion = EbicsSecurity.CodeFromString(xmlEncryptionVersion.InnerText);
                }

                XmlElement xmlSignatureVersion = xmlUserKeyInfos["SignatureVersion"];
                if (xmlSignatureVersion != null)
                {
                    nSignatureVersion = EbicsSecurity.CodeFromString(xmlSignatureVersion.InnerText);
                }
            }

            XmlElement xmlUserPubKeyInfos = xmlElement["UserPubKeyInfos"];
            if (xmlUserPubKeyInfos != null)
            {
                XmlElement xmlUserAuthenticationPubKeyInfo = xmlUserPubKeyInfos["AuthenticationPubKeyInfo"];
                if (xmlUserAuthenticationPubKeyInfo != null)
                {
                    aUserAuthenticationPubKey = new EbicsPubKeyInfo();
                    aUserAuthenticationPubKey.ParseXml(xmlUserAuthenticationPubKeyInfo, EbicsVersion.H003);
                }

                XmlElement xmlUserEncryptionPubKeyInfo = xmlUserPubKeyInfos["EncryptionPubKeyInfo"];
                if (xmlUserEncryptionPubKeyInfo != null)
                {
                    aUserEncryptionPubKey = new EbicsPubKeyInfo();
                    aUserEncryptionPubKey.ParseXml(xmlUserEncryptionPubKeyInfo, EbicsVersion.H003);
                }

                XmlElement xmlUserSignaturePubKeyInfo = xmlUserPubKeyInfos["SignaturePubKeyInfo"];
                if (xmlUserSignaturePubKeyInfo != null)
                {
                    aUserSignaturePubKey = new EbicsPubKeyInfo();
                    aUserSignaturePubKey.ParseXml(xmlUserSignaturePubKeyInfo, EbicsVersion.H003);
                }
            }

            XmlElement xmlTransportInfos = xmlElement["TransportInfos"];
            if (xmlTransportInfos != null)
            {
                XmlElement xmlHostURL = xmlTransportInfos["HostURL"];
                if (xmlHostURL != null)
                {
                    sHostURL = xmlHostURL.InnerText;
                }

                XmlElement xmlHostTimeout = xmlTransportInfos["HostTimeout"];
                if (xmlHostTimeout != null)
                {
                    // XmlConvert.ToInt32 throws on non-integer text. Since the fields are not yet
                    // assigned, the contact stays unchanged in that case.
                    nHostTimeout = System.Xml.XmlConvert.ToInt32(xmlHostTimeout.InnerText);
                }
            }

            XmlElement xmlParameters = xmlElement["Parameters"];
            if (xmlParameters != null)
            {
                // The parameters are read into the existing set, not into a local, so they are
                // updated before the field assignments below.
                m_vParameters.ExtractXml(xmlParameters, EbicsVersion.H003);
            }

            // Every field is overwritten, including with null or default values, so the result
            // reflects the XML alone and not any earlier state.
            m_tContactGuid = tContactGuid;
            m_sContactName = sContactName;
            m_nVersion = nVersion;
            m_sHostID = sHostID;
            m_sPartnerID = sPartnerID;
            m_sUserID = sUserID;
            m_sSystemID = sSystemID;
            m_aBankAuthenticationPubKey = aBankAuthenticationPubKey;
            m_aBankEncryptionPubKey = aBankEncryptionPubKey;
            m_sSecurityMedium = sSecurityMedium;
            m_nSecurityMediumType = nSecurityMediumType;
            m_sSecurityMediumID = sSecurityMediumID;
            m_sSecurityMediumAssemblyName = sSecurityMediumAssemblyName;
            m_sSecurityMediumClassName = sSecurityMediumClassName;
            m_nAuthenticationVersion = nAuthenticationVersion;
            m_nEncryptionVersion = nEncryptionVersion;
            m_nSignatureVersion = nSignatureVersion;
            m_aUserAuthenticationPubKey = aUserAuthenticationPubKey;
            m_aUserEncryptionPubKey = aUserEncryptionPubKey;
            m_aUserSignaturePubKey = aUserSignaturePubKey;
            m_sHostURL = sHostURL;
            m_nHostTimeout = nHostTimeout;
        }

        #region Nested update functions.

        // Starts of a series of changes, so EbicsContactFolder will be updated only once at the end.

        public void BeginUpdate()
        {
            // Calls nest: each BeginUpdate must be matched by exactly one EndUpdate. Changes are
            // deferred for as long as the count is above zero.
            ++m_nSuspendUpdateCount;
        }

        // Finishes a series of changes, so that EbicsContactFolder will be updated if any changes were made.

        public void EndUpdate()
        {
            // The folder is updated only when the outermost EndUpdate brings the count back to 0
            // and at least one change was flagged. Inner EndUpdate calls only lower the count.
            --m_nSuspendUpdateCount;

            if (m_aContactFolder != null)
            {
                if (m_fUpdate && m_nSuspendUpdateCount == 0)
                {
                    m_aContactFolder.Update(this);
                    m_fUpdate = false;
                }
            }
        }

        #endregion

        // Converts to a human-readable string.

        public override string ToString()
        {
            // The contact name is shown when set. Otherwise the GUID string is used, so the result
            // is never null.
            if (m_sContactName == null)
            {
                return m_tContactGuid.ToString();
            }
            else
            {
                return m_sContactName;
            }
        }

        #region private members

        /// <summary>
        /// This handler is attached in the constructor to the parameter set's Changed event, so
        /// parameter edits follow the same immediate-or-deferred update rule as property changes.
        /// </summary>
        private void Parameters_Changed(object sender, EventArgs e)
        {
            _SetUpdate();
        }

        /// <summary>
        /// Every setter reports through this method. Without a folder, nothing is recorded. With
        /// the count at 0, the folder is updated at once. During BeginUpdate/EndUpdate, only the
        /// flag is set for EndUpdate to act on.
        /// </summary>
        private void _SetUpdate()
        {
            if (m_aContactFolder != null)
            {
                if (m_nSuspendUpdateCount == 0)
                {
                    m_aContactFolder.Update(this);
                }
                else
                {
                    m_fUpdate = true;
                }
            }
        }

        // Create security medium implementation.

        private static object _Create(string sClassName, string sAssemblyName)
        {
            // Assembly.LoadFrom takes a file path. A null assembly name means the class is
            // searched for in the assembly that contains this code.
            Assembly aTargetAssembly;
            if (sAssemblyName != null)
            {
                aTargetAssembly = Assembly.LoadFrom(sAssemblyName);
            }
            else
            {
                aTargetAssembly = Assembly.GetExecutingAssembly();
            }

            // The class name must be the full type name, and the type needs a public parameterless
            // constructor. CreateInstance returns null for an unknown type, which is turned into
            // an EbicsException here.
            object aTarget = aTargetAssembly.CreateInstance(sClassName);
            if (aTarget == null)
            {
                throw new EbicsException("Class " + sClassName + " not found!");
            }
            return aTarget;
        }

        #endregion

        #region Constants

        /// <summary>
        /// These limits apply to the trimmed values in the ID setters. ParseXml does not enforce
        /// them.
        /// </summary>
        public const int MAXHOSTIDLENGTH = 35;
        public const int MAXPARTNERIDLENGTH = 35;
        public const int MAXUSERIDLENGTH = 35;
        public const int MAXSYSTEMIDLENGTH = 35;
        /// <summary>
        /// HostTimeout returns this value whenever m_nHostTimeout is 0.
        /// </summary>
        public const int DEFAULTHOSTTIMEOUT = 30000;

        #endregion

        #region Members

        /// <summary>
        /// This folder is notified by _SetUpdate and EndUpdate. When it is null, change tracking is
        /// inactive.
        /// </summary>
        private IEbicsContactFolder m_aContactFolder;
        private Guid m_tContactGuid;

        private string m_sContactName;
        private EbicsVersion m_nVersion;
        private string m_sHostID;
        private string m_sPartnerID;
        private string m_sUserID;
        private string m_sSystemID;

        private EbicsPubKeyInfo m_aBankAuthenticationPubKey;
        private EbicsPubKeyInfo m_aBankEncryptionPubKey;

        /// <summary>
        /// This four-digit medium number starts as "0000". InternalizeKeyFile replaces it with the
        /// void medium's own number.
        /// </summary>
        private string m_sSecurityMedium;
        private EbicsSecurityMediumType m_nSecurityMediumType;
        private string m_sSecurityMediumID;
        private string m_sSecurityMediumAssemblyName;
        private string m_sSecurityMediumClassName;

        private EbicsSecurityCode m_nAuthenticationVersion;
        private EbicsSecurityCode m_nEncryptionVersion;
        private EbicsSecurityCode m_nSignatureVersion;

        /// <summary>
        /// These keys are cached from the security medium. Send reloads all three whenever any one
        /// of them is null.
        /// </summary>
        private EbicsPubKeyInfo m_aUserAuthenticationPubKey;
        private EbicsPubKeyInfo m_aUserEncryptionPubKey;
        private EbicsPubKeyInfo m_aUserSignaturePubKey;

        private string m_sHostURL;
        /// <summary>
        /// A value of 0 means the timeout is unset, and the HostTimeout getter then substitutes
        /// DEFAULTHOSTTIMEOUT. The setter never stores a negative value.
        /// </summary>
        private int m_nHostTimeout;

        private EbicsParameters m_vParameters;

		/// <summary>
		/// This counts the open BeginUpdate calls, and while it is above zero _SetUpdate defers
		/// updates.
		/// </summary>
		private int m_nSuspendUpdateCount;
		/// <summary>
		/// This flag is set by _SetUpdate while updates are suspended, and it is cleared by
		/// EndUpdate once the folder has been updated.
		/// </summary>
		private bool m_fUpdate;

        #endregion
    }
}
