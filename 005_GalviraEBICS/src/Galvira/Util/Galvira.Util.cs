/*
 * Wraps WinForms message boxes, embedded-resource loading and localized text lookup for the rest
 * of the program. Txt resolves a resource key through a ResourceManager over the executing
 * assembly, optionally formats it with arguments, and hands the result to MsgBox, whose boxes all
 * use Txt.Caption as their title. Resources opens manifest streams from the same assembly and
 * builds bitmaps or icons, sizing icons from system metrics that it reads once and caches. Txt
 * also carries string helpers for trimming, integer parsing and multi-separator splitting that
 * need no resources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Galvira.Util {
/// <summary>
///   Provides convenience methods for displaying message boxes.
/// </summary>

internal sealed class MsgBox
{
    /// <summary>
    /// Error boxes offer only OK, so nothing is returned to the caller.
    /// </summary>
    public static void ShowError(
        string      sMessage
        )
    {
        MessageBox.Show(
            sMessage,
            Txt.Caption,
            MessageBoxButtons.OK,
            MessageBoxIcon.Exclamation,
            MessageBoxDefaultButton.Button1
            );
    }

    public static void ShowInfo(
        string      sMessage
        )
    {
        MessageBox.Show(
            sMessage,
            Txt.Caption,
            MessageBoxButtons.OK,
            MessageBoxIcon.Asterisk,
            MessageBoxDefaultButton.Button1
            );
    }

    /// <summary>
    /// Returns true only when the user clicks OK; Button2 makes Cancel the default, so pressing
    /// Enter yields false.
    /// </summary>
    public static bool ShowWarning(
        string      sMessage
        )
    {
        return MessageBox.Show(
            sMessage,
            Txt.Caption,
            MessageBoxButtons.OKCancel,
            MessageBoxIcon.Exclamation,
            MessageBoxDefaultButton.Button2
            ) == DialogResult.OK;
    }

    /// <summary>
    /// True only for Retry; Cancel is the default button, so pressing Enter yields false.
    /// </summary>
    public static bool ShowRetryCancel(
        string      sMessage
        )
    {
        return MessageBox.Show(
            sMessage,
            Txt.Caption,
            MessageBoxButtons.RetryCancel,
            MessageBoxIcon.Exclamation,
            MessageBoxDefaultButton.Button2
            ) == DialogResult.Retry;
    }

    /// <summary>
    /// True only for Yes; No is the default button, so pressing Enter answers false.
    /// </summary>
    public static bool ShowQuestion(
        string      sMessage
        )
    {
        return MessageBox.Show(
            sMessage,
            Txt.Caption,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question,
            MessageBoxDefaultButton.Button2
            ) == DialogResult.Yes;
    }
}

/// <summary>
///     Convenience methods for retrieving embedded resources.
/// </summary>

internal sealed class Resources
{
    public static int SmallIconWidth {
        get {
            // Zero marks a value not yet read; the system metric is fetched on first access and
            // reused afterwards, so the same width is returned for the life of the process.
            if (g_nSmallIconWidth == 0)
                g_nSmallIconWidth = SystemInformation.SmallIconSize.Width;
            return g_nSmallIconWidth;
        }
    }

    public static int SmallIconHeight {
        get {
            if (g_nSmallIconHeight == 0)
                g_nSmallIconHeight = SystemInformation.SmallIconSize.Height;
            return g_nSmallIconHeight;
        }
    }

    public static Size SmallIconSize {
        get {
            return new Size(SmallIconWidth, SmallIconHeight);
        }
    }

    public static int IconWidth {
        get {
            if (g_nIconWidth == 0)
                g_nIconWidth = SystemInformation.IconSize.Width;
            return g_nIconWidth;
        }
    }

    public static int IconHeight {
        get {
            if (g_nIconHeight == 0)
                g_nIconHeight = SystemInformation.IconSize.Height;
            return g_nIconHeight;
        }
    }

    public static Size IconSize {
        get {
            return new Size(IconWidth, IconHeight);
        }
    }

    /// <summary>
    /// Looks the name up in the assembly holding this code, so names must match its embedded
    /// resources exactly; returns null when no such resource exists.
    /// </summary>
    public static Stream GetStream(
        string      sResourceName
        )
    {
        Assembly    aAssembly = Assembly.GetExecutingAssembly();

        return aAssembly.GetManifestResourceStream(sResourceName);
    }

    public static Bitmap LoadBitmap(
        string      sResourceName
        )
    {
        Assembly    aAssembly = Assembly.GetExecutingAssembly();
        Stream      aStream = aAssembly.GetManifestResourceStream(sResourceName);

        // A missing resource yields a null stream, and the method passes that on as a null bitmap
        // rather than throwing.
        if (aStream != null)
            return new Bitmap(aStream);

        return null;
    }

    /// <summary>
    /// The Icon constructor picks the image in the icon data closest to nWidth by nHeight; a
    /// missing resource returns null.
    /// </summary>
    public static Icon LoadIcon(
        string      sResourceName,
        int         nWidth,
        int         nHeight
        )
    {
        Assembly    aAssembly = Assembly.GetExecutingAssembly();
        Stream      aStream = aAssembly.GetManifestResourceStream(sResourceName);

        if (aStream != null)
            return new Icon(aStream, nWidth, nHeight);

        return null;
    }

    /// <summary>
    /// Sizes come from the cached IconWidth and IconHeight, so callers get the system's standard
    /// icon size without passing it.
    /// </summary>
    public static Icon LoadLargeIcon(
        string      sResourceName
        )
    {
        Assembly    aAssembly = Assembly.GetExecutingAssembly();
        Stream      aStream = aAssembly.GetManifestResourceStream(sResourceName);

        if (aStream != null)
            return new Icon(aStream, IconWidth, IconHeight);

        return null;
    }

    public static Icon LoadSmallIcon(
        string      sResourceName
        )
    {
        Assembly    aAssembly = Assembly.GetExecutingAssembly();
        Stream      aStream = aAssembly.GetManifestResourceStream(sResourceName);

        if (aStream != null)
            return new Icon(aStream, SmallIconWidth, SmallIconHeight);

        return null;
    }

    public static Icon LoadIcon(
        string      sResourceName
        )
    {
        Assembly    aAssembly = Assembly.GetExecutingAssembly();
        Stream      aStream = aAssembly.GetManifestResourceStream(sResourceName);

        if (aStream != null)
            return new Icon(aStream);

        return null;
    }

    /// <summary>
    /// Cached system icon sizes; 0 means not yet read, as the properties above check.
    /// </summary>
    private static int
        g_nSmallIconWidth = 0;

    private static int
        g_nSmallIconHeight = 0;

    private static int
        g_nIconWidth = 0;

    private static int
        g_nIconHeight = 0;
}

/// <summary>
///   Convenience methods for text and message boxes.
/// </summary>

internal sealed class Txt
{
    /// <summary>
    /// Runs once before first use of Txt: binds the string table with base name Galvira.Text in
    /// this assembly and defaults the caption to the assembly's simple name, which the Caption
    /// setter may later replace.
    /// </summary>
    static Txt()
    {
        Assembly aAssembly = Assembly.GetExecutingAssembly();

        g_aTextResource = new ResourceManager(
            "Galvira.Text",
            aAssembly
            );

        g_sCaption = aAssembly.GetName().Name;
    }

    public static string Caption
    {
        get { return g_sCaption;    }
        set { g_sCaption = value;   }
    }

    /// <summary>
    /// Normalizes input so blank means null: "  ab " gives "ab", while "   " or "" gives null; null
    /// passes through unchanged.
    /// </summary>
    public static string Trim(string s)
    {
        if (s != null)
        {
            s = s.Trim();

            if (s.Length == 0)
                s = null;
        }

        return s;
    }

    /// <summary>
    /// Returns nDefault for null or empty input or any text int.Parse rejects, e.g. ("42", 0) gives
    /// 42 and ("4x", 7) gives 7.
    /// </summary>
    public static int TryParseInt32(string s, int nDefault)
    {
        if (s != null && s != "")
        {
            try { nDefault = int.Parse(s); }
            catch {}
        }
        return nDefault;
    }

    /// <summary>
    /// A null or empty key returns null; a key absent from the table returns the key itself, so a
    /// missing entry shows its name instead of failing.
    /// </summary>
    public static string Get(
        string      sResName
        )
    {
        if (sResName == null || sResName == String.Empty)
            return null;

        string s = (string) g_aTextResource.GetObject(sResName);

        if (s == null)
            return sResName;

        return s;
    }

    /// <summary>
    /// Unlike Get, returns null when the key is missing or its resource is not a string, letting
    /// callers tell found from not found.
    /// </summary>
    public static string TryGet(
        string      sResName
        )
    {
        if (sResName == null || sResName == String.Empty)
            return null;

        return g_aTextResource.GetObject(sResName) as string;
    }

    public static string Format(
        string      sResName,
        params
        object[]    vaParams
        )
    {
        // The looked-up text is the format pattern, so {0}-style placeholders in the resource are
        // filled from vaParams in order.
        return String.Format(Get(sResName), vaParams);
    }

    /// <summary>
    /// With no arguments the text is shown as is, skipping String.Format so literal braces in the
    /// resource need no escaping; each Show method below makes the same choice.
    /// </summary>
    public static void ShowError(
        string      sResName,
        params
        object[]    vaParams
        )
    {
        MsgBox.ShowError( (vaParams.Length == 0) ?
            Get(sResName) :
            Format(sResName, vaParams)
            );
    }

    public static void ShowInfo(
        string      sResName,
        params
        object[]    vaParams
        )
    {
        MsgBox.ShowInfo( (vaParams.Length == 0) ?
            Get(sResName) :
            Format(sResName, vaParams)
            );
    }

    public static bool ShowWarning(
        string      sResName,
        params
        object[]    vaParams
        )
    {
        return MsgBox.ShowWarning( (vaParams.Length == 0) ?
            Get(sResName) :
            Format(sResName, vaParams)
            );
    }

    public static bool ShowRetryCancel(
        string      sResName,
        params
        object[]    vaParams
        )
    {
        return MsgBox.ShowRetryCancel( (vaParams.Length == 0) ?
            Get(sResName) :
            Format(sResName, vaParams)
            );
    }

    public static bool ShowQuestion(
        string      sResName,
        params
        object[]    vaParams
        )
    {
        return MsgBox.ShowQuestion( (vaParams.Length == 0) ?
            Get(sResName) :
            Format(sResName, vaParams)
            );
    }

    public static string[] Split(
        string      sString,
        string[]    vsSeparator
        )
    {
        return Split(sString, vsSeparator, false);
    }

    /// <summary>
    /// Splits on whichever separator occurs first from the current position; null or empty
    /// separators are ignored. Example: "a,b;;c" with {",", ";"} yields a, b, empty, c, or a, b, c
    /// when fRemoveEmptyEntries is true.
    /// </summary>
    public static string[] Split(
        string      sString,
        string[]    vsSeparator,
        bool        fRemoveEmptyEntries
        )
    {
        if (sString == null)
            throw new ArgumentNullException();

        List<string> asList = new List<string>();
        int nStartIndex = 0;

        while (true)
        {
            string sSeparatorUsed = null;
            int nFindIndex = -1;

            // Look for nearest instance of separators.

            foreach (string s in vsSeparator)
            {
                if (s != null && s.Length > 0)
                {
                    int nIndex = sString.IndexOf(s, nStartIndex);
                    if (nIndex >= 0)
                    {
                        // Strict less-than keeps the earlier array entry on a tie: with {";",
                        // ";;"} on "a;;b" both match at index 1, ";" wins, giving a, empty, b.
                        if (nFindIndex < 0 || nIndex < nFindIndex)
                        {
                            sSeparatorUsed = s;
                            nFindIndex = nIndex;
                        }
                    }
                }
            }

            // No separator remains past nStartIndex, so only the trailing piece is left to add.
            if (nFindIndex < 0)
                break;

            int nLength = nFindIndex - nStartIndex;

            string sSubstr = sString.Substring(nStartIndex, nLength);

            if (!fRemoveEmptyEntries || sSubstr.Length > 0)
                asList.Add(sSubstr);

            // Skips past the matched separator itself so the next search starts after it.
            nStartIndex = nFindIndex + sSeparatorUsed.Length;
        }

        {
            // The remainder after the last separator is considered on every call, so "a," gives a
            // and an empty string, and input with no separators returns itself as the sole
            // element.
            string sSubstr = sString.Substring(nStartIndex);

            if (!fRemoveEmptyEntries || sSubstr.Length > 0)
                asList.Add(sSubstr);

            return asList.ToArray();
        }
    }

    private static ResourceManager
        g_aTextResource;

    private static string
        g_sCaption;
}

} // namespace Galvira.Util
