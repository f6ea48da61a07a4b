/*
 * Shows a modal password dialog and uses the entered password to unlock an EBICS contact's
 * security medium. Authenticate selects the medium by the contact's ID, gets the password through
 * GetPassword, then authenticates the medium; each failure shows an error and returns null.
 * GetPassword passes its arguments in fields to Delegate_GetPassword, runs it on the form's thread
 * with Invoke when needed, then reads the result and clears the text box and fields. Because of
 * this shared state, calls to GetPassword must not overlap. _Acceptable enables OK according to
 * the length and digit rules of EbicsPasswordInfo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galvira.Crypto;
using Galvira.SmartCard;
using Galvira.Util;
using Galvira.Windows.Forms;

namespace Galvira.EBICS
{
   /// <summary>
   /// EBICS password prompt window.
   /// </summary>
   ///
   internal class EbicsPasswordForm : Form
   {
      public EbicsPasswordForm() : this(Txt.Get("EbicsPasswordForm_Caption"))
      {
      }


      /// <summary>
      /// Reading Handle creates the window handle on the constructing thread, which lets
      /// InvokeRequired in GetPassword detect calls from other threads.
      /// </summary>
      public EbicsPasswordForm(string sCaption)
      {
         // initialize this object
         _InitializeComponent(sCaption);

         // ensure that the window handle is created
         IntPtr h = Handle;
      }


      /// <summary>
      /// Authenticates the EBICS participant to the security medium(1), using password prompt(s).
      /// </summary>
      public string Authenticate(Form aOwnerWindow, EbicsContact aContact, IEbicsSecurityMedium aSecurityMedium)
      {
         EbicsSecurityMediumErrorCode eError;

         EbicsSecurityMediumType eSecurityMediumType = aContact.SecurityMediumType;
         string sSecurityMediumID = aContact.SecurityMediumID;

         // On success the medium is left selected and authenticated, and the caller must release
         // it. When the password is cancelled or authentication fails, the medium is released
         // here.
         if (!aSecurityMedium.Select(sSecurityMediumID))
         {
            eError = aSecurityMedium.LastError;

            MessageBox.Show(
               EbicsSecurityMediumError.GetErrorText(eSecurityMediumType, sSecurityMediumID, eError),
               Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);

            return null;
         }

         // asset
         //
         // - the selected security medium is the same as the one indicated
         //   in the EBICS contact's parameters
         // - the selected security medium is ready for authentication

         EbicsPasswordInfo aPasswordInfo =
            aSecurityMedium.GetPasswordInfo();

         string sPassword = GetPassword(aOwnerWindow, aContact, aPasswordInfo);
         if (sPassword == null)
         {
            aSecurityMedium.Release();
            return null;
         }

         // LastError is read before Release is called, so the message reports the Authenticate
         // failure.
         if (!aSecurityMedium.Authenticate(sPassword))
         {
            eError = aSecurityMedium.LastError;
            aSecurityMedium.Release();

            MessageBox.Show(
               EbicsSecurityMediumError.GetErrorText(eSecurityMediumType, sSecurityMediumID, eError),
               Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);

            return null;
         }

         return sPassword;

         // postcondition: the selected security medium is authenticated
      }


      /// <summary>
      /// Gets the user password. Or prompts for it if necessary.
      /// </summary>
      /// <param name="aContact">The EBICS contact.</param>
      /// <param name="aPasswordInfo">Determines the form of the prompt.</param>
      /// <returns>The password. Or <c>null</c>, if the user cancelled the operation.</returns>
      public string GetPassword(Form aOwnerWindow, EbicsContact aContact, EbicsPasswordInfo aPasswordInfo)
      {
         // aOwnerWindow may be null, in which case the dialog appears in the taskbar without an
         // owner.
         if (aContact == null || aPasswordInfo == null)
            throw new ArgumentNullException();

         // save parameters into member variables so that Delegate_GetPassword()
         // can use them

         m_nResult = DialogResult.None;
         // These fields pass the arguments to Delegate_GetPassword, because MethodInvoker takes no
         // parameters.
         m_aOwnerWindow = aOwnerWindow;
         m_aContact = aContact;
         m_aPasswordInfo = aPasswordInfo;

         // Invoke blocks until the dialog has closed, so m_nResult is already set when it is read
         // below.
         if (InvokeRequired)
            Invoke(new MethodInvoker(Delegate_GetPassword));
         else
            Delegate_GetPassword();

         // Only an OK result returns the text. Cancel, or any other way of closing the dialog,
         // yields null.
         string sPassword = (m_nResult == DialogResult.OK) ? m_aPasswordTextBox.Text : null;

         // clear security sensitive data

         m_aPasswordTextBox.Text = null;

         // clear parameters

         m_aOwnerWindow = null;

         // The password info is cleared only after the text box was emptied, because emptying it
         // fires TextChanged and _Acceptable reads m_aPasswordInfo.
         m_aContact = null;
         m_aPasswordInfo = null;

         return sPassword;
      }


      /// <summary>
      /// Initializes all components in this form.
      /// </summary>
      /// <param name="sCaption">Heading promp to use in window caption bar.</param>
      private void _InitializeComponent(string sCaption)
      {
         m_aHeadingLabel = new Label();

         m_aPromptLabel = new TextBox();

         m_aContactNameLabel = new Label();
         m_aContactNameTextBox = new TextBox();

         m_aHostLabel = new Label();
         m_aHostTextBox = new TextBox();

         m_aUserLabel = new Label();
         m_aUserTextBox = new TextBox();

         m_aPasswordLabel = new Label();
         m_aPasswordTextBox = new TextBox();

         m_aPanel = new Panel();
         m_aOKButton = new Button();
         m_aCancelButton = new Button();

         m_aPanel.SuspendLayout();
         SuspendLayout();

         Size aFormSize = new Size(520, 320);

         Font = Theme.FormFont;

         ForeColor = Theme.FormTextColor;
         BackColor = Theme.FormFillColor;

         FormBorderStyle = FormBorderStyle.Sizable;

         ControlBox = false;

         ShowInTaskbar = false;

         Text = sCaption;

         SizeGripStyle = SizeGripStyle.Hide;

         ClientSize = aFormSize;

         MinimumSize = new Size(320, Height);

         StartPosition = FormStartPosition.CenterParent;

         AcceptButton = m_aOKButton;
         CancelButton = m_aCancelButton;

         // m_aHeadingLabel

         m_aHeadingLabel.Font = Theme.HeadingTextFont;

         m_aHeadingLabel.ForeColor = Theme.HeadingTextColor;

         m_aHeadingLabel.FlatStyle = FlatStyle.System;

         m_aHeadingLabel.Bounds = new Rectangle(16, 16, 488, 24);

         m_aHeadingLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

         // m_aPromptLabel

         m_aPromptLabel.ReadOnly = true;

         m_aPromptLabel.Multiline = true;
         m_aPromptLabel.WordWrap = true;

         m_aPromptLabel.BorderStyle = BorderStyle.None;

         m_aPromptLabel.Font = Theme.FormFont;

         m_aPromptLabel.ForeColor = Theme.FormTextColor;
         m_aPromptLabel.BackColor = Theme.FormFillColor;

         m_aPromptLabel.Bounds = new Rectangle(12, 48, 496, 48);

         m_aPromptLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

         // m_aContactNameLabel

         m_aContactNameLabel.Font = Theme.LabelFont;

         m_aContactNameLabel.ForeColor = Theme.LabelColor;

         m_aContactNameLabel.Text = Txt.Get("EbicsPasswordForm_ContactNameLabel");

         m_aContactNameLabel.TextAlign = ContentAlignment.MiddleRight;

         m_aContactNameLabel.Bounds = new Rectangle(16, 108 + 0*32, 160, 21);

         m_aContactNameLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

         // m_aContactNameTextBox

         m_aContactNameTextBox.Font = Theme.ControlFont;

         m_aContactNameTextBox.ForeColor = Theme.ControlForeColor;

         m_aContactNameTextBox.ReadOnly = true;

         m_aContactNameTextBox.Bounds = new Rectangle(192, 108 + 0*32, 312, 21);

         m_aContactNameTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

         // m_aHostLabel

         m_aHostLabel.Font = Theme.LabelFont;

         m_aHostLabel.ForeColor = Theme.LabelColor;

         m_aHostLabel.TextAlign = ContentAlignment.MiddleRight;

         m_aHostLabel.Text = Txt.Get("EbicsPasswordForm_HostLabel");

         m_aHostLabel.Bounds = new Rectangle(16, 108 + 1*32, 160, 21);

         m_aHostLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

         // m_aHostTextBox

         m_aHostTextBox.Font = Theme.ControlFont;

         m_aHostTextBox.ForeColor = Theme.ControlForeColor;

         m_aHostTextBox.ReadOnly = true;

         m_aHostTextBox.Bounds = new Rectangle(192, 108 + 1*32, 312, 21);

         m_aHostTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

         // m_aUserLabel

         m_aUserLabel.Font = Theme.LabelFont;

         m_aUserLabel.ForeColor = Theme.LabelColor;

         m_aUserLabel.Text = Txt.Get("EbicsPasswordForm_UserLabel");

         m_aUserLabel.TextAlign = ContentAlignment.MiddleRight;

         m_aUserLabel.Bounds = new Rectangle(16, 108 + 2*32, 160, 21);

         m_aUserLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

         // m_aUserTextBox

         m_aUserTextBox.Font = Theme.ControlFont;

         m_aUserTextBox.ForeColor = Theme.ControlForeColor;

         m_aUserTextBox.ReadOnly = true;

         m_aUserTextBox.Bounds = new Rectangle(192, 108 + 2*32, 312, 21);

         m_aUserTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

         // m_aPasswordLabel

         m_aPasswordLabel.Font = Theme.LabelFont;

         m_aPasswordLabel.ForeColor = Theme.LabelColor;

         m_aPasswordLabel.TextAlign = ContentAlignment.MiddleRight;

         m_aPasswordLabel.Bounds = new Rectangle(16, 108 + 3*32 + 8, 160, 21);

         m_aPasswordLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

         // m_aPasswordTextBox

         m_aPasswordTextBox.Font = Theme.ControlFont;

         m_aPasswordTextBox.ForeColor = Theme.ControlForeColor;

         m_aPasswordTextBox.UseSystemPasswordChar = true;

         m_aPasswordTextBox.Bounds = new Rectangle(192, 108 + 3*32 + 8, 312, 21);

         m_aPasswordTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

         // policy
         // - anchor may need to be adjusted if the number of controls changes!

         // m_aPanel

         m_aPanel.BackColor = Theme.CommandAreaFillColor;

         m_aPanel.Bounds = new Rectangle(
            0, aFormSize.Height - 56,
            aFormSize.Width, 56);

         m_aPanel.Dock = DockStyle.Bottom;

         // m_aOKButton

         m_aOKButton.Font = Theme.ControlFont;

         m_aOKButton.FlatStyle = FlatStyle.System;

         m_aOKButton.DialogResult = DialogResult.None;

         m_aOKButton.Text = Txt.Get("OK");

         m_aOKButton.Bounds = new Rectangle(
            aFormSize.Width - 208,
            16,
            88, 24);

         m_aOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

         // m_aCancelButton

         m_aCancelButton.Font = Theme.ControlFont;

         m_aCancelButton.FlatStyle = FlatStyle.System;

         m_aCancelButton.DialogResult = DialogResult.Cancel;

         m_aCancelButton.Text = Txt.Get("Cancel");

         m_aCancelButton.Bounds = new Rectangle(
            aFormSize.Width - 104,
            16,
            88, 24);

         m_aCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

         m_aHeadingLabel.Parent = this;
         m_aPromptLabel.Parent = this;

         m_aContactNameLabel.Parent = this;
         m_aContactNameTextBox.Parent = this;

         m_aHostLabel.Parent = this;
         m_aHostTextBox.Parent = this;

         m_aUserLabel.Parent = this;
         m_aUserTextBox.Parent = this;

         m_aPasswordLabel.Parent = this;
         m_aPasswordTextBox.Parent = this;

         m_aPanel.Parent = this;
         m_aOKButton.Parent = m_aPanel;
         m_aCancelButton.Parent = m_aPanel;

         m_aPanel.ResumeLayout(false);
         ResumeLayout(false);

         m_aPasswordTextBox.TextChanged += new EventHandler(PasswordTextBox_TextChanged);
         m_aOKButton.Click += new EventHandler(OKButton_Click);
      }


      /// <summary>
      /// Called when password input changes.
      /// </summary>
      private void PasswordTextBox_TextChanged(object sender, EventArgs e)
      {
         // enable/disable the "OK" button
         _Acceptable();
      }


      /// <summary>
      /// Called when password input is accepted.
      /// </summary>
      private void OKButton_Click(object sender, EventArgs e)
      {
         // The OK button's DialogResult is None, so a click closes the dialog only when this check
         // passes.
         if (_Acceptable())
            DialogResult = DialogResult.OK;
      }


      /// <summary>
      /// Initializes contact controls on Form and shows modal dialog.
      /// These changes have to be performed in a separate function so that
      /// they can be invoked asynchronously by this thread's message loop.
      /// </summary>
      private void Delegate_GetPassword()
      {
         // contact info
         m_aHeadingLabel.Text = m_aPasswordInfo.Heading;
         // Each call refreshes every field, so the same form instance can be reused for different
         // contacts.
         m_aPromptLabel.Text = m_aPasswordInfo.Prompt;

         m_aContactNameTextBox.Text = m_aContact.ContactName;
         m_aUserTextBox.Text = m_aContact.UserID;
         m_aHostTextBox.Text = m_aContact.HostID;

         // password
         m_aPasswordLabel.Text = m_aPasswordInfo.PasswordLabel;
         // The text is cleared before MaxLength is applied, so no earlier input carries over.
         m_aPasswordTextBox.Text = null;
         m_aPasswordTextBox.MaxLength = m_aPasswordInfo.MaxLength;

         // For example, with MinLength 6 the empty box leaves OK disabled until six characters are
         // typed.
         _Acceptable();  // disable OK button, if nothing typed
         m_aPasswordTextBox.SelectAll();
         m_aPasswordTextBox.Select();

         // With no owner the dialog is listed in the taskbar so that the user can find it.
         if (m_aOwnerWindow != null)
         {
            ShowInTaskbar = false;

            m_nResult = ShowDialog(m_aOwnerWindow);
         }
         else
         {
            ShowInTaskbar = true;

            m_nResult = ShowDialog();
         }

         // ensure that the window handle is created
         IntPtr h = Handle;
      }


      /// <summary>
      /// Checks whether input criteria are met. Enables or disables OK button.
      /// </summary>
      private bool _Acceptable()
      {
         // For example, with MinLength 6, MaxLength 8 and DigitsOnly set, "12345" fails on length,
         // "12345a" fails the digit check, and "123456" is accepted.
         bool fAcceptable = true;

         int nLength = m_aPasswordTextBox.TextLength;

         if (nLength < m_aPasswordInfo.MinLength ||
             nLength > m_aPasswordInfo.MaxLength)
         {
            fAcceptable = false;
         }

         if (m_aPasswordInfo.DigitsOnly &&
             !EbicsUtil.IsDigits(m_aPasswordTextBox.Text))
         {
            fAcceptable = false;
         }

         // The button state is updated on every call, including the call made when the dialog
         // opens.
         m_aOKButton.Enabled = fAcceptable;

         return fAcceptable;
      }


      private Label m_aHeadingLabel = null;
      /// <summary>
      /// A read-only, borderless, multiline TextBox that shows the wrapped prompt text.
      /// </summary>
      private TextBox m_aPromptLabel = null;

      private Label m_aContactNameLabel = null;
      private TextBox m_aContactNameTextBox = null;

      private Label m_aHostLabel = null;
      private TextBox m_aHostTextBox = null;

      private Label m_aUserLabel = null;
      private TextBox m_aUserTextBox = null;

      private Label m_aPasswordLabel = null;
      private TextBox m_aPasswordTextBox = null;

      private Panel m_aPanel = null;
      private Button m_aOKButton = null;
      private Button m_aCancelButton = null;

      /// <summary>
      /// Written by Delegate_GetPassword and read by GetPassword once the dialog has closed.
      /// </summary>
      private DialogResult m_nResult = DialogResult.None;

      /// <summary>
      /// These three fields are set only for the duration of a GetPassword call and are null
      /// otherwise.
      /// </summary>
      private Form m_aOwnerWindow = null;

      private EbicsContact m_aContact = null;
      private EbicsPasswordInfo m_aPasswordInfo = null;
   }
}
