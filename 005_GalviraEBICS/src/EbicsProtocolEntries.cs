/*
 * Keeps an ordered, growable list of EbicsProtocolEntry objects in a private ArrayList and exposes
 * it through both typed members and the non-generic IList interface. The typed Add, Insert, Remove
 * and indexer setter reject null, while Contains and IndexOf pass null straight to the list. Read
 * and Parse hand this collection to an EbicsProtocolTextParser, which appends the entries it
 * recognises. Existing entries are kept, so call Clear first to replace the contents. Write emits
 * each entry's Text in list order, so the output is the lines the parser stored for each entry.
 */
#region Using directives

using System;
using System.Collections;
using System.IO;

#endregion

namespace Galvira.EBICS
{
public class EbicsProtocolEntries : IList
{
    public				EbicsProtocolEntries()
    {
    }

    public int			Add(
        EbicsProtocolEntry	aProtocolEntry)
    {
        if (aProtocolEntry == null)
        {
            throw new ArgumentNullException();
        }
        // Returns the zero-based position where the entry was stored, as ArrayList.Add does.
        return m_vEntries.Add(aProtocolEntry);
    }

    public void			AddRange(
        EbicsProtocolEntries	vProtocol)
    {
        if (vProtocol == null)
        {
            throw new ArgumentNullException();
        }
        // The argument is itself an ICollection, so ArrayList.AddRange copies its entries in
        // enumeration order.
        m_vEntries.AddRange(vProtocol);
    }

    public void			Clear()
    {
        m_vEntries.Clear();
    }

    public bool			Contains(
        EbicsProtocolEntry	aProtocolEntry)
    {
        return m_vEntries.Contains(aProtocolEntry);
    }

    public int			IndexOf(
        EbicsProtocolEntry	aProtocolEntry)
    {
        return m_vEntries.IndexOf(aProtocolEntry);
    }

    public void			Insert(
        int			nIndex,
        EbicsProtocolEntry	aProtocolEntry)
    {
        if (aProtocolEntry == null)
        {
            throw new ArgumentNullException();
        }
        m_vEntries.Insert(nIndex, aProtocolEntry);
    }

    public void			Remove(
        EbicsProtocolEntry	aProtocolEntry)
    {
        if (aProtocolEntry == null)
        {
            throw new ArgumentNullException();
        }
        m_vEntries.Remove(aProtocolEntry);
    }

    public void			RemoveAt(
        int			nIndex)
    {
        m_vEntries.RemoveAt(nIndex);
    }

    public void			RemoveRange(
        int			nIndex,
        int			nCount)
    {
        // An index or count outside the list makes ArrayList throw.
        m_vEntries.RemoveRange(nIndex, nCount);
    }

    public EbicsProtocolEntry	this[int nIndex]
    {
        get
        {
            return (EbicsProtocolEntry) m_vEntries[nIndex];
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            m_vEntries[nIndex] = value;
        }
    }

    public void			CopyTo(
        Array			vArray,
        int			nIndex)
    {
        m_vEntries.CopyTo(vArray, nIndex);
    }

    public int			Count
    {
        get
        {
            return m_vEntries.Count;
        }
    }

    public IEnumerator		GetEnumerator()
    {
        return m_vEntries.GetEnumerator();
    }

    public void			Read(
        TextReader		aTextReader)
    {
        if (aTextReader == null)
        {
            throw new ArgumentNullException();
        }
        EbicsProtocolTextParser aProtocolTextParser =
            new EbicsProtocolTextParser(this);
        aProtocolTextParser.Parse(aTextReader);
    }

    public void			Write(
        TextWriter		aTextWriter)
    {
        if (aTextWriter == null)
        {
            throw new ArgumentNullException();
        }
        foreach (EbicsProtocolEntry aProtocolEntry in m_vEntries)
        {
            // Only the raw Text is written, not the parsed fields, so changes to other properties
            // never reach the output; an entry whose Text was never set adds nothing.
            aTextWriter.Write(aProtocolEntry.Text);
        }
    }

    internal void		Parse(
        string			sProtocolText)
    {
        // Works like Read but on an in-memory string, and closes the reader it created once
        // parsing returns.
        EbicsProtocolTextParser aProtocolTextParser =
            new EbicsProtocolTextParser(this);
        TextReader aTextReader = new StringReader(sProtocolText);
        aProtocolTextParser.Parse(aTextReader);
        aTextReader.Close();
    }

    // Explicit interface implementations

    int IList.Add(			object		aObject)
    {
        // The cast throws InvalidCastException for any object that is not an EbicsProtocolEntry; a
        // null object casts to null and the typed Add then rejects it.
        return Add((EbicsProtocolEntry) aObject);
    }

    bool IList.Contains(		object		aObject)
    {
        return Contains((EbicsProtocolEntry) aObject);
    }

    int IList.IndexOf(			object		aObject)
    {
        return IndexOf((EbicsProtocolEntry) aObject);
    }

    void IList.Insert(			int		nIndex,
					object		aObject)
    {
        Insert(nIndex, (EbicsProtocolEntry) aObject);
    }

    /// <summary>
    /// The list grows and shrinks freely, so this and IsReadOnly both report false.
    /// </summary>
    bool IList.IsFixedSize
    {
	get
	{
            return false;
	}
    }

    bool IList.IsReadOnly
    {
	get
	{
            return false;
	}
    }

    void IList.Remove(			object		aObject)
    {
        Remove((EbicsProtocolEntry) aObject);
    }

    object IList.this[			int		nIndex]
    {
	get
	{
            return m_vEntries[nIndex];
	}
	set
	{
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            m_vEntries[nIndex] = value;
	}
    }

    bool ICollection.IsSynchronized
    {
	get
	{
            return m_vEntries.IsSynchronized;
	}
    }

    object ICollection.SyncRoot
    {
	get
	{
            return m_vEntries.SyncRoot;
	}
    }

    // Data members

    private ArrayList		m_vEntries = new ArrayList();
}

}
