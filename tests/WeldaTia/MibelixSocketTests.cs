using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using WeldaTia;
using WeldaTiaExample;
using Xunit;

namespace Suite.Tests.WeldaTia
{
    public class MibelixSocketTests
    {
        // server.example at 127.0.0.1 and its certificate in Mono's trust store (examples/WeldaTia/setup.sh).
        static readonly Lazy<X509Certificate2> certificate = new Lazy<X509Certificate2>(Peers.Setup);

        // A loopback peer that echoes what it receives once.
        static TcpListener StartEcho()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            listener.BeginAcceptTcpClient(ar =>
            {
                using (var client = listener.EndAcceptTcpClient(ar))
                {
                    var stream = client.GetStream();
                    var buffer = new byte[256];
                    int n = stream.Read(buffer, 0, buffer.Length);
                    stream.Write(buffer, 0, n);
                    Thread.Sleep(500);
                }
            }, null);
            return listener;
        }

        [Fact]
        public void PlainTcpConnectSendReceive()
        {
            var listener = StartEcho();
            var socket = new MibelixSocket { URL = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            var connected = new ManualResetEventSlim();
            var received = new ManualResetEventSlim();
            var sent = new ManualResetEventSlim();
            string data = null, error = null; int length = 0, disconnects = 0;
            socket.OnConnect += () => connected.Set();
            socket.OnReceive += (d, l) => { data = d; length = l; received.Set(); };
            socket.OnSent += (d, l) => sent.Set();
            socket.OnError += (d, s) => error = d;
            socket.OnDisconnect += () => disconnects++;

            socket.Connect();
            Assert.True(connected.Wait(5000));
            Assert.True(socket.Connected());
            socket.Send("48656C6C6F");
            Assert.True(received.Wait(5000));
            Assert.Equal(10, length); // the hex length
            Assert.Equal("48656C6C6F", data.ToUpperInvariant());
            Assert.True(sent.Wait(5000)); // the write has ended before the socket is closed
            socket.Disconnect();
            Thread.Sleep(300); // the pending read ends with the closed socket: no error, one disconnect
            Assert.Null(error);
            Assert.Equal(1, disconnects);

            // Connected again, to a peer that closes the connection: the read ends, OnDisconnect.
            listener.BeginAcceptTcpClient(ar => listener.EndAcceptTcpClient(ar).Close(), null);
            socket.Connect();
            Assert.True(SpinWait.SpinUntil(() => disconnects == 2, 5000), "no disconnect on close");
            Assert.Null(error);

            // Connected again, to a peer that resets the connection: the pending read fails, OnError.
            listener.BeginAcceptTcpClient(ar =>
            {
                var client = listener.EndAcceptTcpClient(ar).Client;
                Thread.Sleep(300);
                client.LingerState = new LingerOption(true, 0); // closed with a reset
                client.Close();
            }, null);
            socket.Connect();
            Assert.True(SpinWait.SpinUntil(() => error != null, 5000), "no error on reset");
            listener.Stop();
        }

        [Fact]
        public void OddLengthHexDropsTheLastNibble()
        {
            var listener = StartEcho();
            var socket = new MibelixSocket { URL = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            var received = new ManualResetEventSlim();
            string data = null;
            socket.OnReceive += (d, l) => { data = d; received.Set(); };
            socket.OnConnect += () => socket.Send("48656C6C6F4");
            socket.Connect();
            Assert.True(received.Wait(5000));
            Assert.Equal("48656C6C6F", data.ToUpperInvariant());
            socket.Disconnect();
            listener.Stop();
        }

        [Fact]
        public void TlsConnectSendReceive()
        {
            var listener = Peers.Echo(443, certificate.Value);
            var socket = new MibelixSocket { URL = "server.example", Port = 8000 };
            var connected = new ManualResetEventSlim();
            var received = new ManualResetEventSlim();
            string data = null, sent = null, error = null;
            socket.OnError += (d, s) => error = d;
            socket.OnConnect += () => connected.Set();
            socket.OnSent += (d, l) => sent = d;
            socket.OnReceive += (d, l) => { data = d; received.Set(); };
            try
            {
                socket.Connect();
                Assert.True(connected.Wait(10000));
                Assert.Equal(443, socket.Port);
                Thread.Sleep(200); // the socket's read is pending now, as when a host sends later
                Assert.True(System.Threading.Tasks.Task.Run(() => socket.Send("544C53")).Wait(5000));
                Assert.True(received.Wait(5000));
                Assert.Equal("TLS", sent);
                Assert.Equal("544C53", data);
                socket.Disconnect();
                Thread.Sleep(300);
                Assert.Null(error);
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void HttpsPostSendReceive()
        {
            var listener = Peers.Http(0, certificate.Value);
            var socket = new MibelixSocket { URL = "server.example:" + Peers.Port(listener) + "/", UseSSL = true }; // the socket adds the scheme
            var received = new ManualResetEventSlim();
            string data = null, posted = null; int length = 0;
            socket.OnSent += (d, l) => posted = d;
            socket.OnReceive += (d, l) => { data = d; length = l; received.Set(); };
            socket.Connect();
            Assert.True(socket.Connected());
            socket.Send("0102FF");
            Assert.True(received.Wait(10000));
            Assert.Equal("AQL/", posted); // base64 on the wire
            Assert.Equal("0102FF", data);
            Assert.Equal(6, length);
            socket.Disconnect();
            Assert.False(socket.Connected());
            listener.Stop();
        }

        [Fact]
        public void DownloadReportsProgressAndComplete()
        {
            var listener = Peers.Http(0, null);
            var socket = new MibelixSocket();
            var complete = new ManualResetEventSlim();
            int percent = -1;
            string file = Path.GetTempFileName();
            socket.Progress += p => percent = p;
            socket.Complete += () => complete.Set();
            socket.Download("http://127.0.0.1:" + Peers.Port(listener) + "/100000", file);
            Assert.True(complete.Wait(10000));
            Assert.Equal(100, percent);
            Assert.Equal(100000, new FileInfo(file).Length);
            File.Delete(file);
            listener.Stop();
        }

        [Fact]
        public void RefusedConnectionRaisesError()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var socket = new MibelixSocket { URL = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            listener.Stop();
            var failed = new ManualResetEventSlim();
            string source = null, description = null;
            socket.OnError += (d, s) => { description = d; source = s; failed.Set(); };
            socket.Connect();
            Assert.True(failed.Wait(5000));
            Assert.Equal("SocketEndConnect Start", source);
            Assert.Contains("refused", description);
            Assert.False(socket.Connected());
        }
    }
}
