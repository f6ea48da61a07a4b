using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Galvira.EBICS;
using Galvira.EBICS.Admin;
using Galvira.Util;
using Galvira.Windows.Forms;
using Suite.Tests.Charts;
using Suite.Tests.EbicsBank;
using Xunit;

namespace Suite.Tests.EbicsAdmin
{
    // The bank stand-in with the subscriber of EbicsBankFixture (keys exchanged) and two more users of its partner.
    public class EbicsAdminFixture : EbicsBankFixture
    {
        public EbicsAdminFixture()
        {
            // As the example host does: no WinForms synchronization context, so 005's requests complete on the thread pool.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            string bankXml = Path.Combine(Data, "bank.xml");
            var doc = new XmlDocument();
            doc.Load(bankXml);
            foreach (string user in new[] { "USER0002", "USER0003" })
            {
                XmlElement e = doc.CreateElement("user");
                e.SetAttribute("id", user);
                doc.SelectSingleNode("//partner").AppendChild(e);
            }
            doc.Save(bankXml);
        }
    }

    // The jobs of 005's admin window (EbicsAdmin.ShowAdmin over a contact folder on disk) against the bank stand-in:
    // each test opens the window, runs one job through the window's own menu items, links and forms, and answers the
    // message boxes, password prompts and file dialogs the job brings up.
    [Collection("Windows")]
    public class EbicsAdminTests : IClassFixture<EbicsAdminFixture>, IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly EbicsAdminFixture bank;
        readonly string temp = Path.Combine(Path.GetTempPath(), "EbicsAdmin-" + Guid.NewGuid().ToString("N"));
        readonly List<string> messages = new List<string>();
        string password = EbicsBankFixture.Password;   // what password prompts get

        public EbicsAdminTests(EbicsAdminFixture bank)
        {
            this.bank = bank;
            Directory.CreateDirectory(temp);
        }

        public void Dispose() => Directory.Delete(temp, true);

        static T Field<T>(object o, string name, Type type = null) => (T)(type ?? o.GetType()).GetField(name, Any).GetValue(o);

        static void Call(object o, string method) => o.GetType().GetMethod(method, Any).Invoke(o, new object[] { null, null });

        static TextBox Password(Form f) => Ui.All(f).OfType<TextBox>().First(t => t.UseSystemPasswordChar);

        // Clicks the command link (wizard panel) whose heading is the text of the key.
        static void Link(Control panel, string key)
        {
            LinkLabel link = Ui.All(panel).OfType<LinkLabel>().Single(l => l.Text == Txt.Get(key));
            ((EventHandler)link.Tag)(link, EventArgs.Empty);
        }

        // Types the path into a file dialog and clicks its Open/Save button.
        static void Choose(Form f, string path)
        {
            var dialog = Field<FileDialog>(f, "owner");
            Field<ComboBox>(dialog, "fileNameComboBox", typeof(FileDialog)).Text = path;
            Field<Button>(dialog, "openSaveButton", typeof(FileDialog)).PerformClick();
        }

        // A folder on disk holding the contacts.
        EbicsContactFolder Folder(params EbicsContact[] contacts)
        {
            string path = Path.Combine(temp, "contacts" + Directory.GetDirectories(temp).Length);
            Directory.CreateDirectory(path);
            var folder = new EbicsContactFolder(path, null);
            foreach (EbicsContact c in contacts) folder.Add(c);
            return folder;
        }

        // A copy of the fixture's subscriber (keys in the contact, sent; the bank's keys taken).
        EbicsContact Subscriber()
        {
            string file = Path.Combine(temp, "subscriber.xml");
            bank.Contact.Save(file, EbicsVersion.H003);
            var contact = new EbicsContact();
            contact.Load(file, EbicsVersion.H003);
            contact.ContactName = "Muster GmbH";
            return contact;
        }

        // A subscriber with a new key file (no keys yet) for the user.
        EbicsContact KeyFileContact(string user)
        {
            string keyFile = Path.Combine(temp, user + ".key");
            var medium = new EbicsSecurityMediumFileSMB();
            medium.Create(keyFile, EbicsBankFixture.Password);
            medium.Release();
            EbicsContact contact = bank.NewContact();
            contact.ContactName = user;
            contact.UserID = user;
            contact.SecurityMediumType = EbicsSecurityMediumType.File;
            contact.SecurityMediumID = keyFile;
            contact.SecurityMediumClassName = typeof(EbicsSecurityMediumFileSMB).FullName;
            return contact;
        }

        // The contact's public key of that version from its security medium, opened with the password.
        static EbicsPubKeyInfo PubKey(EbicsContact contact, EbicsSecurityCode version)
        {
            IEbicsSecurityMedium medium = contact.CreateSecurityMedium();
            Assert.True(medium.Select(contact.SecurityMediumID));
            Assert.True(medium.Authenticate(EbicsBankFixture.Password));
            try { return medium.GetPubKey(contact, version); }
            finally { medium.Release(); }
        }

