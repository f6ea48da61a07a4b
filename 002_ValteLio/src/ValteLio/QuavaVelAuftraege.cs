/*
 * The order files QuavaVel sends, made from the orders in the database, and the PayPal statement
 * download. DTAUS (IZV: HKSUB transfers, HKSLA debits) and SEPA (pain.001.001.03 for CCT, pain.008.001.02
 * for CDD, CDB and CD1) from a Sammelauftrag and its SammelEinzel rows; a single SEPA transfer (HKCCS,
 * HKCSE) from its Aufträge row, which carries the same columns as a SammelEinzel row. Amounts are German
 * text (1.234,56); Vwz lines are separated by line breaks; AusfDatum is yyyyMMdd (encrypted). For DTAUS
 * Konto_Empf/BLZ_Empf are account number and bank code, for SEPA IBAN and BIC; a direct debit has its
 * mandate in TextSchl (MandatsRef, date of signature yyyyMMdd, sequence type; tab separated) and the
 * creditor ID in Konten.GläubigerID (encrypted).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using MibelixHbParser6;

namespace ValteLio
{
  public partial class QuavaVel
  {
    private static readonly CultureInfo Deutsch = CultureInfo.GetCultureInfo ("de-DE");

    internal string GeneriereDTAUS(clsKontoDaten Konto, int SammelID)
    {
      try
      {
        DataRow sammel = LeseSammel (SammelID, out DataTable einzel);
        if (sammel == null || einzel.Rows.Count == 0) return "";
        bool lastschrift = sammel["Kennung"].ToString () == "HKSLA";
        string ausf = abCrypt.DeCrypt (sammel["AusfDatum"].ToString ());
        List<string> auftraggeber = DtaTeile (Konto.Inhaber);

        // Datensatz A (128 Bytes)
        StringBuilder dta = new StringBuilder ();
        dta.Append ("0128A").Append (lastschrift ? "LK" : "GK").Append (DtaNum (Konto.BLZ, 8)).Append ('0', 8)
           .Append (DtaFeld (auftraggeber, 0)).Append (DateTime.Today.ToString ("ddMMyy")).Append (' ', 4)
           .Append (DtaNum (Konto.KontoNummer, 10)).Append (DtaNum (sammel["RefNr"].ToString (), 10)).Append (' ', 15)
           .Append (ausf.Length == 8 ? ausf.Substring (6, 2) + ausf.Substring (4, 2) + ausf.Substring (0, 4) : "        ")
           .Append (' ', 24).Append ('1');

        // Datensätze C: 187 Bytes plus 29 je Erweiterungsteil, in Abschnitten zu 128 Bytes
        decimal summeKonten = 0, summeBLZ = 0, summeCent = 0;
        foreach (DataRow e in einzel.Rows)
        {
          long cent = (long)Math.Round (SepaBetrag (e["Betrag"]) * 100);
          string kto = DtaNum (e["Konto_Empf"].ToString (), 10), blz = DtaNum (e["BLZ_Empf"].ToString (), 8);
          string schluessel = new string (e["TextSchl"].ToString ().Where (char.IsDigit).ToArray ());
          if (schluessel.Length == 0) schluessel = lastschrift ? "05" : "51";
          summeKonten += decimal.Parse (kto);
          summeBLZ    += decimal.Parse (blz);
          summeCent   += cent;

          List<string> name = DtaTeile (e["Name"].ToString ());
          List<string> vwz  = e["Vwz"].ToString ().Split (new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                                .SelectMany (DtaTeile).ToList ();
          List<string> erw = new List<string> ();
          if (name.Count > 1) erw.Add ("01" + name[1]);
          erw.AddRange (vwz.Skip (1).Take (13).Select (v => "02" + v));
          if (auftraggeber.Count > 1) erw.Add ("03" + auftraggeber[1]);
          erw = erw.Take (15).ToList ();

          dta.Append ((187 + 29 * erw.Count).ToString ("0000")).Append ('C').Append ('0', 8).Append (blz).Append (kto)
             .Append ('0', 13).Append (schluessel.PadRight (5, '0').Substring (0, 5)).Append (' ').Append ('0', 11)
             .Append (DtaNum (Konto.BLZ, 8)).Append (DtaNum (Konto.KontoNummer, 10)).Append (cent.ToString ("00000000000"))
             .Append (' ', 3).Append (DtaFeld (name, 0)).Append (' ', 8)
             .Append (DtaFeld (auftraggeber, 0)).Append (DtaFeld (vwz, 0)).Append ('1').Append (' ', 2)
             .Append (erw.Count.ToString ("00"))
             .Append (string.Concat (erw.Take (2).Select (x => x.PadRight (29))).PadRight (58)).Append (' ', 11);
          for (int i = 2; i < erw.Count; i += 4)
            dta.Append (string.Concat (erw.Skip (i).Take (4).Select (x => x.PadRight (29))).PadRight (116)).Append (' ', 12);
        }

        // Datensatz E (128 Bytes)
        dta.Append ("0128E").Append (' ', 5).Append (einzel.Rows.Count.ToString ("0000000")).Append ('0', 13)
           .Append (summeKonten.ToString ("00000000000000000")).Append (summeBLZ.ToString ("00000000000000000"))
           .Append (summeCent.ToString ("0000000000000")).Append (' ', 51);
        return dta.ToString ();
      }
      catch (Exception Fehler)
      {
        DoLog ("GeneriereDTAUS: Fehler: " + Fehler.ToString ());
        return "";
      }
    }

    internal string GeneriereSepaXmlSammel(clsKontoDaten Konto, int SammelID)
    {
      try
      {
        DataRow sammel = LeseSammel (SammelID, out DataTable einzel);
        if (sammel == null || einzel.Rows.Count == 0) return "";
        return SepaXml (Konto, sammel["Kennung"].ToString (), "S" + SammelID, abCrypt.DeCrypt (sammel["AusfDatum"].ToString ()),
                        einzel.Rows.Cast<DataRow> ().ToList ());
      }
      catch (Exception Fehler)
      {
        DoLog ("GeneriereSepaXmlSammel: Fehler: " + Fehler.ToString ());
        return "";
      }
    }

    internal string GeneriereSepaXmlEinzel(clsKontoDaten Konto, DataRow Auftrag, string Kennung)
    {
      try
      {
        return SepaXml (Konto, Kennung, "A" + Auftrag["ID"], abCrypt.DeCrypt (Auftrag["AusfDatum"].ToString ()),
                        new List<DataRow> { Auftrag });
      }
      catch (Exception Fehler)
      {
        DoLog ("GeneriereSepaXmlEinzel: Fehler: " + Fehler.ToString ());
        return "";
      }
    }

    // PayPal transactions from Von (default three years back) to Bis, or to now when Bis is empty or bBis says
    // the download runs up to today; written into Umsätze (encrypted) unless already there.
    private bool PayPalSendKAZ(Mibelix.Paypal.PaypalWrapper paypal, clsKontoDaten Konto, string Von, string Bis,
                               int AuftrID, bool bBis, string Memo)
    {
      try
      {
        ShowStatus ("PayPal-Umsätze holen");
        DateTime dtVon = Von.Length == 8 ? ConvHbci2Date (Von) : DateTime.Today.AddYears (-3);
        DateTime dtBis = bBis || Bis.Length != 8 ? DateTime.Now : ConvHbci2Date (Bis).AddDays (1).AddSeconds (-1);
        Mibelix.Paypal.PaypalResult Result = paypal.HoleUmsaetze (dtVon, dtBis);
        PayPalSetStatus (AuftrID, Result);
        if (Result.Response != Mibelix.Paypal.Response.SUCCESS && Result.Response != Mibelix.Paypal.Response.SUCCESSWITHWARNING)
          return false;

        int neu = 0;
        foreach (Mibelix.Paypal.PaypalItem item in Result.Items)
        {
          string[] werte = { item.BuchungsDatum, item.BuchungsDatum, item.Betrag, item.Waehrung, item.Name, item.Vwz };
          OleDbCommand cmd = new OleDbCommand ("SELECT COUNT(*) FROM Umsätze WHERE KontoID = @K AND BuchungsDatum = @B"
            + " AND ValutaDatum = @V AND Betrag = @W AND Währung = @C AND Name = @N AND Vwz = @Z", db.Conn);
          cmd.Parameters.AddWithValue ("@K", Konto.KontoID);
          foreach (string wert in werte) cmd.Parameters.AddWithValue ("@X", abCrypt.Crypt (wert));
          if (Convert.ToInt32 (cmd.ExecuteScalar ()) > 0) continue;
          cmd.CommandText = "INSERT INTO Umsätze (KontoID, BuchungsDatum, ValutaDatum, Betrag, Währung, Name, Vwz)"
            + " VALUES (@K, @B, @V, @W, @C, @N, @Z)";
          cmd.ExecuteNonQuery ();
          neu++;
        }
        ShowProgress (neu.ToString () + " neue PayPal-Umsätze");
        return true;
      }
      catch (Exception Fehler)
      {
        DoLog ("PayPalSendKAZ: Fehler: " + Fehler.ToString ());
        return false;
      }
    }

    private DataRow LeseSammel(int SammelID, out DataTable einzel)
    {
      DataTable sammel = LeseTabelle ("SELECT * FROM Sammelaufträge WHERE ID = @ID", SammelID);
      einzel = LeseTabelle ("SELECT * FROM SammelEinzel WHERE SammelID = @ID ORDER BY ID", SammelID);
      return sammel.Rows.Count > 0 ? sammel.Rows[0] : null;
    }

    private DataTable LeseTabelle(string Sql, int ID)
    {
      OleDbCommand cmd = new OleDbCommand (Sql, db.Conn);
      cmd.Parameters.AddWithValue ("@ID", ID);
      DataTable tab = new DataTable ();
      new OleDbDataAdapter (cmd).Fill (tab);
      return tab;
    }

    private static decimal SepaBetrag(object Betrag)
    {
      return decimal.Parse (Betrag.ToString (), NumberStyles.Number, Deutsch);
    }

    // DTAUS: digits right-aligned with leading zeros (the last places if longer).
    private static string DtaNum(string Text, int Laenge)
    {
      string s = new string (Text.Where (char.IsDigit).ToArray ()).PadLeft (Laenge, '0');
      return s.Substring (s.Length - Laenge);
    }

    // DTAUS text: capitals of DIN 66003 (Ä [, Ö \, Ü ], ß ~), in parts of 27 characters.
    private static List<string> DtaTeile(string Text)
    {
      StringBuilder sb = new StringBuilder ();
      foreach (char c in Text.ToUpper (Deutsch))
      {
        if (c == 'Ä') sb.Append ('[');
        else if (c == 'Ö') sb.Append ('\\');
        else if (c == 'Ü') sb.Append (']');
        else if (c == 'ß') sb.Append ('~');
        else sb.Append ((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || " .,&-/+*$%".IndexOf (c) >= 0 ? c : ' ');
      }
      string s = sb.ToString ().Trim ();
      List<string> teile = new List<string> ();
      for (int i = 0; i < s.Length; i += 27)
        teile.Add (s.Substring (i, Math.Min (27, s.Length - i)));
      return teile;
    }

    private static string DtaFeld(List<string> Teile, int Index)
    {
      return (Index < Teile.Count ? Teile[Index] : "").PadRight (27);
    }

    // SEPA text: the Latin character set of the EPC, umlauts spelt out.
    private static string SepaText(string Text, int Laenge)
    {
      StringBuilder sb = new StringBuilder ();
      foreach (char c in Text.Replace ("ä", "ae").Replace ("ö", "oe").Replace ("ü", "ue").Replace ("Ä", "Ae")
                             .Replace ("Ö", "Oe").Replace ("Ü", "Ue").Replace ("ß", "ss"))
        sb.Append ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "/-?:().,'+ ".IndexOf (c) >= 0 ? c : ' ');
      string s = sb.ToString ().Trim ();
      return s.Length > Laenge ? s.Substring (0, Laenge) : s;
    }

    private static string SepaDatum(string HbciDatum, DateTime Ersatz)
    {
      if (HbciDatum.Length != 8) return Ersatz.ToString ("yyyy-MM-dd");
      return HbciDatum.Substring (0, 4) + "-" + HbciDatum.Substring (4, 2) + "-" + HbciDatum.Substring (6, 2);
    }

    private string SepaXml(clsKontoDaten Konto, string Kennung, string ID, string AusfDatum, List<DataRow> Posten)
    {
      string art = Kennung == "HKDME" ? "CORE" : Kennung == "HKBME" ? "B2B" : Kennung == "HKDMC" ? "COR1" : null;
      bool lastschrift = art != null;
      string iban = Konto.IBAN.Replace (" ", "").ToUpper ();
      if (iban.Length == 0)
      {
        DoLog ("SEPA: Konto ohne IBAN: " + Konto.ToString ());
        return "";
      }
      string glaeubigerID = "";
      if (lastschrift)
      {
        DataTable tab = LeseTabelle ("SELECT GläubigerID FROM Konten WHERE ID = @ID", Konto.KontoID);
        if (tab.Rows.Count > 0) glaeubigerID = abCrypt.DeCrypt (tab.Rows[0]["GläubigerID"].ToString ());
        if (glaeubigerID.Length == 0)
        {
          DoLog ("SEPA-Lastschrift: keine Gläubiger-ID für " + Konto.ToString ());
          return "";
        }
      }

      // Lastschriften je Sequenz (SeqTp gilt für den ganzen Sammler); Mandat aus TextSchl.
      List<(DataRow Row, clsAuftragsDaten Mandat)> liste = new List<(DataRow, clsAuftragsDaten)> ();
      foreach (DataRow row in Posten)
      {
        clsAuftragsDaten mandat = new clsAuftragsDaten ();
        if (lastschrift)
        {
          SEPASetzeMandatsDaten (mandat, row["TextSchl"].ToString ());
          if (mandat.SequenceTyp.Length == 0) mandat.SequenceTyp = "RCUR";
        }
        liste.Add ((row, mandat));
      }
      var gruppen = liste.GroupBy (p => p.Mandat.SequenceTyp).ToList ();

      string msgID = SepaText (ID + "-" + DateTime.Now.ToString ("yyyyMMddHHmmss"), 35);
      string inhaber = SepaText (Konto.Inhaber, 70);
      string bic = Konto.BIC.Replace (" ", "").ToUpper ();
      MemoryStream ms = new MemoryStream ();
      using (XmlWriter w = XmlWriter.Create (ms, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding (false) }))
      {
        string ns = lastschrift ? "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02" : "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
        w.WriteStartDocument ();
        w.WriteStartElement ("Document", ns);
        w.WriteStartElement (lastschrift ? "CstmrDrctDbtInitn" : "CstmrCdtTrfInitn");
        w.WriteStartElement ("GrpHdr");
        w.WriteElementString ("MsgId", msgID);
        w.WriteElementString ("CreDtTm", DateTime.Now.ToString ("yyyy-MM-dd'T'HH:mm:ss"));
        SepaSumme (w, liste.Select (p => p.Row));
        w.WriteStartElement ("InitgPty");
        w.WriteElementString ("Nm", inhaber);
        w.WriteEndElement ();
        w.WriteEndElement ();

        int n = 0;
        foreach (var gruppe in gruppen)
        {
          w.WriteStartElement ("PmtInf");
          w.WriteElementString ("PmtInfId", gruppen.Count > 1 ? SepaText (msgID, 31) + "-" + (++n) : msgID);
          w.WriteElementString ("PmtMtd", lastschrift ? "DD" : "TRF");
          SepaSumme (w, gruppe.Select (p => p.Row));
          w.WriteStartElement ("PmtTpInf");
          w.WriteStartElement ("SvcLvl");
          w.WriteElementString ("Cd", "SEPA");
          w.WriteEndElement ();
          if (lastschrift)
          {
            w.WriteStartElement ("LclInstrm");
            w.WriteElementString ("Cd", art);
            w.WriteEndElement ();
            w.WriteElementString ("SeqTp", gruppe.Key);
          }
          w.WriteEndElement ();
          w.WriteElementString (lastschrift ? "ReqdColltnDt" : "ReqdExctnDt", SepaDatum (AusfDatum, DateTime.Today));
          SepaPartei (w, lastschrift ? "Cdtr" : "Dbtr", inhaber, iban, bic, false);
          w.WriteElementString ("ChrgBr", "SLEV");
          if (lastschrift)
          {
            w.WriteStartElement ("CdtrSchmeId");
            w.WriteStartElement ("Id");
            w.WriteStartElement ("PrvtId");
            w.WriteStartElement ("Othr");
            w.WriteElementString ("Id", SepaText (glaeubigerID, 35));
            w.WriteStartElement ("SchmeNm");
            w.WriteElementString ("Prtry", "SEPA");
            w.WriteEndElement ();
            w.WriteEndElement ();
            w.WriteEndElement ();
            w.WriteEndElement ();
            w.WriteEndElement ();
          }
          foreach (var p in gruppe)
          {
            DataRow row = p.Row;
            string whg = row["Währung"].ToString ().Trim ();
            w.WriteStartElement (lastschrift ? "DrctDbtTxInf" : "CdtTrfTxInf");
            w.WriteStartElement ("PmtId");
            w.WriteElementString ("EndToEndId", "NOTPROVIDED");
            w.WriteEndElement ();
            if (!lastschrift) w.WriteStartElement ("Amt");
            w.WriteStartElement ("InstdAmt");
            w.WriteAttributeString ("Ccy", whg.Length == 0 ? "EUR" : whg);
            w.WriteString (SepaBetrag (row["Betrag"]).ToString ("0.00", CultureInfo.InvariantCulture));
            w.WriteEndElement ();
            if (!lastschrift) w.WriteEndElement ();
            if (lastschrift)
            {
              w.WriteStartElement ("DrctDbtTx");
              w.WriteStartElement ("MndtRltdInf");
              w.WriteElementString ("MndtId", SepaText (p.Mandat.MandatsRef, 35));
              w.WriteElementString ("DtOfSgntr", SepaDatum (p.Mandat.DtOfSgntr, DateTime.Today));
              w.WriteEndElement ();
              w.WriteEndElement ();
            }
            SepaPartei (w, lastschrift ? "Dbtr" : "Cdtr", SepaText (row["Name"].ToString (), 70),
                        row["Konto_Empf"].ToString ().Replace (" ", "").ToUpper (), row["BLZ_Empf"].ToString ().Replace (" ", "").ToUpper (), true);
            string vwz = SepaText (string.Join (" ", row["Vwz"].ToString ().Split (new[] { "\r\n", "\n" }, StringSplitOptions.None)), 140);
            if (vwz.Length > 0)
            {
              w.WriteStartElement ("RmtInf");
              w.WriteElementString ("Ustrd", vwz);
              w.WriteEndElement ();
            }
            w.WriteEndElement ();
          }
          w.WriteEndElement ();
        }
        w.WriteEndDocument ();
      }
      return Encoding.UTF8.GetString (ms.ToArray ());
    }

    private static void SepaSumme(XmlWriter w, IEnumerable<DataRow> Posten)
    {
      w.WriteElementString ("NbOfTxs", Posten.Count ().ToString ());
      w.WriteElementString ("CtrlSum", Posten.Sum (r => SepaBetrag (r["Betrag"])).ToString ("0.00", CultureInfo.InvariantCulture));
    }

    // A party in schema order: in the payment information name, account, agent; in a transaction agent, name,
    // account. Without a BIC the agent is NOTPROVIDED, or left out where the schema allows (creditor of a transfer).
    private static void SepaPartei(XmlWriter w, string Rolle, string Name, string IBAN, string BIC, bool Transaktion)
    {
      bool agent = BIC.Length > 0 || !(Transaktion && Rolle == "Cdtr");
      if (Transaktion && agent) SepaAgent (w, Rolle, BIC);
      w.WriteStartElement (Rolle);
      w.WriteElementString ("Nm", Name);
      w.WriteEndElement ();
      w.WriteStartElement (Rolle + "Acct");
      w.WriteStartElement ("Id");
      w.WriteElementString ("IBAN", IBAN);
      w.WriteEndElement ();
      w.WriteEndElement ();
      if (!Transaktion) SepaAgent (w, Rolle, BIC);
    }

    private static void SepaAgent(XmlWriter w, string Rolle, string BIC)
    {
      w.WriteStartElement (Rolle + "Agt");
      w.WriteStartElement ("FinInstnId");
      if (BIC.Length > 0)
        w.WriteElementString ("BIC", BIC);
      else
      {
        w.WriteStartElement ("Othr");
        w.WriteElementString ("Id", "NOTPROVIDED");
        w.WriteEndElement ();
      }
      w.WriteEndElement ();
      w.WriteEndElement ();
    }
  }
}
