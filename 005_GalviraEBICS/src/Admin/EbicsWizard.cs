/*
 * Drives the creation of one new EBICS contact. NewContact resets the shared context, runs an
 * EbicsWizardForm from the Start panel with this object as context, and only on OK adds the built
 * contact to the folder and returns it. Between those points, the internal methods each perform
 * one step on the same shared contact, security medium and bank-key fields: choosing and opening a
 * key file or smart card, querying the host's protocol versions, sending the user keys, and
 * downloading and accepting bank keys. Network steps show a progress form, close it on every path,
 * and report exceptions in a message box rather than throwing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.IO;
using System.Text;
using System.Security.Cryptography;
using Galvira.Crypto;

using Galvira.Windows.Forms;
using Galvira.Util;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// The EbicsWizard class implements a standardized dialog wizard for
	/// creating new EBICS contact records.
	/// </summary>

	public sealed class EbicsWizard
	{
		// Constructor

		public EbicsWizard(IEbicsContactFolder aContactFolder)
		{

			// The folder is mandatory: a finished contact is added to it, and the Finish panel
			// checks new names against it.
			if (aContactFolder == null)
				throw new ArgumentNullException();

			m_aContactFolder = aContactFolder;

		} // End of constructor

		// Properties

		public IEbicsContactFolder ContactFolder
		{
			get { return m_aContactFolder; }
		} // End of ContactFolder

		// Methods

		public EbicsContact NewContact(IWin32Window aOwner, Icon aCaptionIcon, string sCaptionText)
		{

			// The caption must be non-null and non-empty.
			if (sCaptionText == null)
				throw new ArgumentNullException();

			if (sCaptionText == String.Empty)
				throw new ArgumentException();

			// Each run starts with a fresh contact, and any medium left from an earlier run is
			// released.
			ResetContext();

			EbicsWizardForm aForm = new EbicsWizardForm(aCaptionIcon, sCaptionText);
			// Blocks until the wizard closes.
			DialogResult aDialogResult = aForm.ShowWizard(aOwner, this, (int)EbicsWizardPanelNumbers.Start);
			aForm.Dispose();

			// Release security medium (if needed) anyway

			if (m_aSecurityMedium != null)
			{
				// The medium is released whether the wizard ended with OK or not. The contact
				// keeps only the medium's type, ID and, for files, its class name.
				m_aSecurityMedium.Release();
				m_aSecurityMedium = null;
			}

			// Only OK stores the contact. Any other result discards it and returns null.
			if (aDialogResult == DialogResult.OK)
			{
				m_aContactFolder.Add(m_aContact);
				return m_aContact;
			}
			else
			{
				return null;
			}

		} // End of NewContact

		// Internal properties

		internal IEbicsSecurityMedium SecurityMedium
		{
			get { return m_aSecurityMedium; }
		} // End of SecurityMedium

		internal EbicsContact Contact
		{
			get { return m_aContact; }
		} // End of Contact

		internal bool CreateKeyFile
		{
			get { return m_fCreateKeyFile; }
		} // End of CreateKeyFile

		internal bool DidSendUserKeys
		{
			get { return m_fDidSendUserKeys; }
		} // End of DidSendUserKeys

		/// <summary>
		/// Stays null until RequestHostInfos gets a version list from the host.
		/// </summary>
		internal EbicsVersionInfo[] VersionInfos
		{
			get { return m_vVersionInfos; }
		} // End of VersionInfos

		// Internal methods

		internal void ResetContext()
		{
			// Release security medium first

			if (m_aSecurityMedium != null)
			{
				m_aSecurityMedium.Release();
				m_aSecurityMedium = null;
			}

			// Reset other members for new context

			m_aContact = new EbicsContact();
			// A new contact on every reset keeps settings from a cancelled run out of the next
			// one.
			m_fCreateKeyFile = false;
			m_fDidSendUserKeys = false;

			// Clearing the cached bank keys makes the fingerprint getters reload them from the new
			// contact.
			m_aBankAutKey = null;
			m_aBankEncKey = null;

		} // End of ResetContext

		/// <summary>
		/// For an existing file, tries the EbicsSecurityMediumFile format first and the SMB format
		/// second. A missing file is marked for creation in the SMB format. Returns false only when
		/// an existing file matches neither format.
		/// </summary>
		internal bool SelectKeyFile(string sFileName)
		{

			if (File.Exists(sFileName))
			{

				m_fCreateKeyFile = false;

				IEbicsSecurityMedium aSecurityMedium;
				aSecurityMedium = new EbicsSecurityMediumFile();

				if (aSecurityMedium.Select(sFileName))
				{
					m_aContact.SecurityMediumType = EbicsSecurityMediumType.File;
					m_aContact.SecurityMediumID = sFileName;
					m_aContact.SecurityMediumClassName = null;
					m_aSecurityMedium = aSecurityMedium;

					return true;
				}

				// Try the alternative key file format

				aSecurityMedium = new EbicsSecurityMediumFileSMB();

				if (aSecurityMedium.Select(sFileName))
				{
					m_aContact.SecurityMediumType = EbicsSecurityMediumType.File;
					m_aContact.SecurityMediumID = sFileName;
					m_aContact.SecurityMediumClassName = aSecurityMedium.GetType().FullName;
					m_aSecurityMedium = aSecurityMedium;

					return true;
				}

				Txt.ShowInfo("EbicsWizard_SelectKeyFileFailed", sFileName);

				return false;
			
			} // End if

			else
			{
				
				// A path that does not exist means a new key file. It is not created here:
				// OpenKeyFile creates it once the password is known.
				m_fCreateKeyFile = true;

				m_aSecurityMedium = new EbicsSecurityMediumFileSMB();

				m_aContact.SecurityMediumType = EbicsSecurityMediumType.File;
				m_aContact.SecurityMediumID = sFileName;
				m_aContact.SecurityMediumClassName = m_aSecurityMedium.GetType().FullName;

				return true;
			
			} // End else

		} // End of SelectKeyFile

		/// <summary>
		/// Needs SelectKeyFile to have set the medium. It either creates the new file under the
		/// password or unlocks the existing one with it, and returns false after showing an error.
		/// </summary>
		internal bool OpenKeyFile(string sPassword)
		{

			bool fSuccess = false;
			
			if (m_fCreateKeyFile)
			{
			
				fSuccess = m_aSecurityMedium.Create(m_aContact.SecurityMediumID, sPassword);
				if (!fSuccess)
					Txt.ShowError("EbicsWizard_CreateKeyFileFailed", m_aContact.SecurityMediumID);
			
			} // End if

			else
			{
				
				fSuccess = m_aSecurityMedium.Authenticate(sPassword);
				if (!fSuccess)
					MsgBox.ShowError(EbicsSecurityMediumError.GetErrorText(m_aContact.SecurityMediumType, m_aContact.SecurityMediumID, m_aSecurityMedium.LastError));
			
			} // End else

			return fSuccess;
			
		} // End of OpenKeyFile

		/// <summary>
		/// Selects the card by ID, then checks the PIN. On a PIN failure the card is released
		/// before the error is shown. SecurityMediumClassName is left untouched here.
		/// </summary>
		internal bool OpenSmartCard(string sSecMediaID, string sPin)
		{

			EbicsSecurityMediumSeccos aSecurityMedium = new EbicsSecurityMediumSeccos();
			if (!aSecurityMedium.Select(sSecMediaID))
			{
				MsgBox.ShowError(EbicsSecurityMediumError.GetErrorText(EbicsSecurityMediumType.SmartCard, sSecMediaID, aSecurityMedium.LastError));
				return false;
			}
			
			if (!aSecurityMedium.Authenticate(sPin))
			{
				aSecurityMedium.Release();
				MsgBox.ShowError(EbicsSecurityMediumError.GetErrorText(EbicsSecurityMediumType.SmartCard, sSecMediaID, aSecurityMedium.LastError));
				return false;
			}
			
			m_aContact.SecurityMediumType = EbicsSecurityMediumType.SmartCard;
			m_aContact.SecurityMediumID = sSecMediaID;
			m_aSecurityMedium = aSecurityMedium;

			return true;
			
		} // End of OpenSmartCard

		internal EbicsVersion RequestHostInfos(Form aOwnerForm, string sHostID, string sHostURL)
		{
				
			EbicsVersion nHostMaxVersion = EbicsVersion.H000;
			// Cleared first, so a failed request leaves no stale version list behind.
			m_vVersionInfos = null;

			ProgressForm aProgressForm = _ShowProgressForm(aOwnerForm, Txt.Get("EbicsWizard_RequestHostInfo"));

			try
			{
				EbicsPing aOrder = new EbicsPing();

				aOrder.HostID = sHostID;
				aOrder.HostURL = sHostURL;
				aOrder.Send();

				// Reaching this line means Send did not throw. H002 is the fallback if no listed
				// version qualifies.
				nHostMaxVersion = EbicsVersion.H002;
				
				m_vVersionInfos = aOrder.Versions;
				if (m_vVersionInfos != null)
				{
					Array.Sort<EbicsVersionInfo>(m_vVersionInfos);
					// Scans the sorted array from its last element and takes the first version no
					// higher than H004. For example, with entries ordered H003, H004, H005, H005
					// is skipped and H004 is returned.
					for (int i = m_vVersionInfos.Length-1; i >= 0; i--)
					{
						EbicsVersion nVersion = m_vVersionInfos[i].ProtocolVersion;
						if (nVersion <= EbicsVersion.H004)
						{
							nHostMaxVersion = nVersion;
							break;
						}
					}
				}

			}
			catch (Exception x)
			{
				// The progress form is closed before the error box appears, and H000 signals
				// failure to the caller.
				aProgressForm.Close();
				_ShowException(x);
				return EbicsVersion.H000;
			}

			aProgressForm.Close();

			return nHostMaxVersion;
			
		} // End of RequestHostInfos
		
		/// <summary>
		/// Checks run in a fixed order: a missing key or medium gives KeysMissing, then an invalid
		/// key gives KeysInvalid, then a pending INI letter, and only then KeysReady.
		/// </summary>
		internal EbicsUserKeysStatus GetUserKeysStatus()
		{
			
			if (m_aContact == null || m_aSecurityMedium == null)
				return EbicsUserKeysStatus.KeysMissing;

			EbicsPubKeyInfo aSigPubKeyInfo = m_aSecurityMedium.GetPubKey(m_aContact, m_aContact.SignatureVersion);
			EbicsPubKeyInfo aEncPubKeyInfo = m_aSecurityMedium.GetPubKey(m_aContact, m_aContact.EncryptionVersion);
			EbicsPubKeyInfo aAutPubKeyInfo = m_aSecurityMedium.GetPubKey(m_aContact, m_aContact.AuthenticationVersion);

			if (aSigPubKeyInfo == null ||
	   			aEncPubKeyInfo == null ||
	   			aAutPubKeyInfo == null)
			{
				return EbicsUserKeysStatus.KeysMissing;
			}

			if (!aSigPubKeyInfo.ValidateKeys() ||
				!aEncPubKeyInfo.ValidateKeys() ||
				!aAutPubKeyInfo.ValidateKeys())
			{
				return EbicsUserKeysStatus.KeysInvalid;
			}
			
			// A missing parameter counts as false. A present value is cast to bool.
			object oIniLetterNeeded = m_aContact.Parameters["IniLetterNeeded"];
			if ((oIniLetterNeeded != null ? (bool)oIniLetterNeeded : false) == true)
				return EbicsUserKeysStatus.KeysIniLetterNeeded;
			
			return EbicsUserKeysStatus.KeysReady;
			
		} // End of GetUserKeysStatus
		
		/// <summary>
		/// INI is sent, and then HIA regardless of INI's outcome. DidSendUserKeys becomes true once
		/// either order succeeds and stays true until ResetContext. Returns null when nothing
		/// failed, otherwise the failing order's return code text, and the exception message if
		/// sending threw.
		/// </summary>
		internal string SendUserKeys(Form aOwnerForm)
		{

			EbicsOrderINI aOrderINI = null;
			EbicsOrderHIA aOrderHIA = null;
			string sErrorTextINI = null;
			string sErrorTextHIA = null;

			ProgressForm aProgressForm = _ShowProgressForm(aOwnerForm, Txt.Get("EbicsWizard_SendUserKeys"));

			try
			{
				aOrderINI = m_aContact.SendUserKey(m_aSecurityMedium);
				if (aOrderINI != null)
				{
					sErrorTextINI = EbicsUtil.EvaluateOrderResult(aOrderINI);
					m_fDidSendUserKeys = m_fDidSendUserKeys || aOrderINI.Success;
				}

				aOrderHIA = m_aContact.SendSystemKeys(m_aSecurityMedium);
				if (aOrderHIA != null)
				{
					sErrorTextHIA = EbicsUtil.EvaluateOrderResult(aOrderHIA);
					m_fDidSendUserKeys = m_fDidSendUserKeys || aOrderHIA.Success;
				}
			}
			catch (Exception x)
			{
				aProgressForm.Close();
				_ShowException(x);
				return x.Message;
			}

			aProgressForm.Close();

			StringBuilder sb = new StringBuilder();

			if (sErrorTextINI != null)
				sb.Append(sErrorTextINI);

			if (sErrorTextHIA != null)
			{
				// A blank line separates the INI and HIA error texts within a single message box.
				if (sb.Length > 0)
				{
					sb.AppendLine();
					sb.AppendLine();
				}
				sb.Append(sErrorTextHIA);
			}

			if (sb.Length > 0)
				MsgBox.ShowError(sb.ToString());

			// Return error recorded by server to wizard page (for this to work,
			// the page must call SendUserKeys when activated again on Back)

			string sResult = null;

			if (aOrderINI != null && !aOrderINI.Success)
				sResult = _BuildResultMessage(aOrderINI);

			// When both orders fail, HIA's message replaces INI's.
			if (aOrderHIA != null && !aOrderHIA.Success)
				sResult = _BuildResultMessage(aOrderHIA);

			return sResult;

		} // End of SendUserKeys

		internal void PrintUserKeysIniLetter()
		{
			try
			{
				// Exceptions are shown here, not passed to the caller.
				EbicsAdmin.GenerateUserKeysIniLetter(m_aContact, m_aSecurityMedium);
			}
			catch (Exception x)
			{
				_ShowException(x);
			}
		} // End of PrintUserKeysIniLetter

		internal string GetBankAutKeyFingerprint()
		{
			// On the first call this loads the key stored on the contact. After DownloadBankKeys,
			// the downloaded key is shown instead, even before it is accepted. Returns null if no
			// key is known.
			if (m_aBankAutKey == null)
				m_aBankAutKey = m_aContact.BankAuthenticationPubKey;

			if (m_aBankAutKey != null)
				return EbicsUtil.FormatFingerprint(m_aBankAutKey);
			else
				return null;

		} // End of GetBankAutKeyFingerprint

		internal string GetBankEncKeyFingerprint()
		{
			if (m_aBankEncKey == null)
				m_aBankEncKey = m_aContact.BankEncryptionPubKey;

			if (m_aBankEncKey != null)
				return EbicsUtil.FormatFingerprint(m_aBankEncKey);
			else
				return null;

		} // End of GetBankEncKeyFingerprint

		/// <summary>
		/// The downloaded keys go only into the wizard's fields. The contact is unchanged until
		/// AcceptBankKeys.
		/// </summary>
		internal void DownloadBankKeys(Form aOwnerForm)
		{

			EbicsOrderHPB aOrderHPB = null;

			ProgressForm aProgressForm = _ShowProgressForm(aOwnerForm, Txt.Get("EbicsWizard_DownloadBankKeys"));

			try
			{
				aOrderHPB = m_aContact.DownloadBankKeys(m_aSecurityMedium);

				if (aOrderHPB != null)
				{
					// The owner form's caption is used as the title of the result display.
					EbicsUtil.ShowOrderResult(aOwnerForm.Text, aOrderHPB);

					m_aBankAutKey = aOrderHPB.AuthenticationPubKeyInfo;
					m_aBankEncKey = aOrderHPB.EncryptionPubKeyInfo;
				} // End if
			} // End try

			catch (Exception x)
			{
				aProgressForm.Close();
				_ShowException(x);
				return;
			}

			aProgressForm.Close();

		} // End of DownloadBankKeys

		/// <summary>
		/// Accept the bank keys that were downloaded by DownloadBankKeys().
		/// </summary>
		internal void AcceptBankKeys()
		{
			// If DownloadBankKeys has not filled these fields, they hold whatever the fingerprint
			// getters loaded from the contact, or null.
			m_aContact.BeginUpdate();
			m_aContact.BankAuthenticationPubKey = m_aBankAutKey;
			m_aContact.BankEncryptionPubKey = m_aBankEncKey;
		    m_aContact.EndUpdate();
		} // End of AcceptBankKeys

		// Private methods

		private static ProgressForm _ShowProgressForm(Form aParentForm, string sBodyText)
		{
			ProgressForm aProgressForm = new ProgressForm(aParentForm);
			aProgressForm.Heading = Txt.Get("EbicsWizard_ProgressHeading");
            aProgressForm.BodyText = sBodyText;
            // Show is non-blocking, so the caller goes on with its work while the form is visible,
            // and closes it itself.
            aProgressForm.Show(aParentForm);
			return aProgressForm;
		} // End of _ShowProgressForm

		private static string _BuildResultMessage(EbicsOrder aOrder)
		{

			EbicsReturnCode aTechnicalReturnCode = aOrder.TechnicalReturnCode;
			EbicsReturnCode aBusinessReturnCode = aOrder.BusinessReturnCode;

			// A business return code wins only when it is not OK. Otherwise the technical code's
			// text is returned whenever it is present, and null if neither code is present.
			if (aBusinessReturnCode != null && !aBusinessReturnCode.OK)
			{
				return aBusinessReturnCode.ToString();
			}

			if (aTechnicalReturnCode != null)
			{
				return aTechnicalReturnCode.ToString();
			}

			return null;

		} // End of _BuildResultMessage

		private static void _ShowException(Exception x)
		{
			// ToString includes the exception type and stack trace, not just the message.
			MsgBox.ShowError(x.ToString());
		} // End of _ShowException

		// Members

		private IEbicsContactFolder m_aContactFolder;
		private IEbicsSecurityMedium m_aSecurityMedium;

		private EbicsContact m_aContact;
		private bool m_fCreateKeyFile;
		private bool m_fDidSendUserKeys;

		private EbicsVersionInfo[] m_vVersionInfos;
		private EbicsPubKeyInfo m_aBankAutKey;
		private EbicsPubKeyInfo m_aBankEncKey;

	} // End of EbicsWizard

} // End of namespace
