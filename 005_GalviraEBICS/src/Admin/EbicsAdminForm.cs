/*
 * Shows the contacts of an IEbicsContactFolder in a sortable list and lets the user create, edit,
 * delete, import, export and synchronize them through a context menu, keyboard shortcuts and two
 * command links. The constructor builds every control, then installs event handlers, then fills
 * the list. Most actions act on exactly one selected contact, fetched through _GetSelectedContact.
 * Actions that change a contact or the folder end by calling _UpdateListView, which rebuilds every
 * row from the folder, reselects the affected contact and refreshes the command links. The list
 * icon for each contact shows its security medium and a status drawn from its bank keys and medium
 * file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Galvira.Util;
using Galvira.Crypto;
using Galvira.SmartCard;
using Galvira.Windows.Forms;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// The main EBICS administration dialog.
	/// </summary>

	public class EbicsAdminForm : Form
	{
		/// <summary>
		/// Supplied by the caller and never null; the source of every list row and the target of
		/// add and remove calls.
		/// </summary>
		private IEbicsContactFolder		m_aContactFolder;
		/// <summary>
		/// Bold font shared by every list item, created on first use in _UpdateListViewItem and
		/// released in Dispose.
		/// </summary>
		private Font					m_aBoldFont;

		private ContextMenu				m_aContextMenu;
		private MenuItem				m_aEditMenuItem;
		private MenuItem				m_aDeleteMenuItem;
		private MenuItem				m_aChangePasswordMenuItem;
		private MenuItem				m_aExportContactMenuItem;
		private MenuItem				m_aImportContactMenuItem;
		private MenuItem				m_aCreateIniLetterMenuItem;
		private MenuItem				m_aInitUserKeyMenuItem;
		private MenuItem				m_aInitSystemKeysMenuItem;
		private MenuItem				m_aInitBankKeysMenuItem;
		private MenuItem				m_aProtocolMenuItem;

		private ImageList				m_aImageList;
		private Label					m_aHeadingLabel;
		private ListView				m_aContactsListView;
		private Panel					m_aCommandPanel;
		private PictureBox				m_aNewContactPictureBox;
		private LinkLabel				m_aNewContactLinkLabel;
		private Label					m_aNewContactBodyText;
		private PictureBox				m_aSyncContactPictureBox;
		private LinkLabel				m_aSyncContactLinkLabel;
		private Label					m_aSyncContactBodyText;

		/// <summary>
		/// Create a form to be used as a top-level application window.
		/// </summary>

		public EbicsAdminForm(IEbicsContactFolder aContactFolder)
		{
			// A missing folder is rejected at once, so later code can use m_aContactFolder without
			// null checks.
			if (aContactFolder == null)
			{
				throw new ArgumentNullException();
			}

			m_aContactFolder = aContactFolder;

			// Create the controls.

			m_aContextMenu = new ContextMenu();
			m_aEditMenuItem = new MenuItem();
			m_aDeleteMenuItem = new MenuItem();
			m_aChangePasswordMenuItem = new MenuItem();
			m_aExportContactMenuItem = new MenuItem();
			m_aImportContactMenuItem = new MenuItem();
			m_aCreateIniLetterMenuItem = new MenuItem();
			m_aInitUserKeyMenuItem = new MenuItem();
			m_aInitSystemKeysMenuItem = new MenuItem();
			m_aInitBankKeysMenuItem = new MenuItem();
			m_aProtocolMenuItem = new MenuItem();

			m_aImageList = new ImageList();
			m_aHeadingLabel = new Label();
			m_aContactsListView = new ListView();
			m_aCommandPanel = new Panel();
			m_aNewContactPictureBox = new PictureBox();
			m_aNewContactLinkLabel = new LinkLabel();
			m_aNewContactBodyText = new Label();
			m_aSyncContactPictureBox = new PictureBox();
			m_aSyncContactLinkLabel = new LinkLabel();
			m_aSyncContactBodyText = new Label();
			
			// Layout is suspended while bounds, anchors and parents are set, and resumed below
			// without forcing an immediate layout pass.
			m_aCommandPanel.SuspendLayout();
			this.SuspendLayout();

			// Install the context menu.

			m_aEditMenuItem.Text = Txt.Get("Edit");
			m_aDeleteMenuItem.Text = Txt.Get("Delete");
			m_aChangePasswordMenuItem.Text = Txt.Get("EbicsAdminForm_ChangePasswordMenuItem");
			m_aExportContactMenuItem.Text = Txt.Get("EbicsAdminForm_ExportContactMenuItem");
			m_aImportContactMenuItem.Text = Txt.Get("EbicsAdminForm_ImportContactMenuItem");
			m_aCreateIniLetterMenuItem.Text = Txt.Get("EbicsAdminForm_CreateIniLetterMenuItem");
			m_aInitUserKeyMenuItem.Text = Txt.Get("EbicsAdminForm_InitUserKeyMenuItem");
			m_aInitSystemKeysMenuItem.Text = Txt.Get("EbicsAdminForm_InitSystemKeysMenuItem");
			m_aInitBankKeysMenuItem.Text = Txt.Get("EbicsAdminForm_InitBankKeysMenuItem");
			m_aProtocolMenuItem.Text = Txt.Get("EbicsAdminForm_ProtocolMenuItem");

			m_aContextMenu.MenuItems.Add(m_aEditMenuItem);
			m_aContextMenu.MenuItems.Add(m_aDeleteMenuItem);
			m_aContextMenu.MenuItems.Add(m_aChangePasswordMenuItem);
			// "-" entries insert separators, splitting the menu into editing, file transfer, key
			// initialization and protocol groups.
			m_aContextMenu.MenuItems.Add("-");
			m_aContextMenu.MenuItems.Add(m_aExportContactMenuItem);
			m_aContextMenu.MenuItems.Add(m_aImportContactMenuItem);
			m_aContextMenu.MenuItems.Add("-");
			m_aContextMenu.MenuItems.Add(m_aCreateIniLetterMenuItem);
			m_aContextMenu.MenuItems.Add(m_aInitUserKeyMenuItem);
			m_aContextMenu.MenuItems.Add(m_aInitSystemKeysMenuItem);
			m_aContextMenu.MenuItems.Add(m_aInitBankKeysMenuItem);
			m_aContextMenu.MenuItems.Add("-");
			m_aContextMenu.MenuItems.Add(m_aProtocolMenuItem);

			// Create the icons.

			m_aImageList.ColorDepth = ColorDepth.Depth32Bit;
			m_aImageList.ImageSize = Resources.SmallIconSize;

			Icon aFileIcon = _LoadIconResource("RdhFile.ico");
			Icon aCardIcon = _LoadIconResource("HbciCard.ico");
			Icon aUserKeyIcon = _LoadIconResource("RdhKey.ico");

			Icon aSuccessOverlayIcon = _LoadIconResource("SuccessOverlay.ico");
			Icon aWarningOverlayIcon = _LoadIconResource("WarningOverlay.ico");
			Icon aCriticalOverlayIcon = _LoadIconResource("CriticalOverlay.ico");

			// The same bullet image is shared by both command picture boxes.
			Image aBullet = Resources.LoadBitmap("Galvira.Admin.Bullet.png");

			// Image order fixes the icon index scheme used by _UpdateListViewItem: 0 to 2 are the
			// file icon, 3 to 5 the card icon and 6 to 8 the key icon, each as success, warning
			// and critical in that order.
			m_aImageList.Images.Add(_OverlayIcon(aFileIcon, aSuccessOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aFileIcon, aWarningOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aFileIcon, aCriticalOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aCardIcon, aSuccessOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aCardIcon, aWarningOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aCardIcon, aCriticalOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aUserKeyIcon, aSuccessOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aUserKeyIcon, aWarningOverlayIcon));
			m_aImageList.Images.Add(_OverlayIcon(aUserKeyIcon, aCriticalOverlayIcon));

			// Configure the form.

			Text = Txt.Get("EbicsAdminForm_Caption");
			Icon = Resources.LoadIcon("Galvira.Admin.EbicsAdmin.ico");
			Font = Theme.FormFont;
			BackColor = Theme.FormFillColor;
			ForeColor = Theme.FormTextColor;
			ClientSize = new Size(536, 382);
			// Set after ClientSize, so the window cannot be shrunk below its initial outer size,
			// borders included.
			MinimumSize = this.Size;

			// Configure the header text.

			m_aHeadingLabel.Font = Theme.HeadingTextFont;
			m_aHeadingLabel.ForeColor = Theme.HeadingTextColor;
			m_aHeadingLabel.FlatStyle = FlatStyle.System;
			m_aHeadingLabel.Text = Txt.Get("EbicsAdminForm_Heading");
			m_aHeadingLabel.Bounds = new Rectangle(16, 16, 360, 24);
			m_aHeadingLabel.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			// Configure the contacts list view.

			m_aContactsListView.Font = Theme.FormFont;
			m_aContactsListView.ForeColor = Theme.ControlForeColor;
			m_aContactsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			m_aContactsListView.View = View.Details;
			m_aContactsListView.MultiSelect = true;
			m_aContactsListView.FullRowSelect = true;
			m_aContactsListView.Sorting = SortOrder.Ascending;
			// The context menu belongs to the list view, so it opens only over the list, and
			// ContextMenu_Popup sets its item states each time.
			m_aContactsListView.ContextMenu = m_aContextMenu;
			m_aContactsListView.SmallImageList = m_aImageList;
			// The list ends at y 232 (48 + 184), leaving a 14 pixel gap above the command panel,
			// which starts at y 246.
			m_aContactsListView.Bounds = new Rectangle(16, 48, 504, 184);
			m_aContactsListView.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			m_aContactsListView.Columns.Add(Txt.Get("EbicsAdminForm_ContactNameColumn"), 176, HorizontalAlignment.Left);
			m_aContactsListView.Columns.Add(Txt.Get("EbicsAdminForm_HostColumn"), 152, HorizontalAlignment.Left);
			m_aContactsListView.Columns.Add(Txt.Get("EbicsAdminForm_UserColumn"), 152, HorizontalAlignment.Left);

			// Create the command area.

			m_aCommandPanel.BackColor = Theme.CommandAreaFillColor;
			// 246 + 136 equals the client height of 382, so the panel fills the bottom of the
			// initial client area; docking keeps it there when the form is resized.
			m_aCommandPanel.Bounds = new Rectangle(0, 246, 536, 136);
			m_aCommandPanel.Dock = DockStyle.Bottom;

			// Configure the "new contact" command.

			m_aNewContactPictureBox.BackColor = Color.Transparent;
			m_aNewContactPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
			m_aNewContactPictureBox.Image = aBullet;
			m_aNewContactPictureBox.Bounds = new Rectangle(16, 16, 32, 56);

			m_aNewContactLinkLabel.Font = Theme.HeadingTextFont;
			m_aNewContactLinkLabel.ForeColor = Theme.HeadingTextColor;
			m_aNewContactLinkLabel.BackColor = Color.Transparent;
			m_aNewContactLinkLabel.LinkColor = Theme.HeadingTextColor;
			m_aNewContactLinkLabel.VisitedLinkColor = Theme.HeadingTextColor;
			m_aNewContactLinkLabel.ActiveLinkColor = Theme.HeadingTextColor;
			m_aNewContactLinkLabel.LinkBehavior = LinkBehavior.HoverUnderline;
			m_aNewContactLinkLabel.Text = Txt.Get("EbicsAdminForm_NewContactLink");
			m_aNewContactLinkLabel.Bounds = new Rectangle(48, 16, 472, 24);
			m_aNewContactLinkLabel.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			m_aNewContactBodyText.Font = Theme.FormFont;
			m_aNewContactBodyText.ForeColor = Theme.FormTextColor;
			m_aNewContactBodyText.FlatStyle = FlatStyle.System;
			m_aNewContactBodyText.Cursor = System.Windows.Forms.Cursors.Hand;
			m_aNewContactBodyText.Text = Txt.Get("EbicsAdminForm_NewContactBodyText");
			m_aNewContactBodyText.Bounds = new Rectangle(48, 40, 472, 32);
			m_aNewContactBodyText.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			// Configure the "sync contact" command.

			m_aSyncContactPictureBox.BackColor = Color.Transparent;
			m_aSyncContactPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
			m_aSyncContactPictureBox.Image = aBullet;
			m_aSyncContactPictureBox.Bounds = new Rectangle(16, 72, 32, 56);

			m_aSyncContactLinkLabel.Font = Theme.HeadingTextFont;
			m_aSyncContactLinkLabel.ForeColor = Theme.HeadingTextColor;
			m_aSyncContactLinkLabel.BackColor = Color.Transparent;
			m_aSyncContactLinkLabel.LinkColor = Theme.HeadingTextColor;
			m_aSyncContactLinkLabel.VisitedLinkColor = Theme.HeadingTextColor;
			m_aSyncContactLinkLabel.ActiveLinkColor = Theme.HeadingTextColor;
			m_aSyncContactLinkLabel.LinkBehavior = LinkBehavior.HoverUnderline;
			m_aSyncContactLinkLabel.Text = Txt.Get("EbicsAdminForm_SyncContactLink");
			m_aSyncContactLinkLabel.Bounds = new Rectangle(48, 72, 472, 24);
			m_aSyncContactLinkLabel.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			m_aSyncContactBodyText.Font = Theme.FormFont;
			m_aSyncContactBodyText.ForeColor = Theme.FormTextColor;
			m_aSyncContactBodyText.FlatStyle = FlatStyle.System;
			m_aSyncContactBodyText.Cursor = System.Windows.Forms.Cursors.Hand;
			m_aSyncContactBodyText.Text = Txt.Get("EbicsAdminForm_SyncContactBodyText");
			m_aSyncContactBodyText.Bounds = new Rectangle(48, 96, 472, 32);
			m_aSyncContactBodyText.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;

			// Add controls to the form.

			m_aHeadingLabel.Parent = this;
			m_aContactsListView.Parent = this;
			m_aCommandPanel.Parent = this;
			m_aNewContactPictureBox.Parent = m_aCommandPanel;
			m_aNewContactLinkLabel.Parent = m_aCommandPanel;
			m_aNewContactBodyText.Parent = m_aCommandPanel;
			m_aSyncContactPictureBox.Parent = m_aCommandPanel;
			m_aSyncContactLinkLabel.Parent = m_aCommandPanel;
			m_aSyncContactBodyText.Parent = m_aCommandPanel;

			m_aCommandPanel.ResumeLayout(false);
			this.ResumeLayout(false);

			// Install event handlers.

			m_aContactsListView.SelectedIndexChanged += new EventHandler(ContactsListView_SelectedIndexChanged);
			m_aContactsListView.ItemActivate += new EventHandler(ContactsListView_ItemActivate);
			m_aContactsListView.KeyDown += new KeyEventHandler(ContactsListView_KeyDown);

			m_aContextMenu.Popup += new EventHandler(ContextMenu_Popup);
			m_aEditMenuItem.Click += new EventHandler(EditMenuItem_Click);
			m_aDeleteMenuItem.Click += new EventHandler(DeleteMenuItem_Click);
			m_aChangePasswordMenuItem.Click += new EventHandler(ChangePasswordMenuItem_Click);
			m_aExportContactMenuItem.Click += new EventHandler(ExportContactMenuItem_Click);
			m_aImportContactMenuItem.Click += new EventHandler(ImportContactMenuItem_Click);
			m_aCreateIniLetterMenuItem.Click += new EventHandler(CreateIniLetterMenuItem_Click);
			m_aInitUserKeyMenuItem.Click += new EventHandler(InitUserKeyMenuItem_Click);
			m_aInitSystemKeysMenuItem.Click += new EventHandler(InitSystemKeysMenuItem_Click);
			m_aInitBankKeysMenuItem.Click += new EventHandler(InitBankKeysMenuItem_Click);
			m_aProtocolMenuItem.Click += new EventHandler(ProtocolMenuItem_Click);
			m_aNewContactPictureBox.Click += new EventHandler(NewContactPictureBox_Click);
			m_aNewContactLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(NewContactLinkLabel_LinkClicked);
			m_aNewContactBodyText.Click += new EventHandler(NewContactBodyText_Click);
			m_aSyncContactPictureBox.Click += new EventHandler(SyncContactPictureBox_Click);
			m_aSyncContactLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(SyncContactLinkLabel_LinkClicked);
			m_aSyncContactBodyText.Click += new EventHandler(SyncContactBodyText_Click);

			// Perform initial form configuration.

			_UpdateListView(null);
		}

		/// <summary>
		/// Handlers for selection events.
		/// </summary>

		private void ContactsListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Keeps the sync links enabled only while exactly one contact is selected.
			_UpdateCommandLinks();
		}

		private void ContactsListView_ItemActivate(Object aSender, EventArgs e)
		{
			_EditSelectedContact();
		}

		private void ContactsListView_KeyDown(Object sender, KeyEventArgs e)
		{
			// Delete removes all selected contacts, F2 edits the single selected one, and F5
			// rebuilds the list. Each handled key is marked so no further key processing sees it.
			switch (e.KeyCode)
			{
				case Keys.Delete:

					_DeleteSelectedContacts();
					e.Handled = true;
					break;

				case Keys.F2:

					_EditSelectedContact();
					e.Handled = true;
					break;

				case Keys.F5:

					// F5 keeps the current selection only when one item is selected, since
					// _GetSelectedContact returns null for a multiple selection.
					_UpdateListView(_GetSelectedContact());
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Handle events from the context menu.
		/// </summary>

		private void ContextMenu_Popup(object sender, EventArgs e)
		{
			// Items that need one contact require exactly one selection. Delete works on any
			// non-empty selection. Import is never disabled because it needs no selection.
			int nSelectedItems = m_aContactsListView.SelectedItems.Count;
			bool bHaveSelection = (nSelectedItems == 1);
			
			m_aEditMenuItem.Enabled = bHaveSelection;
			m_aDeleteMenuItem.Enabled = (nSelectedItems > 0);
			m_aChangePasswordMenuItem.Enabled = bHaveSelection;
			m_aExportContactMenuItem.Enabled = bHaveSelection;
			m_aCreateIniLetterMenuItem.Enabled = bHaveSelection;
			m_aInitUserKeyMenuItem.Enabled = bHaveSelection;
			m_aInitSystemKeysMenuItem.Enabled = bHaveSelection;
			m_aInitBankKeysMenuItem.Enabled = bHaveSelection;
			m_aProtocolMenuItem.Enabled = bHaveSelection;
		}

		private void EditMenuItem_Click(object sender, EventArgs e)
		{
			_EditSelectedContact();
		}

		private void DeleteMenuItem_Click(object sender, EventArgs e)
		{
			_DeleteSelectedContacts();
		}

		private void ChangePasswordMenuItem_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				// The form is disposed right after ChangePassword returns, so each use gets a
				// fresh instance.
				EbicsChangePasswordForm aPasswordForm = new EbicsChangePasswordForm(this.Text, true);
				aPasswordForm.ChangePassword(this, aContact);
				aPasswordForm.Dispose();
			}
		}

		private void ExportContactMenuItem_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				SaveFileDialog aDialog = new SaveFileDialog();

				aDialog.Filter = Txt.Get("EbicsAdminForm_ContactFileFilter");

				// A cancelled dialog writes nothing. Export always uses EbicsVersion.H003,
				// matching what the import handler reads.
				if (aDialog.ShowDialog(this) == DialogResult.OK)
				{
					aContact.Save(aDialog.FileName, EbicsVersion.H003);
				}
			}
		}

		private void ImportContactMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog aDialog = new OpenFileDialog();

			aDialog.Filter = Txt.Get("EbicsAdminForm_ContactFileFilter");

			if (aDialog.ShowDialog(this) == DialogResult.OK)
			{
				EbicsContact aContact = new EbicsContact();
				// The file is loaded before the contact is added to the folder, so the folder
				// receives a contact that is already populated.
				aContact.Load(aDialog.FileName, EbicsVersion.H003);

				m_aContactFolder.Add(aContact);
				// Rebuilding with the new contact selects it and scrolls it into view.
				_UpdateListView(aContact);
			}
		}

		private void CreateIniLetterMenuItem_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				// Unlike the other key actions, no owner window is passed and the list is not
				// refreshed afterwards.
				EbicsAdmin.GenerateUserKeysIniLetter(aContact);
			}
		}

		private void InitUserKeyMenuItem_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				EbicsAdmin.SendUserKey(this, aContact);
			}
		}

		private void InitSystemKeysMenuItem_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				EbicsAdmin.SendSystemKeys(this, aContact);
			}
		}

		private void InitBankKeysMenuItem_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				// Shares the same path as the sync command links, so the row icon is refreshed
				// after the keys are fetched.
				_SyncContact(aContact);
			}
		}

		private void ProtocolMenuItem_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				// The order is built with a date fourteen days before today and sent through the
				// selected contact.
				EbicsOrderPTK aOrder = new EbicsOrderPTK(DateTime.Today.AddDays(-14));

				aContact.Send(aOrder);

				// The protocol window opens only when the sent order holds protocol text.
				if (aOrder.ProtocolText != null)
				{
					EbicsProtocolForm.ShowProtocol(this, this.Text, aOrder.ProtocolText);
				}
			}
		}

		/// <summary>
		/// Create a new contact.
		/// </summary>

		private void NewContactPictureBox_Click(object sender, EventArgs e)
		{
			// The picture, link and body text all start the same wizard, so the whole command area
			// can be clicked.
			_NewContact();
		}

		private void NewContactLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			_NewContact();
		}

		private void NewContactBodyText_Click(object sender, EventArgs e)
		{
			_NewContact();
		}
		
		/// <summary>
		/// Synchronize bank keys for the selected contact.
		/// </summary>

		private void SyncContactPictureBox_Click(object sender, EventArgs e)
		{
			// Nothing happens unless exactly one contact is selected. This matches the disabled
			// state set by _UpdateCommandLinks.
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				_SyncContact(aContact);
			}
		}

		private void SyncContactLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				_SyncContact(aContact);
			}
		}

		private void SyncContactBodyText_Click(object sender, EventArgs e)
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				_SyncContact(aContact);
			}
		}
		
		/// <summary>
		/// Override OnLoad to set initial focus.
		/// </summary>

		protected override void OnLoad(EventArgs e)
		{
			// Focus is chosen after the base load. An empty folder puts focus on the new-contact
			// link, otherwise on the list.
			base.OnLoad(e);

			if (m_aContactFolder.Count == 0)
			{
				m_aNewContactLinkLabel.Select();
			}
			else
			{
				m_aContactsListView.Select();
			}
		}

		/// <summary>
		/// Release the shared item font.
		/// </summary>

		protected override void Dispose(bool bDisposing)
		{
			// The bold font is released only during explicit disposal, when other managed objects
			// may still be touched, and is cleared so a repeated call does not dispose it twice.
			if (bDisposing && m_aBoldFont != null)
			{
				m_aBoldFont.Dispose();
				m_aBoldFont = null;
			}

			base.Dispose(bDisposing);
		}

		/// <summary>
		/// Return the currently selected contact, if there is one.
		/// </summary>

		private EbicsContact _GetSelectedContact()
		{
			ListView.SelectedListViewItemCollection aSelectedItems = m_aContactsListView.SelectedItems;

			// Both no selection and a selection of two or more items yield null, so callers treat
			// either case as having no contact to act on.
			if (aSelectedItems.Count != 1)
			{
				return null;
			}

			// The Tag holds the contact that _UpdateListViewItem stored for this row.
			return (EbicsContact)aSelectedItems[0].Tag;
		}

		/// <summary>
		/// Update the list of contacts.
		/// </summary>

		private void _UpdateListView(EbicsContact aSelectContact)
		{
			// Suppresses redrawing while the list is cleared and rebuilt row by row.
			m_aContactsListView.BeginUpdate();
			m_aContactsListView.Items.Clear();

			ListViewItem lvi = null;

			// Repopulate the list view.

			foreach (EbicsContact aContact in m_aContactFolder) 
			{
				ListViewItem aItem = new ListViewItem();
				_UpdateListViewItem(aItem, aContact);
				
				m_aContactsListView.Items.Add(aItem);
				
				// Rows are matched to the requested contact with ==. A null argument matches no
				// row, so the list ends with nothing selected.
				if (aContact == aSelectContact) 
				{
					aItem.Selected = true;
					lvi = aItem;
				}
			}
			
			m_aContactsListView.EndUpdate();

			// Ensure the selected item is in view.

			if (lvi != null) 
			{
				// Focus and scrolling are applied after EndUpdate, when the sorted rows are in
				// their final positions and lvi.Index is current.
				m_aContactsListView.FocusedItem = lvi;
				m_aContactsListView.EnsureVisible(lvi.Index);
			}

			// Called explicitly so the links match the rebuilt selection even when no row was
			// selected.
			_UpdateCommandLinks();
		}

		/// <summary>
		/// Update the appearance of the contact's corresponding list view item.
		/// </summary>

		private void _UpdateListViewItem(ListViewItem aItem, EbicsContact aContact)
		{
			aItem.Text = aContact.ToString();
			aItem.Tag = aContact;
			// One bold font, derived from the list font, serves all rows instead of a new font per
			// item.
			if (m_aBoldFont == null)
			{
				m_aBoldFont = new Font(m_aContactsListView.Font, FontStyle.Bold);
			}
			aItem.Font = m_aBoldFont;
			// Without this, the host and user columns would inherit the bold font of the name
			// column.
			aItem.UseItemStyleForSubItems = false;

			aItem.SubItems.Add(aContact.HostID);
			aItem.SubItems.Add(aContact.UserID);

			EbicsSecurityMediumType aType = aContact.SecurityMediumType;
			string sMediumID = aContact.SecurityMediumID;

			// The medium type picks the base icon: file is 0, smart card 3, and void uses the key
			// icon at 6. Any other type keeps 0.
			int nIconIndex = 0;
			
			switch (aType)
			{
				case EbicsSecurityMediumType.File:				nIconIndex = 0;		break;
				case EbicsSecurityMediumType.SmartCard:			nIconIndex = 3;		break;
				case EbicsSecurityMediumType.Void:				nIconIndex = 6;		break;
			}

			// Check if we have the bank's keys.

			if (aContact.BankAuthenticationPubKey == null || aContact.BankEncryptionPubKey == null)
			{
				// A missing bank authentication or encryption key moves to the warning icon of the
				// same group, for example smart card 3 becomes 4.
				nIconIndex += 1;
			}

			// Check for existence of the file.

			if (aType == EbicsSecurityMediumType.File)
			{
				// A file medium with a null or empty path, or with no file at that path, always
				// gets the critical file icon 2, replacing any earlier warning.
				if (sMediumID == null || sMediumID == "" || !File.Exists(sMediumID))
				{
					nIconIndex = 2;
				}
			}
			
			aItem.ImageIndex = nIconIndex;
		}

		/// <summary>
		/// Create a new contact.
		/// </summary>

		private void _NewContact()
		{
			EbicsWizard aWizard = new EbicsWizard(m_aContactFolder);

			// The list is rebuilt only when the wizard returns a contact. A null result leaves the
			// list as it was.
			EbicsContact aNewContact = aWizard.NewContact(this, this.Icon, this.Text);

			if (aNewContact != null)
			{
				_UpdateListView(aNewContact);
			}
		}

		/// <summary>
		/// Edit the selected contact.
		/// </summary>

		private void _EditSelectedContact()
		{
			EbicsContact aContact = _GetSelectedContact();

			if (aContact != null)
			{
				_EditContact(aContact);
			}
		}

		/// <summary>
		/// Delete the selected contacts.
		/// </summary>

		private void _DeleteSelectedContacts()
		{
			ListView.SelectedListViewItemCollection aSelectedItems = m_aContactsListView.SelectedItems;

			// An empty selection returns before any warning is shown.
			if (aSelectedItems.Count == 0)
			{
				// No selection.
				return;
			}

			if (Txt.ShowWarning("EbicsAdminForm_DeleteWarning"))
			{
				// The position of the first selected row is remembered so selection can land near
				// the deleted rows afterwards.
				int nItemIndex = aSelectedItems[0].Index;

				// Removal goes through the folder, not the list items, so the selection collection
				// stays intact while it is enumerated.
				foreach (ListViewItem aItem in aSelectedItems) 
				{
					EbicsContact aContact = (EbicsContact)aItem.Tag;

					m_aContactFolder.Remove(aContact);
				}
				
				_UpdateListView(null);

				int nContactCount = m_aContactsListView.Items.Count;

				// Clamps to the last row. Example: with 5 rows and rows 3 and 4 deleted, the index
				// is 3 but only 3 rows remain, so row 2 is selected. An emptied list gives -1 and
				// nothing is selected.
				if (nItemIndex >= nContactCount)
				{
					nItemIndex = nContactCount - 1;
				}
				
				if (nItemIndex >= 0) 
				{
					ListViewItem aItem = m_aContactsListView.Items[nItemIndex];
					aItem.Selected = true;
					m_aContactsListView.FocusedItem = aItem;
					m_aContactsListView.EnsureVisible(nItemIndex);
				}
			}
		}
		
		/// <summary>
		/// Edit a contact's properties.
		/// </summary>

		private void _EditContact(EbicsContact aContact)
		{
			EbicsContactForm aContactForm = new EbicsContactForm(m_aContactFolder);

			// The dialog result is kept before the form is disposed, so the form can be released
			// before it is checked.
			DialogResult aResult = aContactForm.ShowDialog(this, aContact);

			aContactForm.Dispose();

			// A cancelled edit leaves the list untouched.
			if (aResult == DialogResult.OK)
			{
				_UpdateListView(aContact);
			}
		}

		/// <summary>
		/// Synchronize bank keys with the selected contact.
		/// </summary>

		private void _SyncContact(EbicsContact aContact)
		{
			// The list is always rebuilt afterwards, so the row icon reflects whether both bank
			// keys are now present.
			EbicsAdmin.SyncBankKeys(this, aContact);
			_UpdateListView(aContact);
		}

		/// <summary>
		/// Update the command links based on the current selection.
		/// </summary>

		private void _UpdateCommandLinks()
		{
			// Only the sync commands depend on the selection. The new-contact command stays
			// enabled at all times.
			bool bHasSelection = (_GetSelectedContact() != null);

			m_aSyncContactPictureBox.Enabled = bHasSelection;
			m_aSyncContactLinkLabel.Enabled = bHasSelection;
			m_aSyncContactBodyText.Enabled = bHasSelection;
		}

		/// <summary>
		/// Load an icon resource from this assembly.
		/// </summary>

		private Icon _LoadIconResource(string sIconName)
		{
			// Resource names are prefixed with the namespace under which the icons are embedded.
			return Resources.LoadSmallIcon("Galvira.Admin." + sIconName);
		}

		/// <summary>
		/// Overlay one icon on another, returning the result rendered as a bitmap.
		/// </summary>

		private Image _OverlayIcon(Icon aIcon, Icon aOverlay)
		{
			// Drawing happens on a bitmap copy of the base icon, so the original icon is not drawn
			// on. The overlay is painted at the origin, covering the base icon pixel for pixel.
			// The returned bitmap is added to the image list by the constructor.
			Bitmap aBits = aIcon.ToBitmap();

			using (Graphics g = Graphics.FromImage(aBits))
			{
				g.DrawIcon(aOverlay, 0, 0);
			}

			return aBits;
		}
	}
}
