/*
 * Keeps a set of EBICS contacts as one file per contact in a folder, and mirrors those files in an
 * in-memory list. Refresh rebuilds the list from disk. Add, Update and Remove write or delete the
 * file first and then change the list and the contact's ContactFolder link. That link ties each
 * contact to the one folder that may update or remove it. Default lazily creates a shared folder
 * under the user's application-data directory.
 */
using System;
using System.IO;
using System.Collections;

namespace Galvira.EBICS {
    // class EbicsContactFolder
    // --------------------
    public class EbicsContactFolder : IEbicsContactFolder {
        /// <summary>
        /// Volatile so that a thread reading it outside the lock sees a fully built folder, not a
        /// partly written reference.
        /// </summary>
        private static volatile EbicsContactFolder g_aDefault;
        private static readonly object g_aDefaultLock = new object();
        public static EbicsContactFolder Default {
            get {
                // Double-checked locking: the outer test avoids the lock once the folder exists,
                // and the inner test stops two threads that both passed the outer test from each
                // building a folder.
                if(g_aDefault == null) {
                    lock(g_aDefaultLock) if(g_aDefault == null) {
                        String sAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        // With a '/' separator the relative path is Galvira/EBICS, so the folder
                        // lands at <AppData>/Galvira/EBICS.
                        String sBase = "Galvira" + System.IO.Path.DirectorySeparatorChar + "EBICS";
                        String sPath = System.IO.Path.Combine(sAppData, sBase);
                        // Directory.CreateDirectory does nothing if the directory already exists,
                        // so every start after the first is harmless.
                        Directory.CreateDirectory(sPath);
                        g_aDefault = new EbicsContactFolder(sPath, null);
                    }
                }
                return g_aDefault;
            }
        }

        public EbicsContactFolder(String sContactsPath, String sSuffix) {
            if(sContactsPath == null) throw new ArgumentNullException();

            m_sContactsPath = sContactsPath;
            // A null suffix falls back to ".xml"; the suffix is both the file filter in Refresh
            // and the ending of names built by _GetFileName.
            m_sSuffix = (sSuffix != null) ? sSuffix : DEFAULTSUFFIX;
            // Loading here means Count, Find and enumeration work right after construction; the
            // path must already exist or GetFiles throws.
            Refresh();
        }

        public int Count {
            get { return m_vContactList.Count; }
        }
        public String ContactsPath {
            get { return m_sContactsPath; }
        }
        public String Suffix {
            get { return m_sSuffix; }
        }

        /// <summary>
        /// Builds a fresh list and assigns it only at the end, so readers see either the old list
        /// or the complete new one, never a half-filled one.
        /// </summary>
        public void Refresh() {
            ArrayList vContactList = new ArrayList();
            foreach(String sFileName in Directory.GetFiles(m_sContactsPath, "*" + m_sSuffix)) {
                EbicsContact aContact = new EbicsContact();
                try {
                    // Every file is read as H003, the same version _SaveContact writes.
                    aContact.Load(sFileName, EbicsVersion.H003);
                } catch {
                    continue;
                }
                if(aContact.ContactName == null) {
                    // A file saved as "<guid>.xml" with no stored name is listed under the GUID
                    // text, since only the last extension is removed.
                    aContact.ContactName = Path.GetFileNameWithoutExtension(sFileName);
                }
                aContact.ContactFolder = this;
                vContactList.Add(aContact);
            }
            m_vContactList = vContactList;
        }

        //  IEnumerable
        //  -----------

        public IEnumerator GetEnumerator() {
            return m_vContactList.GetEnumerator();
        }

        //  ICollection
        //  -----------

        public void CopyTo(Array vArray, int nIndex) {
            m_vContactList.CopyTo(vArray, nIndex);
        }
        public bool IsSynchronized {
            get { return m_vContactList.IsSynchronized; }
        }
        public object SyncRoot {
            get { return m_vContactList.SyncRoot; }
        }

        //  IEbicsContactFolder Members
        //  ---------------------------

        public void Add(EbicsContact aContact) {
            if(aContact == null) throw new ArgumentNullException();
            // A contact may belong to only one folder; one already attached elsewhere, or here, is
            // refused before anything is written.
            if(aContact.ContactFolder != null) throw new InvalidOperationException();

            // Saves before touching the list, so if the save throws, the list and the contact's
            // folder link stay unchanged.
            _SaveContact(aContact);
            m_vContactList.Add(aContact);
            aContact.ContactFolder = this;
        }

        public void Update(EbicsContact aContact) {
            if(aContact == null) throw new ArgumentNullException();
            // Only contacts owned by this folder can be rewritten; the list needs no change
            // because it already holds this same object.
            if(aContact.ContactFolder != this) throw new InvalidOperationException();

            _SaveContact(aContact);
        }

        public void Remove(EbicsContact aContact) {
            if(aContact == null) throw new ArgumentNullException();
            if(aContact.ContactFolder != this) throw new InvalidOperationException();

            // File.Delete does not throw when the file is already gone, so the list entry and link
            // are still cleared in that case.
            File.Delete(_GetFileName(aContact));
            m_vContactList.Remove(aContact);
            aContact.ContactFolder = null;
        }

        public EbicsContact Find(String sContactName) {
            foreach(EbicsContact aContact in m_vContactList) {
                // Exact, case-sensitive match; the first contact in list order wins when names
                // repeat, and a null argument matches a contact whose name is null.
                if(aContact.ContactName == sContactName) return aContact;
            }
            return null;
        }

        private void _SaveContact(EbicsContact aContact) {
            String sFileName = _GetFileName(aContact);
            aContact.Save(sFileName, EbicsVersion.H003);
        }

        private String _GetFileName(EbicsContact aContact) {
            // The file name comes from the GUID rather than the display name, so renaming a
            // contact rewrites the same file.
            String sUUID = aContact.ContactGuid.ToString();
            return Path.Combine(m_sContactsPath, sUUID + m_sSuffix);
        }

        private const String DEFAULTSUFFIX = ".xml";

        private ArrayList m_vContactList;
        private String m_sContactsPath;
        private String m_sSuffix;
    }
}
