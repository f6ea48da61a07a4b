/*
 * Encrypts and decrypts strings through the native CBF routine in mibelixCBF.dll. Crypt and
 * DeCrypt derive the routine's integer selector from the text's first character, and DoCrypt
 * handles the marshalling. ExtractAndSetKey passes a key taken from a longer string through the
 * same routine.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

static class abCrypt
{
    public static string Crypt(string Text, bool stdKey)
    {
        if (Text.Length > 0)
        {
            char[] Tc = Text.ToCharArray(0, 1);
            int Xx = Convert.ToInt32(Tc[0]);

            // The selector is 16734 plus the first character's code, so a text starting with 'A'
            // (65) gives 16799.
            return DoCrypt(16734 + Xx, Text, stdKey);
        }
        else
            return "";
    }

    public static string Crypt(string Text)
    {
        return Crypt(Text, false);
    }

    [DllImport("mibelixCBF.dll", EntryPoint = "CBF")]
    private static extern void CBF(int X, StringBuilder sIn, IntPtr sOut, ref int Laenge, int stdKey);

    public static string DeCrypt(string Text, bool stdKey)
    {
        if (Text.Length > 0)
        {
            char[] Tc = Text.ToCharArray(0, 1);
            int Xx = Convert.ToInt32(Tc[0]);

            // A character above 255 doesn't fit in one byte, so the first byte of the text in code
            // page 1250 is used instead.
            if (Xx > 255)
            {
                Byte[] zw = System.Text.Encoding.GetEncoding(1250).GetBytes(Text);
                Xx = zw[0];
            }

            return DoCrypt(975812 + Xx, Text, stdKey);
        }
        else
            return "";
    }

    public static string DeCrypt(string Text)
    {
        return DeCrypt(Text, false);
    }

    private static string DoCrypt(int X, string Text, bool stdKey)
    {
        StringBuilder sErg;
        int Len, zLen;
        int zstdKey = 0;

        zLen = Text.Length;
        // Len is the text length rounded up to a multiple of four, e.g. 5 gives 8. It goes to CBF
        // by reference, and its value after the call sets how many bytes are read back.
        Len = (zLen + 3) / 4;
        Len *= 4;

        sErg = new StringBuilder(Text);
        IntPtr dErg = Marshal.AllocHGlobal(sErg.Length + 10);

        // The native signature takes an int flag, so stdKey becomes 1 or 0.
        if (stdKey == true)
            zstdKey = 1;

        CBF(X, sErg, dErg, ref Len, zstdKey);

        String sD = Marshal.PtrToStringAnsi(dErg, Len);

        if (sD.Length > 0)
        {
            if (Len < sD.Length)
                return sD.ToString().Substring(0, Len);
            else
                return sD.ToString();
        }
        else
            return "";
    }

    public static bool ExtractAndSetKey(string Text)
    {
        if (Text.Length < 52)
            return false;

        string s = "";

        // Of the first 50 characters, every third one (indices 2, 5, ..., 47) is dropped, leaving
        // 34; the two at indices 50 and 51 are appended, giving 36.
        for (int i = 0; i < 50; i++)
        {
            if (((i + 1) % 3) != 0)
                s += Text.Substring(i, 1);
        }
        s += Text.Substring(50, 2);

        char[] Tc = Text.ToCharArray(0, 1);
        int Xx = Convert.ToInt32(Tc[0]); 

        // The result of DoCrypt is discarded, and the method returns true for any input of at
        // least 52 characters.
        DoCrypt(18 + Xx, s, false);

        return true;
    }
}
