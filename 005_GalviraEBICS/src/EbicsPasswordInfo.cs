using System;

namespace Galvira.EBICS
{
    /// <summary>
    /// EBICS password acquisition request data.
    /// Used as optional parameter to various methods to tell EBICS client how to acquire the passwords needed.
    /// May be ignored if pass phrase is available through other means (such as stored in the registry or smart card)
    /// or only used in certain cases (such as when the EBICS BPF requests a new pass phrase)
    /// </summary>
    public sealed class EbicsPasswordInfo
    {
        private string m_sHeading;
        private string m_sPrompt;
        private int m_nMinLength;
        private int m_nMaxLength;
        private bool m_fDigitsOnly;
        private string m_sPasswordLabel;


        /// <summary>Heading text for the EBICS client's password input dialog.</summary>
        public string Heading
        {
            get { return m_sHeading; }
            set { m_sHeading = value; }
        }

        /// <summary>Request / prompt text for the EBICS client's password input dialog.</summary>
        public string Prompt
        {
            get { return m_sPrompt; }
            set { m_sPrompt = value; }
        }

        /// <summary>Minimum length of the input string (to verify input with help of requested input rules).</summary>
        public int MinLength
        {
            get { return m_nMinLength; }
            set
            {
                if (value < 0) { throw new ArgumentOutOfRangeException(); }
                m_nMinLength = value;
                if (m_nMinLength > MaxLength) { m_nMaxLength = m_nMinLength; }
            }
        }

        /// <summary>Maximum length of the input string (to verify input to help of requested input rules).</summary>
        public int MaxLength
        {
            get { return m_nMaxLength != 0 ? m_nMaxLength : 256; }
            set
            {
                if (value < 0) { throw new ArgumentOutOfRangeException(); }
                m_nMaxLength = value;
                if (MaxLength < m_nMinLength) { m_nMinLength = MaxLength; }
            }
        }

        /// <summary>Whether or not the input string must consist of digits only (to verify input with help of input rules).</summary>
        public bool DigitsOnly
        {
            get { return m_fDigitsOnly; }
            set { m_fDigitsOnly = value; }
        }

        /// <summary>
        /// Requested password name (name of Namespace where to store the password, if applicable).
        /// Typically only used if requesting a new password, as EBICS client can determine only by itself to which password slot
        /// a given password is assigned.
        /// Typically either letter, number, or combination name, such as: <c>A</c>, <c>M</c> or <c>IDENTIFIKATION</c>.
        /// If request text shall appear in requested message language (such as <c>leerzeichenunzul&auml;ssig</c>), precede text by colon.
        /// Leave blank if not needed. (Prefix ">" is added automatically, to flag this type of object as new password request).
        /// </summary>
        public string PasswordLabel
        {
            get { return m_sPasswordLabel; }
            set { m_sPasswordLabel = value; }
        }

    } // class
} // namspace
