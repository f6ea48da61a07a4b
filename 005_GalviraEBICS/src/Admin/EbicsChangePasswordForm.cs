/*
 * A modal dialog that collects the current and new password for an EBICS contact's security medium
 * and then applies the change on that medium. ChangePassword creates the medium from the contact
 * and checks that it can change its PIN. It copies the medium's password rules into a new info
 * object with this form's own prompt, then opens the form through the ShowDialog overload, which
 * stores that info in a field. While the dialog is open, each edit of a password box re-evaluates
 * the OK button against the stored minimum length, and the OK click runs the final checks. After
 * OK, ChangePassword selects the medium and calls ChangePIN with the entered texts, releasing the
 * medium before each return that follows its creation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Galvira.EBICS.Admin
{
   //========================================================================
   /// <summary>
   /// User interface to manage the login password of an EBICS contact's
   /// security medium.
   /// </summary>
   /// <remarks>
   /// This form is used to change the password controlling access to an EBICS
   /// contact's security medium, which is usually a smart card or USB token.
   /// </remarks>

   public class EbicsChangePasswordForm : Form
   {
      //---------------------------------------------------------------------
      /// <summary>
      /// Initializes a new <see cref="Galvira.EBICS.Admin.EbicsChangePasswordForm"/> instance.
      /// </summary>
      /// <param name="sCaption">
      /// Window title.
      /// </param>
      /// <param name="fContactDetails">
      /// True if contact details should be shown, false if not.
      /// </param>

      public EbicsChangePasswordForm(string sCaption, bool fContactDetails)
      {
         // The contact rows are created or left out here once, for the life of the form;
         // ShowDialog fills their texts later.
         _InitializeComponent(sCaption, fContactDetails);
      }

      //---------------------------------------------------------------------
      /// <summary>
      /// Gets or sets the current password in the password entry field.
      /// </summary>

      internal string OldPassword
      {
         get
         {
            // After a confirmed dialog, ChangePassword passes this text directly to ChangePIN.
            return m_aOldPasswordTextBox.Text;
         }
         set
         {
            m_aOldPasswordTextBox.Text = value;
         }
      }

      //---------------------------------------------------------------------
      /// <summary>
      /// Gets or sets the new password in the password entry field.
      /// </summary>

      internal string NewPassword
      {
         get
         {
            return m_aNewPasswordTextBox.Text;
         }
         set
         {
            m_aNewPasswordTextBox.Text = value;
         }
      }

      //---------------------------------------------------------------------
      /// <summary>
      /// Changes the login password of the security medium of the given EBICS contact.
      /// </summary>
      /// <param name="aOwnerWindow">
      /// Owner window (or parent form) of this form.
      /// </param>
      /// <param name="aContact">
      /// EBICS contact.
      /// </param>
      /// <returns>
      /// True if the password has been changed successfuly, false if not.
      /// </returns>

      public bool ChangePassword(Form aOwnerWindow, EbicsContact aContact)
      {
         // Only a null contact throws; a contact without a medium yields false instead.
         if (aContact == null)
         {
            throw new ArgumentNullException();
         }

         // Instantiate the associated security medium.
         IEbicsSecurityMedium aSecurityMedium = aContact.CreateSecurityMedium();

         // If no security medium available, quit.
         if (aSecurityMedium == null)
         {
            // No medium was created, so there is nothing to release on this path.
            return false;
         }

         // If we can't change the PIN, quit.
         if (!aSecurityMedium.CanChangePIN)
         {
            // From here on, each return path releases the medium before leaving.
            aSecurityMedium.Release();
            return false;
         }

         // Obtain available information about the password from the security medium.
         EbicsPasswordInfo aPasswordInfo = aSecurityMedium.GetPasswordInfo();

         // A fresh info object lets the prompt be replaced with this form's text while heading,
         // length limits, digits flag and label come from the medium.
         EbicsPasswordInfo aInfo = new EbicsPasswordInfo();
         aInfo.Heading = aPasswordInfo.Heading;
         aInfo.Prompt = Util.Txt.Get("EbicsChangePasswordForm_Prompt");
         aInfo.MinLength = aPasswordInfo.MinLength;
         aInfo.MaxLength = aPasswordInfo.MaxLength;
         aInfo.DigitsOnly = aPasswordInfo.DigitsOnly;
         aInfo.PasswordLabel = aPasswordInfo.PasswordLabel;

         // Clears entries left from an earlier use; with the form still closed, any TextChanged
         // raised here is checked against the default info in m_aPasswordInfo.
         OldPassword = null;
         NewPassword = null;

         // Display the form to the user.
         if (ShowDialog(aOwnerWindow, aContact, aInfo) != DialogResult.OK)
         {
            // Cancel leaves the medium untouched apart from releasing it.
            aSecurityMedium.Release();
            return false;
         }

         // Get the type of security medium.
         EbicsSecurityMediumType aType = aContact.SecurityMediumType;

         // Get the medium ID.
         string sMediumID = aContact.SecurityMediumID;

         // The finally block releases the medium whether Select or ChangePIN fails, returns or
         // throws, so the early returns inside need no Release of their own.
         try
         {
            // Select the medium.
            if (!aSecurityMedium.Select(sMediumID))
            {
               // Save the error code.
               EbicsSecurityMediumErrorCode aResult = aSecurityMedium.LastError;

               // LastError is read and the message shown before the finally block releases the
               // medium.
               MessageBox.Show(EbicsSecurityMediumError.GetErrorText(aType, sMediumID, aResult),
                     Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
               return false;
            }

            // Change the password of the selected medium.
            if (!aSecurityMedium.ChangePIN(OldPassword, NewPassword))
            {
               // Save the error code.
               EbicsSecurityMediumErrorCode aResult = aSecurityMedium.LastError;

               // A failed change reports through the same error text as a failed selection, keyed
               // by medium type, medium ID and error code.
               MessageBox.Show(EbicsSecurityMediumError.GetErrorText(aType, sMediumID, aResult),
                     Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
               return false;
            }
         }
         finally
         {
            // Release the security medium.
            aSecurityMedium.Release();
         }

         // Display a success note.
         Util.Txt.ShowInfo("EbicsChangePasswordForm_Successful");

         // The success note appears only after the medium has been released.
         return true;
      }

      //---------------------------------------------------------------------
      /// <summary>
      /// Displays the dialog.
      /// </summary>
      /// <param name="aOwnerWindow">
      /// Owner window of this dialog.
      /// </param>
      /// <param name="aContact">
      /// Contact.
      /// </param>
      /// <param name="aPasswordInfo">
      /// Password info.
      /// </param>
      /// <returns>
      /// Possible dialog results are <see cref="System.Windows.Forms.DialogResult.OK"/>
      /// and <see cref="System.Windows.Forms.DialogResult.Cancel"/>.
      /// </returns>

      public DialogResult ShowDialog(Form aOwnerWindow, EbicsContact aContact,
            EbicsPasswordInfo aPasswordInfo)
      {
         // Stored so that _Acceptable, run on each later text change, compares against this
         // MinLength.
         m_aPasswordInfo = aPasswordInfo;

         m_aHeadingLabel.Text = m_aPasswordInfo.Heading;
         m_aPromptLabel.Text = m_aPasswordInfo.Prompt;

         m_aOldPasswordLabel.Text = m_aPasswordInfo.PasswordLabel;
         m_aOldPasswordTextBox.Text = null;
         // MaxLength caps typing; with MaxLength 8, a ninth character is refused in all three
         // boxes.
         m_aOldPasswordTextBox.MaxLength = m_aPasswordInfo.MaxLength;

         m_aNewPasswordTextBox.Text = null;
         m_aNewPasswordTextBox.MaxLength = m_aPasswordInfo.MaxLength;

         m_aRepeatTextBox.Text = null;
         m_aRepeatTextBox.MaxLength = m_aPasswordInfo.MaxLength;

         // The contact boxes are filled even when the constructor gave them no parent; they are
         // then not shown.
         if (aContact != null)
         {
            m_aContactNameTextBox.Text = aContact.ContactName;
            m_aHostTextBox.Text = aContact.HostID;
            m_aUserTextBox.Text = aContact.UserID;
         }
         else
         {
            m_aContactNameTextBox.Text = null;
            m_aHostTextBox.Text = null;
            m_aUserTextBox.Text = null;
         }

         // Sets the OK state for the empty fields: with MinLength 0 OK starts enabled, with
         // MinLength 4 it starts disabled.
         _Acceptable();

         // Returns once DialogResult is set, either by OKButton_Click or by the Cancel button.
         return ShowDialog(aOwnerWindow);
      }

      //---------------------------------------------------------------------
      // private methods
      //---------------------------------------------------------------------

      private void _InitializeComponent(string sCaption, bool fContactDetails)
      {
         m_aHeadingLabel = new Label();
         m_aPromptLabel = new Label();

         m_aContactNameLabel = new Label();
         m_aContactNameTextBox = new TextBox();

         m_aHostLabel = new Label();
         m_aHostTextBox = new TextBox();

         m_aUserLabel = new Label();
         m_aUserTextBox = new TextBox();

         m_aOldPasswordLabel = new Label();
         m_aOldPasswordTextBox = new TextBox();

         m_aNewPasswordLabel = new Label();
         m_aNewPasswordTextBox = new TextBox();

         m_aRepeatLabel = new Label();
         m_aRepeatTextBox = new TextBox();

         m_aPanel = new Panel();
         m_aOKButton = new Button();
         m_aCancelButton = new Button();


         m_aPanel.SuspendLayout();
         SuspendLayout();

         Size aControlSize = new Size(520, 320);


         Font = Galvira.Windows.Forms.Theme.FormFont;
         ForeColor = Galvira.Windows.Forms.Theme.FormTextColor;
         BackColor = Galvira.Windows.Forms.Theme.FormFillColor;

         // Form

         FormBorderStyle = FormBorderStyle.Sizable;
         ControlBox = false;
         ShowInTaskbar = false;
         Text = sCaption;

         SizeGripStyle = SizeGripStyle.Hide;
         ClientSize = aControlSize;
         MinimumSize = new Size(320, Height);

         StartPosition = FormStartPosition.CenterParent;
         AcceptButton = m_aOKButton;
         CancelButton = m_aCancelButton;

         // Heading label

         m_aHeadingLabel.Font = Galvira.Windows.Forms.Theme.HeadingTextFont;
         m_aHeadingLabel.ForeColor = Galvira.Windows.Forms.Theme.HeadingTextColor;
         m_aHeadingLabel.FlatStyle = FlatStyle.System;
         m_aHeadingLabel.Bounds = new Rectangle(16, 16, 488, 24);
         m_aHeadingLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

         // Prompt label

         m_aPromptLabel.Font = Galvira.Windows.Forms.Theme.FormFont;
         m_aPromptLabel.ForeColor = Galvira.Windows.Forms.Theme.FormTextColor;
         m_aPromptLabel.BackColor = Galvira.Windows.Forms.Theme.FormFillColor;
         m_aPromptLabel.Bounds = new Rectangle(12, 48, 496, 48);
         m_aPromptLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

         int nY = 108;

         if (fContactDetails)
         {
            // Contact name label

            m_aContactNameLabel.Font = Galvira.Windows.Forms.Theme.LabelFont;
            m_aContactNameLabel.ForeColor = Galvira.Windows.Forms.Theme.LabelColor;
            m_aContactNameLabel.Text = Util.Txt.Get("EbicsChangePasswordForm_ContactNameLabel");
            m_aContactNameLabel.TextAlign = ContentAlignment.MiddleRight;
            m_aContactNameLabel.Bounds = new Rectangle(16, nY, 160, 21);
            m_aContactNameLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            // Contact name text box

            m_aContactNameTextBox.Font = Galvira.Windows.Forms.Theme.ControlFont;
            m_aContactNameTextBox.ForeColor = Galvira.Windows.Forms.Theme.ControlForeColor;
            m_aContactNameTextBox.ReadOnly = true;
            m_aContactNameTextBox.Bounds = new Rectangle(192, nY, 312, 21);
            m_aContactNameTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_aContactNameTextBox.TabIndex = 5;
            nY += 32;

            // Host label

            m_aHostLabel.Font = Galvira.Windows.Forms.Theme.LabelFont;
            m_aHostLabel.ForeColor = Galvira.Windows.Forms.Theme.LabelColor;
            m_aHostLabel.TextAlign = ContentAlignment.MiddleRight;
            m_aHostLabel.Text = Util.Txt.Get("EbicsChangePasswordForm_HostLabel");
            m_aHostLabel.Bounds = new Rectangle(16, nY, 160, 21);
            m_aHostLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            // Host text box

            m_aHostTextBox.Font = Galvira.Windows.Forms.Theme.ControlFont;
            m_aHostTextBox.ForeColor = Galvira.Windows.Forms.Theme.ControlForeColor;
            m_aHostTextBox.ReadOnly = true;
            m_aHostTextBox.Bounds = new Rectangle(192, nY, 312, 21);
            m_aHostTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_aHostTextBox.TabIndex = 6;
            nY += 32;

            // User label

            m_aUserLabel.Font = Galvira.Windows.Forms.Theme.LabelFont;
            m_aUserLabel.ForeColor = Galvira.Windows.Forms.Theme.LabelColor;
            m_aUserLabel.Text = Util.Txt.Get("EbicsChangePasswordForm_UserLabel");
            m_aUserLabel.TextAlign = ContentAlignment.MiddleRight;
            m_aUserLabel.Bounds = new Rectangle(16, nY, 160, 21);
            m_aUserLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            // User text box

            m_aUserTextBox.Font = Galvira.Windows.Forms.Theme.ControlFont;
            m_aUserTextBox.ForeColor = Galvira.Windows.Forms.Theme.ControlForeColor;
            m_aUserTextBox.ReadOnly = true;
            m_aUserTextBox.Bounds = new Rectangle(192, nY, 312, 21);
            m_aUserTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_aUserTextBox.TabIndex = 7;
            nY += 40;
         }

         // Old password label

         m_aOldPasswordLabel.Font = Galvira.Windows.Forms.Theme.LabelFont;
         m_aOldPasswordLabel.ForeColor = Galvira.Windows.Forms.Theme.LabelColor;

         m_aOldPasswordLabel.TextAlign = ContentAlignment.MiddleRight;
         m_aOldPasswordLabel.Bounds = new Rectangle(16, nY, 160, 21);
         m_aOldPasswordLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

         // Old password text box

         m_aOldPasswordTextBox.Font = Galvira.Windows.Forms.Theme.ControlFont;
         m_aOldPasswordTextBox.ForeColor = Galvira.Windows.Forms.Theme.ControlForeColor;
         m_aOldPasswordTextBox.UseSystemPasswordChar = true;
         m_aOldPasswordTextBox.Bounds = new Rectangle(192, nY, 312, 21);
         m_aOldPasswordTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         m_aOldPasswordTextBox.TabIndex = 1;
         nY += 32;

         // New password label

         m_aNewPasswordLabel.Font = Galvira.Windows.Forms.Theme.LabelFont;
         m_aNewPasswordLabel.ForeColor = Galvira.Windows.Forms.Theme.LabelColor;
         m_aNewPasswordLabel.Text = Util.Txt.Get("EbicsChangePasswordForm_NewPasswordLabel");
         m_aNewPasswordLabel.TextAlign = ContentAlignment.MiddleRight;
         m_aNewPasswordLabel.Bounds = new Rectangle(16, nY, 160, 21);
         m_aNewPasswordLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

         // New password text box

         m_aNewPasswordTextBox.Font = Galvira.Windows.Forms.Theme.ControlFont;
         m_aNewPasswordTextBox.ForeColor = Galvira.Windows.Forms.Theme.ControlForeColor;
         m_aNewPasswordTextBox.UseSystemPasswordChar = true;
         m_aNewPasswordTextBox.Bounds = new Rectangle(192, nY, 312, 21);
         m_aNewPasswordTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         m_aNewPasswordTextBox.TabIndex = 2;
         nY += 32;

         // Repeat label

         m_aRepeatLabel.Font = Galvira.Windows.Forms.Theme.LabelFont;
         m_aRepeatLabel.ForeColor = Galvira.Windows.Forms.Theme.LabelColor;
         m_aRepeatLabel.Text = Util.Txt.Get("EbicsChangePasswordForm_RepeatLabel");
         m_aRepeatLabel.TextAlign = ContentAlignment.MiddleRight;
         m_aRepeatLabel.Bounds = new Rectangle(16, nY, 160, 21);
         m_aRepeatLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

         // Repeat text box

         m_aRepeatTextBox.Font = Galvira.Windows.Forms.Theme.ControlFont;
         m_aRepeatTextBox.ForeColor = Galvira.Windows.Forms.Theme.ControlForeColor;
         m_aRepeatTextBox.UseSystemPasswordChar = true;
         m_aRepeatTextBox.Bounds = new Rectangle(192, nY, 312, 21);
         m_aRepeatTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         m_aRepeatTextBox.TabIndex = 3;
         nY += 38;

         // adjust form height
         ClientSize = new Size(520, nY + 56);

         // Panel

         m_aPanel.BackColor = Galvira.Windows.Forms.Theme.CommandAreaFillColor;
         m_aPanel.Bounds = new Rectangle(0, nY, aControlSize.Width, 56);
         m_aPanel.Dock = DockStyle.Bottom;
         m_aPanel.TabIndex = 4;

         // OK button

         m_aOKButton.Font = Galvira.Windows.Forms.Theme.ControlFont;
         m_aOKButton.FlatStyle = FlatStyle.System;
         m_aOKButton.DialogResult = DialogResult.None;
         m_aOKButton.Text = Util.Txt.Get("OK");
         m_aOKButton.Bounds = new Rectangle(aControlSize.Width - 208, 16, 88, 24);
         m_aOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

         // Cancel button

         m_aCancelButton.Font = Galvira.Windows.Forms.Theme.ControlFont;
         m_aCancelButton.FlatStyle = FlatStyle.System;
         m_aCancelButton.DialogResult = DialogResult.Cancel;
         m_aCancelButton.Text = Util.Txt.Get("Cancel");
         m_aCancelButton.Bounds = new Rectangle(aControlSize.Width - 104, 16, 88, 24);
         m_aCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

         // assign parents
         m_aHeadingLabel.Parent = this;
         m_aPromptLabel.Parent = this;

         if (fContactDetails)
         {
            m_aContactNameLabel.Parent = this;
            m_aContactNameTextBox.Parent = this;

            m_aHostLabel.Parent = this;
            m_aHostTextBox.Parent = this;

            m_aUserLabel.Parent = this;
            m_aUserTextBox.Parent = this;
         }

         m_aOldPasswordLabel.Parent = this;
         m_aOldPasswordTextBox.Parent = this;

         m_aNewPasswordLabel.Parent = this;
         m_aNewPasswordTextBox.Parent = this;

         m_aRepeatLabel.Parent = this;
         m_aRepeatTextBox.Parent = this;

         m_aPanel.Parent = this;

         m_aOKButton.Parent = m_aPanel;
         m_aCancelButton.Parent = m_aPanel;

         m_aPanel.ResumeLayout(false);

         ResumeLayout(false);

         // add event handler methods

         m_aOldPasswordTextBox.TextChanged += new EventHandler(PasswordTextBox_TextChanged);
         m_aNewPasswordTextBox.TextChanged += new EventHandler(PasswordTextBox_TextChanged);
         m_aRepeatTextBox.TextChanged += new EventHandler(PasswordTextBox_TextChanged);

         m_aOKButton.Click += new EventHandler(OKButton_Click);
      }

      //---------------------------------------------------------------------
      // Event handler methods
      //---------------------------------------------------------------------

      private void PasswordTextBox_TextChanged(object sender, EventArgs e)
      {
         // All three password boxes share this handler, so any edit updates the OK state.
         _Acceptable();
      }

      //---------------------------------------------------------------------

      private void OKButton_Click(object sender, EventArgs e)
      {
         // When ShowWarning returns false, focus returns to the box and the dialog stays open;
         // when it returns true, the empty value is accepted and checks continue.
         if (m_aOldPasswordTextBox.TextLength == 0
               && !Util.Txt.ShowWarning("EbicsChangePasswordForm_OldPasswordEmpty"))
         {
            m_aOldPasswordTextBox.Select();
            return;
         }

         if (m_aNewPasswordTextBox.TextLength == 0
               && !Util.Txt.ShowWarning("EbicsChangePasswordForm_NewPasswordEmpty"))
         {
            m_aNewPasswordTextBox.Select();
            return;
         }

         // _Acceptable compares only lengths, so entries such as "1234" and "1243" get past it and
         // are caught here.
         if (m_aNewPasswordTextBox.Text != m_aRepeatTextBox.Text)
         {
            Util.Txt.ShowError("EbicsChangePasswordForm_PasswordMismatch");

            // These are critical inputs, so clear them when there's a mismatch (security).
            m_aNewPasswordTextBox.Text = null;
            // Clearing both boxes raises TextChanged, which disables OK again when MinLength is
            // above zero.
            m_aRepeatTextBox.Text = null;

            m_aNewPasswordTextBox.Select();

            return;
         }

         // The OK button's own DialogResult is None, so the dialog closes with OK only through
         // this line, after all checks have passed.
         DialogResult = DialogResult.OK;
      }

      //---------------------------------------------------------------------
      // private fields
      //---------------------------------------------------------------------

      // Mono raises TextChanged when OldPassword is set to null before ShowDialog sets the info.
      private EbicsPasswordInfo m_aPasswordInfo = new EbicsPasswordInfo();
      /// <summary>
      /// Heading and prompt texts come from the password info on each ShowDialog call.
      /// </summary>
      private Label m_aHeadingLabel;
      private Label m_aPromptLabel;

      private Label m_aContactNameLabel;
      private TextBox m_aContactNameTextBox;

      private Label m_aHostLabel;
      private TextBox m_aHostTextBox;

      private Label m_aUserLabel;
      private TextBox m_aUserTextBox;

      private Label m_aOldPasswordLabel;
      /// <summary>
      /// Read and written through OldPassword; its label text comes from PasswordLabel.
      /// </summary>
      private TextBox m_aOldPasswordTextBox;

      private Label m_aNewPasswordLabel;
      private TextBox m_aNewPasswordTextBox;

      private Label m_aRepeatLabel;
      private TextBox m_aRepeatTextBox;

      private Panel m_aPanel;
      private Button m_aOKButton;
      private Button m_aCancelButton;

      //---------------------------------------------------------------------

      private void _Acceptable()
      {
         // With MinLength 4, old "1234", new "56789" and repeat "5678" give lengths 5 and 4, so OK
         // stays disabled until the lengths match.
         m_aOKButton.Enabled =
               m_aOldPasswordTextBox.TextLength >= m_aPasswordInfo.MinLength
               && m_aNewPasswordTextBox.TextLength >= m_aPasswordInfo.MinLength
               && m_aNewPasswordTextBox.TextLength == m_aRepeatTextBox.TextLength;
      }
   }
}
