/*
 * Shows the text of an EBICS communication protocol in a modal, read-only, monospace text area,
 * with a bottom command strip holding Save As and Close buttons. The static ShowProtocol creates a
 * form and hands off to the instance ShowProtocol, which fills in the title and text and then
 * blocks in ShowDialog; the static method disposes the form afterwards. Save As writes the text
 * box contents to a file the user picks, in code page 1252, and reports any failure through a
 * localized error message. Layout starts from a fixed 640x314 client area, and anchors let the
 * text area grow with the window while the command strip stays at the bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;

using Galvira.Windows.Forms;
using Galvira.Util;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// The EbicsProtocolForm class is a lightweight Windows.Forms.Form component
	/// that implements a simple dialog for viewing an EBICS communication
	/// protocol.
	/// </summary>
	internal class EbicsProtocolForm : Form
	{
		// Constructor

		public EbicsProtocolForm(string sCaption) : base()
		{

			// Members

			m_aTitleLabel = new Label();
			m_aTraceTextBox = new TextBox();
			m_aCommandPanel = new Panel();
			m_aSaveAsButton = new Button();
			m_aCloseButton = new Button();

			// Properties

			this.Text = sCaption;

			this.Font = Theme.FormFont;
			this.ForeColor = Theme.FormTextColor;
			this.BackColor = Theme.FormFillColor;

			FormBorderStyle = FormBorderStyle.Sizable;
			// With no caption buttons, the dialog is closed through the Close button or the Escape
			// key.
			ControlBox = false;
			ShowInTaskbar = false;

			SizeGripStyle = SizeGripStyle.Hide;

			int nClientWidth = 640;
			int nClientHeight = 314;

			ClientSize = new Size(nClientWidth, nClientHeight);
			// MinimumSize is read after ClientSize is set, so the window cannot be shrunk below
			// its initial outer size, borders included.
			MinimumSize = Size;

			StartPosition = FormStartPosition.CenterParent;

			// Enter triggers Save As. Close has no Click handler of its own; as the CancelButton
			// it closes the dialog and also answers Escape.
			AcceptButton = m_aSaveAsButton;
			CancelButton = m_aCloseButton;

			// Create children

			this.SuspendLayout();
			m_aCommandPanel.SuspendLayout();

			m_aTitleLabel.ForeColor = Theme.HeadingTextColor;
			m_aTitleLabel.Font = Theme.HeadingTextFont;
			// Spans the client width less a 16 pixel margin on each side: 640 - 32 = 608.
			m_aTitleLabel.Bounds = new Rectangle(16, 16, nClientWidth - 32, 20);
			m_aTitleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

	        m_aTraceTextBox.ForeColor = Theme.ControlForeColor;
			// A monospace font keeps the columns of the protocol aligned, at the theme's control
			// font size.
			m_aTraceTextBox.Font = new Font(FontFamily.GenericMonospace, Theme.ControlFont.Size);

	        m_aTraceTextBox.Multiline = true;
	        m_aTraceTextBox.ScrollBars = ScrollBars.Both;
	        // No word wrap, plus both scrollbars, keeps long protocol lines unbroken.
	        m_aTraceTextBox.WordWrap = false;
	        m_aTraceTextBox.ReadOnly = true;

	        // Height is 314 - 40 (top) - 48 (command strip) - 16 (gap) = 210, so the box ends 16
	        // pixels above the strip.
	        m_aTraceTextBox.Bounds = new Rectangle(16, 40, nClientWidth - 32, nClientHeight - 40 - 48 - 16);
			m_aTraceTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			m_aTraceTextBox.TabIndex = 1;

			m_aCommandPanel.ForeColor = Theme.CommandAreaTextColor;
			m_aCommandPanel.BackColor = Theme.CommandAreaFillColor;
			m_aCommandPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			// The strip covers the bottom 48 pixels across the full width, starting at y = 266.
			m_aCommandPanel.Bounds = new Rectangle(0, nClientHeight - 48, nClientWidth, 48);
			m_aCommandPanel.TabIndex = 0;

			m_aSaveAsButton.Font = Theme.ControlFont;
			m_aSaveAsButton.ForeColor = Theme.ControlForeColor;
			m_aSaveAsButton.FlatStyle = FlatStyle.System;
			m_aSaveAsButton.Text = Txt.Get("EbicsProtocolForm_SaveAs");
			m_aSaveAsButton.Bounds = new Rectangle(16, 12, 88, 24);
			m_aSaveAsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			m_aSaveAsButton.TabIndex = 1;
			
			m_aCloseButton.Font = Theme.ControlFont;
			m_aCloseButton.ForeColor = Theme.ControlForeColor;
			m_aCloseButton.FlatStyle = FlatStyle.System;
			m_aCloseButton.Text = Txt.Get("EbicsProtocolForm_Close");
			// Right-aligned with a 16 pixel margin: x = 640 - 88 - 16 = 536.
			m_aCloseButton.Bounds = new Rectangle(nClientWidth - 88 - 16, 12, 88, 24);
			m_aCloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// Tab indexes are relative to each parent: on the form the strip (0) comes before the
			// text box (1), and inside the strip Close (0) comes before Save As (1).
			m_aCloseButton.TabIndex = 0;

			m_aTitleLabel.Parent = this;
			m_aTraceTextBox.Parent = this;
			m_aCommandPanel.Parent = this;

			m_aSaveAsButton.Parent = m_aCommandPanel;
			m_aCloseButton.Parent = m_aCommandPanel;

			m_aCommandPanel.ResumeLayout();
			this.ResumeLayout();

			// Setup event handlers

			m_aSaveAsButton.Click += new EventHandler(SaveAsButton_Click);

		} // End of constructor

		// Public methods

		public static DialogResult ShowProtocol(IWin32Window hWndOwner, string sCaption, string sProtocol)
		{
			EbicsProtocolForm aForm = new EbicsProtocolForm(sCaption);
			DialogResult nResult = aForm.ShowProtocol(hWndOwner, sProtocol);
			// The result is taken before the form is disposed, so the caller never holds the form.
			aForm.Dispose();

			return nResult;

		} // End of ShowProtocol

		public DialogResult ShowProtocol(IWin32Window hWndOwner, string sProtocol)
		{

			m_aTitleLabel.Text = Txt.Get("EbicsProtocolForm_Title");
			m_aTraceTextBox.Text = sProtocol;

			return ShowDialog(hWndOwner);
			
		} // End of ShowProtocol

		// Event handlers

		private void SaveAsButton_Click(object sender, EventArgs e)
		{
			SaveFileDialog aFileDialog = new SaveFileDialog();

			aFileDialog.Filter = Txt.Get("EbicsProtocolForm_FileFilter");
			aFileDialog.FilterIndex = 1;
			aFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			if (aFileDialog.ShowDialog() == DialogResult.OK)
			{
				
				string sFileName = aFileDialog.FileName;
				// Text is written in Windows code page 1252, not UTF-8, so characters outside that
				// single-byte set do not survive.
				Encoding aEncoding = Encoding.GetEncoding(1252);
				StreamWriter aWriter = null;

				try
				{
					// append is false, so an existing file is overwritten.
					aWriter = new StreamWriter(sFileName, false, aEncoding);
					aWriter.Write(m_aTraceTextBox.Text);
					aWriter.Close();
				}
		
				catch
				{
					Txt.ShowError("EbicsProtocolForm_SaveAsFailed");
				}

				finally
				{
					// Runs on success and on failure. On the success path the writer was already
					// closed, and disposing it again does no harm.
					if (aWriter != null)
					{
						aWriter.Dispose();
						aWriter = null;
					}
				}
			
			} // End if

			// The file dialog is disposed whether or not the user confirmed.
			aFileDialog.Dispose();
			aFileDialog = null;

		} // End of SaveAsButton_Click

		// Members

		private Label m_aTitleLabel;
		private TextBox m_aTraceTextBox;
		private Panel m_aCommandPanel;
		private Button m_aSaveAsButton;
		private Button m_aCloseButton;

	} // End of EbicsProtocolForm

} // End of namespace
