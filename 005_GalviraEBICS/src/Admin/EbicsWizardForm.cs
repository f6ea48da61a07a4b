/*
 * Adapts the generic wizard form to contact creation: it maps panel numbers to new panel instances
 * and defines the forward order between them. KeyFile leads to KeyFilePassword and then HostInfo,
 * and SmartCard leads to HostInfo as well. After that come UserInfo, VersionInfo and InitUserKeys,
 * followed by Finish directly when the user keys were sent, or by InitBankKeys and then Finish.
 * The Context it reads is the EbicsWizard given to ShowWizard.
 */
using System.Drawing;
using System.Windows.Forms;

using Galvira.Windows.Forms;

////////////////////////////////////////////////////////////////////////////////
// EbicsWizardForm (EbicsWizard GUI)
////////////////////////////////////////////////////////////////////////////////

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Summary description for EbicsWizardForm.
	/// </summary>
	
	internal class EbicsWizardForm : WizardForm
	{
		// Constructor

		public EbicsWizardForm(Icon aCaptionIcon, string sCaptionText)
			: base(sCaptionText)
		{
			// The icon is the one NewContact received.
			Icon = aCaptionIcon;
		} // End of constructor

		// Protected methods

		protected override int OnGetNextPanelNumber(int nPanelNumber)
		{

			// The cast holds only when an EbicsWizard was passed to ShowWizard as context.
			EbicsWizard aWizard = (EbicsWizard)Context;

			EbicsWizardPanelNumbers nNextPanelNumber = EbicsWizardPanelNumbers.None;

			switch ((EbicsWizardPanelNumbers)nPanelNumber)
			{
				
				case EbicsWizardPanelNumbers.Start:
					// Start has no fixed successor in this table, and Finish ends the sequence.
					nNextPanelNumber = EbicsWizardPanelNumbers.None;
					break;
				
				case EbicsWizardPanelNumbers.KeyFile:
					nNextPanelNumber = EbicsWizardPanelNumbers.KeyFilePassword;
					break;
				
				case EbicsWizardPanelNumbers.KeyFilePassword:
					nNextPanelNumber = EbicsWizardPanelNumbers.HostInfo;
					break;
				
				case EbicsWizardPanelNumbers.SmartCard:
					nNextPanelNumber = EbicsWizardPanelNumbers.HostInfo;
					break;

				case EbicsWizardPanelNumbers.HostInfo:
					nNextPanelNumber = EbicsWizardPanelNumbers.UserInfo;
					break;
				
				case EbicsWizardPanelNumbers.UserInfo:
					nNextPanelNumber = EbicsWizardPanelNumbers.VersionInfo;
					break;

				case EbicsWizardPanelNumbers.VersionInfo:
					nNextPanelNumber = EbicsWizardPanelNumbers.InitUserKeys;
					break;

				case EbicsWizardPanelNumbers.InitUserKeys:
					// True once INI or HIA succeeded in this run, in which case the bank-key panel
					// is skipped.
					if (aWizard.DidSendUserKeys)
					{
						nNextPanelNumber = EbicsWizardPanelNumbers.Finish;
					}
					else
					{
						nNextPanelNumber = EbicsWizardPanelNumbers.InitBankKeys;
					}
					break;

				case EbicsWizardPanelNumbers.InitBankKeys:
					nNextPanelNumber = EbicsWizardPanelNumbers.Finish;
					break;
				
				case EbicsWizardPanelNumbers.Finish:
					nNextPanelNumber = EbicsWizardPanelNumbers.None;
					break;
				
			} // End switch

			// Numbers not listed fall through to None.
			return (int)nNextPanelNumber;

		} // End of OnGetNextPanelNumber
		
		protected override WizardPanel OnCreateWizardPanel(int nPanelNumber)
		{

			WizardPanel aCreatedPanel = null;

			switch ((EbicsWizardPanelNumbers)nPanelNumber)
			{
				
				case EbicsWizardPanelNumbers.Start:
					aCreatedPanel = new EbicsWizardStart();
					break;
				
				case EbicsWizardPanelNumbers.KeyFile:
					aCreatedPanel = new EbicsWizardKeyFile();
					break;
				
				case EbicsWizardPanelNumbers.KeyFilePassword:
					aCreatedPanel = new EbicsWizardKeyFilePassword();
					break;
				
				case EbicsWizardPanelNumbers.SmartCard:
					aCreatedPanel = new EbicsWizardSmartCard();
					break;
				
				case EbicsWizardPanelNumbers.HostInfo:
					aCreatedPanel = new EbicsWizardHostInfo();
					break;
				
				case EbicsWizardPanelNumbers.UserInfo:
					aCreatedPanel = new EbicsWizardUserInfo();
					break;
				
				case EbicsWizardPanelNumbers.VersionInfo:
					aCreatedPanel = new EbicsWizardVersionInfo();
					break;
				
				case EbicsWizardPanelNumbers.InitUserKeys:
					aCreatedPanel = new EbicsWizardInitUserKeys();
					break;

				case EbicsWizardPanelNumbers.InitBankKeys:
					aCreatedPanel = new EbicsWizardInitBankKeys();
					break;

				case EbicsWizardPanelNumbers.Finish:
					aCreatedPanel = new EbicsWizardFinish();
					break;
				
			} // End switch

			// Numbers not listed return null.
			return aCreatedPanel;
		
		} // End of OnCreateWizardPanel

	} // End of EbicsWizardForm

} // End of namespace
