/*
 * Holds the fields of one protocol entry as plain read-write properties with no validation. It
 * also keeps the entry's raw Text lines and its separate DisplayFile block.
 * EbicsProtocolTextParser fills these properties, and EbicsProtocolEntries.Write emits only Text.
 */
#region Using Directives

using System;

#endregion

namespace Galvira.EBICS
{

public class EbicsProtocolEntry
{
    public DateTime		TimeStamp
    {
        get
        {
            return m_tTimeStamp;
        }
        set
        {
            m_tTimeStamp = value;
        }
    }

    public string		ActionText
    {
        get
        {
            return m_sActionText;
        }
        set
        {
            m_sActionText = value;
        }
    }

    public int			ActionCode
    {
        get
        {
            return m_nActionCode;
        }
        set
        {
            m_nActionCode = value;
        }
    }

    public string		OrderText
    {
        get
        {
            return m_sOrderText;
        }
        set
        {
            m_sOrderText = value;
        }
    }

    public string		OrderType
    {
        get
        {
            return m_sOrderType;
        }
        set
        {
            m_sOrderType = value;
        }
    }

    public string		OrderID
    {
        get
        {
            return m_sOrderID;
        }
        set
        {
            m_sOrderID = value;
        }
    }

    public string		ResultText
    {
        get
        {
            return m_sResultText;
        }
        set
        {
            m_sResultText = value;
        }
    }

    public int			ResultCode
    {
        get
        {
            return m_nResultCode;
        }
        set
        {
            m_nResultCode = value;
        }
    }

    /// <summary>
    /// Text keeps the entry's source lines, including their line breaks. Setting the parsed
    /// properties does not update it, and setting it does not update them.
    /// </summary>
    public string		Text
    {
        get
        {
            return m_sText;
        }
        set
        {
            m_sText = value;
        }
    }

    public string		DisplayFile
    {
        get
        {
            return m_sDisplayFile;
        }
        set
        {
            m_sDisplayFile = value;
        }
    }

    private DateTime		m_tTimeStamp;
    private string		m_sActionText;
    private string		m_sOrderText;
    private string		m_sOrderType;
    private string		m_sOrderID;
    private string		m_sResultText;
    private string		m_sText;
    private string		m_sDisplayFile;
    /// <summary>
    /// Both codes start at -1, the same value the parser's code extraction returns when a line has
    /// no bracketed two-digit code. So -1 reads as no code whether or not the parser ever set the
    /// field.
    /// </summary>
    private int			m_nActionCode      = -1;
    private int			m_nResultCode      = -1;
}

}
