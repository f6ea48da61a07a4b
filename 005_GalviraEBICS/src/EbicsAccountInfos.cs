/*
 * Exposes a read-only, indexable list of EbicsAccountInfo objects backed by an ArrayList. Only
 * code inside the assembly can fill or empty it, through the internal Add and Clear. Every
 * mutating member reached through IList throws NotSupportedException, while lookups and copying
 * pass straight to the ArrayList.
 */
#region Using directives
using System;
using System.Collections;
#endregion

namespace Galvira.EBICS
{
	public class EbicsAccountInfos : IList
	{
		private ArrayList m_vAccountInfos;

		internal	EbicsAccountInfos()
		{
			m_vAccountInfos = new ArrayList();
		}

		internal void Add(EbicsAccountInfo aAccountInfo)
		{
			m_vAccountInfos.Add(aAccountInfo);
		}

		internal void Clear()
		{
			m_vAccountInfos.Clear();
		}

		public int Count
		{
			get { return m_vAccountInfos.Count; }
		}

		public EbicsAccountInfo this[int nIndex] 
		{
			get 
			{
				// A negative or too-large index throws ArgumentOutOfRangeException; with three
				// items, index 3 is rejected.
				if (nIndex < 0 || nIndex >= m_vAccountInfos.Count)
					throw new ArgumentOutOfRangeException();

				return (EbicsAccountInfo)m_vAccountInfos[nIndex];
			}
		}

		/// <summary>
		/// The enumerator comes from the ArrayList, so an internal Add or Clear during iteration
		/// makes it throw on the next step.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_vAccountInfos.GetEnumerator();
		}

		#region IList implementation

		#region explicit IList implementation
		int IList.Add(Object aObject)
		{
			throw new NotSupportedException();
		}

		void IList.Clear()
		{
			throw new NotSupportedException();
		}

		bool IList.Contains(Object aObject)
		{
			return m_vAccountInfos.Contains(aObject);
		}

		int IList.IndexOf(Object aObject)
		{
			return m_vAccountInfos.IndexOf(aObject);
		}

		void IList.Insert(int nIndex, Object aObject)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reported to IList consumers so they treat the list as immutable, matching the throwing
		/// mutators.
		/// </summary>
		bool IList.IsFixedSize
		{
			get { return true; }
		}

		bool IList.IsReadOnly
		{
			get { return true; }
		}

		void IList.Remove(Object aObject)
		{
			throw new NotSupportedException();
		}

		void IList.RemoveAt(int nIndex)
		{
			throw new NotSupportedException();
		}

		Object IList.this[int nIndex] 
		{
			get { return m_vAccountInfos[nIndex]; }

			set { throw new NotSupportedException(); }
		}
		#endregion
		#endregion

		#region ICollection implementation

		#region explicit ICollection implementation
		void ICollection.CopyTo(Array vArray, int nIndex)
		{
			m_vAccountInfos.CopyTo(vArray, nIndex);
		}

		bool ICollection.IsSynchronized
		{
			get { return m_vAccountInfos.IsSynchronized; }
		}

		Object ICollection.SyncRoot
		{
			get { return m_vAccountInfos.SyncRoot; }
		}
		#endregion
		#endregion
	}
}