        string[] SubscriberModuli(string user, string order)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(bank.Data, "subscribers", EbicsBankFixture.PartnerID + "." + user + "." + order + ".xml"));
            return doc.GetElementsByTagName("Modulus", "http://www.w3.org/2000/09/xmldsig#").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        static ListView List(EbicsAdminForm form) => Field<ListView>(form, "m_aContactsListView");

        static void Select(EbicsAdminForm form, int index) => List(form).Items[index].Selected = true;

        static void Menu(EbicsAdminForm form, string item) => Field<MenuItem>(form, "m_a" + item + "MenuItem").PerformClick();

        // Shows the admin window over the folder as a host does and runs the job once it is shown, then closes it.
        // Message boxes are noted and answered with OK, password prompts get the password; `other` handles the job's
        // own windows.
        void Admin(EbicsContactFolder folder, Action<EbicsAdminForm> job, Action<Form> other = null)
        {
            Ui.Run(() =>
            {
                using (Ui.OnShown(f =>
                {
                    if (f.GetType().GetField("msgbox_text", Any)?.GetValue(f) is string text)
                    {
                        messages.Add(text);
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is EbicsPasswordForm)
                    {
                        Password(f).Text = password;
                        Ui.Click(f, Txt.Get("OK"));
                    }
                    else if (f is EbicsAdminForm admin)
                    {
                        job(admin);
                        admin.Close();
                    }
                    else other?.Invoke(f);
                }))
                {
                    Galvira.EBICS.Admin.EbicsAdmin.ShowAdmin(folder, null, null, null);
                }
            });
        }

        [Fact]
        public void ListsTheContactsOfTheFolder()
        {
            EbicsContactFolder folder = Folder(Subscriber(), KeyFileContact("USER0003"));
            string[] rows = null;
            Admin(new EbicsContactFolder(folder.ContactsPath, null), form => rows = List(form).Items.Cast<ListViewItem>()
                .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)) + " " + i.ImageIndex).ToArray());
            // Icons: keys in the contact with the bank's keys (6); key file without the bank's keys (1).
            Assert.Equal(new[] { "Muster GmbH LOOPBANK USER0001 6", "USER0003 LOOPBANK USER0003 1" }, rows);
        }

        [Fact]
        public void NewContactWizardMakesAKeyFileAndSendsTheKeys()
        {
            EbicsContactFolder folder = Folder();
            string keyFile = Path.Combine(temp, "muster.key");
            string[] versions = null;
            Admin(folder, form => Call(form, "NewContactLinkLabel_LinkClicked"), f =>
            {
                if (!(f is WizardForm wizard)) return;
                Link(wizard.CurrentPanel, "EbicsWizardStart_KeyFileHeading");
                Field<TextBox>(wizard.CurrentPanel, "m_aKeyFileTextBox").Text = keyFile;
                wizard.Next();
                Field<TextBox>(wizard.CurrentPanel, "m_aPasswordTextBox").Text = EbicsBankFixture.Password;
                Field<TextBox>(wizard.CurrentPanel, "m_aRepeatTextBox").Text = EbicsBankFixture.Password;
                wizard.Next();
                Field<ComboBox>(wizard.CurrentPanel, "m_aHostIDComboBox").Text = EbicsBankFixture.HostID;
                Field<ComboBox>(wizard.CurrentPanel, "m_aHostURLComboBox").Text = bank.Url;
                Link(wizard.CurrentPanel, "EbicsWizardHostInfo_TestHeading");
                wizard.Next();
                Field<ComboBox>(wizard.CurrentPanel, "m_aUserIDComboBox").Text = "USER0002";
                Field<ComboBox>(wizard.CurrentPanel, "m_aPartnerIDComboBox").Text = EbicsBankFixture.PartnerID;
                wizard.Next();
                versions = new[] { "m_aVersionComboBox", "m_aAuthenticationVersionComboBox", "m_aEncryptionVersionComboBox", "m_aSignatureVersionComboBox" }
                    .Select(box => Field<ComboBox>(wizard.CurrentPanel, box).Text).ToArray();
                // A004 comes from the new contact's defaults; the bank takes no A004 keys.
                Field<ComboBox>(wizard.CurrentPanel, "m_aSignatureVersionComboBox").SelectedItem = EbicsSecurity.A005;
                wizard.Next();
                Link(wizard.CurrentPanel, "EbicsWizardInitUserKeys_SendUserKeysHeading");
                Link(wizard.CurrentPanel, "EbicsWizardInitUserKeys_IniLetterHeading");
                Assert.True(wizard.NextEnabled);
                wizard.Next();
                Assert.IsType<EbicsWizardFinish>(wizard.CurrentPanel);   // HPB is left for later once the keys were sent
                wizard.Next();
            });

            Assert.All(messages, m => Assert.EndsWith("EbicsUserKeysIniLetter.html", m));
            Assert.Equal(new[] { "EBICS 2.5 (H004)", "X002", "E002", "A004" }, versions);
            EbicsContact contact = new EbicsContactFolder(folder.ContactsPath, null).Cast<EbicsContact>().Single();
            Assert.Equal("muster.key", contact.ContactName);
            Assert.Equal(new[] { EbicsSecurityCode.A005, EbicsSecurityCode.X002, EbicsSecurityCode.E002 },
                new[] { contact.SignatureVersion, contact.AuthenticationVersion, contact.EncryptionVersion });
            // The key file, opened anew, holds the keys the bank got with INI and HIA.
            Assert.Equal(new[] { PubKey(contact, EbicsSecurityCode.A005).Modulus.ToBase64() }, SubscriberModuli("USER0002", "INI"));
            Assert.Equal(new[] { EbicsSecurityCode.X002, EbicsSecurityCode.E002 }.Select(v => PubKey(contact, v).Modulus.ToBase64()),
                SubscriberModuli("USER0002", "HIA"));
        }

        [Fact]
        public void EditContactSavesTheChangedFields()
        {
            EbicsContactFolder folder = Folder(Subscriber());
            Admin(folder, form =>
            {
                Select(form, 0);
                Menu(form, "Edit");
            }, f =>
            {
                if (!(f is EbicsContactForm edit)) return;
                Assert.Equal(bank.Url, Field<TextBox>(edit, "m_aHostURLTextBox").Text);
                Field<TextBox>(edit, "m_aContactNameTextBox").Text = "Muster Berlin";
                Field<TextBox>(edit, "m_aHostURLTextBox").Text = "https://127.0.0.1:1/ebics";
                Ui.Click(edit, Txt.Get("OK"));
            });

            EbicsContact contact = new EbicsContactFolder(folder.ContactsPath, null).Cast<EbicsContact>().Single();
            Assert.Equal("Muster Berlin", contact.ContactName);
            Assert.Equal("https://127.0.0.1:1/ebics", contact.HostURL);
            Assert.Equal(EbicsVersion.H004, contact.Version);
        }

        [Fact]
        public void DeleteRemovesTheContactFileAfterTheWarning()
        {
            EbicsContactFolder folder = Folder(Subscriber(), KeyFileContact("USER0003"));
            int listed = -1;
            Admin(folder, form =>
            {
                Select(form, 1);
                Menu(form, "Delete");
                listed = List(form).Items.Count;
            });

            Assert.Equal(new[] { Txt.Get("EbicsAdminForm_DeleteWarning") }, messages);
            Assert.Equal(1, listed);
            Assert.Equal("Muster GmbH", new EbicsContactFolder(folder.ContactsPath, null).Cast<EbicsContact>().Single().ContactName);
        }

        [Fact]
        public void ChangePasswordOfTheKeyFile()
        {
            EbicsContact contact = KeyFileContact("USER0003");
            EbicsContactFolder folder = Folder(contact);
            Admin(folder, form =>
            {
                Select(form, 0);
                Menu(form, "ChangePassword");
            }, f =>
            {
                if (!(f is EbicsChangePasswordForm change)) return;
                Field<TextBox>(change, "m_aOldPasswordTextBox").Text = EbicsBankFixture.Password;
                Field<TextBox>(change, "m_aNewPasswordTextBox").Text = "anders1";
                Field<TextBox>(change, "m_aRepeatTextBox").Text = "anders1";
                Ui.Click(change, Txt.Get("OK"));
            });

            Assert.Equal(new[] { Txt.Get("EbicsChangePasswordForm_Successful") }, messages);
            IEbicsSecurityMedium medium = contact.CreateSecurityMedium();
            Assert.True(medium.Select(contact.SecurityMediumID));
            Assert.False(medium.Authenticate(EbicsBankFixture.Password));
            medium.Release();
            Assert.True(medium.Select(contact.SecurityMediumID));
            Assert.True(medium.Authenticate("anders1"));
            medium.Release();
        }

        [Fact]
        public void SendIniAndHiaGiveTheBankTheKeysOfTheKeyFile()
        {
            EbicsContact contact = KeyFileContact("USER0003");
            Admin(Folder(contact), form =>
            {
                Select(form, 0);
                Menu(form, "InitUserKey");
                Menu(form, "InitSystemKeys");
            });

            Assert.Equal(new[] { Txt.Get("EbicsAdmin_OrderSucceeded"), Txt.Get("EbicsAdmin_OrderSucceeded") }, messages);
            Assert.Equal(new[] { PubKey(contact, EbicsSecurityCode.A006).Modulus.ToBase64() }, SubscriberModuli("USER0003", "INI"));
            Assert.Equal(new[] { EbicsSecurityCode.X002, EbicsSecurityCode.E002 }.Select(v => PubKey(contact, v).Modulus.ToBase64()),
                SubscriberModuli("USER0003", "HIA"));
        }

        [Fact]
        public void WrongPasswordShowsTheKeyFilesError()
        {
            password = "falsch";
            Admin(Folder(KeyFileContact("USER0003")), form => { Select(form, 0); Menu(form, "InitUserKey"); });
            Assert.Equal("Falsches Passwort.", messages.First());
        }

        [Fact]
        public void DownloadBankKeysStoresThemOnceAccepted()
        {
            EbicsContact contact = Subscriber();
            contact.BankAuthenticationPubKey = null;
            contact.BankEncryptionPubKey = null;
            EbicsContactFolder folder = Folder(contact);
            int icon = -1;
            Admin(folder, form =>
            {
                Select(form, 0);
                Call(form, "SyncContactLinkLabel_LinkClicked");
                icon = List(form).Items[0].ImageIndex;
            });

            EbicsContact saved = new EbicsContactFolder(folder.ContactsPath, null).Cast<EbicsContact>().Single();
            Assert.Equal(bank.Hpb.AuthenticationPubKeyInfo.Modulus.ToBase64(), saved.BankAuthenticationPubKey.Modulus.ToBase64());
            Assert.Equal(bank.Hpb.EncryptionPubKeyInfo.Modulus.ToBase64(), saved.BankEncryptionPubKey.Modulus.ToBase64());
            Assert.Equal(new[] { Txt.Format("EbicsAdmin_VerifyBankKeys", EbicsUtil.FormatFingerprint(bank.Hpb.AuthenticationPubKeyInfo),
                EbicsUtil.FormatFingerprint(bank.Hpb.EncryptionPubKeyInfo)) }, messages);
            Assert.Equal(6, icon);
        }

        [Fact]
        public void ProtocolShowsTheBanksProtocol()
        {
            string shown = null;
            Admin(Folder(Subscriber()), form =>
            {
                Select(form, 0);
                Menu(form, "Protocol");
            }, f =>
            {
                if (!(f is EbicsProtocolForm protocol)) return;
                shown = Field<TextBox>(protocol, "m_aTraceTextBox").Text;
                Ui.Click(protocol, Txt.Get("EbicsProtocolForm_Close"));
            });

            Assert.Empty(messages);
            Assert.Contains("INI", shown);
            Assert.Contains("HPB", shown);
        }

        [Fact]
        public void IniLetterIsWrittenWithTheKeyHashes()
        {
            string letter = Path.Combine(Path.GetTempPath(), "EbicsUserKeysIniLetter.html");
            File.Delete(letter);
            Admin(Folder(Subscriber()), form =>
            {
                Select(form, 0);
                Menu(form, "CreateIniLetter");
            });

            // The browser may fail to start (no browser here): the error names the letter, and the job goes on.
            Assert.All(messages, m => Assert.EndsWith(letter, m));
            string html = File.ReadAllText(letter);
            Assert.Contains(EbicsBankFixture.UserID, html);
            foreach (EbicsSecurityCode version in new[] { EbicsSecurityCode.A006, EbicsSecurityCode.X002, EbicsSecurityCode.E002 })
                Assert.Contains(EbicsUtil.FormatFingerprint(bank.Medium.GetPubKey(bank.Contact, version)), html);
        }

        [Fact]
        public void ExportedContactIsImportedWithItsKeys()
        {
            string file = Path.Combine(temp, "export.xml");
            Admin(Folder(Subscriber()), form =>
            {
                Select(form, 0);
                Menu(form, "ExportContact");
            }, f => { if (f.GetType().Name == "DialogForm") Choose(f, file); });
            EbicsContactFolder other = Folder();
            string[] listed = null;
            Admin(other, form =>
            {
                Menu(form, "ImportContact");
                listed = List(form).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
            }, f => { if (f.GetType().Name == "DialogForm") Choose(f, file); });

            EbicsContact imported = new EbicsContactFolder(other.ContactsPath, null).Cast<EbicsContact>().Single();
            Assert.Equal(new[] { "Muster GmbH" }, listed);
            Assert.Equal("Muster GmbH", imported.ContactName);
            Assert.Equal(bank.Contact.BankAuthenticationPubKey.Modulus.ToBase64(), imported.BankAuthenticationPubKey.Modulus.ToBase64());
            Assert.Equal(bank.Medium.GetPubKey(bank.Contact, EbicsSecurityCode.A006).Modulus.ToBase64(),
                PubKey(imported, EbicsSecurityCode.A006).Modulus.ToBase64());
        }
    }
}
