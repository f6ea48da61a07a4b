/*
 * Wraps an ArrayList of EbicsAuthOrderInfo objects as a read-only IList for callers outside the
 * assembly, with a typed indexer and a lookup by order type. The internal Add and Clear are the
 * only ways to change its contents. The explicit IList mutators throw NotSupportedException, and
 * the remaining IList and ICollection members delegate to the ArrayList.
 */
#region Using directives
using System;
using System.Collections;
#endregion

namespace Galvira.EBICS
{
	public class EbicsAuthOrderInfos : IList
	{
		private ArrayList m_vAuthOrderInfos;

		internal EbicsAuthOrderInfos()
		{
			m_vAuthOrderInfos = new ArrayList();
		}

		internal void Add(EbicsAuthOrderInfo aAuthOrderInfo)
		{
			m_vAuthOrderInfos.Add(aAuthOrderInfo);
		}

		internal void Clear()
		{
			m_vAuthOrderInfos.Clear();
		}

		public int Count
		{
			get { return m_vAuthOrderInfos.Count; }
		}

		public EbicsAuthOrderInfo this[int nIndex] 
		{
			get 
			{
				// Bounds are checked here so that an invalid index fails with
				// ArgumentOutOfRangeException before the cast to EbicsAuthOrderInfo.
				if (nIndex < 0 || nIndex >= m_vAuthOrderInfos.Count)
					throw new ArgumentOutOfRangeException();

				return (EbicsAuthOrderInfo)m_vAuthOrderInfos[nIndex];
			}
		}

		/// <summary>
		/// Returns the first entry whose OrderType equals the argument by exact, case-sensitive
		/// comparison, or null when none matches. The argument must be non-null and exactly three
		/// characters, so a two-letter code throws ArgumentException instead of returning null.
		/// </summary>
		public EbicsAuthOrderInfo FindOrderType(string sOrderType)
		{
			if (sOrderType == null)
				throw new ArgumentNullException();

			if (sOrderType.Length != 3)
				throw new ArgumentException();

			foreach (EbicsAuthOrderInfo aOrderInfo in m_vAuthOrderInfos)
			{
				if (aOrderInfo.OrderType == sOrderType)
				{
					return aOrderInfo;
				}
			}

			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_vAuthOrderInfos.GetEnumerator();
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
			return m_vAuthOrderInfos.Contains(aObject);
		}

		int IList.IndexOf(Object aObject)
		{
			return m_vAuthOrderInfos.IndexOf(aObject);
		}

		void IList.Insert(int nIndex, Object aObject)
		{
			throw new NotSupportedException();
		}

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
			get { return m_vAuthOrderInfos[nIndex]; }

			set { throw new NotSupportedException(); }
		}
		#endregion

		#endregion

		#region ICollection implementation
		#region explicit ICollection implementation
		void ICollection.CopyTo(Array vArray, int nIndex)
		{
			m_vAuthOrderInfos.CopyTo(vArray, nIndex);
		}

		bool ICollection.IsSynchronized
		{
			get { return m_vAuthOrderInfos.IsSynchronized; }
		}

		Object ICollection.SyncRoot
		{
			get { return m_vAuthOrderInfos.SyncRoot; }
		}
		#endregion
		#endregion
	}
}
