/*
 * Shows a PIN box and a list of connected smart card readers, then opens the card with that PIN.
 * On activation the wizard context is reset and the reader list is filled through a smart card
 * resource manager that is created, used and released within that one fill. Next is enabled only
 * when at least one reader was listed. On Next the PIN is taken and cleared from the box, a card
 * is detected, and the reader name and PIN go to the wizard's OpenSmartCard. Any failure keeps the
 * user on this panel with focus back in the PIN box.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Galvira.SmartCard;
using Galvira.Util;
using Galvira.Windows.Forms;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Represents the SmartCard panel of the EbicsWizard.
	/// Lets the user enter the correct PIN for the connected card.
	/// </summary>
	internal class EbicsWizardSmartCard : WizardPanel
	{
		private TextBox m_aPinTextBox;
		private ListBox m_aReaderListBox;

		public EbicsWizardSmartCard()
			: base(Txt.Get("EbicsWizardSmartCard_Heading"),
				Txt.Get("EbicsWizardSmartCard_Info"))
		{
			m_aPinTextBox = new TextBox();
			m_aReaderListBox = new ListBox();

			AddHeading(Txt.Get("EbicsWizardSmartCard_PinLabel"), 32);
			AddBodyText(Txt.Get("EbicsWizardSmartCard_PinBodyText"), 32, 2);

			m_aPinTextBox.Font = Theme.ControlFont;
			m_aPinTextBox.ForeColor = Theme.ControlForeColor;
			m_aPinTextBox.MaxLength = 256;
			m_aPinTextBox.UseSystemPasswordChar = true;
			m_aPinTextBox.KeyPress += new KeyPressEventHandler(PinTextBox_KeyPress);
			AddControl(m_aPinTextBox, 32, 24);
			AddSpace(16);

			AddHeading(Txt.Get("EbicsWizardSmartCard_ReaderLabel"), 32);
			AddBodyText(Txt.Get("EbicsWizardSmartCard_ReaderBodyText"), 32, 2);

			m_aReaderListBox.Font = Theme.ControlFont;
			m_aReaderListBox.ForeColor = Theme.ControlForeColor;
			m_aReaderListBox.BorderStyle = BorderStyle.None;
			m_aReaderListBox.IntegralHeight = true;
			m_aReaderListBox.SelectionMode = SelectionMode.None;
			m_aReaderListBox.Sorted = true;
			AddControl(m_aReaderListBox, 32, 80);

			DragDropHelper.Install(m_aPinTextBox);
		}

		protected internal override void OnPanelActivate(object aContext)
		{
			EbicsWizard aWizard = (EbicsWizard)aContext;

			aWizard.ResetContext();

			int nReaders = _FillReaderList();

			// Because Next stays disabled with zero readers, OnPanelNext is reached only after at
			// least one reader was listed.
			Wizard.NextEnabled = (nReaders > 0);

			m_aPinTextBox.SelectAll();
			m_aPinTextBox.Select();
		}

		protected internal override bool OnPanelNext(object aContext)
		{
			EbicsWizard aWizard = (EbicsWizard)aContext;

			string sPin = m_aPinTextBox.Text;
			// Clearing happens before any check, so every return path, failed ones included,
			// leaves the box empty and the user must type the PIN again.
			m_aPinTextBox.Text = null; // Forget immediately.

			// An empty PIN goes on only if the user accepts the warning; declining keeps the
			// panel.
			if ((sPin == "")
				&& !Txt.ShowWarning("EbicsWizardSmartCard_EmptyPinWarning"))
			{
				m_aPinTextBox.Select();
				return false;
			}

			try
			{
				// Detect yields a reader name, or null when no card is found; null shows an info
				// message rather than an error.
				string sReaderName = EbicsSecurityMediumSeccos.Detect();

				if (sReaderName == null)
				{
					Txt.ShowInfo("EbicsWizardSmartCard_NoCardInfo");
					m_aPinTextBox.Select();
					return false;
				}

				// No message is shown here when OpenSmartCard returns false; the panel just stays.
				if (!aWizard.OpenSmartCard(sReaderName, sPin))
				{
					m_aPinTextBox.Select();
					return false;
				}
			}
			catch (Exception x)
			{
				// The full exception goes to the trace output, while the user sees only a generic
				// error text.
				Trace.WriteLine(x.ToString());

				Txt.ShowError("EbicsWizardSmartCard_Exception");
				m_aPinTextBox.Select();
				return false;
			}

			return true;
		}

		private void PinTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) // Return key
			{
				Wizard.Next();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Returns the number of listed readers. When no context can be set up it shows its own
		/// error and returns 0 without the no-readers message.
		/// </summary>
		private int _FillReaderList()
		{
			m_aReaderListBox.Items.Clear();

			SCardResourceManager aCardManager = _GetCardResourceManager();

			if (aCardManager == null)
			{
				Txt.ShowError("EbicsWizardSmartCard_NoPcScError");
				return 0;
			}

			int nReaders = 0;

			try
			{
				// An exception while listing is swallowed, so nReaders stays 0 and the no-readers
				// error is shown below.
				nReaders = aCardManager.ListReaders(m_aReaderListBox.Items);
			}
			catch
			{
			}

			// Reached on every path once a manager exists, so the context is always released and
			// disposed before returning.
			aCardManager.ReleaseContext();
			aCardManager.Dispose();
			aCardManager = null;

			if (nReaders == 0)
			{
				Txt.ShowError("EbicsWizardSmartCard_NoReadersError");
			}

			return nReaders;
		}

		/// <summary>
		/// Disposes the manager and returns null both when EstablishContext returns false and when
		/// it throws, so the caller only needs a null check.
		/// </summary>
		private SCardResourceManager _GetCardResourceManager()
		{
			SCardResourceManager aCardManager = new SCardResourceManager();

			try
			{
				if (!aCardManager.EstablishContext(
					SCardContextScope.User))
				{
					aCardManager.Dispose();
					aCardManager = null;
				}
			}
			catch
			{
				aCardManager.Dispose();
				aCardManager = null;
			}

			return aCardManager;
		}
	}
}
