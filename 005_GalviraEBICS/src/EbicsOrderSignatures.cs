/*
 * Keeps an ordered list of order signatures in an ArrayList and rejects null on add, insert,
 * remove and index set. The typed members do the work. The explicit IList members cast their
 * object argument to EbicsOrderSignature and forward it, so an argument of the wrong type throws
 * InvalidCastException. Only code in the same assembly can create the collection.
 */
using System;
using System.Collections;

namespace Galvira.EBICS
{
	/// <summary>
	/// EbicsOrderSignatures
	/// </summary>
	public class EbicsOrderSignatures : IList
	{
		internal EbicsOrderSignatures()
		{
		}

		public int Add(EbicsOrderSignature aOrderSignature)
		{
			if (aOrderSignature == null)
				throw new ArgumentNullException();

			// Returns the position where the signature was stored, as given by ArrayList.Add.
			return m_vOrderSignatures.Add(aOrderSignature);
		}

		public void Clear()
		{
			m_vOrderSignatures.Clear();
		}

		public bool Contains(EbicsOrderSignature aOrderSignature)
		{
			// Null is passed through here; since null is never stored, Contains(null) returns
			// false.
			return m_vOrderSignatures.Contains(aOrderSignature);
		}

		public int IndexOf(EbicsOrderSignature aOrderSignature)
		{
			return m_vOrderSignatures.IndexOf(aOrderSignature);
		}

		public void Insert(int nIndex, EbicsOrderSignature aOrderSignature)
		{
			if (aOrderSignature == null)
				throw new ArgumentNullException();

			m_vOrderSignatures.Insert(nIndex, aOrderSignature);
		}

		public void Remove(EbicsOrderSignature aOrderSignature)
		{
			if (aOrderSignature == null)
				throw new ArgumentNullException();

			// Removing a signature that is not in the list does nothing, as with ArrayList.Remove.
			m_vOrderSignatures.Remove(aOrderSignature);
		}

		public void RemoveAt(int nIndex)
		{
			m_vOrderSignatures.RemoveAt(nIndex);
		}

		public EbicsOrderSignature this[int nIndex]
		{
			// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the
			// ArrayList.
			get					{ return (EbicsOrderSignature)m_vOrderSignatures[nIndex]; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				m_vOrderSignatures[nIndex] = value;
			}
		}

		public void CopyTo(System.Array vArray, int nIndex)
		{
			m_vOrderSignatures.CopyTo(vArray, nIndex);
		}

		public int Count
		{
			get					{ return m_vOrderSignatures.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_vOrderSignatures.GetEnumerator();
		}

		int IList.Add(object aObject)
		{
			return Add((EbicsOrderSignature)aObject);
		}

		bool IList.Contains(object aObject)
		{
			return Contains((EbicsOrderSignature)aObject);
		}

		int IList.IndexOf(object aObject)
		{
			return IndexOf((EbicsOrderSignature)aObject);
		}

		void IList.Insert(int nIndex, object aObject)
		{
			Insert(nIndex, (EbicsOrderSignature)aObject);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		void IList.Remove(object aObject)
		{
			Remove((EbicsOrderSignature)aObject);
		}

		object IList.this[int nIndex]
		{
			// The untyped getter returns the stored object without a cast.
			get					{ return m_vOrderSignatures[nIndex]; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				m_vOrderSignatures[nIndex] = value;
			}
		}

		bool ICollection.IsSynchronized
		{
			get { return m_vOrderSignatures.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return m_vOrderSignatures.SyncRoot; }
		}

		System.Collections.ArrayList m_vOrderSignatures = new System.Collections.ArrayList();
	}
}
