/*
 * Five wizard pages for setting up an EBICS connection: entering and testing the bank host ID and
 * URL, downloading and showing the bank key fingerprints, sending the user keys and printing the
 * INI letter, choosing a key file, and entering its password. Each page builds its controls once
 * in its constructor. The page overrides receive the EbicsWizard as their context argument, while
 * click and key handlers fetch it from Wizard.Context. All work and state live in that EbicsWizard
 * and its Contact; the pages only collect input, call into it, and keep Wizard.NextEnabled in line
 * with what it reports.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galvira.EBICS;
using Galvira.Util;
using Galvira.Windows.Forms;

namespace Galvira.EBICS.Admin
{
  //============================================================================

  internal class EbicsWizardHostInfo: WizardPanel
  {
    //==========================================================================

    public EbicsWizardHostInfo(): base(
      Txt.Get("EbicsWizardHostInfo_Heading"),
      Txt.Get("EbicsWizardHostInfo_Info"))
    {
      // Both images are loaded once per page; _UpdateNextButton shows the check image on the test
      // link after a successful test and the bullet image otherwise.
      m_aBulletImage = Resources.LoadBitmap("Galvira.Admin.Bullet.png");
      m_aCheckImage = Resources.LoadBitmap("Galvira.Admin.Check.png");

      m_aHostIDComboBox = new ComboBox();
      m_aHostURLComboBox = new ComboBox();

      AddHeading(Txt.Get("EbicsWizardHostInfo_HostIDLabel"), 32);

      m_aHostIDComboBox.Font = Theme.ControlFont;
      m_aHostIDComboBox.ForeColor = Theme.ControlForeColor;
      // MaxLength only limits what the user types. Text set in code, such as the contact value in
      // OnPanelEnter, is not limited by it, so Test_Click checks the length again after trimming.
      m_aHostIDComboBox.MaxLength = EbicsContact.MAXHOSTIDLENGTH;
      m_aHostIDComboBox.KeyPress += new KeyPressEventHandler(HostIDTextBox_KeyPress);
      m_aHostIDComboBox.TextChanged += new EventHandler(HostIDTextBox_TextChanged);
      // When focus leaves the host ID box, a known URL for that ID is filled into the URL box.
      m_aHostIDComboBox.LostFocus += new EventHandler(HostIDTextBox_LostFocus);
      AddControl(m_aHostIDComboBox, 32, 24);
      AddSpace(16);

      AddHeading(Txt.Get("EbicsWizardHostInfo_HostURLLabel"), 32);

      m_aHostURLComboBox.Font = Theme.ControlFont;
      m_aHostURLComboBox.ForeColor = Theme.ControlForeColor;
      m_aHostURLComboBox.MaxLength = 256;
      m_aHostURLComboBox.KeyPress += new KeyPressEventHandler(HostURLTextBox_KeyPress);
      m_aHostURLComboBox.TextChanged += new EventHandler(HostURLTextBox_TextChanged);
      AddControl(m_aHostURLComboBox, 32, 24);
      AddSpace(16);

      // AddCommandLink returns the link's picture box and labels through out parameters; the
      // picture box is what _UpdateNextButton swaps between bullet and check.
      AddCommandLink(
        m_aBulletImage,
        Txt.Get("EbicsWizardHostInfo_TestHeading"),
        Txt.Get("EbicsWizardHostInfo_TestBodyText"),
        new EventHandler(Test_Click),
        out m_aTestPictureBox,
        out m_aTestHeadingLabel,
        out m_aTestBodyTextLabel);

      DragDropHelper.Install(m_aHostIDComboBox);
      DragDropHelper.Install(m_aHostURLComboBox);
    }

    //==========================================================================

    protected internal override void OnPanelEnter(object aContext)
    {
      // The context must be the EbicsWizard; any other object makes this cast throw
      // InvalidCastException.
      EbicsWizard aWizard = (EbicsWizard)aContext;

      // Both lists are cleared before refilling, so entering the page again does not pile up
      // entries from earlier visits. Stored contacts that share a host ID or URL still each add
      // their own entry.
      m_aHostIDComboBox.Items.Clear();
      m_aHostURLComboBox.Items.Clear();
      EbicsContact[] aContacts = aWizard.SecurityMedium.GetStoredContacts();
      if (aContacts != null)
      {
        foreach (EbicsContact aContact in aContacts)
        {
          // Null values are skipped one field at a time, so the two lists can differ in length and
          // the same index need not belong to the same contact.
          if (aContact.HostID != null)
            m_aHostIDComboBox.Items.Add(aContact.HostID);
          if (aContact.HostURL != null)
            m_aHostURLComboBox.Items.Add(aContact.HostURL.ToString());
        }
      }

      // Setting Text raises the TextChanged handlers, which clear the tested flag and call
      // _UpdateNextButton before the explicit reset below.
      m_aHostIDComboBox.Text = aWizard.Contact.HostID;
      m_aHostURLComboBox.Text = aWizard.Contact.HostURL;

      // A stored value is picked only when the box is still empty and there is exactly one
      // candidate. For example, a new contact and one stored contact preselect that contact's host
      // ID; two stored contacts leave the box empty for the user to choose.
      if (m_aHostIDComboBox.Text == "" && m_aHostIDComboBox.Items.Count == 1)
        m_aHostIDComboBox.SelectedIndex = 0;
      if (m_aHostURLComboBox.Text == "" && m_aHostURLComboBox.Items.Count == 1)
        m_aHostURLComboBox.SelectedIndex = 0;

      // Every entry into the page requires a new test, even if the values are the same as on the
      // last visit.
      m_fHaveTestedHostInfo = false;
    }

    //==========================================================================

    protected internal override void OnPanelActivate(object aContext)
    {
      // Brings the test image and the Next button in line with the flag that OnPanelEnter has just
      // cleared.
      _UpdateNextButton();

      // The whole host ID is selected before focusing, so typing replaces it instead of adding to
      // it.
      m_aHostIDComboBox.SelectAll();
      m_aHostIDComboBox.Select();
    }

    //==========================================================================

    protected internal override bool OnPanelNext(object aContext)
    {
      // Next succeeds only after Test_Click has passed and neither box has been edited since,
      // because both TextChanged handlers clear this flag.
      return m_fHaveTestedHostInfo;
    }

    //==========================================================================

    private void HostIDTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter in the host ID box moves to the URL box instead of advancing the wizard, and marking
      // the key as handled stops any further processing of it.
      if (e.KeyChar == '\r')
      {
        m_aHostURLComboBox.SelectAll();
        m_aHostURLComboBox.Select();
        e.Handled = true;
      }
    }

    //==========================================================================

    private void HostIDTextBox_TextChanged(object sender, EventArgs e)
    {
      // Any edit to the host ID invalidates an earlier successful test.
      m_fHaveTestedHostInfo = false;
      _UpdateNextButton();
    }

    //==========================================================================

    private void HostIDTextBox_LostFocus(object sender, EventArgs e)
    {
      // A blank or whitespace-only ID skips the lookup, so the URL box is left as it is.
      string sHostID = m_aHostIDComboBox.Text.Trim();
      if (!String.IsNullOrEmpty(sHostID))
      {
        // A known URL replaces whatever is in the URL box, including a value the user typed.
        // Setting that Text raises HostURLTextBox_TextChanged, which clears the tested flag again.
        string sHostURL = EbicsUtil.GetKnownHostURL(sHostID);
        if (!String.IsNullOrEmpty(sHostURL))
          m_aHostURLComboBox.Text = sHostURL;
      }
    }

    //==========================================================================

    private void HostURLTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter in the URL box asks the wizard for its next step directly; it does not run the test
      // first.
      if (e.KeyChar == '\r')
      {
        Wizard.Next();
        e.Handled = true;
      }
    }

    //==========================================================================

    private void HostURLTextBox_TextChanged(object sender, EventArgs e)
    {
      // Any edit to the URL invalidates an earlier successful test, just as the host ID handler
      // does.
      m_fHaveTestedHostInfo = false;
      _UpdateNextButton();
    }

    //==========================================================================

    private void Test_Click(object sender, EventArgs e)
    {
      // Event handlers get no context argument, so the EbicsWizard is taken from Wizard.Context.
      EbicsWizard aWizard = (EbicsWizard)Wizard.Context;

      string sHostID = m_aHostIDComboBox.Text.Trim();
      // The ID is checked after trimming, so "  ABC " is tested as "ABC"; an all-blank entry or
      // one longer than MAXHOSTIDLENGTH shows an error and returns focus to the box.
      if (sHostID == String.Empty || sHostID.Length > EbicsContact.MAXHOSTIDLENGTH)
      {
        Txt.ShowError("EbicsWizardHostInfo_BadHostID");
        m_aHostIDComboBox.Select();
        return;
      }

      string sHostURL = m_aHostURLComboBox.Text.Trim();
      // Both a string the Uri constructor rejects (an empty or relative string throws
      // UriFormatException) and a non-HTTPS address lead to the same error below, because the
      // caught exception leaves aHostURL null.
      Uri aHostURL = null;
      try
      {
        aHostURL = new Uri(sHostURL);
      }
      catch (UriFormatException)
      {
      }
      if (aHostURL == null || aHostURL.Scheme != Uri.UriSchemeHttps)
      {
        Txt.ShowError("EbicsWizardHostInfo_BadURL");
        m_aHostURLComboBox.SelectAll();
        m_aHostURLComboBox.Select();
        return;
      }

      // The trimmed text is passed on, not the parsed Uri. A zero result counts as failure, and
      // any nonzero version counts as a successful contact with the host.
      EbicsVersion aVersion = aWizard.RequestHostInfos(Wizard, sHostID, sHostURL);
      if (aVersion != 0)
      {
        // The contact is changed only on success, with the three assignments bracketed by
        // BeginUpdate and EndUpdate, so a failed test leaves the stored host ID, URL and version
        // as they were.
        aWizard.Contact.BeginUpdate();
        aWizard.Contact.HostID = sHostID;
        aWizard.Contact.HostURL = sHostURL;
        aWizard.Contact.Version = aVersion;
        aWizard.Contact.EndUpdate();
        m_fHaveTestedHostInfo = true;
      }
      else
      {
        // A failed retest of unchanged values also clears a flag that an earlier passing test had
        // set.
        m_fHaveTestedHostInfo = false;
      }
      _UpdateNextButton();
    }

    //==========================================================================

    private void _UpdateNextButton()
    {
      // The single place that turns the tested flag into the link image and the Next button state.
      m_aTestPictureBox.Image = (m_fHaveTestedHostInfo ? m_aCheckImage : m_aBulletImage);
      Wizard.NextEnabled = m_fHaveTestedHostInfo;
    }

    //==========================================================================

    private Image m_aBulletImage;
    private Image m_aCheckImage;

    private ComboBox m_aHostIDComboBox;
    private ComboBox m_aHostURLComboBox;
    private PictureBox m_aTestPictureBox;
    private LinkLabel m_aTestHeadingLabel;
    private Label m_aTestBodyTextLabel;

    /// <summary>
    /// True only between a successful Test_Click and the next edit of either box or the next
    /// OnPanelEnter.
    /// </summary>
    private bool m_fHaveTestedHostInfo;
  }

  //============================================================================

  internal class EbicsWizardInitBankKeys: WizardPanel
  {
    //==========================================================================

    public EbicsWizardInitBankKeys(): base(
      Txt.Get("EbicsWizardInitBankKeys_Heading"),
      Txt.Get("EbicsWizardInitBankKeys_Info"))
    {
      // The bullet and check images mark the download link as open or done.
      m_aBulletImage = Resources.LoadBitmap("Galvira.Admin.Bullet.png");
      m_aCheckImage = Resources.LoadBitmap("Galvira.Admin.Check.png");

      AddCommandLink(
        m_aBulletImage,
        Txt.Get("EbicsWizardInitBankKeys_DownloadBankKeysHeading"),
        Txt.Get("EbicsWizardInitBankKeys_DownloadBankKeysBodyText"),
        new EventHandler(DownloadBankKeys_Click),
        out m_aDownloadBankKeysPictureBox,
        out m_aDownloadBankKeysLabel,
        out m_aDownloadBankKeysSubLabel);

      AddHeading(Txt.Get("EbicsWizardInitBankKeys_HashValueHeading"), 32);
      AddBodyText(Txt.Get("EbicsWizardInitBankKeys_HashValueBodyText"), 32, 2);

      // Two read-only boxes, one for the Aut and one for the Enc bank key fingerprint, filled by
      // _SetTextBoxFingerprint.
      m_aHashValueAutTextBox = new TextBox();
      // This 10-point font is kept only while no fingerprint is shown; _SetTextBoxFingerprint
      // replaces it with a size that fits.
      m_aHashValueAutTextBox.Font = new Font("Lucida Console", 10.0f, FontStyle.Regular);
      m_aHashValueAutTextBox.ForeColor = Theme.ControlForeColor;
      m_aHashValueAutTextBox.TextAlign = HorizontalAlignment.Center;
      m_aHashValueAutTextBox.CharacterCasing = CharacterCasing.Upper;
      // Multiline with WordWrap lets a long fingerprint break over lines, and the font fitting
      // loop works within this fixed box size.
      m_aHashValueAutTextBox.Multiline = true;
      m_aHashValueAutTextBox.ReadOnly = true;
      m_aHashValueAutTextBox.WordWrap = true;
      AddControl(m_aHashValueAutTextBox, 32, 44);
      AddSpace(8);

      m_aHashValueEncTextBox = new TextBox();
      m_aHashValueEncTextBox.Font = new Font("Lucida Console", 10.0f, FontStyle.Regular);
      m_aHashValueEncTextBox.ForeColor = Theme.ControlForeColor;
      m_aHashValueEncTextBox.TextAlign = HorizontalAlignment.Center;
      m_aHashValueEncTextBox.CharacterCasing = CharacterCasing.Upper;
      m_aHashValueEncTextBox.Multiline = true;
      m_aHashValueEncTextBox.ReadOnly = true;
      m_aHashValueEncTextBox.WordWrap = true;
      AddControl(m_aHashValueEncTextBox, 32, 44);
    }

    //==========================================================================

    protected internal override void OnPanelActivate(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;
      // The fingerprints are read from the wizard on every activation, so keys downloaded earlier
      // are shown when the user returns to the page.
      _UpdateNextButton(aWizard);
    }

    //==========================================================================

    protected internal override bool OnPanelNext(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;
      // No check is repeated here: AcceptBankKeys is called and true is returned, so this page's
      // only gate is the NextEnabled value set by _UpdateNextButton.
      aWizard.AcceptBankKeys();
      return true;
    }

    //==========================================================================

    private void DownloadBankKeys_Click(object sender, EventArgs e)
    {
      EbicsWizard aWizard = (EbicsWizard)Wizard.Context;
      // The fingerprints are read again after the download attempt; if they are still null, the
      // link stays on the bullet image and Next stays off.
      aWizard.DownloadBankKeys(Wizard);
      _UpdateNextButton(aWizard);
    }

    //==========================================================================

    private void _UpdateNextButton(EbicsWizard aWizard)
    {
      // A null fingerprint means that key is not available. Both must be present: with Aut present
      // and Enc null, the Aut box shows its value while the link keeps the bullet and Next stays
      // disabled.
      string sBankAutKeyFP = aWizard.GetBankAutKeyFingerprint();
      string sBankEncKeyFP = aWizard.GetBankEncKeyFingerprint();
      _SetTextBoxFingerprint(m_aHashValueAutTextBox, sBankAutKeyFP);
      _SetTextBoxFingerprint(m_aHashValueEncTextBox, sBankEncKeyFP);

      if (sBankAutKeyFP != null && sBankEncKeyFP != null)
      {
        m_aDownloadBankKeysPictureBox.Image = m_aCheckImage;
        m_aDownloadBankKeysSubLabel.Text = Galvira.Util.Txt.Get("EbicsWizardInitBankKeys_DownloadBankKeysDone");
        Wizard.NextEnabled = true;
      }
      else
      {
        m_aDownloadBankKeysPictureBox.Image = m_aBulletImage;
        m_aDownloadBankKeysSubLabel.Text = Galvira.Util.Txt.Get("EbicsWizardInitBankKeys_DownloadBankKeysBodyText");
        Wizard.NextEnabled = false;
      }
    }

    //==========================================================================

    private void _SetTextBoxFingerprint(TextBox aTextBox, string sFingerprint)
    {
      // Text is assigned before the null check, so a null fingerprint clears the box instead of
      // leaving an old value; in that case the font keeps whatever size it last had.
      aTextBox.Text = sFingerprint;

      if (sFingerprint == null)
        return;

      // Adjust font size to make fingerprint fit into text box.

      for (float fSize = 14.0f; fSize > 6.0f; fSize -= 0.25f)
      {
        aTextBox.Font = new Font("Lucida Console", fSize, FontStyle.Regular);
        // The box's current size is passed as the proposed size, and the result is compared
        // against both dimensions.
        Size aSize = aTextBox.GetPreferredSize(aTextBox.Size);
        if (aSize.Height <= aTextBox.Height && aSize.Width <= aTextBox.Width)
          break;
      }
    }

    //==========================================================================

    private Image m_aBulletImage;
    private Image m_aCheckImage;

    private PictureBox m_aDownloadBankKeysPictureBox;
    private LinkLabel m_aDownloadBankKeysLabel;
    private Label m_aDownloadBankKeysSubLabel;

    private TextBox m_aHashValueAutTextBox;
    private TextBox m_aHashValueEncTextBox;
  }

  //============================================================================

  internal class EbicsWizardInitUserKeys: WizardPanel
  {
    //==========================================================================

    public EbicsWizardInitUserKeys(): base(
      Txt.Get("EbicsWizardInitUserKeys_Heading"),
      Txt.Get("EbicsWizardInitUserKeys_Info"))
    {
      // The bullet marks an open step and the check marks a finished one, on both command links.
      m_aBulletImage = Resources.LoadBitmap("Galvira.Admin.Bullet.png");
      m_aCheckImage = Resources.LoadBitmap("Galvira.Admin.Check.png");

      AddCommandLink(
        m_aBulletImage,
        Txt.Get("EbicsWizardInitUserKeys_SendUserKeysHeading"),
        Txt.Get("EbicsWizardInitUserKeys_SendUserKeysBodyText"),
        new EventHandler(SendUserKeys_Click),
        out m_aSendUserKeysPictureBox,
        out m_aSendUserKeysHeadingLabel,
        out m_aSendUserKeysBodyTextLabel);

      AddSpace(8);

      // The INI letter link starts out in place but is hidden by _UpdateNextButton until the user
      // keys have been sent.
      AddCommandLink(
        m_aBulletImage,
        Txt.Get("EbicsWizardInitUserKeys_IniLetterHeading"),
        Txt.Get("EbicsWizardInitUserKeys_IniLetterBodyText"),
        new EventHandler(IniLetter_Click),
        out m_aIniLetterPictureBox,
        out m_aIniLetterHeadingLabel,
        out m_aIniLetterBodyTextLabel);

      // Used only in the KeysReady state when SendUserKeys has returned a message.
      m_aWarningBulletImage = Resources.LoadBitmap("Galvira.Admin.WarningBullet.png");
    }

    //==========================================================================

    protected internal override void OnPanelActivate(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;
      // The link states and Next are worked out fresh from the wizard's key status on every
      // activation.
      _UpdateNextButton(aWizard);
    }

    //==========================================================================

    private void SendUserKeys_Click(object sender, EventArgs e)
    {
      EbicsWizard aWizard = (EbicsWizard)Wizard.Context;
      // The returned string is stored and shown later: non-null turns the KeysReady view into
      // warnings that display it, and null shows the normal done texts. It is replaced only by the
      // next send.
      m_sSendUserKeysResult = aWizard.SendUserKeys(Wizard);
      _UpdateNextButton(aWizard);
    }

    //==========================================================================

    private void IniLetter_Click(object sender, EventArgs e)
    {
      EbicsWizard aWizard = (EbicsWizard)Wizard.Context;
      // The status is read again after printing, so a change to KeysReady enables Next right away.
      aWizard.PrintUserKeysIniLetter();
      _UpdateNextButton(aWizard);
    }

    //==========================================================================

    private void _UpdateNextButton(EbicsWizard aWizard)
    {
      // Four statuses are handled. Any other value leaves every control, and NextEnabled, as the
      // last call set them.
      switch (aWizard.GetUserKeysStatus())
      {
        // No keys sent yet: the send link is active, the letter link is hidden and Next is off.
        case EbicsUserKeysStatus.KeysMissing:
          m_aSendUserKeysPictureBox.Image = m_aBulletImage;
          m_aSendUserKeysBodyTextLabel.Text = Txt.Get("EbicsWizardInitUserKeys_SendUserKeysBodyText");
          m_aSendUserKeysPictureBox.Enabled = true;
          m_aSendUserKeysHeadingLabel.Enabled = true;
          m_aSendUserKeysBodyTextLabel.Enabled = true;
          m_aIniLetterPictureBox.Visible = false;
          m_aIniLetterHeadingLabel.Visible = false;
          m_aIniLetterBodyTextLabel.Visible = false;
          Wizard.NextEnabled = false;
          break;

        // Invalid keys: the send link is disabled and shows the bad-key text, so nothing can be
        // sent from here; the letter link stays hidden.
        case EbicsUserKeysStatus.KeysInvalid:
          m_aSendUserKeysPictureBox.Image = m_aBulletImage;
          m_aSendUserKeysBodyTextLabel.Text = Txt.Get("EbicsWizardInitUserKeys_SendUserKeysBadKey");
          m_aSendUserKeysPictureBox.Enabled = false;
          m_aSendUserKeysHeadingLabel.Enabled = false;
          m_aSendUserKeysBodyTextLabel.Enabled = false;
          m_aIniLetterPictureBox.Visible = false;
          m_aIniLetterHeadingLabel.Visible = false;
          m_aIniLetterBodyTextLabel.Visible = false;
          Wizard.NextEnabled = false;
          break;

        // Keys sent but the letter is still needed: the send link shows done, the letter link
        // appears with a bullet, and Next stays off until the status reaches KeysReady.
        case EbicsUserKeysStatus.KeysIniLetterNeeded:
          m_aSendUserKeysPictureBox.Image = m_aCheckImage;
          m_aSendUserKeysBodyTextLabel.Text = Txt.Get("EbicsWizardInitUserKeys_SendUserKeysDone");
          m_aSendUserKeysPictureBox.Enabled = true;
          m_aSendUserKeysHeadingLabel.Enabled = true;
          m_aSendUserKeysBodyTextLabel.Enabled = true;
          m_aIniLetterPictureBox.Image = m_aBulletImage;
          m_aIniLetterBodyTextLabel.Text = Txt.Get("EbicsWizardInitUserKeys_IniLetterBodyText");
          m_aIniLetterPictureBox.Visible = true;
          m_aIniLetterHeadingLabel.Visible = true;
          m_aIniLetterBodyTextLabel.Visible = true;
          Wizard.NextEnabled = false;
          break;

        case EbicsUserKeysStatus.KeysReady:
          // For example, when a send message is stored and the status is ready, both links show
          // the warning bullet, the message replaces the send body text, and the letter text goes
          // back to its prompt instead of the done text. Next is enabled either way.
          if (m_sSendUserKeysResult != null)
          {
            m_aSendUserKeysPictureBox.Image = m_aWarningBulletImage;
            m_aSendUserKeysBodyTextLabel.Text = m_sSendUserKeysResult;
            m_aIniLetterPictureBox.Image = m_aWarningBulletImage;
            m_aIniLetterBodyTextLabel.Text = Txt.Get("EbicsWizardInitUserKeys_IniLetterBodyText");
          }
          else
          {
            m_aSendUserKeysPictureBox.Image = m_aCheckImage;
            m_aSendUserKeysBodyTextLabel.Text = Txt.Get("EbicsWizardInitUserKeys_SendUserKeysDone");
            m_aIniLetterPictureBox.Image = m_aCheckImage;
            m_aIniLetterBodyTextLabel.Text = Txt.Get("EbicsWizardInitUserKeys_IniLetterDone");
          }
          m_aSendUserKeysPictureBox.Enabled = true;
          m_aSendUserKeysHeadingLabel.Enabled = true;
          m_aSendUserKeysBodyTextLabel.Enabled = true;
          m_aIniLetterPictureBox.Visible = true;
          m_aIniLetterHeadingLabel.Visible = true;
          m_aIniLetterBodyTextLabel.Visible = true;
          Wizard.NextEnabled = true;
          break;
      }
    }

    //==========================================================================

    private Image m_aBulletImage;
    private Image m_aCheckImage;

    private PictureBox m_aSendUserKeysPictureBox;
    private LinkLabel m_aSendUserKeysHeadingLabel;
    private Label m_aSendUserKeysBodyTextLabel;

    private PictureBox m_aIniLetterPictureBox;
    private LinkLabel m_aIniLetterHeadingLabel;
    private Label m_aIniLetterBodyTextLabel;

    private Image m_aWarningBulletImage;
    private string m_sSendUserKeysResult;
  }

  //============================================================================

  internal class EbicsWizardKeyFile: WizardPanel
  {
    //==========================================================================

    public EbicsWizardKeyFile(): base(
      Txt.Get("EbicsWizardKeyFile_Heading"),
      Txt.Get("EbicsWizardKeyFile_Info"))
    {
      m_aKeyFileTextBox = new TextBox();
      m_aKeyFileBrowseButton = new Button();

      AddHeading(Txt.Get("EbicsWizardKeyFile_FileNameLabel"), 32);

      m_aKeyFileTextBox.Font = Theme.ControlFont;
      m_aKeyFileTextBox.ForeColor = Theme.ControlForeColor;
      // Length limit for a typed path; a path set by Browse or assigned in code is not limited by
      // it.
      m_aKeyFileTextBox.MaxLength = 260;
      m_aKeyFileTextBox.KeyPress += new KeyPressEventHandler(KeyFileTextBox_KeyPress);
      m_aKeyFileTextBox.TextChanged += new EventHandler(KeyFileTextBox_TextChanged);
      AddControl(m_aKeyFileTextBox, 32, 24);
      // Make room for "Browse...".
      m_aKeyFileTextBox.Width = m_aKeyFileTextBox.Width - 32;

      m_aKeyFileBrowseButton.FlatStyle = FlatStyle.System;
      // The text box was narrowed by 32, which is an 8-pixel gap plus this 24-pixel button, so the
      // button's right edge lands where the text box originally ended. It shares the box's top and
      // height.
      m_aKeyFileBrowseButton.Bounds = new Rectangle(
        m_aKeyFileTextBox.Right + 8, m_aKeyFileTextBox.Top,
        24, m_aKeyFileTextBox.Height);
      m_aKeyFileBrowseButton.Text = Txt.Get("EbicsWizardKeyFile_BrowseButton");
      m_aKeyFileBrowseButton.Click += new EventHandler(KeyFileBrowseButton_Click);
      // The button is attached by setting Parent instead of going through AddControl, so its
      // position comes only from the Bounds computed above.
      m_aKeyFileBrowseButton.Parent = this;
      AddSpace(8);

      // Unlike the other pages, this link is added without out parameters because its picture
      // never changes. Its handler browses with the create flag set to true.
      AddCommandLink(
        Resources.LoadBitmap("Galvira.Admin.Bullet.png"),
        Txt.Get("EbicsWizardKeyFile_CreateKeyFileHeading"),
        Txt.Get("EbicsWizardKeyFile_CreateKeyFileBodyText"),
        new EventHandler(CreateKeyFile_Click));

      DragDropHelper.Install(m_aKeyFileTextBox);
    }

    //==========================================================================

    protected internal override void OnPanelEnter(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;
      // The box is filled from the contact's SecurityMediumID every time the page is entered.
      m_aKeyFileTextBox.Text = aWizard.Contact.SecurityMediumID;
    }

    //==========================================================================

    protected internal override void OnPanelActivate(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;
      // ResetContext runs on every activation, including returns to this page, not only on the
      // first entry.
      aWizard.ResetContext();

      _UpdateNextButton();
      m_aKeyFileTextBox.SelectAll();
      m_aKeyFileTextBox.Select();
    }

    //==========================================================================

    protected internal override bool OnPanelNext(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;

      // A blank path gets an info message rather than an error, and focus goes back to the box.
      string sPath = m_aKeyFileTextBox.Text.Trim();
      if (sPath == string.Empty)
      {
        Txt.ShowInfo("EbicsWizardKeyFile_FileNameRequired");
        m_aKeyFileTextBox.Select();
        return false;
      }

      // SelectKeyFile makes the decision and its result is passed back unchanged; on failure the
      // text is selected so it can be corrected.
      bool fResult = aWizard.SelectKeyFile(sPath);
      if (!fResult)
      {
        m_aKeyFileTextBox.SelectAll();
        m_aKeyFileTextBox.Select();
      }
      return fResult;
    }

    //==========================================================================

    private void KeyFileTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter in the path box asks the wizard for its next step, which runs OnPanelNext's checks.
      if (e.KeyChar == '\r')
      {
        Wizard.Next();
        e.Handled = true;
      }
    }

    //==========================================================================

    private void KeyFileTextBox_TextChanged(object sender, EventArgs e)
    {
      // Next is enabled for any non-blank path; whether the file is usable is checked only through
      // SelectKeyFile.
      _UpdateNextButton();
    }

    //==========================================================================

    private void KeyFileBrowseButton_Click(object sender, EventArgs e)
    {
      // The false flag browses for an existing file. A null result leaves the typed path as it
      // was.
      string sPath = EbicsAdmin.BrowseForKeyFile(Wizard.Text, m_aKeyFileTextBox.Text.Trim(), false);
      if (sPath != null)
      {
        m_aKeyFileTextBox.Text = sPath;
        m_aKeyFileTextBox.SelectAll();
        m_aKeyFileTextBox.Select();
      }
    }

    //==========================================================================

    private void CreateKeyFile_Click(object sender, EventArgs e)
    {
      // Unlike the Browse button, the box is selected and focused even when nothing was chosen.
      string sPath = EbicsAdmin.BrowseForKeyFile(Wizard.Text, m_aKeyFileTextBox.Text.Trim(), true);
      if (sPath != null)
        m_aKeyFileTextBox.Text = sPath;

      m_aKeyFileTextBox.SelectAll();
      m_aKeyFileTextBox.Select();
    }

    //==========================================================================

    private void _UpdateNextButton()
    {
      Wizard.NextEnabled = m_aKeyFileTextBox.Text.Trim() != string.Empty;
    }

    //==========================================================================

    private TextBox m_aKeyFileTextBox;
    private Button m_aKeyFileBrowseButton;
  }

  //============================================================================

  internal class EbicsWizardKeyFilePassword: WizardPanel
  {
    //==========================================================================

    public EbicsWizardKeyFilePassword(): base(
      Txt.Get("EbicsWizardKeyFilePassword_Heading"),
      Txt.Get("EbicsWizardKeyFilePassword_Info"))
    {
      m_aPasswordTextBox = new TextBox();
      m_aRepeatTextBox = new TextBox();

      AddHeading(Txt.Get("EbicsWizardKeyFilePassword_PasswordLabel"), 32);

      m_aPasswordTextBox.Font = Theme.ControlFont;
      m_aPasswordTextBox.ForeColor = Theme.ControlForeColor;
      m_aPasswordTextBox.MaxLength = 256;
      // Both password boxes mask their input with the system password character.
      m_aPasswordTextBox.UseSystemPasswordChar = true;
      m_aPasswordTextBox.KeyPress += new KeyPressEventHandler(PasswordTextBox_KeyPress);
      m_aPasswordTextBox.TextChanged += new EventHandler(PasswordTextBox_TextChanged);
      AddControl(m_aPasswordTextBox, 32, 24);
      AddSpace(8);

      // The label is kept so it can be hidden and shown together with the repeat box.
      m_aRepeatBodyTextLabel = AddBodyText(Txt.Get("EbicsWizardKeyFilePassword_RepeatBodyText"), 32, 2);

      m_aRepeatTextBox.Font = Theme.ControlFont;
      m_aRepeatTextBox.ForeColor = Theme.ControlForeColor;
      m_aRepeatTextBox.MaxLength = 256;
      m_aRepeatTextBox.UseSystemPasswordChar = true;
      m_aRepeatTextBox.KeyPress += new KeyPressEventHandler(RepeatTextBox_KeyPress);
      m_aRepeatTextBox.TextChanged += new EventHandler(RepeatTextBox_TextChanged);
      AddControl(m_aRepeatTextBox, 32, 24);

      DragDropHelper.Install(m_aPasswordTextBox);
      DragDropHelper.Install(m_aRepeatTextBox);

      NeverComeBack = true;
    }

    //==========================================================================

    protected internal override void OnPanelActivate(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;
      // The create flag is copied first because _UpdateRepeat and _UpdateNextButton both read it.
      // In create mode the repeat box is shown and its length must match the password.
      m_fCreate = aWizard.CreateKeyFile;

      // _UpdateRepeat may clear the repeat box, and _UpdateNextButton then works out Next from the
      // result.
      _UpdateRepeat();
      _UpdateNextButton();
      m_aPasswordTextBox.Select();
    }

    //==========================================================================

    protected internal override bool OnPanelNext(object aContext)
    {
      EbicsWizard aWizard = (EbicsWizard)aContext;

      // Both values are read and then cleared at once, so every exit below, whether success or
      // failure, leaves the boxes empty and a retry means typing again. Clearing raises
      // TextChanged, and with both boxes empty their lengths match and Next is enabled.
      string sPassword = m_aPasswordTextBox.Text;
      string sRepeat = m_aRepeatTextBox.Text;
      m_aPasswordTextBox.Text = null;
      m_aRepeatTextBox.Text = null;

      // The match is checked only when creating a key file; when opening one, the repeat box is
      // hidden and empty.
      if (m_fCreate && sPassword != sRepeat)
      {
        Txt.ShowError("EbicsWizardKeyFilePassword_RepeatMismatch");
        m_aPasswordTextBox.Select();
        return false;
      }

      // An empty password goes on only when the user confirms the warning. When creating with both
      // boxes empty, the mismatch check passes because "" equals "", and this warning then
      // applies.
      if (sPassword == string.Empty)
      {
        if (!Txt.ShowWarning(
          "EbicsWizardKeyFilePassword_EmptyPassword"))
        {
          m_aPasswordTextBox.Select();
          return false;
        }
      }

      // Wrong or unusable passwords are handled by OpenKeyFile; a false result keeps the user on
      // this page with focus on the password box.
      if (!aWizard.OpenKeyFile(sPassword))
      {
        m_aPasswordTextBox.Select();
        return false;
      }

      return true;
    }

    //==========================================================================

    private void PasswordTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        // When creating, Enter moves to the repeat box; when opening, there is nothing to repeat,
        // so it asks for the next step.
        if (m_fCreate)
        {
          m_aRepeatTextBox.Select();
          e.Handled = true;
        }
        else
        {
          Wizard.Next();
          e.Handled = true;
        }
      }
    }

    //==========================================================================

    private void PasswordTextBox_TextChanged(object sender, EventArgs e)
    {
      _UpdateNextButton();
    }

    //==========================================================================

    private void RepeatTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter triggers Next only when the lengths match, the same rule _UpdateNextButton uses;
      // otherwise the key is left unhandled.
      if (e.KeyChar == '\r' &&
        m_aPasswordTextBox.TextLength == m_aRepeatTextBox.TextLength)
      {
        Wizard.Next();
        e.Handled = true;
      }
    }

    //==========================================================================

    private void RepeatTextBox_TextChanged(object sender, EventArgs e)
    {
      _UpdateNextButton();
    }

    //==========================================================================

    private void _UpdateRepeat()
    {
      if (m_fCreate)
      {
        m_aRepeatBodyTextLabel.Visible = true;
        m_aRepeatTextBox.Visible = true;
      }
      else
      {
        m_aRepeatBodyTextLabel.Visible = false;
        m_aRepeatTextBox.Visible = false;
        // Hiding the repeat box also clears it, so a value typed during an earlier create-mode
        // activation can't carry over.
        m_aRepeatTextBox.Text = null;
      }
    }

    //==========================================================================

    private void _UpdateNextButton()
    {
      bool fAllowNext = true;
      // Only the lengths are compared: "abc" and "abd" enable Next, and the real content
      // comparison happens in OnPanelNext.
      if (m_fCreate)
        fAllowNext = (m_aPasswordTextBox.TextLength == m_aRepeatTextBox.TextLength);
      Wizard.NextEnabled = fAllowNext;
    }

    //==========================================================================

    private TextBox m_aPasswordTextBox;
    private Label m_aRepeatBodyTextLabel;
    private TextBox m_aRepeatTextBox;

    /// <summary>
    /// Copied from EbicsWizard.CreateKeyFile on each activation; it picks create mode (repeat box,
    /// matching rule) or open mode.
    /// </summary>
    private bool m_fCreate;
  }

  //============================================================================
}
