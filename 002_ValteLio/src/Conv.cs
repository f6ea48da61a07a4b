/*
 * Converts between the compact eight-digit year-month-day form and the dotted day.month.year
 * display form, and groups the integer part of an amount with dots.
 */
using System;

public static class Conv
{
    /// <summary>
    /// Expects exactly eight characters in yyyyMMdd order and reorders them to dd.MM.yyyy; any
    /// other length gives an empty string.
    /// </summary>
    public static string Hbci2DateString(string HbciDatum)
    {
        if (HbciDatum.Length == 8)
        {
            return HbciDatum.Substring(6, 2) + "." + HbciDatum.Substring(4, 2) + "." + HbciDatum.Substring(0, 4);
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// Like Hbci2DateString, but keeps only the last two year digits, and any exception also yields
    /// an empty string.
    /// </summary>
    public static string Hbci2DateStringShort(string HbciDatum)
    {
        try
        {
            if (HbciDatum.Length == 8)
            {
                return HbciDatum.Substring(6, 2) + "." + HbciDatum.Substring(4, 2) + "." + HbciDatum.Substring(2, 2);
            }
            return "";
        }
        catch
        {
            return "";
        }
    }
    /// <summary>
    /// Day and month are zero-padded to two digits, while the year is written unpadded.
    /// </summary>
    public static string Date2String(DateTime Datum)
    {

        return Datum.Day.ToString().PadLeft(2, '0') + "." + Datum.Month.ToString().PadLeft(2, '0') + "." + Datum.Year.ToString();

    }
    public static string Date2Hbci(DateTime Datum)
    {
        return Datum.Year.ToString() + Datum.Month.ToString().PadLeft(2,'0') + Datum.Day.ToString().PadLeft(2, '0');
    }

    /// <summary>
    /// Splits off a leading minus and everything from the last comma on, then inserts at most two
    /// dots into the integer part. For example, for -1234567,89 the integer part 1234567 becomes
    /// 1.234567 and then 1.234.567, giving -1.234.567,89.
    /// </summary>
    public static string FormatBetrag(string Betrag)
    {
        string ohneVorzeichen = "";
        string pre = "";
        string post = "";
        string vkomma = "";

        if (Betrag.StartsWith("-"))
        {
            pre = "-";
            ohneVorzeichen = Betrag.Substring(1, Betrag.Length - 1);
        }
        else
        {
            ohneVorzeichen = Betrag;
        }
        int pos = ohneVorzeichen.LastIndexOf(',');
        if (pos == -1)
        {
            vkomma = ohneVorzeichen;
        }
        else
        {
            vkomma = ohneVorzeichen.Substring(0, pos);
            post = ohneVorzeichen.Substring(pos, ohneVorzeichen.Length - pos);
        }

        if (vkomma.Length > 6)
        {
            vkomma = vkomma.Insert(vkomma.Length - 6, ".");
        }
        if (vkomma.Length > 3)
        {
            vkomma = vkomma.Insert(vkomma.Length - 3, ".");
        }

        return pre + vkomma + post;
    }
}
