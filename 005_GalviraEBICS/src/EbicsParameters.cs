/*
 * Keeps an ordered list of EbicsParameter objects, each owned by at most one collection through
 * its Parent link. Adding, inserting or replacing first checks that the incoming parameter has no
 * parent and then sets this collection as its parent; removing clears the link. Changes raise the
 * internal Changed event, and parameters also trigger it through OnChanged when their name or
 * value changes. The string indexer gives access by name, and AppendXml and ExtractXml write and
 * read the list as Parameter elements.
 */
using System;
using System.Collections;

namespace Galvira.EBICS
{
	public class EbicsParameters : IList
	{
		internal event System.EventHandler Changed;

		public EbicsParameter this[int nIndex]
		{
			get
			{
				if (nIndex < 0 || nIndex >= m_vParameters.Count)
					throw new ArgumentOutOfRangeException();

				return (EbicsParameter)m_vParameters[nIndex];
			}
			set
			{
				if (nIndex < 0 || nIndex >= m_vParameters.Count)
					throw new ArgumentOutOfRangeException();
				if (value == null)
					throw new ArgumentNullException();
				// A parameter already held by this or another collection is rejected, so one
				// object never has two owners.
				if (value.Parent != null)
					throw new ArgumentException();

				((EbicsParameter)m_vParameters[nIndex]).SetParent(null);

				value.SetParent(this);
				m_vParameters[nIndex] = value;

				OnChanged(EventArgs.Empty);
			}
		}

		public object this[string sName]
		{
			get
			{
				EbicsParameter aParameter = this.Find(sName);

				if (aParameter == null)
					return null;

				return aParameter.Value;
			}
			set
			{
				// Assigning null removes the named parameter, and assigning a value updates or
				// creates one; this["Foo"] = 5 adds an int parameter named Foo, and this["Foo"] =
				// null removes it.
				EbicsParameter aParameter = this.Find(sName);
				if (aParameter == null)
				{
					if (value != null)
					{
						aParameter = new EbicsParameter();

						// Name and Value are set before SetParent, so they raise no event; the
						// single OnChanged below reports the addition.
						aParameter.Name = sName;
						aParameter.Value = value;

						aParameter.SetParent(this);

						m_vParameters.Add(aParameter);
						
						OnChanged(EventArgs.Empty);
					}
				}
				else
				{
					// An update goes through the Value setter, which raises Changed through the
					// parameter itself.
					if (value != null)
						aParameter.Value = value;
					else
						this.Remove(aParameter);
				}
			}
		}

		public EbicsParameter Find(string sName)
		{
			foreach (EbicsParameter aParameter in m_vParameters)
			{
				// Returns the first parameter whose name matches by ordinal, case-sensitive string
				// equality, or null if none does.
				if (aParameter.Name == sName)
					return aParameter;
			}

			return null;
		}

		public int Add(EbicsParameter aParameter)
		{
			if (aParameter == null)
				throw new ArgumentNullException();
			if (aParameter.Parent != null)
				throw new ArgumentException();

			int nIndex = m_vParameters.Add(aParameter);

			aParameter.SetParent(this);
			OnChanged(EventArgs.Empty);

			return nIndex;
		}

		public void Clear()
		{
			if (m_vParameters.Count > 0)
			{
				// Removes from the end and detaches each parameter; one Changed event is raised,
				// and none if the list was already empty.
				while (m_vParameters.Count > 0)
				{
					int nLastIndex = m_vParameters.Count - 1;
					((EbicsParameter)m_vParameters[nLastIndex]).SetParent(null);
					m_vParameters.RemoveAt(nLastIndex);
				}

				OnChanged(EventArgs.Empty);
			}
		}

		public void Remove(EbicsParameter aParameter)
		{
			m_vParameters.Remove(aParameter);
			aParameter.SetParent(null);
			OnChanged(EventArgs.Empty);
		}

		public void RemoveAt(int nIndex)
		{
			((EbicsParameter)m_vParameters[nIndex]).SetParent(null);
			m_vParameters.RemoveAt(nIndex);
			OnChanged(EventArgs.Empty);
		}

		public int Count
		{
			get { return m_vParameters.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_vParameters.GetEnumerator();
		}

		public void AppendXml(System.Xml.XmlNode xmlParentNode, EbicsVersion nVersion)
		{
			if (xmlParentNode == null)
				throw new ArgumentNullException();

			// BuildXml throws InvalidOperationException for a parameter with an empty name, which
			// stops the loop after the earlier elements have been appended.
			foreach (EbicsParameter aParameter in m_vParameters)
			{
				System.Xml.XmlElement xmlParameter = aParameter.BuildXml(xmlParentNode.OwnerDocument, nVersion);
				xmlParentNode.AppendChild(xmlParameter);
			}
		}

		public void ExtractXml(System.Xml.XmlNode xmlParentNode, EbicsVersion nVersion)
		{
			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
			
			if (xmlParentNode == null)
				throw new ArgumentNullException();

			foreach (EbicsParameter aOldParameter in m_vParameters)
				aOldParameter.SetParent(null);
			m_vParameters.Clear();

			// Starts at the first Parameter child in the version's namespace and moves on with
			// EbicsUtil.NextSibling.
			for (System.Xml.XmlElement xmlParameter = xmlParentNode[EbicsParameterNames.Parameter, sEbicsNamespace]; xmlParameter != null; xmlParameter = EbicsUtil.NextSibling(xmlParameter))
			{
				EbicsParameter aParameter = new EbicsParameter();
				aParameter.ParseXml(xmlParameter, nVersion);

				aParameter.SetParent(this);
				// Parsed parameters are added directly, so ExtractXml raises no Changed event, and
				// a failing ParseXml leaves the earlier ones in the list.
				m_vParameters.Add(aParameter);
			}
		}

		internal virtual void OnChanged(System.EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}

		int IList.Add(object aObject)
		{
			return Add((EbicsParameter)aObject);
		}

		bool IList.Contains(object aObject)
		{
			return m_vParameters.Contains(aObject);
		}

		int IList.IndexOf(object aObject)
		{
			return m_vParameters.IndexOf(aObject);
		}

		void IList.Insert(int nIndex, object aObject)
		{
			if (aObject == null)
				throw new ArgumentNullException();

			EbicsParameter aParameter = (EbicsParameter)aObject;
			if (aParameter.Parent != null)
				throw new ArgumentException();

			aParameter.SetParent(this);
			m_vParameters.Insert(nIndex, aParameter);
			OnChanged(EventArgs.Empty);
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
			Remove((EbicsParameter)aObject);
		}

		object IList.this[int nIndex]
		{
			get { return m_vParameters[nIndex]; }
			// Routes through the typed setter, so the same range, null and parent checks apply.
			set { this[nIndex] = (EbicsParameter)value; }
		}

		void ICollection.CopyTo(System.Array vArray, int nIndex)
		{
			m_vParameters.CopyTo(vArray, nIndex);
		}

		bool ICollection.IsSynchronized
		{
			get { return m_vParameters.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return m_vParameters.SyncRoot; }
		}

		private ArrayList m_vParameters = new System.Collections.ArrayList();
	}
}
