/*
 * Keeps the list of bank records as a plain collection. It also carries send-state values (cancel
 * request, active flag, progress, request count, success), which this class only stores. Every
 * collection member forwards straight to the inner List, so order is insertion order and
 * duplicates are accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValteLio
{
    public class clsBanken : ICollection<clsBankDaten>
    {
        /// <summary>
        /// Created in the constructor and never replaced, so enumerators and Count always refer to
        /// this one list.
        /// </summary>
        private List<clsBankDaten> mBanken;
        private bool mCancelSend = false;
        private bool mSendActive = false;
        private int mProgress = 0;
        private int mRequests = 0;
        private bool mSuccess = false;

        public clsBanken()
        {
            mBanken = new List<clsBankDaten>();
        }
        public bool CancelSend
        {
            get { return mCancelSend; }
            set { mCancelSend = value; }
        }
        public bool SendActive
        {
            get { return mSendActive; }
            set { mSendActive = value; }
        }
        public int Progress
        {
            get { return mProgress; }
            set { mProgress = value; }
        }
        public int Requests
        {
            get { return mRequests; }
            set { mRequests = value; }
        }
        public bool Success
        {
            get { return mSuccess; }
            set { mSuccess = value; }
        }

        #region IEnumerable<clsBankDaten> Member

        public IEnumerator<clsBankDaten> GetEnumerator()
        {
            return mBanken.GetEnumerator();
        }

        #endregion

        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mBanken.GetEnumerator();
        }

        #endregion



        #region ICollection<clsBankDaten> Member

        public void Add(clsBankDaten item)
        {
            mBanken.Add(item);
        }

        public void Clear()
        {
            mBanken.Clear();
        }

        /// <summary>
        /// clsBankDaten does not override Equals, so Contains and Remove match by reference, not by
        /// equal field values.
        /// </summary>
        public bool Contains(clsBankDaten item)
        {
            return mBanken.Contains(item);
        }

        public void CopyTo(clsBankDaten[] array, int arrayIndex)
        {
            mBanken.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mBanken.Count; }
        }

        /// <summary>
        /// Always false, so callers may add and remove freely.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes only the first occurrence and returns false when the item is absent.
        /// </summary>
        public bool Remove(clsBankDaten item)
        {
            return mBanken.Remove(item);
        }

        #endregion
    }

}
