/*
 * Shows a modal dialog for editing one EbicsContact's name, host, user, partner, key file and
 * protocol version. ShowDialog copies the contact into the controls with _FillIn. While the user
 * types, _Acceptable decides whether OK is enabled. After OK, _ReadOut checks the data and writes
 * it back, and the dialog is shown again if that check fails. The two flags coordinate these
 * steps, so callers must use the ShowDialog overload that takes the contact.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Galvira.Util;
using Cmn=Galvira.Util.Txt;
using Galvira.Windows.Forms;
using Theme=Galvira.Windows.Forms.Theme;
using Galvira.Crypto;

namespace Galvira.EBICS.Admin
{
	public class EbicsContactForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Searched by _IsUniqueContactName so that no two contacts in the folder share a name.
		/// </summary>
		private IEbicsContactFolder			m_aContactFolder;
		/// <summary>
		/// Captured in _FillIn; decides whether the key file box is editable, required by
		/// _Acceptable and written back by _ReadOut.
		/// </summary>
		private EbicsSecurityMediumType		m_nSecurityMediumType;
		/// <summary>
		/// True only while _FillIn assigns text, so the TextChanged handlers skip validation of
		/// half-filled fields.
		/// </summary>
		private bool					m_fFillIn;
		/// <summary>
		/// Set by _ReadOut only after all of its checks pass; the loop in ShowDialog reads it to
		/// decide whether to show the dialog again.
		/// </summary>
		private bool					m_fReadOut;


		#region Win Form Designer generated code
		private System.Windows.Forms.TabControl m_aTabControl;
		private System.Windows.Forms.TabPage m_aContactTabPage;
		private System.Windows.Forms.TabPage m_aVersionTabPage;

		private System.Windows.Forms.Label m_aContactNameLabel;
		private System.Windows.Forms.TextBox m_aContactNameTextBox;
		private System.Windows.Forms.Label m_aHostInfoSubHeader;
		private System.Windows.Forms.Label m_aHostIDLabel;
		private System.Windows.Forms.TextBox m_aHostIDTextBox;
		private System.Windows.Forms.Label m_aHostURLLabel;
		private System.Windows.Forms.TextBox m_aHostURLTextBox;
		private System.Windows.Forms.Label m_aUserInfoSubHeader;
		private System.Windows.Forms.Label m_aUserIDLabel;
		private System.Windows.Forms.TextBox m_aUserIDTextBox;
		private System.Windows.Forms.Label m_aPartnerIDLabel;
		private System.Windows.Forms.TextBox m_aPartnerIDTextBox;
		private System.Windows.Forms.Label m_aSecurityMediumSubHeader;
		private System.Windows.Forms.Label m_aKeyFileLabel;
		private System.Windows.Forms.TextBox m_aKeyFileTextBox;
		private System.Windows.Forms.Button m_aKeyFileBrowseButton;

		private System.Windows.Forms.Label m_aVersionInfoLabel;
		private System.Windows.Forms.Label m_aVersionLabel;
		private System.Windows.Forms.ComboBox m_aVersionComboBox;
		private System.Windows.Forms.Label m_aAuthenticationVersionLabel;
		private System.Windows.Forms.TextBox m_aAuthenticationVersionTextBox;
		private System.Windows.Forms.Label m_aEncryptionVersionLabel;
		private System.Windows.Forms.TextBox m_aEncryptionVersionTextBox;
		private System.Windows.Forms.Label m_aSignatureVersionLabel;
		private System.Windows.Forms.TextBox m_aSignatureVersionTextBox;

		private System.Windows.Forms.Button m_aOKButton;
		private System.Windows.Forms.Button m_aCancelButton;




		public EbicsContactForm( IEbicsContactFolder aContactFolder )
		{
			m_aContactFolder = aContactFolder;
			_InitializeComponent();
		}


		private void _InitializeComponent() 
		{
			this.m_aTabControl = new System.Windows.Forms.TabControl();
			this.m_aContactTabPage = new System.Windows.Forms.TabPage();
			this.m_aVersionTabPage = new System.Windows.Forms.TabPage();
			this.m_aContactNameLabel = new System.Windows.Forms.Label();
			this.m_aContactNameTextBox = new System.Windows.Forms.TextBox();
			this.m_aHostInfoSubHeader = new System.Windows.Forms.Label();
			this.m_aHostIDLabel = new System.Windows.Forms.Label();
			this.m_aHostIDTextBox = new System.Windows.Forms.TextBox();
			this.m_aHostURLLabel = new System.Windows.Forms.Label();
			this.m_aHostURLTextBox = new System.Windows.Forms.TextBox();
			this.m_aUserInfoSubHeader = new System.Windows.Forms.Label();
			this.m_aUserIDLabel = new System.Windows.Forms.Label();
			this.m_aUserIDTextBox = new System.Windows.Forms.TextBox();
			this.m_aPartnerIDLabel = new System.Windows.Forms.Label();
			this.m_aPartnerIDTextBox = new System.Windows.Forms.TextBox();
			this.m_aSecurityMediumSubHeader = new System.Windows.Forms.Label();
			this.m_aKeyFileLabel = new System.Windows.Forms.Label();
			this.m_aKeyFileTextBox = new System.Windows.Forms.TextBox();
			this.m_aKeyFileBrowseButton = new System.Windows.Forms.Button();
			this.m_aVersionInfoLabel = new System.Windows.Forms.Label();
			this.m_aVersionLabel = new System.Windows.Forms.Label();
			this.m_aVersionComboBox = new System.Windows.Forms.ComboBox();
			this.m_aAuthenticationVersionLabel = new System.Windows.Forms.Label();
			this.m_aAuthenticationVersionTextBox = new System.Windows.Forms.TextBox();
			this.m_aEncryptionVersionLabel = new System.Windows.Forms.Label();
			this.m_aEncryptionVersionTextBox = new System.Windows.Forms.TextBox();
			this.m_aSignatureVersionLabel = new System.Windows.Forms.Label();
			this.m_aSignatureVersionTextBox = new System.Windows.Forms.TextBox();
			this.m_aOKButton = new System.Windows.Forms.Button();
			this.m_aCancelButton = new System.Windows.Forms.Button();
			
			this.m_aTabControl.SuspendLayout();
			this.m_aContactTabPage.SuspendLayout();
			this.m_aVersionTabPage.SuspendLayout();
			this.SuspendLayout();

			// 
			// m_aEbicsContactForm
			// 
			Text = Cmn.Get( "EbicsContactForm_Caption" );
			Icon = Resources.LoadIcon( "Galvira.Admin.EbicsAdmin.ico" );

			Font = Theme.FormFont;
			BackColor = Theme.CommandAreaFillColor;
			ForeColor = Theme.CommandAreaTextColor;
			
			ClientSize = new System.Drawing.Size(640, 384);
			MinimumSize = Size;
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;

			AcceptButton = m_aOKButton;
			CancelButton = m_aCancelButton;

			// 
			// m_aTabControl
			// 
			m_aTabControl.Bounds = new Rectangle( 8, 8, 624, 336 );
			m_aTabControl.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;

			// 
			// m_aContactTabPage
			// 
			m_aContactTabPage.Text = Cmn.Get( "EbicsContactForm_ContactTab" );
			m_aContactTabPage.BackColor = Theme.FormFillColor;
			m_aContactTabPage.ForeColor = Theme.FormTextColor;
			m_aContactTabPage.Bounds = new Rectangle( 4, 22, 616, 294 );

			// 
			// m_aVersionTabPage
			// 
			m_aVersionTabPage.Text = Cmn.Get( "EbicsContactForm_VersionTab" );
			m_aVersionTabPage.BackColor = Theme.FormFillColor;
			m_aVersionTabPage.ForeColor = Theme.FormTextColor;
			m_aVersionTabPage.Bounds = new Rectangle( 4, 22, 616, 294 );

			int nYPos = 16;

			// 
			// m_aContactNameLabel
			// 
			m_aContactNameLabel.Font = Theme.LabelFont;
			m_aContactNameLabel.ForeColor = Theme.LabelColor;
			m_aContactNameLabel.Text = Cmn.Get( "EbicsContactForm_ContactNameLabel" );
			m_aContactNameLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aContactNameLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aContactNameTextBox
			// 
			m_aContactNameTextBox.Font = Theme.ControlFont;
			m_aContactNameTextBox.ForeColor = Theme.ControlForeColor;
			m_aContactNameTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aContactNameTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			nYPos += 24;

			// 
			// m_aHostInfoSubHeader
			// 
			m_aHostInfoSubHeader.Font = Theme.SubHeadingTextFont;
			m_aHostInfoSubHeader.ForeColor = Theme.SubHeadingTextColor;
			m_aHostInfoSubHeader.Text = Cmn.Get( "EbicsContactForm_HostInfoSubHeader" );
			m_aHostInfoSubHeader.TextAlign = ContentAlignment.MiddleLeft;
			m_aHostInfoSubHeader.Bounds = new Rectangle( 16, nYPos, 584, 20 );

			nYPos += 24;

			// 
			// m_aHostIDLabel
			// 
			m_aHostIDLabel.Font = Theme.LabelFont;
			m_aHostIDLabel.ForeColor = Theme.LabelColor;
			m_aHostIDLabel.Text = Cmn.Get( "EbicsContactForm_HostIDLabel" );
			m_aHostIDLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aHostIDLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aHostIDTextBox
			// 
			m_aHostIDTextBox.Font = Theme.ControlFont;
			m_aHostIDTextBox.ForeColor = Theme.ControlForeColor;
			m_aHostIDTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aHostIDTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			nYPos += 24;

			// 
			// m_aHostURLLabel
			// 
			m_aHostURLLabel.Font = Theme.LabelFont;
			m_aHostURLLabel.ForeColor = Theme.LabelColor;
			m_aHostURLLabel.Text = Cmn.Get( "EbicsContactForm_HostURLLabel" );
			m_aHostURLLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aHostURLLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aHostURLTextBox
			// 
			m_aHostURLTextBox.Font = Theme.ControlFont;
			m_aHostURLTextBox.ForeColor = Theme.ControlForeColor;
			m_aHostURLTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aHostURLTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			nYPos += 24;

			// 
			// m_aUserInfoSubHeader
			// 
			m_aUserInfoSubHeader.Font = Theme.SubHeadingTextFont;
			m_aUserInfoSubHeader.ForeColor = Theme.SubHeadingTextColor;
			m_aUserInfoSubHeader.Text = Cmn.Get( "EbicsContactForm_UserInfoSubHeader" );
			m_aUserInfoSubHeader.TextAlign = ContentAlignment.MiddleLeft;
			m_aUserInfoSubHeader.Bounds = new Rectangle( 16, nYPos, 584, 20 );

			nYPos += 24;

			// 
			// m_aUserIDLabel
			// 
			m_aUserIDLabel.Font = Theme.LabelFont;
			m_aUserIDLabel.ForeColor = Theme.LabelColor;
			m_aUserIDLabel.Text = Cmn.Get( "EbicsContactForm_UserIDLabel" );
			m_aUserIDLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aUserIDLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aUserIDTextBox
			// 
			m_aUserIDTextBox.Font = Theme.ControlFont;
			m_aUserIDTextBox.ForeColor = Theme.ControlForeColor;
			m_aUserIDTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aUserIDTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			nYPos += 24;

			// 
			// m_aPartnerIDLabel
			// 
			m_aPartnerIDLabel.Font = Theme.LabelFont;
			m_aPartnerIDLabel.ForeColor = Theme.LabelColor;
			m_aPartnerIDLabel.Text = Cmn.Get( "EbicsContactForm_PartnerIDLabel" );
			m_aPartnerIDLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aPartnerIDLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aPartnerIDTextBox
			// 
			m_aPartnerIDTextBox.Font = Theme.ControlFont;
			m_aPartnerIDTextBox.ForeColor = Theme.ControlForeColor;
			m_aPartnerIDTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aPartnerIDTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;


			nYPos += 24;


			// 
			// m_aSecurityMediumSubHeader
			// 
			m_aSecurityMediumSubHeader.Font = Theme.SubHeadingTextFont;
			m_aSecurityMediumSubHeader.ForeColor = Theme.SubHeadingTextColor;
			m_aSecurityMediumSubHeader.Text = Cmn.Get( "EbicsContactForm_SecurityMediumSubHeader" );
			m_aSecurityMediumSubHeader.TextAlign = ContentAlignment.MiddleLeft;
			m_aSecurityMediumSubHeader.Bounds = new Rectangle( 16, nYPos, 584, 20 );

			nYPos += 24;

			// 
			// m_aKeyFileLabel
			// 
			m_aKeyFileLabel.Font = Theme.LabelFont;
			m_aKeyFileLabel.ForeColor = Theme.LabelColor;
			m_aKeyFileLabel.Text = Cmn.Get( "EbicsContactForm_KeyFileLabel" );
			m_aKeyFileLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aKeyFileLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aKeyFileTextBox
			// 
			m_aKeyFileTextBox.Font = Theme.ControlFont;
			m_aKeyFileTextBox.ForeColor = Theme.ControlForeColor;
			m_aKeyFileTextBox.Bounds = new Rectangle( 224, nYPos, 344, 21 );
			m_aKeyFileTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			// 
			// m_aKeyFileBrowseButton
			// 
			m_aKeyFileBrowseButton.FlatStyle = FlatStyle.System;
			m_aKeyFileBrowseButton.Text = Cmn.Get( "EbicsContactForm_KeyFileBrowseButton" );
			m_aKeyFileBrowseButton.Bounds = new Rectangle( 576, nYPos, 24, 21 );
			m_aKeyFileBrowseButton.Anchor = AnchorStyles.Top|AnchorStyles.Right;

			nYPos = 16;

			// 
			// m_aVersionInfoLabel
			// 
			m_aVersionInfoLabel.Font = Theme.BodyTextFont;
			m_aVersionInfoLabel.ForeColor = Theme.BodyTextColor;
			m_aVersionInfoLabel.Text = Cmn.Get( "EbicsContactForm_VersionInfoLabel" );
			m_aVersionInfoLabel.Bounds = new Rectangle( 16, nYPos, 584, 40 );

			nYPos += 48;

			// 
			// m_aVersionLabel
			// 
			m_aVersionLabel.Font = Theme.LabelFont;
			m_aVersionLabel.ForeColor = Theme.LabelColor;
			m_aVersionLabel.Text = Cmn.Get( "EbicsContactForm_VersionLabel" );
			m_aVersionLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aVersionLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aVersionComboBox
			// 
			m_aVersionComboBox.Font = Theme.ControlFont;
			m_aVersionComboBox.ForeColor = Theme.ControlForeColor;
			m_aVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_aVersionComboBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aVersionComboBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			nYPos += 24;

			// 
			// m_aAuthenticationVersionLabel
			// 
			m_aAuthenticationVersionLabel.Font = Theme.LabelFont;
			m_aAuthenticationVersionLabel.ForeColor = Theme.LabelColor;
			m_aAuthenticationVersionLabel.Text = Cmn.Get( "EbicsContactForm_AuthenticationVersionLabel" );
			m_aAuthenticationVersionLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aAuthenticationVersionLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aAuthenticationVersionTextBox
			// 
			m_aAuthenticationVersionTextBox.Font = Theme.ControlFont;
			m_aAuthenticationVersionTextBox.ForeColor = Theme.ControlForeColor;
			m_aAuthenticationVersionTextBox.ReadOnly = true;
			m_aAuthenticationVersionTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aAuthenticationVersionTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			nYPos += 24;

			// 
			// m_aEncryptionVersionLabel
			// 
			m_aEncryptionVersionLabel.Font = Theme.LabelFont;
			m_aEncryptionVersionLabel.ForeColor = Theme.LabelColor;
			m_aEncryptionVersionLabel.Text = Cmn.Get( "EbicsContactForm_EncryptionVersionLabel" );
			m_aEncryptionVersionLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aEncryptionVersionLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aEncryptionVersionTextBox
			// 
			m_aEncryptionVersionTextBox.Font = Theme.ControlFont;
			m_aEncryptionVersionTextBox.ForeColor = Theme.ControlForeColor;
			m_aEncryptionVersionTextBox.ReadOnly = true;
			m_aEncryptionVersionTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aEncryptionVersionTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			nYPos += 24;

			// 
			// m_aSignatureVersionLabel
			// 
			m_aSignatureVersionLabel.Font = Theme.LabelFont;
			m_aSignatureVersionLabel.ForeColor = Theme.LabelColor;
			m_aSignatureVersionLabel.Text = Cmn.Get( "EbicsContactForm_SignatureVersionLabel" );
			m_aSignatureVersionLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aSignatureVersionLabel.Bounds = new Rectangle( 16, nYPos, 200, 21 );

			// 
			// m_aSignatureVersionTextBox
			// 
			m_aSignatureVersionTextBox.Font = Theme.ControlFont;
			m_aSignatureVersionTextBox.ForeColor = Theme.ControlForeColor;
			m_aSignatureVersionTextBox.ReadOnly = true;
			m_aSignatureVersionTextBox.Bounds = new Rectangle( 224, nYPos, 376, 21 );
			m_aSignatureVersionTextBox.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			// 
			// m_aOKButton
			// 
			m_aOKButton.Font = Theme.ControlFont;
			m_aOKButton.ForeColor = Theme.ControlForeColor;
			m_aOKButton.FlatStyle = FlatStyle.System;
			m_aOKButton.Text = Cmn.Get( "OK" );
			m_aOKButton.DialogResult = DialogResult.OK;
			m_aOKButton.Bounds = new Rectangle(448, 352, 88, 24);
			m_aOKButton.Anchor = AnchorStyles.Bottom|AnchorStyles.Right;

			// 
			// m_aCancelButton
			// 
			m_aCancelButton.Font = Theme.ControlFont;
			m_aCancelButton.ForeColor = Theme.ControlForeColor;
			m_aCancelButton.FlatStyle = FlatStyle.System;
			m_aCancelButton.DialogResult = DialogResult.Cancel;
			m_aCancelButton.Text = Cmn.Get( "Cancel" );
			m_aCancelButton.DialogResult = DialogResult.Cancel;
			m_aCancelButton.Bounds = new Rectangle(544, 352, 88, 24);
			m_aCancelButton.Anchor = AnchorStyles.Bottom|AnchorStyles.Right;




			// 
			// m_aEbicsContactForm
			// 
			m_aTabControl.Parent = this;
			m_aContactTabPage.Parent = m_aTabControl;
			m_aVersionTabPage.Parent = m_aTabControl;

			m_aContactNameLabel.Parent = m_aContactTabPage;
			m_aContactNameTextBox.Parent = m_aContactTabPage;
			m_aHostInfoSubHeader.Parent = m_aContactTabPage;
			m_aHostIDLabel.Parent = m_aContactTabPage;
			m_aHostIDTextBox.Parent = m_aContactTabPage;
			m_aHostURLLabel.Parent = m_aContactTabPage;
			m_aHostURLTextBox.Parent = m_aContactTabPage;
			m_aUserInfoSubHeader.Parent = m_aContactTabPage;
			m_aUserIDLabel.Parent = m_aContactTabPage;
			m_aUserIDTextBox.Parent = m_aContactTabPage;
			m_aPartnerIDLabel.Parent = m_aContactTabPage;
			m_aPartnerIDTextBox.Parent = m_aContactTabPage;
			m_aSecurityMediumSubHeader.Parent = m_aContactTabPage;
			m_aKeyFileLabel.Parent = m_aContactTabPage;
			m_aKeyFileTextBox.Parent = m_aContactTabPage;
			m_aKeyFileBrowseButton.Parent = m_aContactTabPage;

			m_aVersionInfoLabel.Parent = m_aVersionTabPage;
			m_aVersionLabel.Parent = m_aVersionTabPage;
			m_aVersionComboBox.Parent = m_aVersionTabPage;
			m_aAuthenticationVersionLabel.Parent = m_aVersionTabPage;
			m_aAuthenticationVersionTextBox.Parent = m_aVersionTabPage;
			m_aEncryptionVersionLabel.Parent = m_aVersionTabPage;
			m_aEncryptionVersionTextBox.Parent = m_aVersionTabPage;
			m_aSignatureVersionLabel.Parent = m_aVersionTabPage;
			m_aSignatureVersionTextBox.Parent = m_aVersionTabPage;

			m_aOKButton.Parent = this;
			m_aCancelButton.Parent = this;

			m_aTabControl.ResumeLayout();
			m_aContactTabPage.ResumeLayout();
			m_aVersionTabPage.ResumeLayout();
			this.ResumeLayout();



			DragDropHelper.Install( m_aContactNameTextBox );
			DragDropHelper.Install( m_aHostIDTextBox );
			DragDropHelper.Install( m_aHostURLTextBox );
			DragDropHelper.Install( m_aUserIDTextBox );
			DragDropHelper.Install( m_aPartnerIDTextBox );
			DragDropHelper.Install( m_aKeyFileTextBox );


			m_aContactNameTextBox.TextChanged += new EventHandler( TextBox_TextChanged );
			m_aHostIDTextBox.TextChanged += new EventHandler( TextBox_TextChanged );
			m_aHostURLTextBox.TextChanged += new EventHandler( TextBox_TextChanged );
			m_aUserIDTextBox.TextChanged += new EventHandler( TextBox_TextChanged );
			m_aPartnerIDTextBox.TextChanged += new EventHandler( TextBox_TextChanged );
			m_aKeyFileTextBox.TextChanged += new EventHandler( TextBox_TextChanged );

			m_aKeyFileBrowseButton.Click += new EventHandler( KeyFileBrowseButton_Click );
		}
		#endregion



		/// <summary>
		/// Validates once before showing, so the OK button's enabled state already matches the
		/// contact's stored values.
		/// </summary>
		public DialogResult ShowDialog( IWin32Window aOwner, EbicsContact aContact )
		{
			if ( aContact == null )
			{
				throw new ArgumentNullException();
			}

			_FillIn( aContact );
			_Acceptable();

			m_aTabControl.SelectedTab = m_aTabControl.TabPages[0];
			m_aContactNameTextBox.SelectAll();
			m_aContactNameTextBox.Select();

			DialogResult nResult;

			// The OK button's DialogResult closes the form even when _ReadOut rejects the input,
			// so the dialog is reopened with the user's text kept; Cancel leaves the loop without
			// writing anything.
			do
			{
				nResult = base.ShowDialog( aOwner );

				if ( nResult == DialogResult.OK )
				{
					_ReadOut( aContact );
				}
			}
			while ( nResult == DialogResult.OK && !m_fReadOut );

			return nResult;
		}


		private void _FillIn( EbicsContact aContact )
		{
			// Overwrites the localized caption set in _InitializeComponent;
			// KeyFileBrowseButton_Click passes this caption to the browse call.
			Text = aContact.ContactName;
			m_nSecurityMediumType = aContact.SecurityMediumType;

			m_fFillIn = true;

			switch ( m_nSecurityMediumType )
			{
			case EbicsSecurityMediumType.File:
				m_aKeyFileLabel.Text = Cmn.Get( "EbicsContactForm_KeyFileLabel" );
				m_aKeyFileTextBox.Text = aContact.SecurityMediumID;
				m_aKeyFileTextBox.ReadOnly = false;
				m_aKeyFileBrowseButton.Enabled = true;
				break;

			case EbicsSecurityMediumType.SmartCard:
				m_aKeyFileLabel.Text = Cmn.Get( "EbicsContactForm_SeccosLabel" );
				m_aKeyFileTextBox.Text = aContact.SecurityMediumID;
				m_aKeyFileTextBox.ReadOnly = true;
				m_aKeyFileBrowseButton.Enabled = false;
				break;

			// For Void the box shows a read-only placeholder; _Acceptable and _ReadOut touch the
			// key file only for File, so the placeholder is never checked or stored.
			case EbicsSecurityMediumType.Void:
				m_aKeyFileLabel.Text = null;
				m_aKeyFileTextBox.Text = Cmn.Get( "EbicsContactForm_SecurityMediumVoid" );
				m_aKeyFileTextBox.ReadOnly = true;
				m_aKeyFileBrowseButton.Enabled = false;
				break;
			}

			m_aContactNameTextBox.Text = aContact.ContactName;
			m_aHostIDTextBox.Text = aContact.HostID;
			m_aHostURLTextBox.Text = aContact.HostURL.ToString();
			m_aUserIDTextBox.Text = aContact.UserID;
			m_aPartnerIDTextBox.Text = aContact.PartnerID;

			// The list is rebuilt on each fill and offers only versions that _AddSupportedVersion
			// accepts for this contact's security codes.
			m_aVersionComboBox.BeginUpdate();
			m_aVersionComboBox.Items.Clear();
			_AddSupportedVersion( aContact, EbicsVersion.H001 );
			_AddSupportedVersion( aContact, EbicsVersion.H002 );
			_AddSupportedVersion( aContact, EbicsVersion.H003 );
			_AddSupportedVersion( aContact, EbicsVersion.H004 );
			m_aVersionComboBox.EndUpdate();

			m_aVersionComboBox.Text = EbicsVersionConverter.ToString( aContact.Version );
			m_aAuthenticationVersionTextBox.Text = EbicsSecurity.CodeToString( aContact.AuthenticationVersion );
			m_aEncryptionVersionTextBox.Text = EbicsSecurity.CodeToString( aContact.EncryptionVersion );
			m_aSignatureVersionTextBox.Text = EbicsSecurity.CodeToString( aContact.SignatureVersion );

			m_fFillIn = false;
		}


		private void TextBox_TextChanged( object sender, EventArgs e )
		{
			// Skips validation during _FillIn; ShowDialog validates once after filling instead.
			if ( !m_fFillIn )
			{
				_Acceptable();
			}
		}


		private void KeyFileBrowseButton_Click( object sender, EventArgs e )
		{
			string sKeyFileName = EbicsAdmin.BrowseForKeyFile(
				this.Text, m_aKeyFileTextBox.Text.Trim(), false );

			// A null result means the browse was cancelled, so the current path is left as it was.
			if ( sKeyFileName != null )
			{
				m_aKeyFileTextBox.Text = sKeyFileName;
				m_aKeyFileTextBox.SelectAll();
				m_aKeyFileTextBox.Select();
			}
		}


		/// <summary>
		/// Every field is checked without stopping at the first failure. The only side effect is
		/// the OK button's enabled state.
		/// </summary>
		private bool _Acceptable()
		{
			bool fAcceptable = true;

			string sContactName = m_aContactNameTextBox.Text.Trim();
			string sHostID = m_aHostIDTextBox.Text.Trim();
			string sHostURL = m_aHostURLTextBox.Text.Trim();
			string sUserID = m_aUserIDTextBox.Text.Trim();
			string sPartnerID = m_aPartnerIDTextBox.Text.Trim();
			string sKeyFileName = m_aKeyFileTextBox.Text.Trim();

			// Contact Name
			if ( sContactName == String.Empty )
			{
				fAcceptable = false;
			}

			// Host ID
			if ( sHostID == String.Empty ||
				 sHostID.Length > EbicsContact.MAXHOSTIDLENGTH )
			{
				fAcceptable = false;
			}

			// Host URL
			try
			{
				Uri aHostURL = new Uri( sHostURL );

				if ( aHostURL.Scheme != Uri.UriSchemeHttps )
				{
					fAcceptable = false;
				}
			}
			catch
			{
				fAcceptable = false;
			}

			// User ID
			if ( sUserID == String.Empty ||
				 sUserID.Length > EbicsContact.MAXUSERIDLENGTH )
			{
				fAcceptable = false;
			}

			// Partner ID
			if ( sPartnerID == String.Empty ||
				 sPartnerID.Length > EbicsContact.MAXPARTNERIDLENGTH )
			{
				fAcceptable = false;
			}

			// Key File
			if ( m_nSecurityMediumType == EbicsSecurityMediumType.File )
			{
				if ( sKeyFileName == String.Empty )
				{
					fAcceptable = false;
				}
			}

			m_aOKButton.Enabled = fAcceptable;

			return fAcceptable;
		}


		/// <summary>
		/// Adds a version only if each of the contact's three security codes shares at least one
		/// bit with the set that version supports; if, for example, the signature code has no bit
		/// in H001's set, H001 is left out.
		/// </summary>
		private void _AddSupportedVersion( EbicsContact aContact, EbicsVersion nVersion )
		{
			EbicsSecurityCode nCode = EbicsVersionConverter.GetSupportedSecurityCodes( nVersion );

			if ( ( aContact.AuthenticationVersion & nCode ) != 0 &&
				 ( aContact.EncryptionVersion & nCode ) != 0 &&
				 ( aContact.SignatureVersion & nCode ) != 0 )
			{
				m_aVersionComboBox.Items.Add( EbicsVersionConverter.ToString( nVersion ) );
			}
		}


		private void _ReadOut( EbicsContact aContact )
		{
			// Cleared first so that any early return leaves it false and ShowDialog reopens the
			// dialog.
			m_fReadOut = false;
			string sContactName = m_aContactNameTextBox.Text.Trim();
			string sHostID = m_aHostIDTextBox.Text.Trim();
			string sHostURL = m_aHostURLTextBox.Text.Trim();
			string sUserID = m_aUserIDTextBox.Text.Trim();
			string sPartnerID = m_aPartnerIDTextBox.Text.Trim();
			string sKeyFileName = m_aKeyFileTextBox.Text.Trim();

			// The comparison ignores case and skips the edited contact itself, so keeping an
			// unchanged name is allowed.
			if ( !_IsUniqueContactName( aContact, sContactName ) )
			{
				Cmn.ShowError( "EbicsContactForm_DupeContactName" );
				return;
			}

			if ( m_nSecurityMediumType == EbicsSecurityMediumType.File )
			{
				try
				{
					// A missing key file only warns. If ShowWarning returns false the read-out
					// stops; otherwise it goes on and stores the path.
					if ( ! File.Exists( sKeyFileName ) )
					{
						if ( ! Cmn.ShowWarning( "EbicsContactForm_KeyFileNotExists" ) )
						{
							return;
						}
					}
				}
				catch
				{
					Cmn.ShowError( "EbicsContactForm_KeyFileNameBad" );
					return;
				}
			}

			m_fReadOut = true;
			// Every write happens between BeginUpdate and EndUpdate. The catch calls EndUpdate
			// before rethrowing, so a failing setter still closes the update, and its exception
			// leaves ShowDialog.
			aContact.BeginUpdate();
			
			try
			{
				aContact.ContactName = sContactName;
				aContact.HostID = sHostID;
				aContact.HostURL = sHostURL;
				aContact.UserID = sUserID;
				aContact.PartnerID = sPartnerID;
				// Cleared on every successful read-out, whichever fields changed.
				aContact.SystemID = null;	// remove SystemID
			
				if ( m_nSecurityMediumType == EbicsSecurityMediumType.File )
				{
					// For smart card and void media the stored medium ID is left untouched.
					aContact.SecurityMediumID = sKeyFileName;
				}

				aContact.Version = EbicsVersionConverter.FromString( m_aVersionComboBox.Text );
			}
			catch
			{
				aContact.EndUpdate();
				throw;
			}
				
			aContact.EndUpdate();
		}


		/// <summary>
		/// Returns true for an empty folder. Otherwise it returns false as soon as any other
		/// contact has a case-insensitively equal name.
		/// </summary>
		private bool _IsUniqueContactName( EbicsContact aThisContact, string sContactName )
		{
			foreach ( EbicsContact aContact in m_aContactFolder )
			{
				if ( aThisContact != aContact )
				{
					if ( String.Compare( aContact.ContactName, sContactName, true ) == 0 )
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
