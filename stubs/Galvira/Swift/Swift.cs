// Stand-in for the vendor library Galvira.Swift (not shipped with the project): a reader of SWIFT
// MT940 account statements, which 002 uses to check the statements an STA download brings before
// it stores them. Written from that caller and the MT940 field layout; it throws FormatException
// on a statement that does not follow the layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Galvira.Swift
{
    [Flags]
    public enum SwiftOptions
    {
        None = 0,
        /// <summary>"@@" also ends a line (as in some bank files).</summary>
        AtAtLineBreaks = 1,
        /// <summary>Blank lines are skipped instead of refused.</summary>
        IgnoreBlankLines = 2,
        All = AtAtLineBreaks | IgnoreBlankLines
    }

    /// <summary>Splits SWIFT text into messages ("-" line ends one) made of :tag: fields.</summary>
    public class SwiftReader
    {
        private static readonly Regex g_aTagLine = new Regex(@"^:(\d\d[A-Z]?):(.*)$");
        private readonly List<List<KeyValuePair<string, string>>> m_vMessages = new List<List<KeyValuePair<string, string>>>();
        private int m_nNext;

        public SwiftReader(string sText, SwiftOptions nOptions)
        {
            if (sText == null) throw new ArgumentNullException();
            if ((nOptions & SwiftOptions.AtAtLineBreaks) != 0) sText = sText.Replace("@@", "\n");
            List<KeyValuePair<string, string>> vMessage = null;
            foreach (string sRawLine in sText.Replace("\r\n", "\n").Split('\n'))
            {
                string sLine = sRawLine.TrimEnd('\r', ' ');
                if (sLine.Length == 0)
                {
                    if (vMessage == null || (nOptions & SwiftOptions.IgnoreBlankLines) != 0) continue;
                    throw new FormatException("Blank line inside a SWIFT message.");
                }
                if (sLine == "-")
                {
                    vMessage = null;
                    continue;
                }
                Match aMatch = g_aTagLine.Match(sLine);
                if (aMatch.Success)
                {
                    if (vMessage == null) m_vMessages.Add(vMessage = new List<KeyValuePair<string, string>>());
                    vMessage.Add(new KeyValuePair<string, string>(aMatch.Groups[1].Value, aMatch.Groups[2].Value));
                }
                else if (vMessage != null)
                {
                    KeyValuePair<string, string> aLast = vMessage[vMessage.Count - 1];
                    vMessage[vMessage.Count - 1] = new KeyValuePair<string, string>(aLast.Key, aLast.Value + "\n" + sLine);
                }
                else
                {
                    throw new FormatException("Text outside a SWIFT field: " + sLine);
                }
            }
        }

        /// <summary>The fields of the next message, or null after the last one.</summary>
        internal List<KeyValuePair<string, string>> ReadMessage()
        {
            return m_nNext < m_vMessages.Count ? m_vMessages[m_nNext++] : null;
        }
    }

    /// <summary>Reads the statements of one message type from a SwiftReader.</summary>
    public class SwiftStatementReader
    {
        internal SwiftReader Reader { get; private set; }

        public SwiftStatementReader(SwiftReader aReader, int nMessageType)
        {
            if (aReader == null) throw new ArgumentNullException();
            if (nMessageType != 940) throw new NotSupportedException("MT" + nMessageType);
            Reader = aReader;
        }
    }

    /// <summary>One MT940 statement: :20:, :25:, :28C:, :60a:, any :61: lines with :86:, :62a:.</summary>
    public class SwiftStatement
    {
        private static readonly Regex g_aBalance = new Regex(@"^([CD])(\d{6})([A-Z]{3})(\d{1,12},\d{0,2})$");
        private static readonly Regex g_aLine =
            new Regex(@"^(\d{6})(\d{4})?(R?[CD])([A-Z])?(\d{1,12},\d{0,2})([NFS][A-Z0-9]{3})([^\n]*)(\n[\s\S]*)?$");

        /// <summary>Reads all statements (fAll) or the next one; throws FormatException on a bad one or on none.</summary>
        public static SwiftStatement[] ReadMT940(SwiftStatementReader aReader, bool fAll)
        {
            if (aReader == null) throw new ArgumentNullException();
            List<SwiftStatement> vStatements = new List<SwiftStatement>();
            List<KeyValuePair<string, string>> vMessage;
            while ((fAll || vStatements.Count == 0) && (vMessage = aReader.Reader.ReadMessage()) != null)
                vStatements.Add(_Parse(vMessage));
            if (vStatements.Count == 0) throw new FormatException("No MT940 statement.");
            return vStatements.ToArray();
        }

        private static SwiftStatement _Parse(List<KeyValuePair<string, string>> vFields)
        {
            string sReference = null, sAccount = null, sNumber = null;
            bool fOpening = false, fClosing = false;
            foreach (KeyValuePair<string, string> f in vFields)
            {
                switch (f.Key)
                {
                    case "20": sReference = f.Value; break;
                    case "25": sAccount = f.Value; break;
                    case "28":
                    case "28C": sNumber = f.Value; break;
                    case "60F":
                    case "60M": fOpening = _Check(g_aBalance, 2, f); break;
                    case "62F":
                    case "62M": fClosing = _Check(g_aBalance, 2, f); break;
                    case "61":
                        if (!fOpening || fClosing) throw new FormatException(":61: out of place.");
                        _Check(g_aLine, 1, f);
                        break;
                }
            }
            if (string.IsNullOrEmpty(sReference) || string.IsNullOrEmpty(sAccount) || sNumber == null || !fOpening || !fClosing)
                throw new FormatException("MT940 statement lacks :20:, :25:, :28C:, :60a: or :62a:.");
            return new SwiftStatement();
        }

        // A field that must follow the pattern, with a date (yyMMdd) in the group given.
        private static bool _Check(Regex aPattern, int nDateGroup, KeyValuePair<string, string> f)
        {
            Match m = aPattern.Match(f.Value);
            if (!m.Success) throw new FormatException("Bad :" + f.Key + ": " + f.Value);
            DateTime.ParseExact(m.Groups[nDateGroup].Value, "yyMMdd", CultureInfo.InvariantCulture);
            return true;
        }
    }
}
