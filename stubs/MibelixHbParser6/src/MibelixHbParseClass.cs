// Stand-in for the suite's MT940 parser component MibelixHbParser6 (a VB6 COM server outside these parts): reads the
// MT940 statements of an EBICS STA download into transactions and writes them, encrypted with MibelixConvert6's
// session key, into the Umsätze table of the user's database (an SQLite file, see 002_ValteLio/db/schema.sql).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MibelixConvert6;
using Mono.Data.Sqlite;

namespace MibelixHbParser6
{
    public interface MibelixHbParse
    {
        bool ParseFromMT940Ebics(ref string MT, ref string BLZ, ref string Kto, ref string Whg);
        string GetLog();
        colUmsatz Umsatz { get; }
    }

    public class MibelixHbParseClass : MibelixHbParse
    {
        readonly StringBuilder log = new StringBuilder();

        public colUmsatz Umsatz { get; private set; }

        public MibelixHbParseClass() { Umsatz = new colUmsatz(log); }

        public string GetLog() => log.ToString();

        /// <summary>
        /// Takes each statement (:20: up to its closing balance :62F: or :62M:) whose account (:25:) is Kto; every
        /// transaction (:61: with its :86:) carries that closing balance. False when an entry can't be read.
        /// </summary>
        public bool ParseFromMT940Ebics(ref string MT, ref string BLZ, ref string Kto, ref string Whg)
        {
            Umsatz = new colUmsatz(log);
            var fields = new List<string[]>();
            foreach (string raw in MT.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                Match m = Regex.Match(line, "^:(\\d\\d[A-Z]?):(.*)$");
                if (m.Success) fields.Add(new[] { m.Groups[1].Value, m.Groups[2].Value });
                else if (line == "-") fields.Add(new[] { "-", "" });
                else if (fields.Count > 0 && fields[fields.Count - 1][0] != "-") fields[fields.Count - 1][1] += line;
            }

            bool ok = true, take = true;
            string currency = Whg, account = "";
            var statement = new List<clsUmsatzDaten>();
            clsUmsatzDaten last = null;
            foreach (string[] f in fields)
            {
                switch (f[0])
                {
                    case "20":
                        statement.Clear();
                        take = true;
                        break;
                    case "25":
                        account = f[1];
                        take = SameAccount(account, Kto);
                        break;
                    case "60F":
                    case "60M":
                        if (f[1].Length >= 10) currency = f[1].Substring(7, 3);
                        break;
                    case "61":
                        last = ReadEntry(f[1], currency);
                        if (last != null) statement.Add(last);
                        else
                        {
                            ok = false;
                            log.AppendLine("Umsatz nicht lesbar: " + f[1]);
                        }
                        break;
                    case "86":
                        if (last != null) ReadDetails(last, f[1]);
                        last = null;
                        break;
                    case "62F":
                    case "62M":
                        clsBetrag saldo = ReadBalance(f[1]);
                        foreach (clsUmsatzDaten u in statement) u.SchlussSaldo = saldo;
                        if (take) Umsatz.Items.AddRange(statement);
                        log.AppendLine("Auszug " + account + ": " + statement.Count + " Umsätze" + (take ? "" : ", anderes Konto: übergangen"));
                        statement.Clear();
                        last = null;
                        break;
                }
            }
            return ok;
        }

        // :25: holds BLZ/Kontonummer or an IBAN (account in its last ten places), maybe with the currency after it;
        // leading zeros don't count.
        static bool SameAccount(string field, string Kto)
        {
            if (string.IsNullOrEmpty(Kto)) return true;
            string acc = Regex.Replace(field.Contains("/") ? field.Substring(field.LastIndexOf('/') + 1) : field, "[A-Z]+$", "");
            if (acc.Length > 10 && char.IsLetter(acc[0])) acc = acc.Substring(acc.Length - 10);
            return acc.Trim().TrimStart('0') == Kto.Trim().TrimStart('0');
        }

        // :61: value date YYMMDD, entry date MMDD (optional), mark (C, D, RC, RD), funds code (optional), amount.
        static clsUmsatzDaten ReadEntry(string s, string currency)
        {
            Match m = Regex.Match(s, "^(\\d{6})(\\d{4})?(R?[CD])[A-Z]?(\\d+,\\d*)");
            if (!m.Success) return null;
            string valuta = "20" + m.Groups[1].Value;
            string buchung = valuta;
            if (m.Groups[2].Success)
            {
                int year = int.Parse(valuta.Substring(0, 4)), diff = int.Parse(m.Groups[2].Value.Substring(0, 2)) - int.Parse(valuta.Substring(4, 2));
                buchung = (diff > 6 ? year - 1 : diff < -6 ? year + 1 : year) + m.Groups[2].Value;
            }
            bool debit = m.Groups[3].Value == "D" || m.Groups[3].Value == "RC";
            return new clsUmsatzDaten
            {
                BuchungsDatum = buchung,
                ValutaDatum = valuta,
                Betrag = new clsBetrag { Wert = Amount(m.Groups[4].Value, debit), Währung = currency, Datum = valuta },
            };
        }

