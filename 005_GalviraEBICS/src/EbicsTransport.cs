/*
 * Sends an EBICS XML request to a server by HTTP POST and parses the reply into an XmlDocument.
 * SendRequest sets up an HttpWebRequest and gets the request stream and then the response through
 * Begin/End pairs. Between each Begin and End it calls _Wait, which can abort the request on
 * timeout while a Windows Forms message loop keeps running. Serialization, parsing and tracing of
 * the request, the response and any WebException are handed to EbicsUtil. The static constructor
 * sets the allowed TLS versions before the first request.
 */
namespace Galvira.EBICS
{
    using System;
    using System.IO;

    using System.Net;
    using System.Windows.Forms;
    using System.Xml;

    // Klasse EbicsTransport.
    //
    // Implementiert das Transportieren von EBICS-Dokumenten.
    //

    #region EbicsTransport

    internal class EbicsTransport
    {
        #region Static construction and destruction

        /// <summary>
        /// Runs once before the class is first used. The setting is global to ServicePointManager,
        /// so it also applies to every other HTTP connection the process opens afterwards.
        /// </summary>
        static EbicsTransport()
        {
            //
            // Als Sicherheitsprotokolle TLS 1.0, TLS 1.1 und TLS 1.2 zulassen.
            //
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        #endregion

        #region Public methods

        // Methode SendRequest()
        //
        // Parameter:
        //   [in] xmlRequest
        //          In diesem XML-Parameter ist die Anforderung des Clients enthalten.
        //   [in] sUrl
        //          Dies ist die URL des Zielservers.
        //   [in] nTimeout
        //          Dies ist die in Millisekunden gemessene Zeitspanne zwischen Absenden von
        //          Anforderung und Empfangen von Antwort; 0 steht für keinen Zeitlimit.
        //   Rückgabewert
        //          Der Rückgabewert liefert die Antwort des Servers.
        //
        // Die Methode überträgt per HTTP-POST die EBICS-Anforderung über einen HttpWebRequest
        // an den HTTP-Server und liest dessen Antwort.
        //
        // Exceptions:
        //   ArgumentExceptions
        //   WebException
        //
        public XmlDocument SendRequest(XmlDocument xmlRequest, string sUrl, int nTimeout)
        {
            if (xmlRequest == null)
            {
                throw new ArgumentNullException();
            }

            if (nTimeout < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // A null or malformed sUrl makes WebRequest.Create throw before any network traffic.
            // The cast assumes an http or https URL.
            HttpWebRequest aHttpRequest = (HttpWebRequest) WebRequest.Create(sUrl);
            aHttpRequest.Method = "POST";
            aHttpRequest.ContentType = "text/xml; charset=UTF-8";
            aHttpRequest.UserAgent = "Galvira.EBICS.EbicsTransport";
            // A redirect reply is handed back as it is instead of being followed to another
            // address.
            aHttpRequest.AllowAutoRedirect = false;
            aHttpRequest.Pipelined = false;
            aHttpRequest.ProtocolVersion = HttpVersion.Version11;
            // Buffering the body lets it be written without setting ContentLength first.
            aHttpRequest.AllowWriteStreamBuffering = true;

            // With 0 the request keeps its default timeouts and _Wait never aborts. A positive
            // value goes to both Timeout and ReadWriteTimeout, and _Wait applies it separately to
            // each of the two asynchronous steps.
            if (nTimeout != 0)
            {
                aHttpRequest.Timeout = nTimeout;
                aHttpRequest.ReadWriteTimeout = nTimeout;
            }

            // These are declared outside the try so finally can close whatever is still open. Each
            // is set back to null after a normal close, so finally never closes it twice.
            Stream aWriteStream = null;
            Stream aReadStream = null;
            HttpWebResponse aHttpResponse = null;
            XmlDocument xmlResponse = null;

            try
            {
                // Request schreiben

                IAsyncResult aAsync = aHttpRequest.BeginGetRequestStream(null, null);

                // On timeout, _Wait aborts the request and EndGetRequestStream then throws a
                // WebException, which the catch below logs and rethrows.
                _Wait(aAsync, aHttpRequest, nTimeout);

                aWriteStream = aHttpRequest.EndGetRequestStream(aAsync);

                EbicsUtil.XmlToStream(xmlRequest, aWriteStream);

                aWriteStream.Close();
                aWriteStream = null;

                // Request loggen

                EbicsUtil.TraceLine("---- HTTP request");
                EbicsUtil.TraceLine("HTTP/{0} {1} {2}", aHttpRequest.ProtocolVersion, aHttpRequest.Method, aHttpRequest.RequestUri.ToString());
                EbicsUtil.TraceLine(aHttpRequest.Headers.ToString());
                EbicsUtil.TraceXml(xmlRequest);

                // Response lesen

                aAsync = aHttpRequest.BeginGetResponse(null, null);

                _Wait(aAsync, aHttpRequest, nTimeout);

                // An HTTP error status makes EndGetResponse throw a WebException whose Response
                // carries the status line and headers for the catch to log.
                aHttpResponse = (HttpWebResponse) aHttpRequest.EndGetResponse(aAsync);

                // Response loggen

                EbicsUtil.TraceLine("---- HTTP response");
                EbicsUtil.TraceLine("HTTP/{0} {1} {2}", aHttpResponse.ProtocolVersion, (int) aHttpResponse.StatusCode, aHttpResponse.StatusDescription);
                EbicsUtil.TraceLine(aHttpResponse.Headers.ToString());

                aReadStream = aHttpResponse.GetResponseStream();

                // If there is no response stream, xmlResponse stays null and the method returns
                // null.
                if (aReadStream != null)
                {
                    xmlResponse = EbicsUtil.StreamToXml(aReadStream);

                    EbicsUtil.TraceXml(xmlResponse);

                    aReadStream.Close();
                    aReadStream = null;
                }
            }
            catch (WebException e)
            {
                // Only a WebException is caught, logged and rethrown. Other exceptions, such as an
                // XmlException from a reply that cannot be parsed, pass straight to the caller,
                // and finally still closes the streams.
                EbicsUtil.TraceLine("---- HTTP error request");
                EbicsUtil.TraceLine("HTTP/{0} {1} {2}", aHttpRequest.ProtocolVersion, aHttpRequest.Method, aHttpRequest.RequestUri.ToString());
                EbicsUtil.TraceLine(aHttpRequest.Headers.ToString());

                EbicsUtil.TraceLine("---- WebException");
                EbicsUtil.TraceLine(e.ToString());

                if (e.InnerException != null)
                {
                    EbicsUtil.TraceLine("---- inner WebException");
                    EbicsUtil.TraceLine(e.InnerException.ToString());

                    System.Net.Sockets.SocketException aSocketException = e.InnerException as System.Net.Sockets.SocketException;

                    if (aSocketException != null)
                    {
                        EbicsUtil.TraceLine("---- inner SocketException");
                        EbicsUtil.TraceLine(aSocketException.ErrorCode.ToString());
                        EbicsUtil.TraceLine(aSocketException.NativeErrorCode.ToString());
                    }
                }

                if (e.Response != null)
                {
                    HttpWebResponse aResp = (HttpWebResponse) e.Response;
                    EbicsUtil.TraceLine("---- HTTP error response");
                    EbicsUtil.TraceLine("HTTP/{0} {1} {2}", aResp.ProtocolVersion, (int) aResp.StatusCode, aResp.StatusDescription);
                    EbicsUtil.TraceLine(aResp.Headers.ToString());
                }

                throw e;
            }
            finally
            {
                if (aHttpResponse != null)
                {
                    aHttpResponse.Close();
                }

                if (aWriteStream != null)
                {
                    aWriteStream.Close();
                }

                if (aReadStream != null)
                {
                    aReadStream.Close();
                }
            }

            return xmlResponse;
        }

        // Wartet auf das Ende eines asynchronen Aufrufs; nach nTimeout Millisekunden (0: keine) wird die
        // Anforderung abgebrochen.
        private static void _Wait(IAsyncResult aAsync, HttpWebRequest aHttpRequest, int nTimeout)
        {
            // Polls IsCompleted in a loop against wall-clock time. When the calling thread runs a
            // Windows Forms message loop, DoEvents processes pending messages between polls;
            // otherwise the loop just spins. After Abort it leaves at once, and the matching End
            // call then reports the cancellation.
            DateTime dtStart = DateTime.Now;

            while (!aAsync.IsCompleted)
            {
                // Example: with nTimeout 5000 the request is aborted at the first poll after more
                // than 5000 ms have passed since _Wait was entered. With 0 this check never fires.
                if (nTimeout != 0 && (DateTime.Now - dtStart).TotalMilliseconds > nTimeout)
                {
                    aHttpRequest.Abort();
                    break;
                }
                if (Application.MessageLoop)
                {
                    Application.DoEvents();
                }
            }
        }

        #endregion
    }

    #endregion
}
