/*
 * Splits protocol text into EbicsProtocolEntry objects with a line-by-line state machine and
 * appends them to the collection given to the constructor. A line whose first 17 characters match
 * the timestamp pattern starts a new entry. Its following lines are indented name/value lines,
 * then optionally a block framed by "    =====" lines, then indented status lines. Every line read
 * goes into a shared buffer that becomes the current entry's Text, and the framed block goes into
 * a second buffer that becomes DisplayFile; _FinishEntry moves both onto the entry and closes it.
 * An unexpected line ends the entry and switches to Error, and only the next header line resumes
 * parsing.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;

#endregion

namespace Galvira.EBICS
{

/// <summary>
/// Parser for EBICS protocol text.
/// </summary>
internal class EbicsProtocolTextParser
{
    public			EbicsProtocolTextParser(
        EbicsProtocolEntries	vEntries)
    {
        m_vEntries = vEntries;
    }

    public void			Parse(
        TextReader		aTextReader)
    {
        // A null reader only sets the state to Error; nothing is thrown and no entries are added.
        if (aTextReader == null)
        {
            m_nState = State.Error;
            return;
        }

        m_nState	= State.Null;
        m_aReader	= aTextReader;
        // Buffers and the current entry are reset on every call, so nothing carries over from an
        // earlier Parse.
        m_sbEntry	= new StringBuilder(2000);
        m_sbFile	= new StringBuilder(2000);
        m_aEntry	= null;

        while (true)
        {
            string sLine = m_aReader.ReadLine();
            // End of input closes the last open entry so that its Text and DisplayFile are stored.
            if (sLine == null)
            {
                _FinishEntry();
                return;
            }
            // Trailing whitespace is removed before matching, so whitespace-only lines compare
            // equal to "" and stored text carries no trailing spaces.
            sLine = sLine.TrimEnd();

            if (_IsHeader(sLine))
            {
                _FinishEntry();
                // The entry is added to the collection as soon as its header is seen; _FinishEntry
                // fills its Text and DisplayFile later.
                m_aEntry = _NewEntry(sLine);
                m_vEntries.Add(m_aEntry);
                m_nState = State.New;
            }
            // The line is appended before the state is examined, so the header and every later
            // line, including the blank line that ends an entry, become part of its Text. Lines
            // read while no entry is open stay in the buffer and end up at the start of the next
            // entry's Text.
            m_sbEntry.AppendLine(sLine);
            switch (m_nState)
            {
            case State.Null:
                if (sLine != "")
                {
                    m_nState = State.Error;
                }
                break;
            case State.New:
                // The header line itself is handled under New. An entry whose action text is
                // exactly "ZUSATZINFORMATION" switches to AddInfo, and any other goes to Values.
                if (m_aEntry.ActionText == "ZUSATZINFORMATION")
                {
                    m_nState = State.AddInfo;
                    break;
                }
                m_nState = State.Values;
                break;
            case State.Values:
                if (sLine == "")
                {
                    m_nState = State.Blank;
                    break;
                }
                // Name/value lines must start with nine spaces; any other non-blank line closes
                // the entry and stops parsing until the next header.
                if (sLine.StartsWith("         "))
                {
                    _ParseNameValue(sLine, m_aEntry);
                }
                else
                {
                    _FinishEntry();
                    m_nState = State.Error;
                }
                break;
            case State.Blank:
                if (sLine == "")
                {
                    break;
                }
                // The framing line is stored without its four-space indent, so DisplayFile begins
                // with the "=====" line.
                if (sLine.StartsWith("    ====="))
                {
                    m_sbFile.AppendLine(sLine.Substring(4));
                    m_nState = State.DisplayFile;
                }
                else
                {
                    _FinishEntry();
                    m_nState = State.Error;
                }
                break;
            case State.DisplayFile:
                if (sLine.StartsWith("    ====="))
                {
                    m_sbFile.AppendLine(sLine.Substring(4));
                    m_nState = State.Status;
                    break;
                }
                // Blank lines inside the framed block are skipped, so they appear in Text but not
                // in DisplayFile.
                if (sLine == "")
                {
                    break;
                }
                if (sLine.StartsWith("    "))
                {
                    m_sbFile.AppendLine(sLine.Substring(4));
                }
                else
                {
                    _FinishEntry();
                    m_nState = State.Error;
                }
                break;
            // Lines indented by four spaces are accepted here but stored only through Text; a
            // blank line closes the entry and returns to Null.
            case State.Status:
                if (sLine == "")
                {
                    _FinishEntry();
                    m_nState = State.Null;
                }
                else if (sLine.StartsWith("    "))
                {
                    if (_ExtractCode(sLine) >= 0)
                    {
                        sLine = sLine.Substring(0, sLine.Length - 4);
                    }
                }
                else
                {
                    _FinishEntry();
                    m_nState = State.Error;
                }
                break;
            case State.AddInfo:
                // After a "ZUSATZINFORMATION" header, every line, including blank ones, goes into
                // DisplayFile unchanged until the next header.
                m_sbFile.AppendLine(sLine);
                break;
            }
        }
    }

    private static EbicsProtocolEntry _NewEntry(
        string			sHeaderLine)
    {
        DateTime dtTimeStamp = DateTime.MinValue;
        string sActionText = null;
        int nActionCode = -1;

        // The first 17 characters are parsed as "dd.MM.yy HH:mm:ss" with a two-digit year.
        // ParseExact throws FormatException for out-of-range values such as a month of 13, even
        // though _IsHeader accepted the digits.
        dtTimeStamp = DateTime.ParseExact(sHeaderLine.Substring(0, 17),
            @"dd.MM.yy HH\:mm\:ss", null);
        sHeaderLine = sHeaderLine.Substring(17).Trim();
        nActionCode = _ExtractCode(sHeaderLine);
        // Any trailing code is cut from the trimmed rest of the header. For "Upload [07]" the code
        // becomes 7 and the action text "Upload"; without a code the text stays whole and the code
        // stays -1.
        if (nActionCode >= 0)
        {
            sHeaderLine = sHeaderLine.Substring(0, sHeaderLine.Length - 4).
                Trim();
        }
        sActionText = sHeaderLine;

        return new EbicsProtocolEntry { 
            TimeStamp = dtTimeStamp, 
            ActionText = sActionText, 
            ActionCode = nActionCode };
    }

    private void		_FinishEntry()
    {
        if (m_aEntry != null)
        {
            // An empty buffer leaves Text or DisplayFile at its previous value, null for a new
            // entry, rather than setting an empty string.
            if (m_sbEntry.Length > 0)
            {
                m_aEntry.Text	= m_sbEntry.ToString();
                m_sbEntry.Length = 0;
            }
            if (m_sbFile.Length > 0)
            {
                m_aEntry.DisplayFile = m_sbFile.ToString();
                m_sbFile.Length = 0;
            }
            m_aEntry = null;
        }
    }

    private static bool		_IsHeader(
        string			sLine)
    {
        // Only the pattern of digits and separators is checked, not whether the date and time
        // exist.
        if (sLine == null || sLine.Length < 17)
        {
            return false;
        }
        return EbicsUtil.IsDigits(sLine.Substring(0, 2)) &&
            sLine[2] == '.' &&
            EbicsUtil.IsDigits(sLine.Substring(3, 2)) &&
            sLine[5] == '.' &&
            EbicsUtil.IsDigits(sLine.Substring(6, 2)) &&
            sLine[8] == ' ' &&
            EbicsUtil.IsDigits(sLine.Substring(9, 2)) &&
            sLine[11] == ':' &&
            EbicsUtil.IsDigits(sLine.Substring(12, 2)) &&
            sLine[14] == ':' &&
            EbicsUtil.IsDigits(sLine.Substring(15, 2));
    }

    private static bool		_ParseNameValue(
        string			sLine,
        EbicsProtocolEntry	aEntry)
    {
        string sName = null;
        string sValue = null;

        // Only the first colon splits the line, so a value may itself contain colons. A line
        // without a colon gets a null name and matches no case below.
        int nIndex = sLine.IndexOf(':');
        if (nIndex >= 0)
        {
            sName = sLine.Substring(0, nIndex++).Trim();
            if (nIndex < sLine.Length)
            {
                sValue = sLine.Substring(nIndex).Trim();
            }
        }
        else
        {
            sValue = sLine.Trim();
        }

        switch (sName)
        {
        case "Auftrag":
            // "Auftrag" values use fixed columns. A 50-character value takes its ID from index 46
            // on and is cut to its first 45 characters; a 45-character value takes its order type
            // from index 42 on and is cut to its first 41. Whatever remains is the order text.
            // Because the cut text is trimmed, a 50-character value yields an order type only if
            // its first 45 characters do not end in spaces.
            if (sValue != null && sValue.Length == 50)
            {
                aEntry.OrderID = sValue.Substring(46).Trim();
                sValue = sValue.Substring(0, 45).Trim();
            }
            if (sValue != null && sValue.Length == 45)
            {
                aEntry.OrderType = sValue.Substring(42).Trim();
                sValue = sValue.Substring(0, 41).Trim();
            }
            aEntry.OrderText = sValue;
            break;
        case "Ergebnis":
            // A trailing code such as " [03]" becomes ResultCode 3 and is removed from ResultText.
            // A null value gives code -1 and null text.
            aEntry.ResultCode = _ExtractCode(sValue);
            if (aEntry.ResultCode >= 0)
            {
                sValue = sValue.Substring(0, sValue.Length - 4).Trim();
            }
            aEntry.ResultText = sValue;
            break;
        }

        return true;
    }

    private static int		_ExtractCode(
        string			s)
    {
        if (s == null)
        {
            return -1;
        }
        int n = s.Length;
        if (n < 4)
        {
            return -1;
        }
        // Only a final "[", digit, digit, "]" counts, so results range from 0 to 99. For example
        // "Done [42]" gives 42, while "Done [4]" gives -1.
        if (s[n-4] == '[' &&
            s[n-3] >= '0' && s[n-3] <= '9' &&
            s[n-2] >= '0' && s[n-2] <= '9' &&
            s[n-1] == ']')
        {
            return ((int) (s[n-3] - '0')) * 10 + ((int) (s[n-2] - '0'));
        }
        return -1;
    }

    private enum State
    {
        Null,
        New,
        Values,
        Blank,
        DisplayFile,
        Status,
        AddInfo,
        Error,
    };

    private EbicsProtocolEntries m_vEntries;
    private State		m_nState; 
    private TextReader		m_aReader;
    private StringBuilder	m_sbEntry;
    private StringBuilder	m_sbFile;
    private EbicsProtocolEntry	m_aEntry;
}

}
