/*
 * Runs EBICS and PayPal online-banking jobs against the local Jet database. These jobs send queued
 * orders; download accounts, statements, bank keys, protocols and signature overviews; and set up
 * new EBICS accesses. Public entry points call LoginUser first, which opens the database, and then
 * either work directly or open an frmConnection window that receives this instance. SendAsync
 * dispatches the background jobs by mode, then writes the log and closes the database. Each EBICS
 * job reads the contact with EbicsLeseKontakt, unlocks a medium with EbicsGetSecMedium, sends an
 * order and turns return codes into order status through EbicsResults. Every step appends to
 * gsLog, which WriteLogToDB stores encrypted.
 */
using System;
using System.Text;
using System.IO;

using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Xml;

using System.Collections.Generic;
using System.Linq;


using Galvira.EBICS;
using Galvira.EBICS.Admin;

using Galvira.Swift;

using ZenriZo;
using SelroRix;
using MibelixConvert6;
using MibelixHbParser6;

namespace ValteLio
{
  public partial class QuavaVel
  {
    /// <summary>
    /// Shared database handle. LoginUser opens it and SendAsync closes it, so every method that
    /// queries it must run between those two calls.
    /// </summary>
    private Database db;

    private const int   AUFT_TYP_OFFEN     =  0;    // Auftragstyp offen
    private const int   AUFT_TYP_GESENDET  =  1;    // Auftragsstatus (= mibelix_A_Status_Sent)      
    private const int   DAT_TYP_LOG        =  3;    // Typ für Log (bzw. HBCI-Log zum Konsistenzchecker)
    private const int   DAT_TYP_LOG_NET    = 15;    // Typ für NetLog (bzw. Fehler-Protokoll)
    private const int   KTO_ABRUF_UMS      =  1;    // Umsätze abrufen   (Flag)

    /// <summary>
    /// Source of settings, flags and rights used throughout the class. The constructor creates it
    /// before any configuration is read.
    /// </summary>
    private clsMibelixMsgBox amb;
    /// <summary>
    /// Connection window. It stays null until ShowConnWin or Send creates it. The Show* helpers
    /// check for null, so progress calls do nothing harmful when no window exists, and CloseConnWin
    /// resets it to null.
    /// </summary>
    private frmConnection  gfrmConn   = null;

    /// <summary>
    /// Whole-session log text that DoLog and DoLogEbics append to and WriteLogToDB stores
    /// encrypted. Nothing in this class clears it, so each WriteLogToDB call stores everything
    /// logged since construction.
    /// </summary>
    private string gsLog = "";

    /// <summary>
    /// Root path read in the constructor. Key-file paths are stored relative to it and resolved by
    /// plain string concatenation with it, so it has to end with a separator.
    /// </summary>
    private string gsPathSyleNoRoot = "";
    /// <summary>
    /// File that receives the mirrored log lines. It is set from QuavaVelLog.ini, from the HBCI log
    /// folder plus QuavaVel.Log, or from the permanent log path at login, in that order of
    /// precedence.
    /// </summary>
    private string gsPathLog       = "";
    /// <summary>
    /// Application data folder. The constructor concatenates SendSim.ini directly onto it, so the
    /// setting must end with a separator for the file check to find that file.
    /// </summary>
    private string gsPathAppData   = "";

    private bool   mShowDebug      = false;

    /// <summary>
    /// When true, DoLog also appends each line to gsPathLog. Once it is set to true, nothing in
    /// this class switches it off again.
    /// </summary>
    private bool   gDebugLog       = false;
    /// <summary>
    /// Turns on verbose logging of order payloads, parsed turnovers and parser logs. Einr,
    /// NeuesMedium and LoginUser set it together with a trace listener.
    /// </summary>
    private bool   gExtendedLog    = false;

    /// <summary>
    /// Simulation switch. EbicsSendAZV skips the actual send, and EbicsResults marks every
    /// evaluated order successful with a note text, whatever the bank answered.
    /// </summary>
    private bool   gSendSim        = false;
    
    /// <summary>
    /// Set only while PayPalSend processes one account's orders, so that paypal_OnProgress can read
    /// CancelSend. It is null otherwise.
    /// </summary>
    private clsBanken     mBanken       = null;


    /// <summary>
    /// Trace listener whose captured text WriteLogToDB appends to the log. It is added to
    /// Trace.Listeners when extended logging starts and removed in the finalizer.
    /// </summary>
    private LoggingTraceListener aListener = null;

    /// <summary>
    /// Runs one background job chosen by modus: send uses Banken and Status, while sync, bankkeys,
    /// keysync and protokoll use BankID. The paypal mode and any unknown mode do nothing and return
    /// false. Whatever ran, the log is written and the database closed afterwards, so this call
    /// ends the session and further database work needs a new LoginUser.
    /// </summary>
    public bool SendAsync(
      string             modus,
      clsBanken             Banken,
      mibelixAuftrStatus     Status,
      int                BankID)
    {
      bool bCont = false;
      if (modus == "send")
        bCont = AsyncSendBanken (Banken, Status);
      else if (modus == "paypal")
        {
      }
      else if (modus == "sync")
        bCont = AsyncGetKonten (BankID);
      else if (modus == "bankkeys")
        bCont = AsyncGetBankKeys (BankID);
      else if (modus == "keysync")
        bCont = AsyncGetKeysAndSync (BankID);
      else if (modus == "protokoll")
        bCont = AsyncProtokoll (BankID);

      // Runs even when the chosen job failed or did nothing, so failures and their log lines still
      // reach the stored log.
      WriteLogToDB();
      db.CloseDb();
      return bCont;
    }

