// Stand-in for the suite's PayPal library Mibelix.Paypal (a payment service, so a plain stand-in): it reaches no
// PayPal service, and every request answers FAILURE with an error item that says so. The members are those that
// 002 ValteLio calls.
using System;
using System.Collections.Generic;
using System.Text;

namespace Mibelix.Paypal
{
    public enum Response
    {
        SUCCESS,
        SUCCESSWITHWARNING,
        FAILURE,
        FAILUREWITHWARNING
    }

    public class Credentials
    {
        public string ApiUsername { get; set; } = "";
        public string ApiPassword { get; set; } = "";
        public string ApiKey { get; set; } = "";
    }

    public class ProgressEventArgs : EventArgs
    {
        public int Records { get; set; }
        public bool Cancel { get; set; }
    }

    /// <summary>A balance, a transaction or an error of an answer.</summary>
    public class PaypalItem
    {
        public string Betrag { get; set; } = "";
        public string Waehrung { get; set; } = "";
        public string BuchungsDatum { get; set; } = "";
        public string Name { get; set; } = "";
        public string Vwz { get; set; } = "";
        public string ErrorCode { get; set; } = "";
        public string ErrorShortMessage { get; set; } = "";
        public string ErrorLongMessage { get; set; } = "";
    }

    public class PaypalResult
    {
        public Response Response { get; set; }
        public List<PaypalItem> Items { get; } = new List<PaypalItem>();
    }

    public class PaypalWrapper
    {
        public static string ProxyHost { get; set; } = "";
        public static int ProxyPort { get; set; }
        public static string ProxyUsername { get; set; } = "";
        public static string ProxyPassword { get; set; } = "";

        readonly StringBuilder log = new StringBuilder();

        public event EventHandler<ProgressEventArgs> OnProgress;
        public Credentials Credentials { get; set; }

        /// <summary>The balance of the account (Items[0].Betrag, BuchungsDatum yyyyMMdd).</summary>
        public PaypalResult HoleSaldo() => Unavailable("HoleSaldo");

        /// <summary>The transactions of the account from Von to Bis, one item each.</summary>
        public PaypalResult HoleUmsaetze(DateTime Von, DateTime Bis) => Unavailable("HoleUmsaetze " + Von.ToString("yyyyMMdd") + "-" + Bis.ToString("yyyyMMdd"));

        public string GetLog() => log.ToString();

        PaypalResult Unavailable(string request)
        {
            log.AppendLine(request + " (" + Credentials?.ApiUsername + "): kein PayPal-Dienst erreichbar");
            var result = new PaypalResult { Response = Response.FAILURE };
            result.Items.Add(new PaypalItem
            {
                ErrorCode = "-1",
                ErrorShortMessage = "PayPal nicht erreichbar",
                ErrorLongMessage = "Es ist kein PayPal-Dienst angebunden."
            });
            return result;
        }
    }
}
