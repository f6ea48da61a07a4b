/*
 * The contact folder the EBICS wizard works with. QuavaVel keeps its contacts in the database
 * (BankDaten, written by EbicsSaveContactToDB), so this folder only holds the contacts of this run
 * in memory and writes no files.
 */
using System;
using System.Collections;
using Galvira.EBICS;

namespace ValteLio
{
    public class MibelixContactFolder : IEbicsContactFolder
    {
        private readonly ArrayList mContacts = new ArrayList();

        public int Count => mContacts.Count;
        public bool IsSynchronized => false;
        public object SyncRoot => mContacts.SyncRoot;
        public IEnumerator GetEnumerator() => mContacts.GetEnumerator();
        public void CopyTo(Array array, int index) => mContacts.CopyTo(array, index);

        public void Add(EbicsContact aContact)
        {
            if (aContact == null) throw new ArgumentNullException();
            mContacts.Add(aContact);
            aContact.ContactFolder = this;
        }

        // A changed contact stays in memory; the database is written by QuavaVel.
        public void Update(EbicsContact aContact)
        {
            if (aContact == null) throw new ArgumentNullException();
        }

        public void Remove(EbicsContact aContact)
        {
            mContacts.Remove(aContact);
            if (aContact != null) aContact.ContactFolder = null;
        }
    }
}