    /// <summary>
    /// Sends all queued orders bank by bank and returns true only if every bank with orders
    /// succeeded. A failing bank does not stop the loop; only CancelSend, checked before each bank,
    /// ends it early. Any exception is logged, shown to the user and turned into false.
    /// </summary>
    public bool AsyncSendBanken(clsBanken Banken, mibelixAuftrStatus Status)
    {
      try
      {
        bool bResult = false;
        bool bAllOk  = true;
        // Reset before the loop so that a cancel or progress count left over from an earlier run
        // does not carry over. Progress counts processed orders against Banken.Requests.
        Banken.CancelSend = false;
        Banken.SendActive = true;
        Banken.Progress   = 0;

        if (gDebugLog)
        {
          ShowProgress ("Achtung: es wird ein unverschlüsseltes Protokoll erstellt");
          ShowProgress (gsPathLog);
        }

        DoLog ("SendBanken");
        foreach (clsBankDaten Bank in Banken)
        {
          if (Banken.CancelSend) break;

          // Only banks with a positive AnzAuftr are contacted. PayPal banks go to PayPalSend and
          // every other medium goes to EBICS.
          if (Bank.AnzAuftr > 0)
          {
            DoLog ("SendBank: " + Bank.BankName);
            if (Bank.Medium == clsBankDaten.eMedium.medPayPal)
              bResult = PayPalSend (Bank, Status, Banken);
            else
              bResult = EbicsSendOrders (Bank, Status, Banken);

            // The result is combined after the call has already run, so later banks are still
            // processed after one fails.
            bAllOk = bAllOk && bResult;
          }
        }
        return bAllOk;
      }
      catch(Exception Fehler)
      {
        DoLog ("Fehler: " + Fehler.ToString ());
        MessageBox.Show ("Fehler: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Sends every open order of the bank's accounts that has the requested status, all over one
    /// EBICS session. The contact and the unlocked security medium are obtained once, reused for
    /// all orders and released at the end. Each order's Kennung picks the sender. Kennungen without
    /// a case, such as HKSAL, are skipped but still advance progress. Returns false if the contact
    /// or medium is missing or if any order failed.
    /// </summary>
    private bool EbicsSendOrders(clsBankDaten Bank, mibelixAuftrStatus Status, clsBanken Banken)
    {
      try
      {
        bool   bResult = true;
        string Kennung = "";

        DoLog ("EbicsSendOrders - start");
        DoLog ("  Kontakt lesen und setzen");
        EbicsContact contact = EbicsLeseKontakt (Bank);
        // Null means there is no BankDaten row for the bank or reading it failed. EbicsLeseKontakt
        // has already shown the error in that case.
        if (contact == null)
        {
          DoLog ("EBICS-Bankkontakt nicht gefunden: " + Bank.BankName);
          return false;
        }
        DoLog ("EBICS-Bankkontakt gefunden: " + contact.ContactName);
        DoLog ("HostID = " + contact.HostID);
        DoLog ("URL    = " + contact.HostURL);

        IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
        // Null covers a missing key file, a cancelled PIN dialog, an unreadable medium or a wrong
        // PIN. EbicsGetSecMedium has already informed the user.
        if (secMedium == null) return false;

        ShowAktion ("Aufträge an " + Bank.BankName + " senden");

        foreach (clsKontoDaten Konto in Bank.Konten)
        {
          DoLog ("  Konto = " + Konto.ToString ());
          // Selects the account's open orders (Typ AUFT_TYP_OFFEN) with the requested status,
          // using the same filter as CountRequests and PayPalSend.
          DataTable ta = db.ReadDBTable ("SELECT * FROM Aufträge WHERE KontoID = " + Konto.KontoID.ToString ()
            + " AND Typ = " + AUFT_TYP_OFFEN.ToString () + " AND Status = " + ((int)Status).ToString ());

          foreach (DataRow tar in ta.Rows)
          {
            Kennung = tar["Kennung"].ToString ();
            DoLog (" HBCI-Kennung = " + Kennung);
            switch (Kennung)
            {
              case "HKAUB":
                // The send call comes before && bResult so that every order is still sent after an
                // earlier one failed. Swapping the operands would skip all remaining orders once
                // bResult became false.
                bResult = EbicsSendAZV (tar, contact, Konto, secMedium, "Auslands-Überweisung senden") && bResult;
                break;
              case "HKCCM":
              case "HKCME":
                bResult = EbicsSendSEPASammel (tar, contact, Konto, secMedium, "SEPA-Sammel-Überweisung senden", Kennung) && bResult;
                break;
              case "HKCCS":
                bResult = EbicsSendSEPASingle (tar, contact, Konto, secMedium, "SEPA-Überweisung senden", Kennung) && bResult;
                break;
              case "HKCSE":
                bResult = EbicsSendSEPASingle (tar, contact, Konto, secMedium, "SEPA-Termin-Überweisung senden", Kennung) && bResult;
                break;
              case "HKDME":
              case "HKBME":
              case "HKDMC":
                bResult = EbicsSendSEPASammel (tar, contact, Konto, secMedium, "SEPA-Sammel-Lastschrift senden", Kennung) && bResult;
                break;
              case "HKKAZ":
                bResult = EbicsSendSTA (tar, contact, Konto, secMedium) && bResult;
                break;
              case "HKSUB":
                bResult = EbicsSendIZV (tar, contact, Konto, secMedium, "Sammel-Überweisung senden") && bResult;
                break;
              case "HKSLA":
                bResult = EbicsSendIZV (tar, contact, Konto, secMedium, "Sammel-Lastschrift senden") && bResult;
                break;
            }
            // Incremented for every row, including unsupported Kennungen, so that the percentage
            // keeps moving through each account's list.
            Banken.Progress = Banken.Progress + 1;
            ShowProgress (Banken);
          }
        }

        DoLog ("  secMedium.Release");
        // Releases the medium opened by EbicsGetSecMedium. Once that method returns a non-null
        // medium, the caller owns it and must release it.
        secMedium.Release ();
        DoLog ("EbicsSendOrders - end");
        return bResult;
      }
      catch(Exception Fehler)
      {
        DoLog ("Fehler: " + Fehler.ToString ());
        MessageBox.Show ("Fehler: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Downloads the customer and subscriber data (order type HKD) and stores the accounts it
    /// contains via SaveKontenToDB. Returns true when the response carried data, even if no account
    /// row was written. Any exception is logged, shown to the user and yields false.
    /// </summary>
    private bool EbicsSendHKD(int BankID, EbicsContact contact, IEbicsSecurityMedium secMedium)
    {
      try
      {
        ShowStatus ("Konten online holen");
        EbicsOrder order = new EbicsOrder ();
        // Upload false makes this a download order: no order data is sent, and the bank's answer
        // arrives in order.OrderData.
        order.Upload         = false;
        order.OrderAttribute = "DZHNN";
        order.OrderType      = "HKD";
        EbicsStandardOrderParams orderParams = new EbicsStandardOrderParams ();
        order.OrderParams    = orderParams;

        DoLog ("Konten holen (HKD)");
        EbicsErrorClass errorClass = contact.Send (order, secMedium);
        DoLog ("  ErrorClass = " + errorClass.ToString ());

        DoLog ("  DoLogEbics");
        // The payload logging has its own try block, so a failure while turning the data into text
        // does not stop the evaluation below.
        try
        {
          if (order.OrderData != null)
            if (!string.IsNullOrEmpty (order.OrderData.ToString ()))
              DoLogEbics ("Empfangen", order.OrderData.ToString ());
        }
        catch(Exception Fehler)
        {
          DoLog ("Fehler: " + Fehler.ToString ());
        }

        DoLog ("  EbicsShowResults");
        // Shows the technical and business return codes to the user before the data is evaluated.
        EbicsShowResults (order);

        if (order.OrderData.Length > 0)
        {
          DoLog ("erfolgreich");
          // The payload is parsed as XML. SaveKontenToDB expects AccountInfo, AddressInfo and
          // UserInfo elements in the namespace of the contact's EBICS version.
          XmlDocument xml = EbicsUtil.DataToXml (order.OrderData);
          DoLog ("Neue Konten in Datenbank schreiben");
          int iAnzKonten = SaveKontenToDB (xml, BankID, contact);
          DoLog ("Anzahl neuer Konten: " + iAnzKonten.ToString ());
          return true;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        MessageBox.Show ("Beim Abruf der Konten ist folgender Fehler aufgetreten:\n" + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Sends a download order with null parameters and only logs the response: the data is logged
    /// and parsed to XML, but nothing is stored. Returns true when data arrived. Unlike
    /// EbicsSendHKD, errors are only logged and never shown in a message box.
    /// </summary>
    private bool EbicsSendHPD(int BankID, EbicsContact contact, IEbicsSecurityMedium secMedium)
    {
      EbicsOrder order = new EbicsOrder ();
      try
      {
        DoLog (" HPD (BPD) holen - start");
        order.Upload         = false;
        order.OrderAttribute = "DZHNN";
        order.OrderType      = "HKD";
        order.OrderParams    = null;

        ShowStatus ("Bankparameter holen");
        DoLog ("Bankparameter holen (HPD)");
        contact.Send (order, secMedium);
        EbicsShowResults (order);

        if (order.OrderData.Length > 0)
        {
          DoLog ("erfolgreich");
          DoLogEbics ("Empfangen", order.OrderData.ToString ());
          XmlDocument xml = EbicsUtil.DataToXml (order.OrderData);
          DoLog ("Parameter:" + order.OrderData.ToString ());
          return true;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Downloads the EBICS customer protocol and shows each entry in a modal frmDebug window: date
    /// with order text, time with result text, action text, an optional display file and a
    /// separator line. The modal dialog blocks the caller until the user closes it. Returns true
    /// only when data arrived.
    /// </summary>
    private bool EbicsSendPTK(int BankID, EbicsContact contact, IEbicsSecurityMedium secMedium)
    {
      try
      {
        // The range starts 14 days before today and ends today.
        DateTime dtVon = DateTime.Today.AddDays (-14);
        DateTime dtBis = DateTime.Today;
        EbicsOrderPTK order = new EbicsOrderPTK (dtVon, dtBis);

        ShowStatus ("EBICS-Protokoll abrufen");
        DoLog ("Protokoll holen (PTK)");
        contact.Send (order, secMedium);
        EbicsShowResults (order);

        if (order.OrderData.Length > 0)
        {
          DoLog ("erfolgreich");
          DoLogEbics ("Empfangen", order.OrderData.ToString ());

          frmDebug frmProt = new frmDebug ();
          DoLog ("Einträge: " + order.ProtocolEntries.Count.ToString ());
          foreach (EbicsProtocolEntry entry in order.ProtocolEntries)
          {
            frmProt.DoLog (entry.TimeStamp.ToShortDateString () + ": " + entry.OrderText);
            frmProt.DoLog ("     " + entry.TimeStamp.ToShortTimeString () + ":   " + entry.ResultText);
            frmProt.DoLog ("              " + entry.ActionText);
            if (!string.IsNullOrEmpty (entry.DisplayFile))
              frmProt.DoLog (entry.DisplayFile);
            frmProt.DoLog ("_______________________________________________");
            DoLog (entry.TimeStamp.ToString () + ":" + entry.OrderText + " / " + entry.ResultText + " / " + entry.ActionText);
          }
          frmProt.ShowDialog ();
          return true;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        MessageBox.Show ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Sends an HVS order for the order described by details, which the user sees as a
    /// cancellation. The order parameters come from SetOrderParams with the contact's partner ID
    /// and details. True only means the response carried order data; the bank's verdict is shown
    /// through EbicsShowResults.
    /// </summary>
    private bool EbicsSendHVS(int BankID, EbicsContact contact, IEbicsSecurityMedium secMedium, EbicsOrderDetails details)
    {
      try
      {
        EbicsOrderHVS order = new EbicsOrderHVS ();
        EbicsHVPickOrderParams orderParams = new EbicsHVPickOrderParams ("HVSOrderParams");
        orderParams.OrderID   = details.OrderID;
        orderParams.OrderType = details.OrderType;

        ShowStatus ("Order stornieren");
        order.SetOrderParams (contact.PartnerID, details);
        contact.Send (order, secMedium);
        EbicsShowResults (order);

        if (order.OrderData != null)
        {
          DoLog ("erfolgreich");
          DoLogEbics ("Empfangen", order.OrderData.ToString ());
          return true;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("Fehler: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Fetches the overview of orders awaiting further signatures. ProcessResponseOrderData parses
    /// the reply for the contact's EBICS version, and the result replaces SignOrders for the
    /// caller. A null OrderData leaves SignOrders unchanged and returns false.
    /// </summary>
    private bool EbicsSendHVU(int BankID, EbicsContact contact, IEbicsSecurityMedium secMedium)
    {
      try
      {
        EbicsOrderHVU order = new EbicsOrderHVU ();
        ShowStatus ("VEU-Übersicht holen");
        contact.Send (order, secMedium);
        EbicsShowResults (order);

        if (order.OrderData != null)
        {
          DoLog ("erfolgreich");
          DoLogEbics ("Empfangen", order.OrderData.ToString ());
          order.ProcessResponseOrderData (contact.Version);
          SignOrders = order.ResponseOrderDetails;
          return true;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Same flow as EbicsSendHVU but with an HVZ order, which the user sees as the overview with
    /// additional information. The parsed details likewise replace SignOrders.
    /// </summary>
    private bool EbicsSendHVZ(int BankID, EbicsContact contact, IEbicsSecurityMedium secMedium)
    {
      try
      {
        EbicsOrderHVZ order = new EbicsOrderHVZ ();
        ShowStatus ("VEU-Übersicht holen");
        contact.Send (order, secMedium);
        EbicsShowResults (order);

        if (order.OrderData != null)
        {
          DoLog ("erfolgreich");
          DoLogEbics ("Empfangen", order.OrderData.ToString ());
          order.ProcessResponseOrderData (contact.Version);
          SignOrders = order.ResponseOrderDetails;
          return true;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Sends a DTAUS batch (HKSUB or HKSLA) generated from the Sammelaufträge entry named by the
    /// row's SammelID. After a successful result, SammelNachSend marks the batch as sent and copies
    /// it if it recurs. An empty DTAUS returns false without writing any order status.
    /// </summary>
    private bool EbicsSendIZV(DataRow row, EbicsContact contact, clsKontoDaten Konto, IEbicsSecurityMedium secMedium, string Auftrag)
    {
      try
      {
        int iID       = (int)row["ID"];
        int iSammelID = (int)row["SammelID"];
        ShowStatus (Auftrag);

        string sDTAUS = GeneriereDTAUS (Konto, iSammelID);
        DoLogEbics ("Auftrag", sDTAUS);
        if (string.IsNullOrEmpty (sDTAUS))
        {
          DoLog ("DTAUS leer - Auftrag wird nicht versendet");
          return false;
        }

        // ASCIIEncoding turns every character outside 7-bit ASCII into '?'. The generated text
        // must therefore already be plain ASCII to reach the bank unchanged.
        ASCIIEncoding ascii = new ASCIIEncoding ();
        EbicsOrderIZV order = new EbicsOrderIZV (ascii.GetBytes (sDTAUS));
        // Bit 2048 of the account flags selects the order attribute. DZHNN is logged as transport
        // signature only and OZHNN as an order with signature. Every upload sender in this class
        // repeats the same test.
        if ((Konto.Flags & 2048) == 2048)
        {
          order.OrderAttribute = "DZHNN";
          DoLog ("  nur Transportunterschrift");
        }
        else
        {
          order.OrderAttribute = "OZHNN";
          DoLog ("  Auftrag mit Unterschrift");
        }

        contact.Send (order, secMedium);
        // EbicsResults writes the order row's status whether the send succeeded or not; only a
        // success triggers the batch bookkeeping.
        bool bResult = EbicsResults (iID, order);
        if (bResult)
          SammelNachSend (iSammelID);
        return bResult;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Sends a foreign transfer whose complete payload is stored encrypted in the order row's Memo
    /// column. Unlike the SEPA and DTAUS senders, no payload is generated and an empty payload is
    /// not rejected here.
    /// </summary>
    private bool EbicsSendAZV(DataRow row, EbicsContact contact, clsKontoDaten Konto, IEbicsSecurityMedium secMedium, string Auftrag)
    {
      try
      {
        int iID = (int)row["ID"];
        ShowStatus (Auftrag);

        string sAZV = abCrypt.DeCrypt (row["Memo"].ToString ());
        DoLogEbics ("Auftrag", sAZV);

        ASCIIEncoding ascii = new ASCIIEncoding ();
        EbicsOrderAZV order = new EbicsOrderAZV (ascii.GetBytes (sAZV));
        if ((Konto.Flags & 2048) == 2048)
        {
          order.OrderAttribute = "DZHNN";
          DoLog ("  nur Transportunterschrift");
        }
        else
        {
          order.OrderAttribute = "OZHNN";
          DoLog ("  Auftrag mit Unterschrift");
        }

        // Under gSendSim the send is skipped, but EbicsResults still runs and, because of the same
        // flag, marks the order as successful.
        if (gSendSim)
          DoLog ("--->  SendSim - AZV wird nicht versendet! <----");
        else
          contact.Send (order, secMedium);

        return EbicsResults (iID, order);
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Uploads a SEPA batch built from the Sammelaufträge entry. The Kennung picks the EBICS order
    /// type: HKCCM and HKCME become CCT, HKBME becomes CDB, HKDMC becomes CD1 and HKDME becomes
    /// CDD. After a successful result, SammelNachSend marks the batch as sent and copies it if it
    /// recurs.
    /// </summary>
    private bool EbicsSendSEPASammel(DataRow row, EbicsContact contact, clsKontoDaten Konto, IEbicsSecurityMedium secMedium, string Auftrag, string Kennung)
    {
      try
      {
        int iID       = (int)row["ID"];
        int iSammelID = (int)row["SammelID"];
        ShowStatus (Auftrag);

        string sXML = GeneriereSepaXmlSammel (Konto, iSammelID);
        DoLogEbics ("Auftrag", sXML);
        if (string.IsNullOrEmpty (sXML))
        {
          DoLog ("XML leer - Auftrag wird nicht versendet");
          return false;
        }

        ASCIIEncoding ascii = new ASCIIEncoding ();
        EbicsDataBuffer data = new EbicsDataBuffer (ascii.GetBytes (sXML));
        EbicsOrder order = new EbicsOrder ();

        // Any other Kennung would leave OrderType at its default. EbicsSendOrders only calls this
        // method for the five Kennungen listed.
        switch (Kennung)
        {
          case "HKCCM":
          case "HKCME":
            order.OrderType = "CCT";
            break;
          case "HKBME":
            order.OrderType = "CDB";
            break;
          case "HKDMC":
            order.OrderType = "CD1";
            break;
          case "HKDME":
            order.OrderType = "CDD";
            break;
        }
        DoLog ("  Sende EBICS-Kennung " + order.OrderType);

        order.OrderData   = data;
        order.Upload      = true;
        order.OrderParams = new EbicsStandardOrderParams ();
        if ((Konto.Flags & 2048) == 2048)
        {
          order.OrderAttribute = "DZHNN";
          DoLog ("  nur Transportunterschrift");
        }
        else
        {
          order.OrderAttribute = "OZHNN";
          DoLog ("  Auftrag mit Unterschrift");
        }

        contact.Send (order, secMedium);
        bool bResult = EbicsResults (iID, order);
        if (bResult)
        {
          DoLog ("AuftrID = " + iID.ToString () + "  SammelID = " + iSammelID.ToString ());
          SammelNachSend (iSammelID);
        }
        return bResult;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Uploads one SEPA credit transfer built from the order row itself rather than from a batch,
    /// so no SammelNachSend follows. HKCCS and HKCSE both map to order type CCT, and the Kennung is
    /// also handed to GeneriereSepaXmlEinzel.
    /// </summary>
    private bool EbicsSendSEPASingle(DataRow row, EbicsContact contact, clsKontoDaten Konto, IEbicsSecurityMedium secMedium, string Auftrag, string Kennung)
    {
      try
      {
        int iID = (int)row["ID"];
        ShowStatus (Auftrag);

        string sXML = GeneriereSepaXmlEinzel (Konto, row, Kennung);
        DoLogEbics ("Auftrag", sXML);
        if (string.IsNullOrEmpty (sXML))
        {
          DoLog ("XML leer - Auftrag wird nicht versendet");
          return false;
        }

        ASCIIEncoding ascii = new ASCIIEncoding ();
        EbicsDataBuffer data = new EbicsDataBuffer (ascii.GetBytes (sXML));
        EbicsOrder order = new EbicsOrder ();

        switch (Kennung)
        {
          case "HKCCS":
          case "HKCSE":
            order.OrderType = "CCT";
            break;
        }
        DoLog ("  Sende EBICS-Kennung " + order.OrderType);

        order.OrderData   = data;
        order.Upload      = true;
        order.OrderParams = new EbicsStandardOrderParams ();
        if ((Konto.Flags & 2048) == 2048)
        {
          order.OrderAttribute = "DZHNN";
          DoLog ("  nur Transportunterschrift");
        }
        else
        {
          order.OrderAttribute = "OZHNN";
          DoLog ("  Auftrag mit Unterschrift");
        }

        contact.Send (order, secMedium);
        return EbicsResults (iID, order);
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Downloads statements for the row's date range and hands the MT940 text to EbicsResultSTA for
    /// storage. DatumVon and DatumBis are stored encrypted as eight-character HBCI dates. The order
    /// runs through an EbicsTransaction, on which the product name and institute ID are set before
    /// Execute.
    /// </summary>
    private bool EbicsSendSTA(DataRow row, EbicsContact contact, clsKontoDaten Konto, IEbicsSecurityMedium secMedium)
    {
      try
      {
        ShowStatus ("Umsätze holen");
        EbicsOrderSTA order = new EbicsOrderSTA ();
        EbicsStandardOrderParams orderParams = new EbicsStandardOrderParams ();

        DoLog ("  Datums-Bereich setzen");
        EbicsDateRange dateRange = new EbicsDateRange ();
        string Von = abCrypt.DeCrypt (row["DatumVon"].ToString ());
        string Bis = abCrypt.DeCrypt (row["DatumBis"].ToString ());
        // An empty start means three years before today and an empty end means today. With both
        // empty, the request covers the last three years up to today.
        if (Von.Length == 0)
          dateRange.DateRangeStart = DateTime.Today.AddYears (-3);
        else
          dateRange.DateRangeStart = ConvHbci2Date (Von);
        if (Bis.Length == 0)
          dateRange.DateRangeEnd = DateTime.Today;
        else
          dateRange.DateRangeEnd = ConvHbci2Date (Bis);

        orderParams.DateRange = dateRange;
        order.OrderParams     = orderParams;

        DoLog ("  Erzeuge Transaction");
        EbicsTransaction transaction = new EbicsTransaction (contact, order, secMedium);
        transaction.Product            = "MIBELIX-SyleNo 5";
        transaction.ProductInstituteID = "MIBELIX-SyleNo";

        DoLog ("  Execute Transaction");
        // Errors from Execute are only logged, so any order data and return codes that did arrive
        // are still evaluated and the order status is still written.
        try
        {
          transaction.Execute ();
        }
        catch(Exception Fehler)
        {
          DoLog ("FEHLER: " + Fehler.ToString ());
        }

        ShowProgress ("Antwort auswerten");
        if (order.OrderData != null)
          if (order.OrderData.Length > 0)
          {
            if (gDebugLog)
              DoLogEbics ("Empfangen", order.OrderData.ToString ());

            ShowProgress ("Abruf erfolgreich");
            if (gExtendedLog)
            {
              try
              {
                DoLog ("Order-Data:" + order.OrderData.ToString ());
              }
              catch
              {
              }
            }

            EbicsDataBuffer data = order.OrderData;
            string mt = data.ToString ();
            // An exception from the SWIFT reader propagates to the outer catch. That catch shows
            // the error and returns false before EbicsResults can write the order status.
            SwiftReader          swiftReader     = new SwiftReader (data.ToString (), SwiftOptions.All);
            SwiftStatementReader statementReader = new SwiftStatementReader (swiftReader, 940);
            SwiftStatement.ReadMT940 (statementReader, true);

            EbicsResultSTA (mt, Konto);
          }

        // The status is written from the return codes whether or not any turnovers were found.
        return EbicsResults ((int)row["ID"], order);
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        MessageBox.Show ("Beim Abruf der Umsätze ist folgender Fehler aufgetreten:\n" + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Shows the bank's feedback in a message box when there is any. The technical code is included
    /// when it differs from 000000 or when no business code exists. The business code is always
    /// included when present, on its own line. With technical code 000000 and a business code
    /// present, only the business code is shown.
    /// </summary>
    private void EbicsShowResults(EbicsOrder aOrder)
    {
      string sMsg = "";
      DoLog ("  EbicsShowResult: Start");
      if (aOrder.TechnicalReturnCode != null)
      {
        if (aOrder.TechnicalReturnCode.ReturnCode != "000000" || aOrder.BusinessReturnCode == null)
        {
          DoLog (aOrder.TechnicalReturnCode.ToString ());
          sMsg = aOrder.TechnicalReturnCode.ToString ();
        }
      }
      if (aOrder.BusinessReturnCode != null)
      {
        DoLog (aOrder.BusinessReturnCode.ToString ());
        if (sMsg.Length > 0) sMsg += "\r\n";
        sMsg += aOrder.BusinessReturnCode.ToString ();
      }
      if (sMsg.Length > 0)
        MessageBox.Show ("Rückmeldung des Instituts:\r\n" + sMsg);
    }

    /// <summary>
    /// Derives the order status from the return codes, writes it with a feedback text through
    /// SetAuftragStatus, and returns true for success or warning. Status starts as error, and only
    /// a business code whose OK is true can raise it to success. The technical code can then
    /// confirm success or turn it back into error. Without a business code the status stays error.
    /// The last relevant code is appended in parentheses.
    /// </summary>
    private bool EbicsResults(int ID, EbicsOrder aOrder)
    {
      mibelixAuftrStatus Status = mibelixAuftrStatus.HB_A_STATUS_ERROR;
      string sTxt  = "";
      string sCode = "";

      if (aOrder.BusinessReturnCode != null)
      {
        DoLog ("Business-Return-Code: " + aOrder.BusinessReturnCode.ReturnCode.ToString ());
        if (aOrder.BusinessReturnCode.OK)
        {
          DoLog ("Business-Return-Code OK: status = success");
          Status = mibelixAuftrStatus.HB_A_STATUS_SUCCESS;
        }
        else
        {
          DoLog ("Business-Return-Code NOT OK: status = error");
          Status = mibelixAuftrStatus.HB_A_STATUS_ERROR;
        }
        if (aOrder.BusinessReturnCode.ReportText != null)
        {
          sTxt = aOrder.BusinessReturnCode.ReportText;
          DoLog (" Business-ReportText = " + sTxt);
        }
        if (sTxt.Length == 0)
        {
          // Business code 090005 without a report text gets the fixed text below instead of the
          // code. The technical code can still be appended further down.
          if (aOrder.BusinessReturnCode.ReturnCode == "090005")
            sTxt = "Keine Download-Daten verfügbar";
          else
            sCode = aOrder.BusinessReturnCode.ReturnCode.ToString ();
        }
      }

      if (aOrder.TechnicalReturnCode != null)
      {
        // Skipped once the status is error, so a failed business code is never overturned.
        // Example: business OK, technical OK false but Success true keeps success; technical with
        // both false sets error and records the technical code.
        if (Status != mibelixAuftrStatus.HB_A_STATUS_ERROR)
        {
          if (aOrder.TechnicalReturnCode.OK)
          {
            DoLog ("Technical-Return-Code OK: status = success");
            Status = mibelixAuftrStatus.HB_A_STATUS_SUCCESS;
          }
          else if (aOrder.TechnicalReturnCode.Success && Status == mibelixAuftrStatus.HB_A_STATUS_SUCCESS)
          {
            DoLog ("Business-Return-Code Success: status nicht ändern");
          }
          else
          {
            DoLog ("Business-Return-Code NOT OK: status = error");
            Status = mibelixAuftrStatus.HB_A_STATUS_ERROR;
            sCode = aOrder.TechnicalReturnCode.ReturnCode.ToString ();
          }
        }
        // The technical report text is appended directly after any business text, with no
        // separator.
        if (aOrder.TechnicalReturnCode.ReportText != null)
        {
          DoLog (" Technical-ReportText = " + aOrder.TechnicalReturnCode.ReportText);
          sTxt += aOrder.TechnicalReturnCode.ReportText;
        }
        // Example: business OK with report text X and technical 000000 without report text gives X
        // (000000).
        if (sCode == "") sCode = aOrder.TechnicalReturnCode.ReturnCode.ToString ();
      }

      if (sCode != "") sTxt = sTxt + " (" + sCode + ")";

      // Overrides everything above, including a rejected or unsent order, so that simulation runs
      // leave orders marked as done.
      if (gSendSim)
      {
        sTxt   = "SendSim - Auftrag als erfolgreich gekennzeichnet, aber nicht gesendet!!!";
        Status = mibelixAuftrStatus.HB_A_STATUS_SUCCESS;
      }

      ShowProgress ("Rückmeldung: " + sTxt);
      DoLog ("  Auftrags-Status setzen");
      // A failed status write is only logged; the return value still reflects the bank's answer.
      if (!SetAuftragStatus (ID, Status, sTxt))
        DoLog (" SetAuftragsStatus= false");

      return (Status == mibelixAuftrStatus.HB_A_STATUS_SUCCESS || Status == mibelixAuftrStatus.HB_A_STATUS_WARN);
    }

    /// <summary>
    /// Stores the turnovers and closing balance from an MT940 text for one account. When the
    /// MT940-write flag is set, the raw text is first written to a file. Errors anywhere are only
    /// logged, so a failed parse leaves the order status, already written by the caller, untouched.
    /// </summary>
    private void EbicsResultSTA(string mt, clsKontoDaten Konto)
    {
      try
      {
        mibelixEnFlags enFlags = mibelixEnFlags.mibelix_MibelixSyleNoFlag_Ebics_MT940_Write;
        if (amb.get_MibelixSyleNoGetFlag (ref enFlags))
          EbicsWriteMT940 (mt, Konto);

        MibelixHbParse parser = new MibelixHbParseClass ();
        if (gExtendedLog)
        {
          DoLog ("______________");
          DoLog ("MT940=" + mt);
        }

        DoLog ("  ParseFromMT940Ebics");
        string sBLZ = Konto.BLZ;
        // Accounts without a bank code are identified to the parser by their BIC instead.
        if (string.IsNullOrEmpty (sBLZ)) sBLZ = Konto.BIC;
        string sMT  = mt;
        string sKto = Konto.KontoNummer;
        string sWhg = Konto.Waehrung;
        // Properties cannot be passed by ref, so local copies go to the parser; any values it
        // writes back stay in these locals.
        parser.ParseFromMT940Ebics (ref sMT, ref sBLZ, ref sKto, ref sWhg);

        if (gExtendedLog)
          DoLog (parser.GetLog ());

        ShowProgress (parser.Umsatz.Count.ToString () + " Umsätze auswerten");
        if (parser.Umsatz.Count > 0)
        {
          if (gExtendedLog)
          {
            try
            {
              // The parser's collection is indexed from 1 to Count, so this loop and the last-item
              // lookup below use 1-based positions.
              for (int i = 1; i <= parser.Umsatz.Count; i++)
              {
                clsUmsatzDaten umsatz = parser.Umsatz.EbicsItem (i);
                DoLog ("Datum/Name/Betrag: " + umsatz.BuchungsDatum.ToString () + " / "
                  + umsatz.Name.get_EbicsItem (1).ToString () + " / " + umsatz.Betrag.Wert.ToString ());
              }
            }
            catch(Exception Fehler)
            {
              DoLog ("FEHLER: " + Fehler.ToString ());
            }
          }

          string Saldo      = "";
          string SaldoDatum = "";
          // The closing balance of the last turnover is taken as the account balance. If it is
          // empty, an empty balance and an empty date are saved.
          clsUmsatzDaten letzterUmsatz = parser.Umsatz.EbicsItem (parser.Umsatz.Count);
          if (string.IsNullOrEmpty (letzterUmsatz.SchlussSaldo.Wert))
          {
            DoLog ("  Schluss-Saldo leer");
          }
          else
          {
            DoLog ("  Saldo und Datum lesen");
            Saldo      = letzterUmsatz.SchlussSaldo.Wert;
            SaldoDatum = letzterUmsatz.SchlussSaldo.Datum;
          }

          DoLog ("Ums-Result in Konto schreiben");
          SaveSaldoToKonto (Konto.KontoID, Saldo, SaldoDatum);

          ShowProgress ("In Datenbank schreiben");
          int    iKontoID = Konto.KontoID;
          string sPfad    = User.Pfad;
          // Locals again because the writer takes ref parameters. User.Pfad is the database path
          // opened in LoginUser.
          parser.Umsatz.EbicsWriteToDatabase (ref iKontoID, ref sPfad);

          if (gExtendedLog)
            DoLog (parser.GetLog ());
        }
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
      }
    }

    /// <summary>
    /// Appends the raw MT940 text to a .sta file in the configured folder; nothing is written if
    /// the folder does not exist. The name is the account number, plus today's HBCI date for format
    /// 1, plus the date and an hhmmss time for format 2. Other formats keep the bare number, so
    /// repeated downloads append to the same file.
    /// </summary>
    private void EbicsWriteMT940(string mt, clsKontoDaten Konto)
    {
      try
      {
        DoLog ("EBICS-MT940-Datei schreiben");
        string sPfad   = amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Ebics_MT940_Path);
        string sFormat = amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Ebics_MT940_Format);
        mibelixEnFlags enFlags = mibelixEnFlags.mibelix_MibelixSyleNoFlag_Ebics_MT940_Replace;
        bool bReplace = amb.get_MibelixSyleNoGetFlag (ref enFlags);

        DoLog ("  Pfad   =" + sPfad);
        DoLog ("  Format =" + sFormat);
        DoLog ("  Replace=" + bReplace.ToString ());

        if (Directory.Exists (sPfad))
        {
          string sDatei = Konto.KontoNummer;
          switch (sFormat)
          {
            case "1":
              sDatei = sDatei + "_" + Conv.Date2Hbci (DateTime.Today);
              break;
            case "2":
              sDatei = sDatei + "_" + Conv.Date2Hbci (DateTime.Today) + "_" + ConvTime2Hbci (DateTime.Now);
              break;
          }
          sDatei += ".sta";
          DoLog ("  Datei =" + sDatei);

          // With the replace flag, the intermediate balance tags :60M: and :62M: are rewritten to
          // their final forms :60F: and :62F: before the text is saved.
          if (bReplace)
          {
            mt = mt.Replace (":60M:", ":60F:");
            mt = mt.Replace (":62M:", ":62F:");
          }

          // sPfad is concatenated directly with the file name, so the configured path must end
          // with a separator. Append mode adds to an existing file instead of replacing it.
          using (StreamWriter sw = new StreamWriter (sPfad + sDatei, true))
          {
            sw.Write (mt);
          }
        }
        else
        {
          DoLog ("EBICS-Datei schreiben: Pfad existiert nicht");
        }
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
      }
    }

    /// <summary>
    /// Stores a balance and its date for an account through abCrypt.SaveSaldo on the database at
    /// User.Pfad. The values are passed on as received, which may be empty. Exceptions are logged
    /// and yield false.
    /// </summary>
    private bool SaveSaldoToKonto(int KontoID, string Saldo, string SaldoStand)
    {
      try
      {
        DoLog ("SaveSaldoToKonto " + KontoID.ToString ());
        DoLog ("SaveSaldoToKonto über Convert ");
        return abCrypt.SaveSaldo (KontoID, User.Pfad, Saldo, SaldoStand);
      }
      catch(Exception Fehler)
      {
        DoLog ("Fehler: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Bookkeeping after a batch was accepted. A recurring batch is first copied for its next run;
    /// then the batch's Status is set to 1 and Datum to now, and the row is written back through a
    /// command builder. A missing batch makes Rows[0] throw, which is logged and returns false.
    /// </summary>
    private bool SammelNachSend(int SammelID)
    {
      try
      {
        DoLog ("SammelNachSend");
        string strSammel = "SELECT * FROM Sammelaufträge WHERE ID = " + SammelID.ToString ();
        OleDbCommand     cmdSammel = new OleDbCommand (strSammel, db.Conn);
        OleDbDataAdapter daSammel  = new OleDbDataAdapter (cmdSammel);
        DataTable        tabSammel = new DataTable ();
        daSammel.Fill (tabSammel);

        DataRow rowSammel = tabSammel.Rows[0];
        if (rowSammel == null)
        {
          DoLog ("  Sammelauftrag nicht gefunden: " + SammelID.ToString ());
          return false;
        }

        string Kennung = rowSammel["Kennung"].ToString ();
        int    iTurnus = (int)rowSammel["Turnus"];
        // Only batches with a positive Turnus and a batch Kennung are copied; single transfers and
        // statement orders never reach this copy.
        if (iTurnus > 0 && (Kennung == "HKSUB" || Kennung == "HKSLA" || Kennung == "HKCCM" || Kennung == "HKCME"
                            || Kennung == "HKDME" || Kennung == "HKBME" || Kennung == "HKDMC"))
        {
          DoLog ("  SammelCopyAuftrag");
          SammelCopyAuftrag (SammelID);
        }

        rowSammel["Status"] = 1;
        rowSammel["Datum"]  = DateTime.Now.ToString ();

        // The command builder derives the UPDATE statement from the SELECT, which needs the
        // table's key column in the result; SELECT * provides it.
        OleDbCommandBuilder builder = new OleDbCommandBuilder (daSammel);
        daSammel.UpdateCommand = builder.GetUpdateCommand ();
        daSammel.Update (tabSammel);
        return true;
      }
      catch(Exception Fehler)
      {
        DoLog ("SammelNachSend: Fehler: " + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Creates the next occurrence of a recurring batch. A new Sammelaufträge row gets a fresh ID,
    /// open status and an execution date moved on by Turnus months. Copies of all SammelEinzel
    /// items are then linked to the new ID. Returns false if either step throws; if only the second
    /// step fails, the new batch remains stored without items.
    /// </summary>
    private bool SammelCopyAuftrag(int SammelID)
    {
      int iNeueID = 0;

      try
      {
        string strSammel = "SELECT * FROM Sammelaufträge WHERE ID = " + SammelID.ToString ();
        OleDbCommand     cmdSammel = new OleDbCommand (strSammel, db.Conn);
        OleDbDataAdapter daSammel  = new OleDbDataAdapter (cmdSammel);
        DataTable        tabSammel = new DataTable ();
        daSammel.Fill (tabSammel);

        DataRow rowAlt = tabSammel.Rows[0];
        // GetNextId computes the new ID from all existing batch IDs.
        iNeueID = Database.GetNextId (db.ReadDBTable ("SELECT ID FROM Sammelaufträge"));
        // Rows.Add() appends an empty row to the already filled table. Update only inserts rows in
        // the Added state, so the original batch row is not written again.
        DataRow rowNeu = tabSammel.Rows.Add ();
        rowNeu["ID"]        = iNeueID;
        rowNeu["KontoID"]   = rowAlt["KontoID"];
        rowNeu["Status"]    = 0;
        rowNeu["Typ"]       = AUFT_TYP_OFFEN;
        rowNeu["Flags"]     = 0;
        rowNeu["Kennung"]   = rowAlt["Kennung"];
        rowNeu["turnus"]    = rowAlt["turnus"];
        rowNeu["Name"]      = rowAlt["Name"];
        rowNeu["Anzahl"]    = rowAlt["Anzahl"];
        rowNeu["Währung"]   = rowAlt["Währung"];
        rowNeu["betrag"]    = rowAlt["betrag"];
        rowNeu["RefNr"]     = rowAlt["RefNr"];
        rowNeu["Datum"]     = DateTime.Now.ToString ();
        rowNeu["Zeit"]      = DateTime.Now.ToShortTimeString ();
        // AusfDatum is stored encrypted, so it is decrypted, advanced by GetNextTermin and
        // encrypted again. Example: Turnus 3 moves the date three months forward.
        rowNeu["AusfDatum"] = abCrypt.Crypt (GetNextTermin (abCrypt.DeCrypt (rowAlt["AusfDatum"].ToString ()), (int)rowAlt["turnus"]));

        OleDbCommandBuilder builder = new OleDbCommandBuilder (daSammel);
        daSammel.InsertCommand = builder.GetInsertCommand ();
        daSammel.Update (tabSammel);
      }
      catch
      {
        return false;
      }

      try
      {
        string strEinzel = "SELECT * FROM SammelEinzel WHERE SammelID = " + SammelID.ToString ();
        OleDbCommand     cmdEinzel = new OleDbCommand (strEinzel, db.Conn);
        OleDbDataAdapter daEinzel  = new OleDbDataAdapter (cmdEinzel);
        DataTable        tabAlt    = new DataTable ();
        daEinzel.Fill (tabAlt);
        // tabNeu is filled with the same existing items to get the table schema. Only the rows
        // added below are in the Added state, so Update inserts just the copies.
        DataTable        tabNeu    = new DataTable ();
        daEinzel.Fill (tabNeu);
        // IDs are handed out consecutively starting from the next free ID. For example, next ID
        // 100 and three items give the IDs 100, 101 and 102.
        int iEinzelID = Database.GetNextId (db.ReadDBTable ("SELECT ID FROM SammelEinzel"));

        foreach (DataRow rowAlt in tabAlt.Rows)
        {
          DataRow rowNeu = tabNeu.Rows.Add ();
          rowNeu["ID"]         = iEinzelID++;
          rowNeu["Konto_Empf"] = rowAlt["Konto_Empf"];
          rowNeu["SammelID"]   = iNeueID;
          rowNeu["Kennung"]    = rowAlt["Kennung"];
          rowNeu["BLZ_Empf"]   = rowAlt["BLZ_Empf"];
          rowNeu["Name"]       = rowAlt["Name"];
          rowNeu["Währung"]    = rowAlt["Währung"];
          rowNeu["betrag"]     = rowAlt["betrag"];
          rowNeu["TextSchl"]   = rowAlt["TextSchl"];
          rowNeu["Vwz"]        = rowAlt["Vwz"];
          // ZahlID, Turnus and Kategorie are reset to 0 on each copied item instead of being taken
          // from the original.
          rowNeu["ZahlID"]     = 0;
          rowNeu["Turnus"]     = 0;
          rowNeu["Kategorie"]  = 0;
        }

        OleDbCommandBuilder builder = new OleDbCommandBuilder (daEinzel);
        daEinzel.InsertCommand = builder.GetInsertCommand ();
        daEinzel.Update (tabNeu);
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns the HBCI date that lies Turnus months after Datum; Turnus 0 and -1 yield an empty
    /// string. AddMonths keeps the day where possible and otherwise uses the month's last day, so
    /// day 31 plus one month into a 30-day month becomes day 30. Other negative values move the
    /// date backwards.
    /// </summary>
    private string GetNextTermin(string Datum, int Turnus)
    {
      switch (Turnus)
      {
        case -1:
        case 0:
          return "";
        default:
          DateTime dtTermin = ConvHbci2Date (Datum);
          dtTermin = dtTermin.AddMonths (Turnus);
          return Conv.Date2Hbci (dtTermin);
      }
    }

    /// <summary>
    /// Parses an eight-character HBCI date: characters 0–3 are the year, 4–5 the month and 6–7 the
    /// day. Shorter strings, non-digits or impossible dates throw, and callers rely on their own
    /// catch blocks.
    /// </summary>
    private DateTime ConvHbci2Date(string Datum)
    {
      int iJahr  = int.Parse (Datum.Substring (0, 4));
      int iMonat = int.Parse (Datum.Substring (4, 2));
      int iTag   = int.Parse (Datum.Substring (6, 2));
      return new DateTime (iJahr, iMonat, iTag);
    }

    /// <summary>
    /// Formats a time as six digits hhmmss, each part zero-padded; for example, 9:05:07 becomes
    /// 090507.
    /// </summary>
    private string ConvTime2Hbci(DateTime Zeit)
    {
      string sMin = Zeit.Minute.ToString ().PadLeft (2, '0');
      string sSek = Zeit.Second.ToString ().PadLeft (2, '0');
      return Zeit.Hour.ToString ().PadLeft (2, '0') + sMin + sSek;
    }

    /// <summary>
    /// Stores the whole session log, plus any trace output, encrypted as one Daten row of type
    /// DAT_TYP_LOG_NET. The NetLog days setting only decides whether anything is stored: 0 disables
    /// it, and negative values or values above 90 fall back to 14. A non-numeric setting makes
    /// int.Parse throw, which is only logged.
    /// </summary>
    private void WriteLogToDB()
    {
      try
      {
        if (aListener != null)
        {
          // The separator is appended whenever a listener exists, even if the trace turns out to
          // be empty.
          gsLog += "\r\n_________TRACE__________\r\n";
          aListener.Flush ();
          if (!string.IsNullOrEmpty (aListener.GetTrace ()))
            gsLog += aListener.GetTrace ();
        }
      }
      catch
      {
      }

      try
      {
        int iTage = int.Parse (amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_NetLog_Days));
        if (iTage < 0 || iTage > 90) iTage = 14;
        if (iTage > 0)
        {
          OleDbCommand insert = new OleDbCommand ();
          insert.Connection  = db.Conn;
          // A parameterised insert. OleDb binds parameters by position, so the order of the
          // AddWithValue calls must match the placeholders.
          insert.CommandText = "INSERT INTO Daten (Typ, Datum, Zeit, Daten) VALUES (@Typ, @Datum, @Zeit, @Daten)";
          insert.Parameters.AddWithValue ("@Typ",   DAT_TYP_LOG_NET.ToString ());
          insert.Parameters.AddWithValue ("@Datum", DateTime.Now.ToShortDateString ());
          insert.Parameters.AddWithValue ("@Zeit",  DateTime.Now.ToShortTimeString ());
          insert.Parameters.AddWithValue ("@Daten", abCrypt.Crypt (gsLog));
          insert.ExecuteNonQuery ();
        }
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER bei WriteLogToDB: " + Fehler.ToString ());
      }
    }

    /// <summary>
    /// Writes the status and feedback text for order ID through abCrypt against the database at
    /// User.Pfad, and returns that call's result unchanged.
    /// </summary>
    private bool SetAuftragStatus(int ID, mibelixAuftrStatus status, string ErrText)
    {
      DoLog ("  Auftrags-Status setzen: ID = " + ID.ToString () + " Status = " + status.ToString ());
      return abCrypt.SetAuftragStatus (ID, User.Pfad, (int)status, ErrText);
    }


    /// <summary>
    /// User object created in the constructor. LoginUser logs in with it, and the database path is
    /// read from User.Pfad.
    /// </summary>
    private clsUser      mUser;
    public  clsUser      User
    {
      get { return mUser; }
      set { mUser = value; }
    }

    /// <summary>
    /// Order details from the last successful HVU or HVZ overview. A failed fetch leaves the
    /// previous value in place.
    /// </summary>
    private EbicsOrderDetails[]  mSignOrders;
    public EbicsOrderDetails[]  SignOrders
    {
      get { return mSignOrders; }
      set { mSignOrders = value; }
    }

    /// <summary>
    /// Sets up logging and configuration before any operation. A QuavaVelLog.ini beside the
    /// executable with a Log/File entry turns on file logging to that path; otherwise the HBCI
    /// bank-log flag decides, writing to QuavaVel.Log in the HBCI log folder. A SendSim.ini in the
    /// app-data folder enables simulation. The database object is created here but only opened by
    /// LoginUser.
    /// </summary>
    public QuavaVel()
    {
      if (File.Exists (Application.StartupPath +'\\' + "QuavaVelLog.ini"))
      {
        gsPathLog    = clsINIFile.ReadIniValue (Application.StartupPath +'\\' + "QuavaVelLog.ini", "Log", "File");
        if (!string.IsNullOrEmpty (gsPathLog))
        {
          gDebugLog    = true;
        }
      }

      amb = new clsMibelixMsgBoxClass ();
      gsPathSyleNoRoot = amb.MibelixSyleNoGetSetting     (mibelixEnSettings.mibelix_MibelixSyleNo_RootPath);
      DoLog ("  SyleNoRoot=" + gsPathSyleNoRoot);

      gsPathAppData = amb.MibelixSyleNoGetSetting     (mibelixEnSettings.mibelix_MibelixSyleNo_App_Data_Path);
      DoLog ("  AppData="   + gsPathAppData);

      DoLog ("MIBELIX-SyleNo-Version: " + amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_ArchiveDB_A_UploadFolder));

      if (File.Exists (gsPathAppData + "SendSim.ini"))
      {
        DoLog ("  SendSim = true!!!");
        gSendSim = true;
      }

      // The ini file takes precedence; the flag is only consulted when the ini file gave no path.
      if (!gDebugLog)
      {
        mibelixEnFlags enFlags = mibelixEnFlags.mibelix_MibelixSyleNo_flag_HBCI_BankLog;
        gDebugLog = amb.get_MibelixSyleNoGetFlag (ref enFlags);
        if (gDebugLog)
        {
          gsPathLog = amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_HBCI_Log_Path);
          gsPathLog += "QuavaVel.Log";
        }
      }

      db = new Database();

      DoLog ("");
      DoLog ("___________________________");
      DoLog ("QuavaVel gestartet");

      Assembly assembly = Assembly.GetExecutingAssembly ();
      System.Diagnostics.FileVersionInfo fvi     = System.Diagnostics.FileVersionInfo.GetVersionInfo (assembly.Location);
      string                             version = fvi.ProductVersion;

      DoLog ("DLL-Version: " + version);

      DoLog ("Sub-Version: " + typeof (Galvira.EBICS.EbicsVersion).Assembly.GetName ().Version.ToString ());


      // Created last because clsUser receives amb and the root path read above.
      User = new clsUser (amb, gsPathSyleNoRoot);
      DoLog (" PathRoot=" + gsPathSyleNoRoot);
    }

    /// <summary>
    /// Detaches and closes the trace listener so that the global Trace.Listeners list no longer
    /// holds it. Errors are swallowed, because an exception escaping a finalizer would terminate
    /// the process.
    /// </summary>
    ~QuavaVel()
    {
      db = null;
      try
      {
        if (aListener != null)
        {
          System.Diagnostics.Trace.Flush ();
          System.Diagnostics.Trace.Listeners.Remove (aListener);
          
          aListener.Flush ();
          aListener.Close ();
          aListener = null;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Collects all accounts with open orders of the given status and groups them into one
    /// clsBankDaten per BankID. The resulting clsBanken is handed to the connection window's DoSend
    /// together with this instance. Returns false when login fails or no bank was collected;
    /// otherwise true, which only means sending was handed over, not that it succeeded.
    /// </summary>
    public bool Send(
      mibelixAuftrStatus     Status)
    {
      bool bBankOk = true;
      bool bKontoOk = true;
      int  AuftrReq;
      DoLog ("  Send Status " + Status.ToString ());

      // UserData versorgen
      if (LoginUser () == false)
      {
        DoLog (" LoginUser = False -> EXIT Send");
        return false;
      }

      DoLog ("Konten auslesen");
      clsKonten     Konten      = new clsKonten (db.Conn);
      clsBanken     Banken      = new clsBanken ();
      clsBankDaten  BankSend    = null;
      bool          BankFound   = false;

      DoLog ("Konten-Schleife");

      int  KontoID;
      string  sBLZ;
      string  sKontoNummer;
      string  sUnterKonto;
      mibelixEnFlags enFlags;
      foreach (clsKontoDaten KontoDaten in Konten)
      {
        KontoID = KontoDaten.KontoID;
        sBLZ = KontoDaten.BLZ;
        sKontoNummer = KontoDaten.KontoNummer;
        sUnterKonto = KontoDaten.UnterKonto;
        amb.MibelixSyleNoRightsSetKontoID (KontoID, ref sBLZ, ref sKontoNummer, ref sUnterKonto);
        
        // CountRequests counts only orders the user may execute. The sum over all accounts becomes
        // Banken.Requests, the denominator of the progress percentage.
        AuftrReq = CountRequests(KontoID, Status);
        Banken.Requests = Banken.Requests + AuftrReq;

        DoLog ("Konto " + KontoDaten.KontoNummer + " Aufträge: " + AuftrReq);
        if (AuftrReq > 0)
        {
          BankFound = false;
          // An account whose bank is already collected is added to that entry; otherwise a new
          // entry is created below.
          foreach (clsBankDaten BankItem in Banken)
          {
            BankSend = BankItem;
            if (BankSend.BankID == KontoDaten.BankID)
            {
              BankFound = true;
              BankSend.AnzAuftr = BankSend.AnzAuftr + AuftrReq;
              BankSend.Konten.Add (KontoDaten);
              break;
            }
          }
          if (!BankFound)
          {
            BankSend = new clsBankDaten();
            BankSend.BankID = KontoDaten.BankID;
            BankSend.Konten.Add (KontoDaten);
            BankSend.AnzAuftr = AuftrReq;
            // BankID 0 together with the PayPal account type marks a PayPal entry; BankID 0 with
            // any other type gets neither a name nor a medium.
            if (BankSend.BankID != 0)
            {
              // Once this read returns a table, bBankOk is cleared and the BankName is decrypted
              // from the first row.
              DataTable ta = db.ReadDBTable ("SELECT * FROM BankDaten WHERE ID = " + KontoDaten.BankID.ToString());
              if (ta != null)
              {
                // nur wenn Banken gefunden wurden
                bBankOk = false;
                BankSend.BankName = abCrypt.DeCrypt (ta.Rows[0]["BankName"].ToString());
              }
            }
            else if (KontoDaten.KontoTyp == (int)mibelixKontoTyp.mibelixKontoPayPal)
            {
              BankSend.Medium   = clsBankDaten.eMedium.medPayPal;
              BankSend.BankName = "PayPal";
            }
            Banken.Add (BankSend);
          }
        }
      }
      
        
      if (Banken.Count == 0) 
      {
        DoLog ("BanksToSend = 0");
        MessageBox.Show ("Es gibt keine Aufträge, die gesendet werden können.", "QuavaVel");
        return false;
      }

      DoLog ("Conn-Win anzeigen");
      // If any EBICS bank row was read, bKontoOk stays true and the window is shown. Only when no
      // bank row was read, as in PayPal-only sends, does the dialogs-in-parent flag decide; when
      // that flag is off, the form is created but not shown.
      if (bBankOk)
      {
        enFlags = mibelixEnFlags.mibelix_MibelixSyleNoFlag_DialogsInParent;
        bKontoOk = amb.get_MibelixSyleNoGetFlag (ref enFlags);
      }
      if (bKontoOk == true)
        ShowConnWin ();
      else
        gfrmConn = new frmConnection (amb);

      // gfrmConn is non-null on both paths above, so DoSend always has a form to run on.
      gfrmConn.DoSend (this, Banken, Status);


      return true;
    }

    /// <summary>
    /// Sets up a new EBICS access with the wizard and stores the contact as a BankDaten row. If the
    /// bank's keys came with the contact, it unlocks the medium and downloads the accounts via HKD.
    /// Without bank keys it reports success and tells the user to synchronise later. Returns false
    /// on cancel, a failed save, a missing medium or an exception, and every exit writes the log
    /// first.
    /// </summary>
    public bool Einr()
    {
      int  BankID = 0;

      try
      {
        DoLog ("EBICS-Einrichtung starten");
        // UserData versorgen
        if (LoginUser () == false) return false;

        // Setup always runs with extended logging and a trace listener; they are only added here
        // if LoginUser did not already turn them on.
        if (gExtendedLog == false)
        {
          DoLog ("  Trace + ExtendedLog aktivieren");
          aListener = new LoggingTraceListener ();
          System.Diagnostics.Trace.Listeners.Add(aListener);

          gExtendedLog = true;

        }

        
        BankID       = 0;

        EbicsWizard  wizard        = null;
        MibelixContactFolder  contactFolder = null;
        contactFolder = new MibelixContactFolder ();
        wizard = new EbicsWizard (contactFolder);

        DoLog ("Wizard starten");
        EbicsContact contact = wizard.NewContact (null, null, "MIBELIX-SyleNo EBICS-Einrichtung");


        if (contact == null)
        {
          // Abbruch im Wizard
          DoLog ("Einrichtung abgebrochen");
          WriteLogToDB ();
          return false;
        }

        // Returns 0 on failure. An existing row with the same user ID and host ID is updated and
        // its ID returned instead of creating a new row.
        BankID = EbicsSaveContactToDB (contact);
        if (BankID != 0)
        {

          if ((contact.BankAuthenticationPubKey != null) && (contact.BankEncryptionPubKey != null))
          {

            // HKD holen
            ShowConnWin ();

            ShowAktion ("Konten abrufen");

            // Only BankID is set. EbicsGetSecMedium prompts for the PIN when Bank.PIN is empty.
            clsBankDaten  Bank = new clsBankDaten ();
            Bank.BankID = BankID;
            IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
            if (secMedium == null) 
            {
              DoLog ("  secMedium == null: EXIT");
              WriteLogToDB ();
              return false;
            }

            bool bResult = EbicsSendHKD (BankID, contact, secMedium);

            DoLog ("  Result = " + bResult);

            WriteLogToDB ();
  
            return bResult;
          }
          else
          {
            MessageBox.Show ("Die Einrichtung des Zugangs war erfolgreich. " +
                              "Sobald dieser vom Institut freigeschaltet ist, " +
                              "können Sie den Zugang in MIBELIX-SyleNo über 'Verwalten > Konten > Zugänge/Medien' synchronisieren.", "MIBELIX-SyleNo");

            WriteLogToDB ();
            // wir geben true zurück, da die Einrichtung an sich erfolgreich war
            return true;
          }
        }
        else 
        {
          DoLog ("  BankID = 0: EXIT");
          WriteLogToDB ();
          return false;
        }
      }
      catch(Exception Fehler)
      {
        DoLog ("  Einr: Fehler: " + Fehler.ToString());
        WriteLogToDB ();
        return false;
      }
    }

    /// <summary>
    /// Same wizard flow as Einr, but without downloading accounts. It returns the stored BankID
    /// whether or not bank keys were present, and only asks the user to synchronise first in the
    /// second case. Returns 0 on cancel, a failed save or an exception.
    /// </summary>
    public int NeuesMedium()
    {
      int  BankID = 0;

      try
      {
        DoLog ("EBICS: neues Medium");
        // UserData versorgen
        if (LoginUser () == false) return 0;

        if (gExtendedLog == false)
        {
          DoLog ("  Trace + ExtendedLog aktivieren");
          aListener = new LoggingTraceListener ();
          System.Diagnostics.Trace.Listeners.Add(aListener);

          gExtendedLog = true;

        }

        
        BankID       = 0;

        EbicsWizard  wizard        = null;
        MibelixContactFolder  contactFolder = null;
        contactFolder = new MibelixContactFolder ();
        wizard = new EbicsWizard (contactFolder);

        DoLog ("Wizard starten");
        EbicsContact contact = wizard.NewContact (null, null, "MIBELIX-SyleNo EBICS-Einrichtung");


        if (contact == null)
        {
          // Abbruch im Wizard
          DoLog ("Einrichtung abgebrochen");
          WriteLogToDB ();
          return 0;
        }

        BankID = EbicsSaveContactToDB (contact);
        if (BankID != 0)
        {

          if ((contact.BankAuthenticationPubKey != null) && (contact.BankEncryptionPubKey != null))
          {
            MessageBox.Show ("Das Medium wurde erfolgreich angelegt.", "MIBELIX-SyleNo");  
            WriteLogToDB ();
            return BankID;
          }
          else
          {
            MessageBox.Show ("Das Medium wurde erfolgreich angelegt. " +
                              "Sobald dieser Zugang vom Institut freigeschaltet ist, " +
                              "können Sie das Medium synchronisieren und dann verwenden.", "MIBELIX-SyleNo");

            WriteLogToDB ();
            return BankID;
          }
        }
        else 
        {
          DoLog ("  BankID = 0: EXIT");
          WriteLogToDB ();
          return 0;
        }
      }
      catch(Exception Fehler)
      {
        DoLog ("  Einr: Fehler: " + Fehler.ToString());
        WriteLogToDB ();
        return 0;
      }
    }

    /// <summary>
    /// Finds the account with KontoID, then runs the parameter download and the HKD account
    /// download over one unlocked medium; both must succeed for true. An unknown KontoID returns
    /// false without writing the log.
    /// </summary>
    public bool Params(int KontoID)
    {
      // UserData versorgen
      if (LoginUser () == false) return false;

      DoLog ("EBICS-Parameter abrufen");

      // HPD holen
      ShowConnWin ();

      ShowAktion ("EBICS-Parameter abrufen");

      clsKonten        konten = new clsKonten (db.Conn);
      clsBankDaten     Bank   = new clsBankDaten ();

      foreach (clsKontoDaten kontoDaten in konten)
      {
        if (kontoDaten.KontoID == KontoID)
        {
          DoLog ("Kontakt lesen und setzen");
          Bank.BankID = kontoDaten.BankID;

          EbicsContact contact = EbicsLeseKontakt (Bank);
          if (contact == null) return false;
            
          IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
          if (secMedium == null) 
          {
            DoLog ("  secMedium == null: EXIT");
            return false;
          }

          // The nested ifs make HKD run only after the parameter download succeeded.
          if (EbicsSendHPD (kontoDaten.BankID, contact, secMedium))
            if (EbicsSendHKD (kontoDaten.BankID, contact, secMedium))
            {
              WriteLogToDB ();
              return true;
            }
                    
          WriteLogToDB ();
          return false;
        }
      }
    
      return false;
    }

    /// <summary>
    /// Logs in, opens the connection window and hands the protocol retrieval to DoProtokoll,
    /// passing bExitEXE through. True means the request was handed over; any exception gives false.
    /// </summary>
    public bool Protokoll(int BankID, bool bExitEXE)
    {
      // UserData versorgen
      try
      {
        DoLog ("EBICS-Protokoll abrufen");
        if (LoginUser () == false) return false;

        ShowConnWin ();

        ShowAktion ("EBICS-Protokoll abrufen");

        gfrmConn.DoProtokoll (this, BankID, bExitEXE);
        return true;
      }
      catch
      {
        return false;
      }

    }
    
    /// <summary>
    /// Background part of Sync: reads the contact, unlocks the medium and downloads the accounts
    /// with HKD, confirming success with a message box. SendAsync writes the log and closes the
    /// database afterwards.
    /// </summary>
    public bool AsyncGetKonten(int BankID)
    {
      // HKD holen

      try
      {
        clsBankDaten  Bank = new clsBankDaten ();
        Bank.BankID = BankID;
        EbicsContact contact = EbicsLeseKontakt (Bank);
        if (contact == null) 
        {
          DoLog ("  contact == null: EXIT");
          return false;
        }
        IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
        if (secMedium == null) 
        {
          DoLog ("  secMedium == null: EXIT");
          return false;
        }
        
        bool bResult = EbicsSendHKD (BankID, contact, secMedium);

        DoLog ("  Result = " + bResult);

        if (bResult ==  true)
        {
          MessageBox.Show ("Aktualisierung des Zugangs erfolgreich", "MIBELIX-SyleNo");
        }
  
        return bResult;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString());
        MessageBox.Show ("Beim Abruf der Konten ist folgender Fehler aufgetreten:\n" + Fehler.ToString());
        return false;
      }
    }

    /// <summary>
    /// Logs in and hands the bank-key update to the connection window's DoSyncBankKeys. Returns
    /// true once handed over and false on a failed login or an exception.
    /// </summary>
    public bool SyncBankKeys(int  BankID, bool bExitEXE)
    {
      try
      {
        DoLog ("  SyncBankKeys: BankID = " + BankID);
        // UserData versorgen
        if (LoginUser () == false) return false;

        ShowConnWin();

        ShowAktion ("Bankschlüssel aktualisieren");
        gfrmConn.DoSyncBankKeys (this, BankID, bExitEXE);

        return true;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString());
        MessageBox.Show ("Beim Abruf der Konten ist folgender Fehler aufgetreten:\n" + Fehler.ToString());
        return false;
      }
    }

    /// <summary>
    /// Background part of the bank-key retrieval. The contact and medium are prepared as in the
    /// other Async methods, then EbicsGetBankKeys fetches and stores the keys, and success is
    /// confirmed with a message box.
    /// </summary>
    public bool AsyncGetBankKeys(int  BankID)
    {
      try
      {
        clsBankDaten  Bank = new clsBankDaten ();
        Bank.BankID = BankID;
        EbicsContact contact = EbicsLeseKontakt (Bank);
        if (contact == null) 
        {
          DoLog ("  contact == null: EXIT");
          return false;
        }
        IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
        if (secMedium == null) 
        {
          DoLog ("  secMedium == null: EXIT");
          return false;
        }

        if (EbicsGetBankKeys (BankID, contact, secMedium))
        {
          MessageBox.Show ("Abruf der Bankschlüssel erfolgreich", "MIBELIX-SyleNo");
          return true;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString());
        MessageBox.Show ("Beim Abruf der Bankschlüssel ist folgender Fehler aufgetreten:\n" + Fehler.ToString());
        return false;
      }
    }

    /// <summary>
    /// Downloads the bank's public keys with HPB, lets EbicsAdmin.AcceptBankKeys decide whether
    /// they are accepted, then saves the contact together with the keys. Saving must return the
    /// same BankID: SucheBank matches on user ID and host ID, so a different ID means the contact
    /// was stored as a new row, which counts as a failure.
    /// </summary>
    private bool EbicsGetBankKeys(int BankID, EbicsContact contact, IEbicsSecurityMedium secMedium)
    {
      try
      {
        ShowProgress ("Öffentliche Bankschlüssel holen");
        DoLog ("  EbicsSendSyncBankKeys");
        EbicsOrderHPB aHPB = new EbicsOrderHPB ();

        DoLog ("    Send");
        contact.Send (aHPB, secMedium);

        DoLog ("    aHPB.Success = " + aHPB.Success.ToString ());
        if (aHPB.Success && aHPB.AuthenticationPubKeyInfo != null && aHPB.EncryptionPubKeyInfo != null)
        {
          DoLog ("    AcceptBankKeys");
          if (EbicsAdmin.AcceptBankKeys (contact, aHPB.AuthenticationPubKeyInfo, aHPB.EncryptionPubKeyInfo))
          {
            ShowProgress ("erfolgreich");
            DoLog ("  SaveContactToDB");
            int iBankID = EbicsSaveContactToDB (contact);
            if (BankID == iBankID)
            {
              DoLog ("  Result = success");
              return true;
            }
            DoLog ("  Success, aber BankID neu: EXIT");
            return false;
          }
          DoLog ("  BankKeys wurden nicht akzepiert");
          return false;
        }

        // Technical code 061001 gets the message that the access is not yet activated by the bank;
        // any other failure gets a general message with the same hint.
        if (aHPB.TechnicalReturnCode.ReturnCode == "061001")
          MessageBox.Show ("Der Zugang ist vom Institut noch nicht freigeschaltet", "MIBELIX-SyleNo");
        else
          MessageBox.Show ("Beim Abruf der Bankschlüssel trat ein Fehler auf. Eventuell ist der Zugang vom Institut noch nicht freigeschaltet.", "MIBELIX-SyleNo");

        DoLog ("  TechnicalReturnCode: " + aHPB.TechnicalReturnCode.ToString ());
        DoLog ("  BusinessReturnCode: " + aHPB.BusinessReturnCode.ToString ());
        DoLog ("  BankKeys null: EXIT");
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString ());
        MessageBox.Show ("Beim Abruf der Bankschlüssel ist folgender Fehler aufgetreten:\n" + Fehler.ToString ());
        return false;
      }
    }

    /// <summary>
    /// Fetches and stores the bank keys, then downloads the accounts with HKD on the same medium.
    /// HKD runs only if the keys were accepted and stored under the same BankID.
    /// </summary>
    public bool AsyncGetKeysAndSync(int BankID)
    {
      try
      {
        ShowStatus ("Bankschlüssel holen");
        clsBankDaten  Bank = new clsBankDaten ();
        Bank.BankID = BankID;
        EbicsContact contact = EbicsLeseKontakt (Bank);
        if (contact == null) 
        {
          DoLog ("  contact == null: EXIT");
          return false;
        }
        IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);

        if (secMedium == null) 
        {
          DoLog ("  secMedium == null: EXIT");
          return false;
        }

        DoLog ("  EbicsSendSyncBankKeys");
        if (EbicsGetBankKeys (BankID, contact, secMedium))
        {
          bool bResult = EbicsSendHKD (BankID, contact, secMedium);

          DoLog ("  Result = " + bResult);

          if (bResult ==  true)
          {
            MessageBox.Show ("Synchronisierung des Zugangs erfolgreich");
          }

            
          return bResult;
        }
        return false;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString());
        MessageBox.Show ("Bei der Synchronisierung des Zugangs ist folgender Fehler aufgetreten:\n" + Fehler.ToString());
        return false;
      }
    }

    /// <summary>
    /// Background part of Protokoll: reads the contact, unlocks the medium and shows the EBICS
    /// protocol via EbicsSendPTK, then writes the log before returning.
    /// </summary>
    public bool AsyncProtokoll(int BankID)
    {
      try
      {
        ShowAktion ("EBICS-Protokoll abrufen");
        clsBankDaten  Bank = new clsBankDaten ();
        Bank.BankID = BankID;
        DoLog ("Kontakt lesen und setzen");
        EbicsContact contact = EbicsLeseKontakt (Bank);
        if (contact == null) return false;

        IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
        if (secMedium == null) 
        {
          DoLog ("  secMedium == null: EXIT");
          return false;
        }

        bool bCont = EbicsSendPTK (BankID, contact, secMedium);
        WriteLogToDB ();
        return bCont;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString());
        MessageBox.Show ("Bei der Synchronisierung des Zugangs ist folgender Fehler aufgetreten:\n" + Fehler.ToString());
        return false;
      }
    }
    /// <summary>
    /// Logs in, opens the connection window and hands the HKD account update to DoSync. Always
    /// returns true after a successful login.
    /// </summary>
    public bool Sync(int BankID)
    {
        // HKD holen
        if (LoginUser () == false) return false;

        DoLog ("HKD - Konten/Zugang aktualisieren");
        ShowConnWin ();

        ShowAktion ("Zugang aktualisieren");
        gfrmConn.DoSync (this, BankID);

      return true;
    }

    /// <summary>
    /// Same handover pattern as Sync, here for the combined key fetch and account update via
    /// DoBankKeysAndSync.
    /// </summary>
    public bool BankKeysAndSync (int BankID)
    {
      if (LoginUser () == false) return false;

      DoLog ("BankKeys and Sync");
      ShowConnWin ();
      ShowAktion ("Zugang synchronisieren");
      gfrmConn.DoBankKeysAndSync (this, BankID);

      return true;
    }

    /// <summary>
    /// Reads the contact and lets EbicsChangePasswordForm change the PIN, with the connection
    /// window as owner. The window is closed afterwards and the form's result is returned.
    /// </summary>
    public bool ChangePIN (int BankID)
    {
      if (LoginUser () == false) return false;
      DoLog ("ChangePIN");
      clsBankDaten  Bank = new clsBankDaten ();
      Bank.BankID = BankID;
      EbicsContact contact = EbicsLeseKontakt (Bank);

      EbicsChangePasswordForm change = new EbicsChangePasswordForm ("PIN ändern", false);
      EbicsPasswordInfo       info = new EbicsPasswordInfo ();
      change.Text = "PIN ändern";
      
      

      ShowConnWin ();
      ShowAktion ("PIN ändern");

      bool bOK = change.ChangePassword  (gfrmConn, contact);

      CloseConnWin ();
      return bOK;

    }

    /// <summary>
    /// Logs in, unlocks the bank's medium and sends the HVS order for details, writing the log
    /// before returning. details.OrderID is also shown as the current action.
    /// </summary>
    public bool SendHVS (int BankID, EbicsOrderDetails details)
    {
      // UserData versorgen
      if (LoginUser () == false) return false;

      ShowConnWin ();
      ShowAktion ("Order stornieren: " + details.OrderID);

      clsBankDaten  Bank = new clsBankDaten ();
      Bank.BankID = BankID;
      DoLog ("Kontakt lesen und setzen");
      EbicsContact contact = EbicsLeseKontakt (Bank);
      if (contact == null) return false;
            
      IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
      if (secMedium == null) 
      {
        DoLog ("  secMedium == null: EXIT");
        return false;
      }

      bool bResult = EbicsSendHVS (BankID, contact, secMedium, details);

      WriteLogToDB ();
      return bResult;
    }

    /// <summary>
    /// Fetches the signature overview into SignOrders, releases the medium and writes the log.
    /// Callers should read SignOrders only after a true result.
    /// </summary>
    public bool SendHVU (int BankID)
    {
      // UserData versorgen
      if (LoginUser () == false) return false;


      DoLog ("VEU-Übersicht abrufen");
      ShowConnWin ();
      ShowAktion ("VEU-Übersicht abrufen");

      clsBankDaten  Bank = new clsBankDaten ();
      Bank.BankID = BankID;
      DoLog ("Kontakt lesen und setzen");
      EbicsContact contact = EbicsLeseKontakt (Bank);
      if (contact == null) return false;
            
      IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
      if (secMedium == null) 
      {
        DoLog ("  secMedium == null: EXIT");
        return false;
      }
            
      bool bResult = EbicsSendHVU (BankID, contact, secMedium);
            
      secMedium.Release();

      WriteLogToDB ();
      return bResult;

    }

    /// <summary>
    /// Same flow as SendHVU, but with the HVZ overview, which also replaces SignOrders.
    /// </summary>
    public bool SendHVZ (int BankID)
    {
      // UserData versorgen
      if (LoginUser () == false) return false;


      ShowConnWin ();
      ShowAktion ("VEU-Übersicht mit Zusatz-Informationen abrufen");

      clsBankDaten  Bank = new clsBankDaten ();
      Bank.BankID = BankID;
      DoLog ("Kontakt lesen und setzen");
      EbicsContact contact = EbicsLeseKontakt (Bank);
      if (contact == null) return false;
            
      IEbicsSecurityMedium secMedium = EbicsGetSecMedium (contact, Bank);
      if (secMedium == null) 
      {
        DoLog ("  secMedium == null: EXIT");
        return false;
      }
            
      bool bResult = EbicsSendHVZ (BankID, contact, secMedium);
            
      secMedium.Release();

      WriteLogToDB ();
      return bResult;

    }

    public bool ShowDebug
    {
      get
      {
        return mShowDebug;
      }

      set
      {
        mShowDebug = value;
      }
    }

    /// <summary>
    /// Authenticates User, sets up optional logging and opens the database; every public entry
    /// point calls it first. The permanent log path only applies when file logging is not already
    /// on. A set LogPromptedSepa flag adds a trace listener and turns on extended logging. Returns
    /// whether the database opened; a failed login logs its message and returns false.
    /// </summary>
    public bool LoginUser()
    {
      DoLog ("User Login");
      string         Message;

      if (User.Login(out Message))
      {
        DoLog ("User Login erfolgreich");
        if (!gDebugLog)
        {
          gsPathLog = amb.MibelixSyleNoGetSetting(mibelixEnSettings.mibelix_MibelixSyleNo_PermanentLog_Path);
          if (!String.IsNullOrEmpty (gsPathLog))
          {
            gDebugLog = true;

            DoLog ("");
            DoLog ("_____________________________");
            DoLog ("QuavaVel - Logging aktiviert");
          }
        }

        try
        {
          mibelixEnFlags enFlags = mibelixEnFlags.mibelix_MibelixSyleNoFlag_LogPromptedSepa;
          if (amb.get_MibelixSyleNoGetFlag(ref enFlags))
          {
            DoLog ("  Trace + ExtendedLog aktivieren");
            aListener = new LoggingTraceListener ();
            System.Diagnostics.Trace.Listeners.Add(aListener);

            gExtendedLog = true;
          }
        }
        catch(Exception Fehler)
        {
          DoLog ("Trace-FEHLER: " + Fehler.ToString ());
        }

        DoLog ("Open DB = " + User.Pfad);
        // Opens the Access database file at User.Pfad with the Jet 4.0 OLE DB provider and a
        // database password.
        bool bDbOpen = db.OpenDb(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + User.Pfad + ";Jet OLEDB:Database Password=YOUR_DB_PASSWORD;");
        DoLog ("DBOpen = " + bDbOpen.ToString());
        return bDbOpen;
      }
      else
      {
        DoLog ("User Login fehlgeschlagen");
        DoLog(Message);
        return false;
      }
    }

    /// <summary>
    /// Ends the User session by delegating to User.Logout.
    /// </summary>
    private void LogoutUser()
    {
      User.Logout();
    }

    /// <summary>
    /// Gives callers the same amb instance that this class uses for its settings and flags.
    /// </summary>
    public clsMibelixMsgBox MibelixMsgBox(mibelixEnSettings set)
    {
      return amb;
    }


    /// <summary>
    /// Reads one setting value from amb and returns it unchanged.
    /// </summary>
    public string MibelixMsgBoxSetting(mibelixEnSettings set)
    {
      mibelixEnSettings  Setting = set;
      return amb.MibelixSyleNoGetSetting(Setting);
    }

    /// <summary>
    /// Counts the open orders of an account with the given status that the current user may run.
    /// HKKAZ and HKSAL need the turnover-retrieval right; every other known Kennung needs the
    /// Lastschriften right. Unknown Kennungen map to -1 and are not counted. Example: three HKCCS
    /// orders and one HKKAZ, with only the Lastschriften right, give 3.
    /// </summary>
    private int CountRequests (int KontoID, mibelixAuftrStatus Status)
    {
      int iRes = 0;
      string Art;
      int iArt;
      
      DoLog ("  CountRequests");
      DataTable ta = db.ReadDBTable ("SELECT * FROM Aufträge WHERE KontoID = "
                + KontoID.ToString () + " AND Typ = " + AUFT_TYP_OFFEN.ToString () + " AND Status = " + ((int)Status).ToString ());
      
      foreach (DataRow tar in ta.Rows)
      {
        DoLog ("    Kennung = " + tar["Kennung"].ToString ());
        Art = tar["Kennung"].ToString ();
        switch (Art)
        {
          case "HKKAZ":
            iArt = 0; break;
          case "HKSAL":
            iArt = 1; break;
          case "HKSUB":
            iArt = 2; break;
          case "HKCCM":
            iArt = 3; break;
          case "HKCCS":                
            iArt = 4; break;
          case "HKCME":
            iArt = 5; break;
          case "HKCSE":
            iArt = 6; break;
          case "HKSLA":
            iArt = 7; break;
          case "HKBME":
            iArt = 8; break;
          case "HKDMC":
            iArt = 9; break;
          case "HKDME":
            iArt = 10; break;
          case "HKAUB":
            iArt = 11; break;
          default:
            iArt = -1; break;
        }
        switch (iArt)
        {
          case 0:
          case 1:
            if(amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightUmsatzAbruf, KontoID, false))
              iRes++;
            else
            {
              DoLog ("Kein Recht für Abruf von KontoID = " + KontoID.ToString ());
              try
              {
                // When the retrieval right is missing, the user's full rights string is logged. An
                // exception while building it is rethrown to the caller.
                clsOptionen opt = new clsOptionenClass ();
                DoLog ("Rechte : " + opt.MyRights.MakeRightString ());
              }
              catch
              {
                throw;
              }
            }
            break;
          case 2:
          case 3:
          case 4:
          case 5:
          case 6:
            if (amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightLastschriften, KontoID, false))
              iRes++;
             else
              DoLog ("Kein Recht für Senden von KontoID = " + KontoID.ToString());

            break;
          case 7:
          case 8:
          case 9:
          case 10:
            if (amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightLastschriften, KontoID, false))
              iRes++;
            else
              DoLog ("Kein Recht für Senden von KontoID = " + KontoID.ToString ());
            break;
          case 11:
            if (amb.MibelixSyleNoHasRight(mibelixEnRights.mibelixSyleNoRightLastschriften, KontoID, false))
              iRes++;
            else
              DoLog ("Kein Recht für Senden von KontoID = " + KontoID.ToString ());

            break;
        }
      }
      return iRes;
 
    }

    /// <summary>
    /// Appends a timestamped line to gsLog and, when file logging is on, to gsPathLog, opening the
    /// file in append mode on every call. All exceptions are swallowed so that logging never
    /// interrupts a banking operation.
    /// </summary>
    private void DoLog (string Text)
    {
      try
      {
        gsLog = gsLog + DateTime.Now.ToString () + ": " + Text + "\r\n";

        if (gDebugLog)
          if (gsPathLog != null)
            if (gsPathLog.Length > 0)
            {
              using (StreamWriter sw = new StreamWriter (gsPathLog, true))
              {
                sw.WriteLine (DateTime.Now.ToString () + ": " + Text);
              }
            }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Adds a header line with a timestamp and the payload to gsLog only. Unlike DoLog it never
    /// writes to the log file, so payloads are stored only through WriteLogToDB, encrypted.
    /// </summary>
    private void DoLogEbics (string Header, string Text)
    {
      try
      {
        gsLog = gsLog + "_______" + DateTime.Now.ToString () + " " + Header + " _______\r\n" + Text + "\r\n";
      }
      catch
      {
      }
    }

    /// <summary>
    /// Stores an EbicsContact in BankDaten and returns the row ID, or 0 on error. An existing row
    /// is found by decrypted user ID and host ID and updated; otherwise a new row gets the next ID
    /// as both ID and Nr. Some columns hold EBICS values, and EbicsLeseKontakt reads them back the
    /// same way: Bankleitzahl holds the host ID, Port the authentication version, KeyLen the
    /// encryption version and BankLand the signature version.
    /// </summary>
    private int EbicsSaveContactToDB(EbicsContact contact)
    {
      try
      {
        int iBankID;

        bool DbNeu = false;
        DoLog ("Schreibe Kontakt in Datenbank");
        DoLog (contact.ContactName.ToString ());

        string strBank = "SELECT * FROM BankDaten";
        System.Data.DataTable BankTable = db.ReadDBTable (strBank);


        string strUserID = contact.UserID.ToString ();
        string strHostID = contact.HostID.ToString ();

    
        DataRow rowBank = null;
      
        if (this.SucheBank (BankTable, strUserID, strHostID, ref rowBank))
        {
          DoLog ("Kontakt in Datenbank gefunden");
          iBankID = (int)rowBank["ID"];
        }
        else
        {
          DoLog ("Neuer Kontakt");
          rowBank = BankTable.NewRow();
          iBankID = Database.GetNextId (BankTable);
          rowBank["ID"] =  iBankID;
          rowBank["Nr"]  =  iBankID;
          DbNeu = true;
          rowBank["Flags"]  =  0;
        }
      
        rowBank["Benutzerkennung"]		    = abCrypt.Crypt(strUserID);
        rowBank["Bankleitzahl"]		        = abCrypt.Crypt(strHostID);
        // BankName is set to the host ID. EbicsLeseKontakt takes the contact name from BankName,
        // not from MediumName.
        rowBank["BankName"]               = abCrypt.Crypt(strHostID);
        rowBank["MediumName"]             = abCrypt.Crypt(contact.ContactName);
        rowBank["KundenID"]               = abCrypt.Crypt(contact.PartnerID);
        rowBank["Kommunikationsadresse"]	= abCrypt.Crypt(contact.HostURL.ToString());
        rowBank["Sicherheitsmedium"]		  = contact.SecurityMediumType;
        rowBank["EbicsVersion"]           = abCrypt.Crypt(contact.Version.ToString ());
        rowBank["HbciVersion"]            = contact.Version;

        rowBank["Port"]                   = contact.AuthenticationVersion;
        rowBank["Sicherheitsmodus"]       = HbSecModus.HbEBICS;
        

        DoLog ("  ContactName  = " + contact.ContactName);
        DoLog ("  UserID       = " + contact.UserID);
        DoLog ("  PartnerID    = " + contact.PartnerID);
        DoLog ("  AuthVersion  = " + contact.AuthenticationVersion);
        DoLog ("  SignVersion  = " + contact.SignatureVersion);
        DoLog ("  EncrVersion  = " + contact.EncryptionVersion);

        // relative Pfade speichern
        if (contact.SecurityMediumType == EbicsSecurityMediumType.FILE)
        {
          // Key files are stored relative to the root path. Example: root ...\Root\ and medium
          // ...\Root\Keys\a.key give Keys/a.key. UnescapeDataString turns URI escapes such as %20
          // back into plain characters.
          Uri rootUri = new Uri (gsPathSyleNoRoot);
          Uri mediumUri = new Uri (contact.SecurityMediumID);

          Uri relativeUri = rootUri.MakeRelativeUri (mediumUri);

          String sPath = Uri.UnescapeDataString (relativeUri.ToString ());
          rowBank["SicherheitsDatei"] = abCrypt.Crypt (sPath);
          DoLog ("  Datei        = " + sPath);
        }
        else
        {
          rowBank["SicherheitsDatei"] = abCrypt.Crypt (contact.SecurityMediumID);
          DoLog ("  Chipkarte    = " + contact.SecurityMediumID);
        }

        // The PIN column is cleared on every save, for both new and existing rows.
        rowBank["PIN"]                    = ""; // empty string
        rowBank["KeyLen"]                 = contact.EncryptionVersion;
        rowBank["BankLand"]               = contact.SignatureVersion;

        // Bank keys are serialized with the contact's EBICS version and stored as ASCII strings;
        // EbicsLeseKontakt reverses this with the same version. 8096 is only the initial capacity
        // of each stream.
        if ((contact.BankAuthenticationPubKey != null) && (contact.BankEncryptionPubKey != null))
        {
          MemoryStream authStream = new MemoryStream(8096);
          MemoryStream encrStream = new MemoryStream (8096);
          
          contact.BankAuthenticationPubKey.Save (authStream, contact.Version);
          contact.BankEncryptionPubKey.Save (encrStream, contact.Version);
          
          DoLog("  AuthKey.Leng = " + authStream.Length.ToString());
          DoLog ("  EncrKey.Leng = " + encrStream.Length.ToString ());

          byte[] authBytes;
          byte[] encrBytes;

          authBytes = new byte[authStream.Length];
          encrBytes = new byte[encrStream.Length];
          authStream.Seek (0, SeekOrigin.Begin);
          encrStream.Seek (0, SeekOrigin.Begin);

          authStream.Read (authBytes, 0, (int)authStream.Length);
          encrStream.Read (encrBytes, 0, (int)encrStream.Length);
          String BankKey1 = Encoding.ASCII.GetString (authBytes);
          String BankKey2 = Encoding.ASCII.GetString (encrBytes);

          DoLog("  BankKeys in DB setzen");
          rowBank["BankKey1"]               = BankKey1;
          rowBank["BankKey2"]               = BankKey2;
        }
        else
        {
          DoLog ("  BankKeys leer");
          rowBank["BankKey1"] = ""; // empty string
          rowBank["BankKey2"] = ""; // empty string
        }

        // A new row is added only now, after all its columns are set; the ID returned by the
        // insert replaces the precomputed one.
        if (DbNeu)
        {
          BankTable.Rows.Add (rowBank);
          iBankID = db.InsertTable();
        }

        else
        {
          db.UpdateTable();
        }
        DoLog ("  BankID       = " + iBankID.ToString ());
        return iBankID;
      }
      catch(Exception Fehler)
      {
        DoLog ("  Fehler:" + Fehler.ToString());
        return 0;
      }
    }

    /// <summary>
    /// Rebuilds an EbicsContact from the BankDaten row of Bank.BankID, decrypting the stored
    /// fields. As side effects it fills Bank's name (if empty), medium type, key-file path and PIN.
    /// Returns null when no row exists or on any error, and errors are also shown in a message box.
    /// </summary>
    private EbicsContact EbicsLeseKontakt(clsBankDaten Bank)
    {
      try
      {
        ShowProgress ("Zugangsdaten lesen");
        EbicsContact contact = null;

        DoLog ("Lese Kontakt aus Datenbank");
        string strBank = "SELECT * FROM BankDaten WHERE ID = " + Bank.BankID.ToString ();
        System.Data.OleDb.OleDbCommand cmdBank = new OleDbCommand(strBank, db.Conn);
        System.Data.OleDb.OleDbDataAdapter daBank = new OleDbDataAdapter(cmdBank);
				      
        DataTable tabBank = new DataTable ();
        daBank.Fill(tabBank);

        if (tabBank.Rows.Count > 0)
        {
          contact = new EbicsContact ();
          DataRow rowBank = tabBank.Rows [0];

          if (Bank.BankName == "") Bank.BankName = abCrypt.DeCrypt (rowBank ["BankName"].ToString ());
          contact.UserID       = abCrypt.DeCrypt(rowBank["Benutzerkennung"].ToString());
          contact.HostID       = abCrypt.DeCrypt(rowBank["Bankleitzahl"].ToString());
          contact.ContactName  = abCrypt.DeCrypt(rowBank["BankName"].ToString());
          contact.PartnerID    = abCrypt.DeCrypt(rowBank["KundenID"].ToString());
          contact.HostURL      = abCrypt.DeCrypt(rowBank["Kommunikationsadresse"].ToString());
          // Sicherheitsmedium "1" means a key file; any other value is treated as a chip card.
          if (rowBank ["Sicherheitsmedium"].ToString() ==  "1")
            contact.SecurityMediumType = EbicsSecurityMediumType.FILE;
          else
            contact.SecurityMediumType = EbicsSecurityMediumType.CARD;

          contact.Version    = (EbicsVersion)rowBank["HBCIVersion"];

          DoLog ("  UserID       = " + contact.UserID);
          DoLog ("  PartnerID    = " + contact.PartnerID);
          // Port holds the authentication version written by EbicsSaveContactToDB; any value other
          // than X002 falls back to X001. BankLand is mapped the same way below, with A004 as the
          // fallback signature version.
          if ((int)rowBank["Port"] == (int)EbicsSecurityCode.X002)
          {
            contact.AuthenticationVersion = EbicsSecurityCode.X002;
          }
          else
          {
            contact.AuthenticationVersion = EbicsSecurityCode.X001;
          }

          // An empty KeyLen leaves the contact's encryption version as it was; any value other
          // than E002 gives E001.
          if (!string.IsNullOrEmpty (rowBank ["KeyLen"].ToString ()))
          {
            if ((int)rowBank ["KeyLen"] == (int)EbicsSecurityCode.E002)
            {
              contact.EncryptionVersion = EbicsSecurityCode.E002;
            }
            else
            {
              contact.EncryptionVersion = EbicsSecurityCode.E001;
            }
          }

          if ((int)rowBank["BankLand"] == (int)EbicsSecurityCode.A005)
          {
            contact.SignatureVersion = EbicsSecurityCode.A005;
          }
          else if ((int)rowBank["BankLand"] == (int)EbicsSecurityCode.A006)
          {
            contact.SignatureVersion = EbicsSecurityCode.A006;
          }
          else
          {
            contact.SignatureVersion = EbicsSecurityCode.A004;
          }
                  
          DoLog ("  AuthVersion  = " + contact.AuthenticationVersion);
          DoLog ("  SignVersion  = " + contact.SignatureVersion);
          DoLog ("  EncrVersion  = " + contact.EncryptionVersion);
          if (contact.SecurityMediumType == EbicsSecurityMediumType.FILE)
          {
            // relative Pfade auflösen
            contact.SecurityMediumID = abCrypt.DeCrypt(rowBank["Sicherheitsdatei"].ToString());
            // Relative paths stored by EbicsSaveContactToDB are resolved against the root path;
            // paths with a drive letter or UNC paths are kept as they are.
            if (IsRelativePath (contact.SecurityMediumID))
            {
              contact.SecurityMediumID = Path.GetFullPath (gsPathSyleNoRoot + contact.SecurityMediumID);
            }

            DoLog ("  Datei       = " + contact.SecurityMediumID);

            IEbicsSecurityMedium sm;

            // The file is probed first in the older format and then in the SMB key format. Only
            // for the SMB format is SecurityMediumClassName set on the contact. If neither format
            // matches, a log line records it and the contact is still returned.
            sm = new EbicsSecurityMediumFile ();
            if (sm.Select (contact.SecurityMediumID))
            {
              DoLog ("  Altes Format (.ses)");
            }
            else
            {
              sm = new EbicsSecurityMediumFileSMB ();
              if (sm.Select (contact.SecurityMediumID))
              {
                DoLog ("  SMB-Format (.key)");
                contact.SecurityMediumClassName = sm.GetType ().FullName;
              }
              else
              {
                DoLog ("  Unbekanntes Datei-Format!");
              }
            }

            // Only the probing medium is released here; the working medium is created later in
            // EbicsGetSecMedium.
            sm.Release ();

            Bank.Medium = clsBankDaten.eMedium.medEbicsDisk;
            Bank.Datei     = contact.SecurityMediumID;
          }
          else
          {
            contact.SecurityMediumID = abCrypt.DeCrypt(rowBank["SicherheitsDatei"].ToString());
            DoLog ("  Chipkarte    = " + contact.SecurityMediumID);

            Bank.Medium = clsBankDaten.eMedium.medEbicsChip;
          }
          
          DoLog ("  ContactName  = " + contact.ContactName);
          DoLog ("  Auth-Version = " + contact.AuthenticationVersion);

          String BankKey1 = rowBank["BankKey1"].ToString();
          String BankKey2 = rowBank["BankKey2"].ToString();
          
          
          // Keys are loaded only when both strings are present; otherwise the contact is left
          // without bank keys.
          if ((!String.IsNullOrEmpty(BankKey1)) && (!String.IsNullOrEmpty (BankKey2)))
          {
            byte[] authBytes = System.Text.Encoding.ASCII.GetBytes(BankKey1);
            byte[] encrBytes = System.Text.Encoding.ASCII.GetBytes (BankKey2);


          
            MemoryStream authStream = new MemoryStream(authBytes);
            MemoryStream encrStream = new MemoryStream(encrBytes);

            EbicsPubKeyInfo BankAuthenticationPubKey = new EbicsPubKeyInfo ();
            EbicsPubKeyInfo BankEncryptionPubKey = new EbicsPubKeyInfo ();


            authStream.Seek (0, SeekOrigin.Begin);
            encrStream.Seek (0, SeekOrigin.Begin);

            BankAuthenticationPubKey.Load (authStream, contact.Version);
            BankEncryptionPubKey.Load (encrStream, contact.Version);

            contact.BankAuthenticationPubKey = BankAuthenticationPubKey;
            contact.BankEncryptionPubKey = BankEncryptionPubKey;
          }
          else
          {
            DoLog ("  keine Bankschlüssel");
          }

          String BankPIN = abCrypt.DeCrypt(rowBank["PIN"].ToString());
  
            Bank.PIN = BankPIN;

        }
        return contact;
      }
      
    
      catch(Exception Fehler)
      {
        DoLog ("  FEHLER: " + Fehler.ToString ());
        MessageBox.Show ("Fehler bei EbicsLeseKontakt:\n" + Fehler.ToString ());
        return null;
      }
      
    }

    /// <summary>
    /// Returns an unlocked security medium for the contact, or null. The steps run in this order:
    /// check that a key file exists, ask for the PIN if Bank.PIN is empty, select the medium, then
    /// authenticate with the PIN. Each failure is shown to the user, and a selected medium is
    /// released before null is returned. On success the caller must call Release.
    /// </summary>
    private IEbicsSecurityMedium EbicsGetSecMedium (EbicsContact contact, clsBankDaten Bank)
  	{

      ShowProgress ("Sicherheitsmedium lesen");
      if (contact.SecurityMediumType == EbicsSecurityMediumType.FILE)
        if (!File.Exists (contact.SecurityMediumID))
  		  {
            MessageBox.Show ("Sicherheitsdatei nicht gefunden:\r\n" + contact.SecurityMediumID, "MIBELIX-SyleNo EBICS");
            
            return null;
          }

      DoLog ("  PIN prüfen");
      if (Bank.PIN.Length == 0)
      {
        clsPIN PIN = new clsPIN (Bank, amb);
        PIN.ShowDialog();

        if (!PIN.Result())
        {
          DoLog ("  PIN.Result = false");
          return null;
        }
        // Keeps the entered PIN on Bank for the authentication step below.
        Bank.PIN = PIN.PIN();
      }

      DoLog ("  CreateSecurityMedium");
      IEbicsSecurityMedium secMedium = contact.CreateSecurityMedium();
      if (!secMedium.Select(contact.SecurityMediumID))
      {
        DoLog ("Fehler beim Lesen des Sicherheitsmediums: " + EbicsSecurityMediumError.GetErrorText (contact.SecurityMediumType, contact.SecurityMediumID, secMedium.LastError));
        
        MessageBox.Show ("Fehler beim Lesen des Sicherheitsmediums:\r\n" + contact.SecurityMediumID, "MIBELIX-SyleNo EBICS");
        secMedium.Release();
        return null;
      }

      if (!secMedium.Authenticate(Bank.PIN))
      {
        DoLog ("PIN-Fehler: " + EbicsSecurityMediumError.GetErrorText (contact.SecurityMediumType, contact.SecurityMediumID, secMedium.LastError));
        MessageBox.Show ("PIN falsch", "EBICS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        secMedium.Release();
        return null;
      }
		  
      return secMedium;
    }


    /// <summary>
    /// Linear search over all BankDaten rows, decrypting the user ID and bank code of each row. The
    /// first row matching both is returned through rowFound, which stays untouched when nothing
    /// matches.
    /// </summary>
    private bool SucheBank(System.Data.DataTable dt, string Benutzer, string BLZ, ref DataRow rowFound)
    {
      string sBenutzer;
      string sBLZ;
      foreach (DataRow row in dt.Rows)
      {
        sBenutzer = abCrypt.DeCrypt (row["Benutzerkennung"].ToString());
        if (sBenutzer == Benutzer)
        {
          sBLZ = abCrypt.DeCrypt (row["Bankleitzahl"].ToString());
          if (sBLZ == BLZ)
          {
            rowFound = row;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Finds the first Konten row whose decrypted account number, bank code and customer ID all
    /// equal the given values. The comparisons are exact and case-sensitive, and rowFound stays
    /// untouched when nothing matches.
    /// </summary>
    private bool SucheKonto(
      DataTable     dt, 
      string        Konto, 
      string        BLZ,
      string        AccountID,
      ref DataRow   rowFound)
    {
      string sKto;
      string sBLZ;
      string sAccID;
      
      foreach (DataRow row in dt.Rows)
      {
        sKto = abCrypt.DeCrypt (row["Kontonummer"].ToString());
        if (sKto == Konto)
        {
          sBLZ = abCrypt.DeCrypt (row["BLZ_Konto"].ToString());
          if (sBLZ == BLZ)
          {
            sAccID = abCrypt.DeCrypt (row["KundenID"].ToString());
            if (sAccID == AccountID)
            {
              rowFound = row;
              return true;
            }
          }
        }
      }
      return false;
    }


    /// <summary>
    /// Reads the HKD response XML and creates or updates one Konten row per AccountInfo element.
    /// Returns how many were processed, new and updated alike, or 0 on any exception. Each row gets
    /// the holder name, online flag, currency and the '+'-joined order types from the UserInfo
    /// permissions. Accounts are matched on account number, bank code and the AccountInfo ID
    /// attribute.
    /// </summary>
    private int SaveKontenToDB(XmlDocument  myXML, int BankID, EbicsContact contact)
    {
      int iAnzKonten = 0;
      try
      {
        ShowProgress ("Konten in Datenbank schreiben");
        DoLog ("SaveKontenToDB BankID=" + BankID.ToString ());
        string strKonto = "SELECT * FROM Konten ORDER BY[Nr]";
        DataTable ktoTable = db.ReadDBTable(strKonto);

        string sRoot = myXML.DocumentElement.Name;

        string sNamespace=myXML.NamespaceURI;
        DoLog ("  NamespaceURI = " + sNamespace);
        DoLog ("  DocumentNamespaceURI  = " + myXML.DocumentElement.NamespaceURI);
        DoLog ("  DocumentElement.Name  = " + sRoot);
        DoLog ("  DocumentElement.First = " + myXML.DocumentElement.FirstChild.Name);

        sNamespace = EbicsVersionConverter.GetEbicsNamespace (contact.Version);
        DoLog ("  EBICSNamespace = " + sNamespace);


        // A root name starting with h00 is taken as prefixed, and its first five characters become
        // the prefix for the UserInfo lookup. Example: h004:HKDResponseOrderData gives h004:, so
        // UserInfo is searched as h004:UserInfo. Any other root searches plain UserInfo.
        if (sRoot.Substring (0, 3) == "h00")
        {
          sRoot = sRoot.Substring (0, 5);
        }
        else sRoot = "";

        DoLog ("  sH = " + sRoot);

        
        strKonto = "";
      
        string  nodeName;

        // The Name element under AddressInfo becomes the default holder name. An AccountHolder
        // element with text overrides it for that account and, because strKonto is not reset, for
        // the accounts after it.
        XmlNode myaddressInfo =  myXML.GetElementsByTagName ("AddressInfo", sNamespace).Item(0);
        if (myaddressInfo != null)
          DoLog ("  AddressInfo gefunden");
          
        foreach (XmlNode childNode in myaddressInfo.ChildNodes) 
        {
          if (childNode.LocalName == "Name") 
          {
            strKonto = childNode.InnerText;
            DoLog ("  Konto-Inhaber = " + strKonto);
            break;
          }
        }

        XmlNode partnerInfo = myXML.GetElementsByTagName ("PartnerInfo", sNamespace).Item (0);
        if (partnerInfo == null)
          DoLog ("Keine Partner-Informationen gefunden");
      
        XmlNodeList mylistuserInfo = myXML.GetElementsByTagName (sRoot + "UserInfo");
        if (mylistuserInfo == null)
          DoLog ("Keine User-Informationen gefunden");
        else if (mylistuserInfo.Count == 0)
          DoLog ("User-Infos leer");

        foreach (XmlNode accountInfoNode in myXML.GetElementsByTagName ("AccountInfo", sNamespace))
        {
          string  AccNumber = "";
          string  BlzNumber = "";
          string  AccNrInt = "";
          string  BlzNrInt = "";
          string  AccountId = "";
          string  Currency = "EUR";

          foreach (XmlAttribute Att in accountInfoNode.Attributes)
          {
            if (Att.Name == "ID")
            {
              AccountId = Att.InnerText;
              DoLog ("AccountID : " + AccountId);
            }
            if (Att.Name == "Currency")
            {
              Currency = Att.InnerText;
              DoLog ("KtoWährung: " + Currency);
            }
          }

          foreach (XmlNode childNode in accountInfoNode)
          {
            nodeName = childNode.LocalName;
            switch (nodeName)
            {
              case "AccountNumber":
                // Only AccountNumber elements with an international attribute are read: true fills
                // the IBAN value and any other value the national number. Without that attribute
                // the element is ignored.
                foreach (XmlAttribute attrib in childNode.Attributes)
                  if (attrib.Name == "international")
                    if (attrib.Value == "true")
                    {
                      AccNrInt = childNode.InnerText;
                    }
                    else
                    {
                      AccNumber = childNode.InnerText;
                      DoLogEbics ("", "Konto: " + childNode.InnerText);
                    }
                break;
              case "BankCode":
                // BankCode follows the same rule: international true fills the BIC value and any
                // other value the national bank code.
                foreach (XmlAttribute attrib in childNode.Attributes)
                  if (attrib.Name == "international")
                    if (attrib.Value == "true")
                    {
                      BlzNrInt = childNode.InnerText;
                    }
                    else
                    {
                      BlzNumber = childNode.InnerText;
                    }
                break;
              case "AccountHolder":
                if (childNode.InnerText.Length != 0)
                  strKonto = childNode.InnerText;
                break;
              default:
                DoLog (childNode.Name);
                break;
            }
          }
          DataRow rowKonto = null;
          bool DbNeu = false;

          // Existing accounts keep their IDs and keys and only get BankID, name, permissions and
          // the fields below refreshed. New rows also receive ID, Nr and the encrypted
          // identifiers.
          if (this.SucheKonto (ktoTable, AccNumber, BlzNumber, AccountId, ref rowKonto))
          {
            DoLog ("Konto in Datenbank gefunden");
            rowKonto["BankID"] = BankID;
            ShowProgress ("Vorhandenes Konto: " + AccNumber + " / " + BlzNumber);
          }
          else
          {
            DoLog ("Neues Konto");
            ShowProgress ("Neues Konto: " + AccNumber + " / " + BlzNumber);
            DoLog ("  KontoNummer=" + AccNumber + " / BLZ=" + BlzNumber);

            rowKonto = ktoTable.NewRow ();
            DbNeu = true;
            rowKonto["KundenID"] = abCrypt.Crypt (AccountId);
            rowKonto["ID"] = Database.GetNextId (ktoTable);
            rowKonto["Nr"] = Database.GetNextNr (ktoTable);
            rowKonto["BankID"] = BankID;
            rowKonto["IBAN"] = abCrypt.Crypt (AccNrInt);
            rowKonto["BIC"] = abCrypt.Crypt (BlzNrInt);
            rowKonto["BLZ_Konto"] = abCrypt.Crypt (BlzNumber);
            rowKonto["Kontonummer"] = abCrypt.Crypt (AccNumber);
            rowKonto["Flags"]  = 0;
            int iCod = 0;
            rowKonto["UmsZeitraum"] = iCod;

            rowKonto["Kontoname"] = "";
          }
        
          rowKonto["Name"] = abCrypt.Crypt(strKonto);
          rowKonto["OnlineKonto"] = true;

          // UnterKonto is set to the same fixed encrypted text for every account.
          rowKonto["UnterKonto"] = abCrypt.Crypt ("UnterKto");
                        
          string strOrders = "";

          foreach (XmlNode userInfoNode in mylistuserInfo)
          {
            foreach (XmlNode permissionNode in userInfoNode.ChildNodes)
            {
              if (permissionNode.LocalName == "Permission")
              {
                string strOrderTypes = "";
                string strOrderAccID = "";
                string strOrderMaxAmount = "";

                if (permissionNode.Attributes.Count > 0)
                  if (permissionNode.Attributes[0] != null)
                    DoLog ("Attributes: " + permissionNode.Attributes[0].InnerText.ToString ());

                foreach (XmlNode andereinfos in permissionNode.ChildNodes)
                {
                  if (andereinfos.LocalName == "OrderTypes")
                  {
                    // Spaces between order types become '+', and each permission adds a trailing
                    // '+'. Example: permissions listing CCT CDD and STA give CCT+CDD+STA+. Every
                    // permission that lists order types is added to every account.
                    strOrderTypes = andereinfos.InnerText.Replace (" ", "+");
                  }
                  if (andereinfos.LocalName == "AccountID")
                    DoLog ("AccountID = " + andereinfos.InnerText);
                  if (andereinfos.LocalName == "MaxAmount")
                  {
                    DoLog ("MaxAmount = " + andereinfos.InnerText);
                    strOrderMaxAmount = andereinfos.InnerText.ToString ();
                  }
                }
                // wenn das nicht stimmt, keine Kontodaten mitschicken
                // strOrders soll dann leer bleiben
                if ((AccountId == strOrderAccID) || (strOrderAccID.Length == 0))
                  if (strOrderTypes.Length > 0)
                    strOrders = strOrders + strOrderTypes + "+";
              }
            }
          }
          rowKonto["KontoTyp"]  = (int)mibelixKontoTyp.mibelixKontoNormal;
          rowKonto["Abruf"]    = KTO_ABRUF_UMS;
          rowKonto["KontoWährung"] = abCrypt.Crypt(Currency);
          rowKonto["Kontoproduktbezeichnung"] = abCrypt.Crypt("");

          rowKonto["EbicsOrders"] = abCrypt.Crypt(strOrders);
          DoLog ("  EbicsOrders=" + strOrders);

          rowKonto["NurErlaubteGVs"] = false;

          // Each account is saved right away, so accounts processed before an exception stay
          // stored even though the method then returns 0.
          if (DbNeu)
          {
            ktoTable.Rows.Add (rowKonto);
            db.InsertTable();
          }
          else
          {
            DoLog ("UpdateTable");
            db.UpdateTable ();
          }
          ++iAnzKonten;

        }
        DoLog ("  SavedKontenToDB : " + iAnzKonten.ToString ());
              
        return iAnzKonten;
      }
      catch(Exception Fehler)
      {
        DoLog ("SaveKontoToDB: Fehler : " + Fehler.ToString());
        return 0;
      }
    }

    /// <summary>
    /// Copies number, bank code, currency, IBAN and BIC from the account data into the clsKonto
    /// used for an order.
    /// </summary>
    private void FillAuftragsKonto(clsKontoDaten VonKonto, clsKonto Konto)
    {
      Konto.Nummer  = VonKonto.KontoNummer;
      Konto.BLZ     = VonKonto.BLZ;
      Konto.Währung = VonKonto.Waehrung;
      Konto.IBAN    = VonKonto.IBAN;
      Konto.BIC     = VonKonto.BIC;
    }


    /// <summary>
    /// Splits tab-separated mandate data into the mandate reference, the signature date and an
    /// optional sequence type. Example: REF, tab, SIGNDATE, tab, FRST fills all three. REF alone
    /// throws on index 1, which is logged and leaves only MandatsRef set.
    /// </summary>
    private void SEPASetzeMandatsDaten (clsAuftragsDaten Daten, string MandatsDaten)
    {
      try
      {
        string[] arrMand = MandatsDaten.Split ('\t');
        Daten.MandatsRef = arrMand [0];
        Daten.DtOfSgntr  = arrMand [1];
        if (arrMand.GetUpperBound(0) > 1)
          Daten.SequenceTyp = arrMand[2];
      }
      catch
      {
        DoLog ("Fehlerhafte Mandats-Daten: " + MandatsDaten);
      }
    }

    /// <summary>
    /// Treats a path as absolute when it starts with two backslashes (UNC) or has a colon as its
    /// second character (drive letter). An empty string is not relative, and a one-character string
    /// makes Substring throw.
    /// </summary>
    private bool IsRelativePath (string sPath)
    {
      if (sPath == "")        return false;
      if (sPath.Substring(0,2) == "\\\\")  return false;
      if (sPath.Substring (1, 1) == ":") return false;

      return true;
    }
    /// <summary>
    /// Creates and shows a new connection window, replacing whatever gfrmConn referred to before.
    /// </summary>
    private void ShowConnWin()
    {
      gfrmConn = new frmConnection (amb);
      gfrmConn.Show();
    }
    /// <summary>
    /// Closes the window and clears gfrmConn so that the Show* helpers stop updating it.
    /// </summary>
    private void CloseConnWin()
    {
      gfrmConn.Close ();
      gfrmConn = null;
    }
    /// <summary>
    /// Logs the text and shows it as the current action when a window exists.
    /// </summary>
    private void ShowAktion(string Text)
    {
      DoLog (Text);
      if (gfrmConn != null) gfrmConn.ShowAktion(Text);
    }
    private void ShowProgress(string Text)
    {
      DoLog (Text);
      if (gfrmConn != null) gfrmConn.ShowProgress(Text);
    }
    private void ShowProgressLastRow(string Text)
    {
      DoLog (Text);
      if (gfrmConn != null) gfrmConn.ShowProgressLastRow(Text);
    }
    /// <summary>
    /// Converts processed orders into a percentage using integer division; for example, 3 of 8
    /// requests gives 37.
    /// </summary>
    private void ShowProgress(clsBanken Banken)
    {
      if (gfrmConn != null) gfrmConn.ShowProgress((100 * Banken.Progress) / Banken.Requests);
    }
    /// <summary>
    /// Logs the text and shows it both as a progress line and as the status.
    /// </summary>
    private void ShowStatus(string Text)
    {
      ShowProgress (Text);
      if (gfrmConn != null) gfrmConn.ShowStatus(Text);
    }

    /// <summary>
    /// Processes a PayPal bank's open orders account by account, with a fresh wrapper for each
    /// account. HKKAZ downloads turnovers, first fetching the balance if it is still missing and
    /// the range ends today or is open. HKSAL fetches the balance once and deletes further balance
    /// orders of the same account. Other Kennungen are skipped. Returns true when no exception
    /// occurred, regardless of individual results.
    /// </summary>
    private bool PayPalSend(
      clsBankDaten           Bank,
      mibelixAuftrStatus      Status,
      clsBanken              Banken)
    {
      try
      {
        ShowStatus ("PayPal: " + Bank.AnzAuftr + " Aufträge senden");
        ShowAktion ("Aufträge an " + Bank.BankName + " senden");

        string SaldoDatum;
        Mibelix.Paypal.PaypalWrapper paypal;
        string sProxyTyp;

        foreach (clsKontoDaten  conto in Bank.Konten)
        {
          SaldoDatum = "";
          DoLog ("PayPal: ______Konto: " + conto.KontoNummer + "_______");

          paypal = new Mibelix.Paypal.PaypalWrapper ();
          paypal.OnProgress += new EventHandler<Mibelix.Paypal.ProgressEventArgs> (paypal_OnProgress);
          paypal.Credentials = new Mibelix.Paypal.Credentials ()
            {
              ApiUsername = conto.KontoNummer,
              ApiPassword = conto.ApiPassword,
              ApiKey      = conto.ApiKey
            };
          DoLog ("  ApiPassword = " + (String.IsNullOrEmpty (conto.ApiPassword) ? "" : "...."));
          DoLog ("  ApiKey      = " + (String.IsNullOrEmpty (conto.ApiKey) ? "" : "...."));

          // Proxy type 4 copies host, port and optional credentials from the settings into static
          // wrapper properties, which then apply to all wrapper instances. Other proxy types leave
          // those properties as they were.
          sProxyTyp = amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Config_2_ProxyType);
          //
          //  Use no proxy (ProxyIndex=0).
          //  Use IE proxy (ProxyIndex=1).
          //  Use the same proxy as in HTTP Options (ProxyIndex=2).
          //  Use the specified proxy below (ProxyIndex=3).
          //  Use MIBELIX proxy (ProxyIndex=4).
          DoLog ("  Proxy-Typ: " + sProxyTyp);
          if (sProxyTyp == "4")
          {
            Mibelix.Paypal.PaypalWrapper.ProxyHost = amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Config_2_ProxyHost);
            Mibelix.Paypal.PaypalWrapper.ProxyPort = Int32.Parse (amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Config_2_ProxyPort));
            string ProxyAuth = amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Config_2_AuthenticationType);
            DoLog ("  Proxy-Auth = " + ProxyAuth);
            if (ProxyAuth == "1")
            {
              Mibelix.Paypal.PaypalWrapper.ProxyUsername = amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Config_2_UserName);
              // The proxy password setting is stored hex-encoded and encrypted, so it is
              // hex-decoded before being decrypted.
              Mibelix.Paypal.PaypalWrapper.ProxyPassword = abCrypt.DeCrypt (
                abCrypt.HexToString (amb.MibelixSyleNoGetSetting (mibelixEnSettings.mibelix_MibelixSyleNo_Config_2_Password)), true);
            }
            DoLog ("  Proxy-Host: " + Mibelix.Paypal.PaypalWrapper.ProxyHost);
          }

          DoLog ("  ReadDBTable");
          DataTable ta = db.ReadDBTable ("SELECT * FROM Aufträge WHERE KontoID = " + conto.KontoID.ToString () 
            + " AND Typ = " + AUFT_TYP_OFFEN.ToString () + " AND Status = " + ((int)Status).ToString ());
          // Set so that paypal_OnProgress can check for cancellation while this account's orders
          // run; it is cleared after the account.
          mBanken = Banken;
          DoLog ("  Rows = " + ta.Rows.Count.ToString());

          foreach (DataRow tar in ta.Rows)
          {
            if (Banken.CancelSend) break;

            int iID        = (int)tar["ID"];

            DoLog ("  Kennung = " + tar["Kennung"].ToString ());
            string Kennung = tar["Kennung"].ToString ();
            switch (Kennung)
            {
              case "HKKAZ":
                string Von = abCrypt.DeCrypt (tar["DatumVon"].ToString());
                DoLog ("  Von = " + Von);
                string Bis = abCrypt.DeCrypt (tar["DatumBis"].ToString());
          
                DoLog ("  Bis = " + Bis);

                if (PayPalNeedSaldo (Bis, SaldoDatum))
                  PayPalSendSAL (paypal, conto, iID, ref SaldoDatum);

                DoLog ("PayPal: HKKAZ: SaldoDatum = " + SaldoDatum);
                // bBis is true only when a balance date is known and the range ends today or is
                // open. The non-short-circuit & evaluates both sides.
                bool bBis = !String.IsNullOrEmpty (SaldoDatum) & PayPalUmsAbrufBisHeute (Bis);

                string Memo = "";
                // A Memo that cannot be decrypted is treated as empty.
                try
                {
                  Memo = abCrypt.DeCrypt (tar ["Memo"].ToString ());
                }
                catch
                {
                }
                DoLog ("  Memo = " + Memo );

                PayPalSendKAZ (paypal, conto, Von, Bis, iID, bBis, Memo);
                break;
              case "HKSAL":
                // SaldoDatum starts empty for each account and is filled once a balance was
                // fetched, by this order or an earlier HKKAZ. Later balance orders are then
                // deleted as already answered.
                if (SaldoDatum.Length == 0)
                  PayPalSendSAL (paypal, conto, iID, ref SaldoDatum);
                else
                  AuftragLoeschen (iID);
                break;
            }
            Banken.Progress = Banken.Progress + 1;
            ShowProgress (Banken);
          }
          DoLog ("____PayPal-Log____");
          DoLog (paypal.GetLog ());

          mBanken = null;
        }
      
        return true;
      }
      catch(Exception Fehler)
      {
        DoLog ("FEHLER: " + Fehler.ToString());
        MessageBox.Show ("Fehler beim PayPal-Abruf: " + Fehler.ToString());
      }
      return false;
    }

    /// <summary>
    /// Reports the number of transferred records and asks the wrapper to cancel when the user
    /// cancelled. It reads mBanken, which PayPalSend sets before any wrapper call that can raise
    /// this event.
    /// </summary>
    private void paypal_OnProgress (object sender, Mibelix.Paypal.ProgressEventArgs e)
    {
      ShowProgress ("Umsätze übermittelt: " + e.Records);
      if (mBanken.CancelSend)
        e.Cancel = true;
    }

    /// <summary>
    /// Fetches the current PayPal balance and writes the order status. On success it saves the
    /// balance and date from the first result item and returns that date through SaldoDatum. On
    /// failure SaldoDatum keeps its previous value.
    /// </summary>
    private bool PayPalSendSAL(Mibelix.Paypal.PaypalWrapper paypal, clsKontoDaten Konto, int AuftrID, ref string SaldoDatum)
    {
      ShowStatus ("PayPal-Saldo holen");
      string Saldo;
      Mibelix.Paypal.PaypalResult Result = paypal.HoleSaldo ();

      PayPalSetStatus (AuftrID, Result);

      if (Result.Response == Mibelix.Paypal.Response.SUCCESS)
      {
        Saldo = "";
        Saldo = Result.Items [0].Betrag;
        SaldoDatum = Result.Items [0].BuchungsDatum;
        DoLog ("Saldo: " + SaldoDatum + " " + Result.Items [0].Betrag);

        SaveSaldoToKonto (Konto.KontoID, Saldo, SaldoDatum);
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Maps a PayPal result to an order status and text. SUCCESS and SUCCESSWITHWARNING give
    /// success with code 0010; anything else gives error with the first item's error code and
    /// messages. ID 0 only shows the text, and a null result does nothing.
    /// </summary>
    private void PayPalSetStatus(int ID, Mibelix.Paypal.PaypalResult Result)
    {
      mibelixAuftrStatus Status = mibelixAuftrStatus.HB_A_STATUS_ERROR;
      string sTxt = "";
      string sCode = "";
      
      if (Result == null) return;

      DoLog ("Status: " + Result.Response.ToString ());
      if (Result.Response == Mibelix.Paypal.Response.SUCCESS || Result.Response == Mibelix.Paypal.Response.SUCCESSWITHWARNING)
      {
        Status = mibelixAuftrStatus.HB_A_STATUS_SUCCESS;
        sCode = "0010";
        sTxt = "Auftrag erfolgreich";
      }
      else
      {
        sCode = Result.Items[0].ErrorCode;
        sTxt = Result.Items[0].ErrorShortMessage;
        sTxt = sTxt + ": " + Result.Items[0].ErrorLongMessage;
      }
      // Example: a failure with code C, short message S and long message L gives S: L (C).
      if (sCode != "") sTxt = sTxt + " (" + sCode + ")";

      ShowStatus (sTxt);

      if (ID != 0)
      {
        DoLog ("Rückmeldung: " + sTxt);
        SetAuftragStatus (ID, Status, sTxt);
      }
    }
    /// <summary>
    /// Attaches the progress handler and sets the API credentials, taking the username from the
    /// account number and the password and key from the account data.
    /// </summary>
    private void PayPalInit(Mibelix.Paypal.PaypalWrapper paypal, clsKontoDaten Konto)
    {
      paypal.OnProgress += new EventHandler<Mibelix.Paypal.ProgressEventArgs>(paypal_OnProgress);
      paypal.Credentials = new Mibelix.Paypal.Credentials()
         {
           ApiUsername	= Konto.KontoNummer,
           ApiPassword	= Konto.ApiPassword,
           ApiKey 		= Konto.ApiKey
         };
      }

    /// <summary>
    /// A balance is needed only when none was fetched yet and the turnover range ends today or has
    /// no end.
    /// </summary>
    private bool PayPalNeedSaldo(string Bis, string SaldoDatum)
    {
      DoLog ("PayPalNeedSaldo: Bis/SaldoDatum = " + Bis + " / " + SaldoDatum);
      
      if (String.IsNullOrEmpty (SaldoDatum))
      {
        return PayPalUmsAbrufBisHeute (Bis);
      }
      return false;
    }
    /// <summary>
    /// True for an empty Bis or for one equal to today's date as formatted by Conv.Date2Hbci; any
    /// other end date gives false.
    /// </summary>
    private bool PayPalUmsAbrufBisHeute(string Bis)
    {
      if (String.IsNullOrEmpty(Bis)) return true;
      if (Conv.Date2Hbci (DateTime.Today) == Bis)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Deletes the order row with the given ID using a parameterised command. Errors are swallowed,
    /// so a failed delete leaves the order queued without any message.
    /// </summary>
    private void AuftragLoeschen(Int32 ID)
    {
      try
      {
        OleDbCommand cmd = new OleDbCommand ();
        cmd.Connection = db.Conn;
        cmd.CommandText = "DELETE * FROM Aufträge WHERE ID=@ID";
        cmd.Parameters.AddWithValue ("@ID", ID.ToString ());
        cmd.ExecuteNonQuery ();
      }
      catch
      {
      }
    }

  }
}
