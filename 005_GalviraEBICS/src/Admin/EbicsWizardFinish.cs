/*
 * Final wizard page, where the user names the new contact. On entry it proposes a name: the
 * contact's own name, else the key file's name, else a localized default. It appends " 2", " 3"
 * and so on until no contact in the folder has that name, ignoring case. Next is disabled while
 * the box is empty, Enter acts as Next, and on Next the trimmed name is checked again for
 * emptiness and uniqueness before it is stored on the contact.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Galvira.Windows.Forms;
using Galvira.Util;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Summary description for EbicsWizardFinish.
	/// </summary>

	internal class EbicsWizardFinish : WizardPanel
	{
		// Constructor

		public EbicsWizardFinish()
			: base(Txt.Get("EbicsWizardFinish_Heading"), Txt.Get("EbicsWizardFinish_Info"))
		{

			m_aContactNameTextBox = new TextBox();

			PanelFinish = true;

			AddHeading(Txt.Get("EbicsWizardFinish_ContactNameHeading"), 32);
			AddBodyText(Txt.Get("EbicsWizardFinish_ContactNameBodyText"), 32, 2);
			AddControl(m_aContactNameTextBox, 32, 24);
			AddSpace(8);
			AddBodyText(Txt.Get("EbicsWizardFinish_FinishBodyText"), 32, 2);

			DragDropHelper.Install(m_aContactNameTextBox);

			m_aContactNameTextBox.TextChanged += new EventHandler(ContactNameTextBox_TextChanged);
			m_aContactNameTextBox.KeyPress += new KeyPressEventHandler(ContactNameTextBox_KeyPress);

		} // End of constructor

		// Protected methods

		protected internal override void OnPanelEnter(object aContext)
		{
			// The context is the EbicsWizard that started the form.
			EbicsWizard aWizard = (EbicsWizard)aContext;

			string sContactName = aWizard.Contact.ContactName;
			if (sContactName == null &&
				aWizard.Contact.SecurityMediumType == EbicsSecurityMediumType.File)
			{
				// The file name keeps its extension: a path ending in "bank.key" proposes
				// "bank.key".
				sContactName = Path.GetFileName(aWizard.Contact.SecurityMediumID);
			}
			if (sContactName == null)
				sContactName = Txt.Get("EbicsWizardFinish_DefaultContactName");

			string sTrialContactName = sContactName;
			int nInstance = 2;

			// If "bank.key" and "bank.key 2" already exist, the loop proposes "bank.key 3".
			while (!_IsUniqueContactName(aWizard.ContactFolder, sTrialContactName))
			{
				sTrialContactName = sContactName + " " + nInstance.ToString();
				nInstance++;
			}

			m_aContactNameTextBox.Text = sTrialContactName;

		} // End of OnPanelEnter

		protected internal override void OnPanelActivate(object aContext)
		{
			// Focusing the box with its text selected lets typing replace the proposal.
			m_aContactNameTextBox.SelectAll();
			m_aContactNameTextBox.Select();

			_UpdateNextButton();

		} // End of OnPanelActivate

		protected internal override bool OnPanelNext(object aContext)
		{
			EbicsWizard aWizard = (EbicsWizard)aContext;

			// Whitespace-only input enables Next, since only the raw length is checked, but it is
			// rejected here after trimming.
			string sContactName = m_aContactNameTextBox.Text.Trim();

			if (sContactName == String.Empty)
			{
				Txt.ShowInfo("EbicsWizardFinish_ContactNameRequired");
				m_aContactNameTextBox.Select();
				return false;
			}

			if (!_IsUniqueContactName(aWizard.ContactFolder, sContactName))
			{
				Txt.ShowInfo("EbicsWizardFinish_ContactNameDuplicate");
				m_aContactNameTextBox.SelectAll();
				m_aContactNameTextBox.Select();
				return false;
			}

			aWizard.Contact.ContactName = sContactName;

			return true;

		} // End of OnPanelNext

		// Event handlers

		private void ContactNameTextBox_TextChanged(object sender, EventArgs e)
		{
			_UpdateNextButton();
		} // End of ContactNameTextBox_TextChanged

		private void ContactNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter arrives as '\r'. Marking it handled keeps the key from being processed further
			// by the text box.
			if (e.KeyChar == '\r')
			{
				Wizard.Next();
				e.Handled = true;
			}
		} // End of ContactNameTextBox_KeyPress

		// Private methods

		private void _UpdateNextButton()
		{
			Wizard.NextEnabled = (m_aContactNameTextBox.TextLength > 0);
		} // End of _UpdateNextButton

		private static bool _IsUniqueContactName(IEbicsContactFolder aContactFolder, string sContactName)
		{
			// A linear scan using a case-insensitive comparison. Every folder entry is cast to
			// EbicsContact.
			foreach (object x in aContactFolder)
			{
				EbicsContact aContact = (EbicsContact)x;
				if (String.Compare(aContact.ContactName, sContactName, true) == 0)
					return false;
			}
			
			return true;
		} // End of _IsUniqueContactName

		// ****************************************
		// PRIVATE

		// Private members

		TextBox m_aContactNameTextBox;

	} // End of EbicsWizardFinish

} // End of namespace