        // :86: structured as GVC, then fields ?00 posting text, ?20-?29 and ?60-?63 purpose, ?32-?33 name;
        // unstructured text is the purpose.
        static void ReadDetails(clsUmsatzDaten u, string s)
        {
            Match m = Regex.Match(s, "^(\\d{3})([^\\w\\s])(.*)$");
            if (!m.Success)
            {
                u.Vwz.Items.Add(s);
                return;
            }
            u.GVC = m.Groups[1].Value;
            foreach (string part in m.Groups[3].Value.Split(m.Groups[2].Value[0]))
            {
                if (part.Length < 2 || !int.TryParse(part.Substring(0, 2), out int code)) continue;
                string text = part.Substring(2);
                if (code == 32 || code == 33) u.Name.Items.Add(text);
                else if (code >= 20 && code <= 29 || code >= 60 && code <= 63) u.Vwz.Items.Add(text);
            }
        }

        // Balance: mark C or D, date YYMMDD, currency, amount.
        static clsBetrag ReadBalance(string s)
        {
            if (s.Length < 11) return new clsBetrag();
            return new clsBetrag { Datum = "20" + s.Substring(1, 6), Währung = s.Substring(7, 3), Wert = Amount(s.Substring(10), s[0] == 'D') };
        }

        static string Amount(string mt, bool negative)
        {
            decimal d = decimal.Parse(mt.Replace(',', '.'), CultureInfo.InvariantCulture);
            return (negative && d != 0 ? "-" : "") + d.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',');
        }
    }

    public class colUmsatz
    {
        readonly StringBuilder log;
        internal readonly List<clsUmsatzDaten> Items = new List<clsUmsatzDaten>();

        internal colUmsatz(StringBuilder log) { this.log = log; }

        public int Count => Items.Count;

        /// <summary>The transaction at Index, counted from 1.</summary>
        public clsUmsatzDaten EbicsItem(int Index) => Items[Index - 1];

        /// <summary>
        /// Writes the transactions into Umsätze of the database at Pfad for KontoID. A transaction already stored
        /// (same values, as often as it comes in this list) is not written again, so a repeated download adds nothing.
        /// </summary>
        public bool EbicsWriteToDatabase(ref int KontoID, ref string Pfad)
        {
            const string where = "KontoID = @K AND BuchungsDatum = @B AND ValutaDatum = @V AND Betrag = @W AND Währung = @C AND Name = @N AND Vwz = @Z AND GVC = @G";
            try
            {
                var conv = new MibelixConvertClass();
                var seen = new Dictionary<string, int>();
                int written = 0;
                using (var conn = new SqliteConnection("Data Source=" + Pfad + ";FailIfMissing=True"))
                {
                    conn.Open();
                    using (SqliteTransaction tr = conn.BeginTransaction())
                    {
                        foreach (clsUmsatzDaten u in Items)
                        {
                            string[] v = { u.BuchungsDatum, u.ValutaDatum, u.Betrag.Wert, u.Betrag.Währung, u.Name.Text, u.Vwz.Text, u.GVC };
                            for (int i = 0; i < v.Length; i++) v[i] = conv.ConvertEbics(MibelixConvertClass.Encrypt, ref v[i], false);
                            string key = string.Join("\n", v);
                            seen[key] = seen.TryGetValue(key, out int n) ? n + 1 : 1;

                            using (var cmd = new SqliteCommand("SELECT COUNT(*) FROM Umsätze WHERE " + where, conn, tr))
                            {
                                cmd.Parameters.AddWithValue("@K", KontoID);
                                string[] names = { "@B", "@V", "@W", "@C", "@N", "@Z", "@G" };
                                for (int i = 0; i < v.Length; i++) cmd.Parameters.AddWithValue(names[i], v[i]);
                                if (Convert.ToInt32(cmd.ExecuteScalar()) >= seen[key]) continue;
                                cmd.CommandText = "INSERT INTO Umsätze (KontoID, BuchungsDatum, ValutaDatum, Betrag, Währung, Name, Vwz, GVC) VALUES (@K, @B, @V, @W, @C, @N, @Z, @G)";
                                cmd.ExecuteNonQuery();
                                written++;
                            }
                        }
                        tr.Commit();
                    }
                }
                log.AppendLine(written + " von " + Items.Count + " Umsätzen in die Datenbank geschrieben");
                return true;
            }
            catch (Exception ex)
            {
                log.AppendLine("Fehler beim Schreiben der Umsätze: " + ex.Message);
                return false;
            }
        }
    }

    public class clsUmsatzDaten
    {
        public string BuchungsDatum { get; set; } = "";
        internal string ValutaDatum = "", GVC = "";
        public clsBetrag Betrag { get; set; } = new clsBetrag();
        public clsBetrag SchlussSaldo { get; set; } = new clsBetrag();
        public colText Name { get; } = new colText();
        internal readonly colText Vwz = new colText();
    }

    public class clsBetrag
    {
        /// <summary>Amount with comma and sign, e.g. -12,50.</summary>
        public string Wert { get; set; } = "";
        /// <summary>Date as yyyyMMdd.</summary>
        public string Datum { get; set; } = "";
        internal string Währung = "";
    }

    public class colText
    {
        internal readonly List<string> Items = new List<string>();

        internal string Text => string.Concat(Items);

        /// <summary>The line at Index, counted from 1; "" past the end.</summary>
        public string get_EbicsItem(int Index) => Index >= 1 && Index <= Items.Count ? Items[Index - 1] : "";
    }
}
