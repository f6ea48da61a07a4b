/*
 * Offers two command links, one for a key file and one for a smart card, and each jumps the wizard
 * straight to the matching panel. Next is disabled on activation, so choosing a link is the only
 * way forward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Galvira.Util;
using Galvira.Windows.Forms;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Represents the Start panel of the EbicsWizard.
	/// Lets the user choose between "File" and "Smart Card".
	/// </summary>
	internal class EbicsWizardStart : WizardPanel
	{
		private LinkLabel m_aKeyFileLink;
		private LinkLabel m_aSmartCardLink;

		public EbicsWizardStart()
			: base(Txt.Get("EbicsWizardStart_Heading"),
			Txt.Get("EbicsWizardStart_Info"))
		{
			Image aImage = Resources.LoadBitmap("Galvira.Admin.Bullet.png");

			m_aKeyFileLink = AddCommandLink(
				aImage,
				Txt.Get("EbicsWizardStart_KeyFileHeading"),
				Txt.Get("EbicsWizardStart_KeyFileBodyText"),
				new EventHandler(KeyFile_Click));

			m_aSmartCardLink = AddCommandLink(
				aImage,
				Txt.Get("EbicsWizardStart_SmartCardHeading"),
				Txt.Get("EbicsWizardStart_SmartCardBodyText"),
				new EventHandler(SmartCard_Click));

			NeverComeBack = true;
		}

		protected internal override void OnPanelActivate(object aContext)
		{
			// With Next off, leaving forward goes only through KeyFile_Click or SmartCard_Click.
			Wizard.NextEnabled = false;
			m_aKeyFileLink.Select();
		}

		private void KeyFile_Click(object sender, EventArgs e)
		{
			Wizard.SwitchToPanel((int)EbicsWizardPanelNumbers.KeyFile);
		}

		private void SmartCard_Click(object sender, EventArgs e)
		{
			Wizard.SwitchToPanel((int)EbicsWizardPanelNumbers.SmartCard);
		}
	}
}
