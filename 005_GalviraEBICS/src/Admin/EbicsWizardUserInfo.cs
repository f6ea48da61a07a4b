/*
 * Collects the user ID and partner ID in editable combo boxes. On entering, the boxes list the IDs
 * stored on the wizard's security medium and are prefilled from the wizard contact. When the
 * contact gives no ID and exactly one is stored, that single ID is picked. Next is enabled while
 * both trimmed texts are non-empty. OnPanelNext checks both again, including length, and writes
 * them to the contact in one BeginUpdate/EndUpdate batch. Return in the user ID box moves to the
 * partner ID box, and Return there advances the wizard.
 */
using System;
using System.Windows.Forms;

using Galvira.Util;
using Galvira.Windows.Forms;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Represents the UserInfo-Panel of the EbicsWizard.
	/// Lets the user enter user information (UserId and PartnerId).
	/// </summary>
	internal class EbicsWizardUserInfo : WizardPanel
	{
		private ComboBox m_aUserIDComboBox;
		private ComboBox m_aPartnerIDComboBox;

		public EbicsWizardUserInfo()
			: base(Txt.Get("EbicsWizardUserInfo_Heading"),
			Txt.Get("EbicsWizardUserInfo_Info"))
		{
			m_aUserIDComboBox = new ComboBox();
			m_aPartnerIDComboBox = new ComboBox();

			AddHeading(Txt.Get("EbicsWizardUserInfo_UserIDLabel"), 32);

			m_aUserIDComboBox.Font = Theme.ControlFont;
			m_aUserIDComboBox.ForeColor = Theme.ControlForeColor;
			// MaxLength limits only what the user types; text set from code, such as the contact
			// values in OnPanelEnter, is not cut, so OnPanelNext checks the length again.
			m_aUserIDComboBox.MaxLength = EbicsContact.MAXUSERIDLENGTH;
			m_aUserIDComboBox.KeyPress += new KeyPressEventHandler(UserIDTextBox_KeyPress);
			m_aUserIDComboBox.TextChanged += new EventHandler(UserIDTextBox_TextChanged);
			AddControl(m_aUserIDComboBox, 32, 24);
			AddSpace(16);

			AddHeading(Txt.Get("EbicsWizardUserInfo_PartnerIDLabel"), 32);

			m_aPartnerIDComboBox.Font = Theme.ControlFont;
			m_aPartnerIDComboBox.ForeColor = Theme.ControlForeColor;
			m_aPartnerIDComboBox.MaxLength = EbicsContact.MAXPARTNERIDLENGTH;
			m_aPartnerIDComboBox.KeyPress += new KeyPressEventHandler(PartnerIDTextBox_KeyPress);
			m_aPartnerIDComboBox.TextChanged += new EventHandler(PartnerIDTextBox_TextChanged);
			AddControl(m_aPartnerIDComboBox, 32, 24);
			AddSpace(16);

			DragDropHelper.Install(m_aUserIDComboBox);
			DragDropHelper.Install(m_aPartnerIDComboBox);
		}

		protected internal override void OnPanelEnter(object aContext)
		{
			EbicsWizard aWizard = (EbicsWizard)aContext;

			m_aUserIDComboBox.Items.Clear();
			m_aPartnerIDComboBox.Items.Clear();

			// The stored contacts may be null. Duplicates are not filtered, so two contacts
			// sharing a user ID add two identical items.
			EbicsContact[] vContacts = aWizard.SecurityMedium.GetStoredContacts();

			if (vContacts != null)
			{
				foreach (EbicsContact item in vContacts)
				{
					if (item.UserID != null)
					{
						m_aUserIDComboBox.Items.Add(item.UserID);
					}

					if (item.PartnerID != null)
					{
						m_aPartnerIDComboBox.Items.Add(item.PartnerID);
					}
				}
			}

			m_aUserIDComboBox.Text = aWizard.Contact.UserID;
			m_aPartnerIDComboBox.Text = aWizard.Contact.PartnerID;

			// Auto-selects only with no contact text and exactly one item. Two items, even
			// identical ones, leave the choice to the user.
			if( m_aUserIDComboBox.Text == "" && m_aUserIDComboBox.Items.Count == 1)
			{
				m_aUserIDComboBox.SelectedIndex = 0;
			}
			if( m_aPartnerIDComboBox.Text == "" && m_aPartnerIDComboBox.Items.Count == 1)
			{
				m_aPartnerIDComboBox.SelectedIndex = 0;
			}
		}

		protected internal override void OnPanelActivate(object aContext)
		{
			_UpdateNextButton();

			m_aUserIDComboBox.SelectAll();
			m_aUserIDComboBox.Select();
		}

		protected internal override bool OnPanelNext(object aContext)
		{
			EbicsWizard aWizard = (EbicsWizard)aContext;

			// The trimmed value is what gets stored, so " ABC " is saved as "ABC"; whitespace-only
			// input counts as empty.
			string sUserID = m_aUserIDComboBox.Text.Trim();

			if ((sUserID == string.Empty) || (sUserID.Length > EbicsContact.MAXUSERIDLENGTH))
			{
				Txt.ShowError("EbicsWizardUserInfo_BadUserID");
				m_aUserIDComboBox.Select();
				return false;
			}

			string sPartnerID = m_aPartnerIDComboBox.Text.Trim();

			if ((sPartnerID == string.Empty) || (sPartnerID.Length > EbicsContact.MAXPARTNERIDLENGTH))
			{
				Txt.ShowError("EbicsWizardUserInfo_BadPartnerID");
				m_aPartnerIDComboBox.Select();
				return false;
			}

			aWizard.Contact.BeginUpdate();
			aWizard.Contact.UserID = sUserID;
			aWizard.Contact.PartnerID = sPartnerID;
			aWizard.Contact.EndUpdate();

			return true;
		}

		private void UserIDTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 13 is the Return key; marking it handled stops it from reaching the combo
			// box.
			if (e.KeyChar == 13)
			{
				m_aPartnerIDComboBox.SelectAll();
				m_aPartnerIDComboBox.Select();
				e.Handled = true;
			}
		}

		private void UserIDTextBox_TextChanged(object sender, EventArgs e)
		{
			_UpdateNextButton();
		}

		private void PartnerIDTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				Wizard.Next();
				e.Handled = true;
			}
		}

		private void PartnerIDTextBox_TextChanged(object sender, EventArgs e)
		{
			_UpdateNextButton();
		}

		/// <summary>
		/// Checks only that neither trimmed text is empty; length limits are left to OnPanelNext.
		/// </summary>
		private void _UpdateNextButton()
		{
			Wizard.NextEnabled =
				(m_aUserIDComboBox.Text.Trim() != string.Empty)
				&& (m_aPartnerIDComboBox.Text.Trim() != string.Empty);
		}
	}
}
