/*
 * Exposes a COM-visible client that exchanges binary messages with a server over one of three
 * transports, chosen by Connect: TLS over a raw socket, one HTTPS POST per message carrying Base64
 * text, or plain TCP. Callers pass messages as hex strings, which become bytes for sending;
 * received bytes come back through the OnReceive event as uppercase hex. Socket modes run an
 * asynchronous receive loop that refills one shared 4096-byte buffer, while the HTTPS mode chains
 * BeginGetRequestStream and BeginGetResponse callbacks that share a StateObject. Connect must run
 * before Send, because it sets the mode flag that Send, Connected, the receive loop and Disconnect
 * all branch on. A separate WebClient path downloads a file and reports through Progress and
 * Complete.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Windows.Forms;
using System.Security.Authentication;
using System.Runtime.InteropServices;
using System.Globalization;

namespace WeldaTia
{
    /// <summary>
    /// ClassInterfaceType.None hides the class's own members from COM, so clients reach it only
    /// through ISocketHelper and receive callbacks through the ISocketHelperEvents source
    /// interface.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("715AEC49-11EF-377C-A494-3AD8429575E1")]
    [ProgId("WeldaTia")]
    [ComSourceInterfaces(typeof(ISocketHelperEvents))]
    public class MibelixSocket : ISocketHelper
    {
        /// <summary>
        /// Content type of the HTTPS POST built in PostDataOverHttp; the body is Base64 text even
        /// though the type says octet-stream.
        /// </summary>
        private const string HTTP_CONTENT_TYPE = "application/octet-stream";
        private const string HTTP_METHOD = "POST";
        /// <summary>
        /// Size of the shared receive buffer, so one receive hands OnReceive at most 4096 bytes.
        /// </summary>
        private const int BUFFERSIZE = 4096;
        private WebClient m_wc;
        private Socket mSocket;
        private NetworkStream mNetworkStream;
        private SslStream mSslStream;
        /// <summary>
        /// Allocated fresh by SocketConnect and overwritten by every read, which is why
        /// FireOnReceive copies out the filled part before the next read starts.
        /// </summary>
        private byte[] mReadBuffer;
        /// <summary>
        /// In HTTPS mode this flag is the only connection state; socket modes ask the socket
        /// itself, and the receive loop's exception filter reads it to tell a local disconnect from
        /// a real error.
        /// </summary>
        private bool mConnected = false;
        /// <summary>
        /// Set before a cancel so wc_DownloadFileCompleted treats an error that comes with the
        /// cancel as a normal completion.
        /// </summary>
        private bool mCancelDL = false;
        /// <summary>
        /// Read offset into mReadBuffer; Send and every finished receive set it back to 0, so each
        /// read in this code starts at offset 0 with the full buffer length.
        /// </summary>
        int mBytesRead = 0;
        private string mProxyUser = "";
        private string mProxyPwd = "";
        /// <summary>
        /// Held while starting a plain-TCP write and again in SocketEndSend, so the start and the
        /// completion of a write never run at the same time.
        /// </summary>
        private readonly object mSendLock = new object();
        /// <summary>
        /// Passed to AuthenticateAsClient in TLS socket mode, allowing TLS 1.0, 1.1 and 1.2 to be
        /// negotiated.
        /// </summary>
        private SslProtocols mCommProtocol = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

        #region COM-Events

        /// <summary>
        /// The delegates are hidden from COM; only the events with their DispIds are seen by COM
        /// sinks, which bind by those ids.
        /// </summary>
        [ComVisible(false)]
        public delegate void CompleteDel();
        [DispId(1610743808)]
        public event CompleteDel Complete;
        [ComVisible(false)]
        public delegate void OnConnectDel();
        [DispId(1610743809)]
        public event OnConnectDel OnConnect;
        [ComVisible(false)]
        public delegate void OnDisconnectDel();
        [DispId(1610743810)]
        public event OnDisconnectDel OnDisconnect;
        [ComVisible(false)]
        public delegate void OnErrorDel(string description, string source);
        [DispId(1610743811)]
        public event OnErrorDel OnError;
        [ComVisible(false)]
        public delegate void OnInformationDel(string description);
        [DispId(1610743812)]
        public event OnInformationDel OnInformation;
        /// <summary>
        /// data is uppercase hex and length counts hex characters, so 3 received bytes arrive as
        /// length 6.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnReceiveDel(string data, int length);
        [DispId(1610743813)]
        public event OnReceiveDel OnReceive;
        /// <summary>
        /// Unlike OnReceive, data holds one character per byte and length is the byte count.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnSentDel(string data, int length);
        [DispId(1610743814)]
        public event OnSentDel OnSent;
        [ComVisible(false)]
        public delegate void ProgressDel(int percent);
        [DispId(1610743815)]
        public event ProgressDel Progress;

        #endregion

        public string URL { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// Selects the HTTPS POST mode, but only when Connect did not choose the TLS socket path.
        /// </summary>
        public bool UseSSL { get; set; }
        /// <summary>
        /// Allows the TLS socket path for addresses with the fixed test prefix and makes
        /// ValidateServerCertificate accept certificate errors for them.
        /// </summary>
        public bool TestServer { get; set; }
        /// <summary>
        /// Set only by Connect; true selects the TLS socket path in Send, Connected,
        /// SocketEndConnect, the receive loop and Disconnect.
        /// </summary>
        private bool mCommSend { get; set; }

        #region Download & Connect

        public MibelixSocket()
        {

        }

        /// <summary>
        /// Returns as soon as the download has started; the result arrives later through Complete
        /// or OnError, and progress through Progress.
        /// </summary>
        public void Download(string URL, string File)
        {

            mCancelDL = false;
            try
            {
                using (m_wc = new WebClient())
                {
                    // wc_DownloadProgressChanged cancels the download when no Progress handler is
                    // attached, so a caller must subscribe to Progress before calling Download.
                    m_wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
                    m_wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                    m_wc.DownloadFileAsync(new System.Uri(URL), File);

                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Download: Error = " + e.Message);
                this.FireOnError(e, "Download");
            }
        }
        /// <summary>
        /// If no download was started, m_wc is null and the exception is swallowed; mCancelDL stays
        /// set until the next Download.
        /// </summary>
        public void CancelDownload()
        {
            try
            {
                mCancelDL = true;
                m_wc.CancelAsync();
            }
            catch
            {
            }
        }
        // Abwicklung der Aufrufe vom Javascript
        public void Connect()
        {
            // Connect ausschließlich auf COMM -> SSL laut Geschwätz
            if (this.URL == "server.example")
                this.mCommSend = true;
            else
                if (this.URL.StartsWith("192.168.74.") && TestServer)
                this.mCommSend = true;
            else
                this.mCommSend = false;

            // mCommSend is true only for the one fixed host name, or for the fixed address prefix
            // when TestServer is set; in that case the port is forced to 443 whatever the caller
            // set.
            if (this.mCommSend)
            {
                this.Port = 443;

                Status("Connect to MIBELIX-Server " + this.URL + ":" + this.Port.ToString());
                SocketConnect(this.URL, this.Port);

            }
            else
            {
                // HTTPS mode opens nothing here, because each Send makes its own POST; OnConnect
                // is raised at once so callers see the same event sequence as in socket modes.
                if (this.UseSSL)
                {

                    mConnected = true;
                    // Simuliere OnConnect für SocketNet
                    FireOnConnect();
                }
                else
                {
                    // Check for valid port
                    if (this.Port < 1 || Port > 60000)
                        this.Port = 3000;

                    Status("Socket-Connect " + this.URL + ":" + this.Port.ToString());
                    SocketConnect(this.URL, this.Port);
                }

            }
        }

        public void Disconnect()
        {
            try
            {
                // Every mode except HTTPS closes the socket; HTTPS mode only clears the flag and
                // raises OnDisconnect once, and a second call does nothing.
                if (!(this.UseSSL && !this.mCommSend))
                {
                    this.mConnected = false;
                    // In TLS mode SocketDisconnect closes the socket without raising OnDisconnect;
                    // only plain TCP reports it from there.
                    SocketDisconnect();
                }
                else if (this.mConnected)
                {
                    this.mConnected = false;
                    FireOnDisconnect();
                }
            }
            catch (Exception e)
            {
                this.FireOnError(e);
            }
        }

        // Daten für Proxy mitgeben
        public void ProxyData(string UserName, string Password, string reserve)
        {
            // The third argument is ignored; the stored values are read only by PostDataOverHttp.
            mProxyUser = UserName;
            mProxyPwd = Password;
        }

        public void Send(string data)
        {
            try
            {
                // The hex string is turned into bytes, e.g. "0A1b" gives {0x0A, 0x1B}; with an odd
                // length the last character is dropped.
                Send(ConvertFromHex(data));
            } catch (Exception e)
            {
                MessageBox.Show(e.Message, "SocketNet.Send");
            }
        }

        public void Send(byte[] data)
        {
            try
            {
                // Sets the read offset back so the next receive fills the buffer from the start.
                mBytesRead = 0;
                if (this.mCommSend)
                {
                    try
                    {
                        // synchronous: Mono's SslStream holds BeginWrite back behind the pending BeginRead
                        this.mSslStream.Write(data);
                        // The write is synchronous here, so OnSent can be raised straight away
                        // rather than from SocketEndSend.
                        FireOnSent(data, data.Length);
                    }
                    catch (Exception e)
                    {
                        this.FireOnError(e, "Send 1");
                        // A failed write ends the session, so the caller has to Connect again.
                        Disconnect();
                    }
                }
                else
                {
                    if (this.UseSSL)
                    {
                        // Aufbau HTTPS-Verbindung
                        PostDataOverHttp(data);
                    }
                    else
                    {
                        lock (this.mSendLock)
                        {
                            // TCP connection (no SSL).
                            try
                            {
                                // The byte array is passed as async state so SocketEndSend can
                                // report what was sent; Monitor locks are reentrant, so a write
                                // that completes synchronously on this thread can still enter
                                // SocketEndSend.
                                this.mNetworkStream.BeginWrite(data, 0, data.Length, new AsyncCallback(SocketEndSend), data);
                            }
                            catch (Exception e)
                            {
                                this.FireOnError(e, "Send 2");
                                Disconnect();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Fehler bei Send: " + e.Message);
            }
        }

        public bool Connected()
        {
            if (this.mCommSend)
            {
                // Socket modes report the live socket state, so a peer closing the connection
                // shows up here even before Disconnect runs.
                return this.mSocket != null && this.mSocket.Connected;
            } else
                if (this.UseSSL)
                return this.mConnected;
            else
                return this.mSocket != null && this.mSocket.Connected;
        }

        #endregion

        #region Communication with Server

        /// <summary>
        /// Bytes are sent as Base64 text encoded in UTF-8, e.g. 3 bytes become 4 characters and a
        /// ContentLength of 4; GetRequestStreamCallback writes the body and GetResponseCallback
        /// decodes the reply.
        /// </summary>
        private void PostDataOverHttp(byte[] data)
        {
            try
            {
                // Convert structure to a Base64 string.
                string PostDataText = System.Convert.ToBase64String(data);
                // Create a new HttpWebRequest object.

                if (!this.URL.StartsWith("https"))
                {
                    this.URL = "https://" + this.URL;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(this.URL));

                if (request.Proxy != null)
                {
                    Uri uri = request.Proxy.GetProxy(new Uri(this.URL));

                    Status(" URI:   " + uri.ToString());

                    // The logged-on user's credentials are tried first and replaced only when
                    // ProxyData supplied a user name.
                    request.UseDefaultCredentials = true;
                    request.Proxy.Credentials = CredentialCache.DefaultCredentials;

                    if (!String.IsNullOrEmpty(this.mProxyUser))
                    {
                        Status(" UserName: " + this.mProxyUser);
                        Status(" Password: ****");
                        request.UseDefaultCredentials = false;
                        request.Credentials = new NetworkCredential(this.mProxyUser, this.mProxyPwd);
                        request.Proxy.Credentials = new NetworkCredential(this.mProxyUser, this.mProxyPwd);
                        // NetworkCredential.GetCredential returns the same credential for any URI
                        // and scheme, so these lines log the stored user for each scheme.
                        Status(" Cred Dom: " + request.Proxy.Credentials.GetCredential(new Uri(URL), "Basic").Domain);
                        Status(" Cred Nam: " + request.Proxy.Credentials.GetCredential(new Uri(URL), "Basic").UserName);
                        Status(" NTLM Pwd: " + request.Proxy.Credentials.GetCredential(new Uri(URL), "NTLM").UserName);

                    }
                }

                // Convert the data to a byte array.
                byte[] byteArray = Encoding.UTF8.GetBytes(PostDataText);

                // Set the ContentType property of the WebRequest.
                request.Method = HTTP_METHOD;
                request.ContentType = HTTP_CONTENT_TYPE;
                request.ContentLength = byteArray.Length;

                // StateObject carries the request and the encoded body across both callbacks.
                request.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), new StateObject()
                {
                    HttpWebRequest = request,
                    PostData = byteArray
                });
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "PostDataOverHttp");
                this.FireOnError(e, "PostDataOverHttp");
                this.Disconnect();
            }
        }

        /// <summary>
        /// Same request chain as PostDataOverHttp, but the raw bytes are posted without Base64 and
        /// without setting method or content type, and the proxy gets the default network
        /// credentials.
        /// </summary>
        private void SendCommData(byte[] data)
        {
            try
            {
                // Create a new HttpWebRequest object.

                if (!this.URL.StartsWith("https"))
                {
                    this.URL = "https://" + this.URL;
                }

                WebRequest request = WebRequest.Create(new Uri(this.URL));
                if (request.Proxy != null)
                    request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

                request.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), new StateObject()
                {
                    HttpWebRequest = (HttpWebRequest)request,
                    PostData = data
                });
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "PostDataOverHttp");
                this.FireOnError(e);
                this.Disconnect();
            }
        }

        /// <summary>
        /// Event wird während des Downloads aufgerufen.
        /// </summary>
        /// <param name="sender">Webclient</param>
        /// <param name="e">Progressargumente</param>
        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // A missing Progress handler, or one that throws, cancels the download.
            if (this.Progress != null)
            {
                try
                {
                    this.Progress(e.ProgressPercentage);
                }
                catch (Exception)
                {
                    m_wc.CancelAsync();
                }
            }
            else
            {
                m_wc.CancelAsync();
            }

        }

        /// <summary>
        /// Event kommt vor, wenn das Dowlnaod abgearbeitet wurde.
        /// </summary>
        /// <param name="sender">Webclient</param>
        /// <param name="e">Event Argumente</param>
        private void wc_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            try
            {
                // Completion has three outcomes: an error after CancelDownload raises Complete,
                // any other error is shown and sent to OnError, and no error, including a cancel
                // reported without one, raises Complete.
                if (e.Error != null)
                {
                    if (this.mCancelDL)
                    {
                        if (this.Complete != null)
                            this.Complete();
                    }
                    else
                    {
                        MessageBox.Show(e.Error.Message + (e.Error.InnerException != null ? "\n\r " + e.Error.InnerException.Message : ""), "DownloadComplete");
                        FireOnError(e.Error);
                    }
                }
                else
                {
                    if (this.Complete != null)
                        this.Complete();
                }
            }
            catch (Exception ex)
            {
                FireOnError(ex);
            }
        }


        #endregion

        #region Fire

        private void FireOnConnect()
        {
            if (OnConnect != null) OnConnect();
        }

        private void FireOnDisconnect()
        {
            if (OnDisconnect != null) OnDisconnect();
        }

        /// <summary>
        /// Only the first length bytes are copied, because the rest of the shared buffer holds
        /// older data; e.g. {0x01, 0xAB, 0xFF} is reported as "01ABFF" with length 6.
        /// </summary>
        private void FireOnReceive(byte[] buffer, int length)
        {
            if (OnReceive != null)
            {
                // make a copy of the data of the actual length
                byte[] actualText = new byte[length];
                Array.Copy(buffer, actualText, length);
                OnReceive(ConvertToHex(actualText), length * 2);
            }
        }

        protected void FireOnSent(byte[] buffer, int length)
        {
            if (OnSent != null)
            {
                StringBuilder temp = new StringBuilder(length);
                for (int ii = 0; ii < length; ii++)
                {
                    // Each byte becomes the char with the same code, e.g. 0x41 becomes 'A', so
                    // this output is not hex.
                    temp.Append((char)buffer[ii]);
                }
                OnSent(temp.ToString(), length);
            }
        }

        /// <summary>
        /// Passes the exception message and its own Source; exceptions thrown by the handler are
        /// shown in a message box instead of being passed back.
        /// </summary>
        protected void FireOnError(Exception ex)
        {
            try
            {
                if (OnError != null)
                    OnError(ex.Message, ex.Source);
            }
            catch (Exception ex2)
            {
                MessageBox.Show("FireOnError: \r\nSource:" + ex.Source + "\r\n" + ex.Message + "\r\n" + ex2.Message);
            }

        }

        /// <summary>
        /// Passes the full exception text with a source label from the caller, so the handler also
        /// gets the stack trace and inner exceptions.
        /// </summary>
        protected void FireOnError(Exception ex, string Source)
        {
            try
            {
                if (OnError != null)
                    OnError(ex.ToString(), Source);
            }
            catch (Exception ex2)
            {
                MessageBox.Show("FireOnError: Source = " + Source + "\r\n" + ex.Message + "\r\n" + ex2.Message);
            }

        }

        #endregion

        #region CommCallbackMethods

        /// <summary>
        /// Writes the whole body, then closes the request stream, which has to happen before
        /// BeginGetResponse can send the request.
        /// </summary>
        private void GetRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                StateObject state = asynchronousResult.AsyncState as StateObject;
                HttpWebRequest request = state.HttpWebRequest;

                // End the operation.
                Stream postStream = request.EndGetRequestStream(asynchronousResult);
                byte[] PostByteArray = state.PostData;
                postStream.Write(PostByteArray, 0, PostByteArray.Length);
                postStream.Close();
                // OnSent gets the Base64 bytes that went on the wire, not the caller's original
                // bytes.
                FireOnSent(PostByteArray, PostByteArray.Length);
                // Start the asynchronous operation to get the response
                request.BeginGetResponse(new AsyncCallback(GetResponseCallback), state);
            }
            catch (System.Net.WebException exception)
            {
                string source = "GetRequestStreamCallback";
                // Certificate, name-resolution and proxy-authentication failures get their own
                // source labels; all other web errors keep the method name.
                if (exception.Status == WebExceptionStatus.TrustFailure)
                {
                    MessageBox.Show("Das Zertifikat des HBCI-Servers ist ungültig.\r\n" + exception.Message + "\n\r" + exception.InnerException.Message, "Achtung");
                    source = "Zertifikat ungültig";
                }
                else
                   if (exception.Status == WebExceptionStatus.NameResolutionFailure)
                {
                    // URL - ungültig
                    source = "URL ungültig";
                }
                else
                       if (exception.Status == WebExceptionStatus.ProtocolError && exception.Message.Contains("(407"))
                {
                    // Proxy-Fehler
                    MessageBox.Show("Sie nutzen einen Proxy-Server, der eine Authentifizierung benötigt. Bitte hinterlegen Sie in MIBELIX-SyleNo in den Optionen die Anmeldedaten des Proxy-Servers\r\n\r\nFehlermeldung:" + exception.Message, "Verbindung herstellen");
                    source = "Proxy-Fehler";
                }

                // Every failure here is reported and then ends the session.
                this.FireOnError(exception, source);
                Disconnect();
            }
            catch (Exception e)
            {
                FireOnError(e, "GetRequestStreamCallback");
                Disconnect();
            }
        }

        /// <summary>
        /// Ends the request, reads the whole body as text, decodes it from Base64 and hands the
        /// bytes to FireOnReceive.
        /// </summary>
        private void GetResponseCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                StateObject state = asynchronousResult.AsyncState as StateObject;
                HttpWebRequest request = state.HttpWebRequest;


                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                }
                catch (WebException e)
                {
                    // A TLS authentication failure is reported on its own first, and then the
                    // error response is handled as usual.
                    if (e.InnerException != null && e.InnerException is AuthenticationException)
                    {
                        FireOnError(e.InnerException, "HTTPS Exception");
                    }

                    if (e.Response == null)
                    {
                        FireOnError(e, "Respons = null");
                        return;
                    }
                    var httpResponse = e.Response as HttpWebResponse;
                    if (httpResponse == null) return;

                    // Error responses close the response and return without Disconnect, so HTTPS
                    // mode stays marked connected.
                    if (httpResponse.StatusCode != HttpStatusCode.OK)
                        FireOnError(e, "URL");
                    httpResponse.Close();
                    return;
                }


                Stream streamResponse = response.GetResponseStream();
                StreamReader streamRead = new StreamReader(streamResponse);
                string responseText = streamRead.ReadToEnd();
                streamResponse.Close();
                streamRead.Close();
                response.Close();

                Status("Empfangen Base64: " + responseText.Length.ToString());
                // Text that is not valid Base64 throws and is handled by the outer catch; an empty
                // body gives an empty array and OnReceive("", 0).
                byte[] arr = System.Convert.FromBase64String(responseText);
                Status("Empfangen Bytes: " + arr.Length.ToString());

                FireOnReceive(arr, arr.Length);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "GetResponseCallback");
                FireOnError(e);
                Disconnect();
            }
        }

        /// <summary>
        /// Sends diagnostic text to OnInformation when a handler is attached.
        /// </summary>
        private void Status(string Text)
        {
            if (this.OnInformation != null)
                this.OnInformation(Text);
        }

        #endregion

        #region Socket Communication

        /// <summary>
        /// Resolves the address, makes a socket of the matching family and connects asynchronously;
        /// SocketEndConnect continues from there.
        /// </summary>
        private void SocketConnect(string address, int port)
        {
            this.mReadBuffer = new byte[BUFFERSIZE];
            try
            {
                Status("SocketConnect " + address + ":" + port.ToString());
                IPAddress ip;
                if (!IPAddress.TryParse(address, out ip))
                {
                    var host = Dns.GetHostEntry(address);
                    // Only the first resolved address is tried; a resolution failure goes to
                    // OnError, and then OnConnect never fires.
                    ip = host.AddressList[0];
                }
                var endpoint = new IPEndPoint(ip, port);
                if (Socket.OSSupportsIPv6 && endpoint.AddressFamily == AddressFamily.InterNetworkV6)
                    mSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                else
                    mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this.mSocket.BeginConnect(endpoint, new AsyncCallback(SocketEndConnect), null);
            }
            catch (Exception e)
            {
                this.FireOnError(e, "SocketConnect");
            }
        }

        /// <summary>
        /// This method is called when the client socket has connected to a server. It handles creating the
        /// network stream and setting up the SSL stream.
        /// </summary>
        /// <param name="ar"></param>
        private void SocketEndConnect(IAsyncResult ar)
        {
            // Holds the last step reached, so the error label shows where the connect failed.
            string action = "Start";
            try
            {
                this.mSocket.EndConnect(ar);
                action = "NW Stream";
                // The stream does not own the socket, so SocketDisconnect is what closes the
                // connection.
                this.mNetworkStream = new NetworkStream(this.mSocket, false);
                if (this.mCommSend)
                {
                    action = "CommSend";
                    // SSL-Streaming für die Kommunikation mit dem Server MIBELIX
                    // TLS soll Sicherheitsprobleme (Bar-Mizvah-Attack) beseitigen.
                    this.mSslStream = new SslStream(this.mNetworkStream, false, ValidateServerCertificate, null);
                    try
                    {
                        // The handshake runs synchronously on the callback thread; URL is the
                        // target host the server certificate is checked against, no client
                        // certificates are sent and revocation is not checked.
                        this.mSslStream.AuthenticateAsClient(this.URL, new X509CertificateCollection(), mCommProtocol, false);
                    }
                    catch (Exception ex)
                    {
                        FireOnError(ex, "SocketEndConnect AuthenticateAsClient");
                        FireOnError(ex.InnerException, "InnerException ");
                        Disconnect();
                        return;
                    }
                }

                action = "FireOnConnect";
                // The flag is set before OnConnect and before the first read, because
                // SocketEndReceive's exception filter reads it.
                this.mConnected = true;
                FireOnConnect();
                action = "Receive";
                // Starts the receive loop, which keeps itself going in SocketEndReceive.
                SocketReceive();
            }
            catch (Exception e)
            {
                FireOnError(e, "SocketEndConnect " + action);
            }
        }

        private void SocketDisconnect()
        {
            // Without a prior SocketConnect there is nothing to close and no event is raised.
            if (mSocket == null)
            {
                return;
            }
            try
            {
                Status("SocketDisConnect");
                // Shutdown before Close signals the end of both directions to the peer; errors
                // here are ignored so the disconnect event below still fires.
                this.mSocket.Shutdown(SocketShutdown.Both);
                this.mSocket.Close();
                this.mConnected = false;
            }
            catch
            {

            }
            if (!this.mCommSend) FireOnDisconnect();
        }

        /// <summary>
        /// This method is called when it has finished sending data to the server.
        /// It ends the write and reports the sent data.
        /// </summary>
        /// <param name="ar"></param>
        private void SocketEndSend(IAsyncResult ar)
        {
            byte[] lData;
            lock (this.mSendLock)
            {
                try
                {
                    if (this.mCommSend)
                    {
                        this.mSslStream.EndWrite(ar);
                    }
                    else
                        this.mNetworkStream.EndWrite(ar);

                    lData = ar.AsyncState as byte[];
                    FireOnSent(lData, lData.Length);
                }
                catch (Exception e)
                {
                    this.FireOnError(e);
                    this.Disconnect();
                }
            }
        }

        /// <summary>
        /// This method will either read from the secure stream or from the network stream, based on the state of the mCommSend property.
        /// </summary>
        private void SocketReceive()
        {
            try
            {
                if (this.mCommSend)
                {
                    if (this.mSslStream.CanRead)
                    {
                        this.mSslStream.BeginRead(this.mReadBuffer, mBytesRead, BUFFERSIZE - mBytesRead, new AsyncCallback(SocketEndReceive), null);
                    }
                }
                else if (this.mNetworkStream.CanRead)
                {
                    this.mNetworkStream.BeginRead(this.mReadBuffer, mBytesRead, BUFFERSIZE - mBytesRead, new AsyncCallback(SocketEndReceive), null);
                }
                else
                {
                    Status("CanRead = false");
                }
            }
            catch (Exception e)
            {
                FireOnError(e, "SocketReceive");
                Disconnect();

            }
        }

        /// <summary>
        /// This methods is called when it has finished receiving data from either the secure or insecure streams.
        /// </summary>
        /// <param name="ar"></param>
        private void SocketEndReceive(IAsyncResult ar)
        {
            try
            {
                int bytesRead = 0;
                if (this.mCommSend)
                    bytesRead = this.mSslStream.EndRead(ar);
                else
                    bytesRead = this.mNetworkStream.EndRead(ar);
                // A read of 0 bytes means the peer closed the connection, so the session is ended.
                if (bytesRead == 0)
                {
                    Disconnect();
                    return;
                }
                // Reported before the next read starts, because that read overwrites the buffer.
                FireOnReceive(this.mReadBuffer, bytesRead);
                // The loop goes on only while the socket is still connected; otherwise it stops
                // without an event.
                if (Connected())
                {
                    this.mBytesRead = 0;
                    SocketReceive();


                    return;
                }
            }
            catch (Exception e) when (e is ObjectDisposedException || !this.mConnected)
            {
                // ignore; socket closed elsewhere (Mono ends the pending read with an IOException)
            }
            catch (Exception e)
            {
                FireOnError(e);
                Disconnect();
            }
        }

        #endregion
        #region Comm

        /// <summary>
        /// Starts the same asynchronous socket connect as SocketConnect, then separately opens a
        /// TcpClient, does a TLS handshake, writes a fixed UTF-8 greeting and closes it; any
        /// failure goes to OnError with the label Comm Connect.
        /// </summary>
        private void CommConnect(string address, int port)
        {
            try
            {
                Status("CommConnect " + address + ":" + port.ToString());

                IPAddress ip;
                if (!IPAddress.TryParse(address, out ip))
                {
                    var host = Dns.GetHostEntry(address);
                    ip = host.AddressList[0];
                }
                var endpoint = new IPEndPoint(ip, port);
                if (Socket.OSSupportsIPv6 && endpoint.AddressFamily == AddressFamily.InterNetworkV6)
                    mSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                else
                    mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this.mSocket.BeginConnect(endpoint, new AsyncCallback(SocketEndConnect), null);

                TcpClient client = new TcpClient(address, port);
                SslStream sslStream = new SslStream(client.GetStream(), false,
                    new RemoteCertificateValidationCallback(ValidateServerCertificate), null);
                // The server name must match the name on the server certificate.
                sslStream.AuthenticateAsClient(address);

                byte[] messsage = Encoding.UTF8.GetBytes("Hello from the client.");
                // Send hello message to the server. 
                sslStream.Write(messsage);
                sslStream.Flush();

                client.Close();
                Console.WriteLine("Client closed.");

            }
            catch (Exception e) {
                this.FireOnError(e, "Comm Connect");
            }
        }

        /// <summary>
        /// Accepts a clean certificate, or any certificate for the fixed test address prefix when
        /// TestServer is set; a rejection makes AuthenticateAsClient throw, which SocketEndConnect
        /// reports before disconnecting.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            if (this.TestServer && this.URL != null && this.URL.StartsWith("192.168.74."))
                return true;

            MessageBox.Show(sslPolicyErrors.ToString(), "Zertifikatsprüfung");
            return false;
        }
        #endregion

        #region Converter
        /// <summary>
        /// Reads two characters per byte, upper or lower case; e.g. "ff10" gives {0xFF, 0x10}, and
        /// a non-hex character shows a message and returns null.
        /// </summary>
        private byte[] ConvertFromHex(string sHex)
        {
            try
            {
                int rl = sHex.Length / 2;
                byte[] rbytes = new byte[rl];
                int j = 0;
                for (int i = 0; i < sHex.Length / 2; i++)
                {
                    rbytes[i] = Byte.Parse(sHex.Substring(j, 2), NumberStyles.HexNumber);
                    j += 2;
                }
                return rbytes;

            } catch (Exception e)
            {
                MessageBox.Show(e.Message, "SocketNet.ConvertFromHex");
                return null;
            }
        }
        /// <summary>
        /// BitConverter gives "01-AB-FF" and removing the dashes leaves "01ABFF"; an empty array
        /// gives an empty string.
        /// </summary>
        private string ConvertToHex(byte[] ba)
        {
            try
            {
                // A timestamp goes to OnInformation each time received data is converted.
                Status("ConvertToHex: " + DateTime.Now.ToString());
                return BitConverter.ToString(ba).Replace("-", "");
            } catch (Exception e)
            {
                MessageBox.Show(e.Message, "SocketNet.ConvertToHex");
                return null;
            }
        }
        #endregion
    }
}
