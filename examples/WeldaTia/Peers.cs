using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace WeldaTiaExample
{
    // Loopback peers for the example and the tests: an echo over TCP or TLS, and a small HTTP(S) server that answers
    // a POST with the body it got and a GET with a file of the size its path names.
    public static class Peers
    {
        // Runs setup.sh (hosts entry, certificate, trust store) beside the program and loads the certificate it names.
        public static X509Certificate2 Setup()
        {
            var p = Process.Start(new ProcessStartInfo("bash", "setup.sh")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string pfx = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException("setup.sh failed");
            return new X509Certificate2(pfx, "");
        }

        public static int Port(TcpListener listener) => ((IPEndPoint)listener.LocalEndpoint).Port;

        public static TcpListener Echo(int port, X509Certificate2 tls) => Listen(port, tls, s =>
        {
            var buffer = new byte[4096];
            int n;
            while ((n = s.Read(buffer, 0, buffer.Length)) > 0) s.Write(buffer, 0, n);
        });

        public static TcpListener Http(int port, X509Certificate2 tls) => Listen(port, tls, s =>
        {
            var head = new StringBuilder();
            for (int b; !head.ToString().EndsWith("\r\n\r\n"); head.Append((char)b))
                if ((b = s.ReadByte()) < 0) return;
            string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] request = lines[0].Split(' ');
            byte[] body;
            if (request[0] == "POST")
            {
                int length = 0;
                foreach (string line in lines)
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
                body = new byte[length];
                for (int read = 0; read < length;) read += s.Read(body, read, length - read);
            }
            else
                body = new byte[int.Parse(request[1].TrimStart('/'))];
            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: "
                + body.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(answer, 0, answer.Length);
            s.Write(body, 0, body.Length);
            s.Flush();
        });

        static TcpListener Listen(int port, X509Certificate2 tls, Action<Stream> serve)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); } catch (SocketException) { return; } catch (ObjectDisposedException) { return; }
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        using (client)
                            try
                            {
                                Stream s = client.GetStream();
                                if (tls != null)
                                {
                                    var ssl = new SslStream(s);
                                    ssl.AuthenticateAsServer(tls);
                                    s = ssl;
                                }
                                serve(s);
                            }
                            catch (Exception) { } // the client went away or refused the certificate
                    });
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
