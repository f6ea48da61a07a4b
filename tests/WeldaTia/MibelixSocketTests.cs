using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WeldaTia;
using Xunit;

namespace Suite.Tests.WeldaTia
{
    public class MibelixSocketTests
    {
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
            string data = null; int length = 0;
            socket.OnConnect += () => connected.Set();
            socket.OnReceive += (d, l) => { data = d; length = l; received.Set(); };

            socket.Connect();
            Assert.True(connected.Wait(5000));
            Assert.True(socket.Connected());
            socket.Send("48656C6C6F");
            Assert.True(received.Wait(5000));
            Assert.Equal(10, length); // the hex length
            Assert.Equal("48656C6C6F", data.ToUpperInvariant());
            socket.Disconnect();
            listener.Stop();
        }
    }
}
