// Stand-in for an EBICS bank server (none can be had here): a small HTTPS server on this machine that
// answers the H004 requests of 005 Galvira.EBICS (see Bank.cs). Start it with start.sh, which makes and
// trusts its certificate. Arguments: <data folder> <certificate.pfx>; the URL is the url attribute of
// <data folder>/bank.xml, or the environment variable EBICSBANK_URL when set.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace EbicsBank
{
    static class Program
    {
        static Bank bank;
        static X509Certificate2 certificate;
        static string path;

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: EbicsBank.exe <data folder> <certificate.pfx>");
                return 2;
            }
            bank = new Bank(args[0]);
            certificate = new X509Certificate2(args[1], "");
            var url = new Uri(Environment.GetEnvironmentVariable("EBICSBANK_URL") ?? bank.Url);
            path = url.AbsolutePath;
            foreach (IPAddress address in Dns.GetHostAddresses(url.Host))
            {
                var listener = new TcpListener(address, url.Port);
                listener.Start();
                new Thread(() => Accept(listener)).Start();
            }
            Console.WriteLine("EBICS bank " + bank.HostID + " listening on " + url);
            return 0;
        }

        static void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        // One HTTP/1.1 request per connection: POST of an EBICS XML document, answered with one.
        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var ssl = new SslStream(client.GetStream()))
                {
                    ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                    string[] head = ReadHead(ssl).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    int length = 0;
                    foreach (string line in head)
                    {
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(line.Substring(15).Trim());
                        else if (line.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase))
                            Write(ssl, "HTTP/1.1 100 Continue\r\n\r\n", null);
                    }
                    byte[] body = new byte[length];
                    for (int read = 0, n; read < length; read += n)
                        if ((n = ssl.Read(body, read, length - read)) == 0) throw new EndOfStreamException();
                    string[] request = head[0].Split(' ');
                    if (request[0] != "POST" || request.Length < 2 || request[1] != path)
                        Write(ssl, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", null);
                    else
                    {
                        byte[] reply = bank.Handle(body, client.Client.RemoteEndPoint.ToString());
                        Write(ssl, "HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=UTF-8\r\nContent-Length: " + reply.Length +
                            "\r\nConnection: close\r\n\r\n", reply);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Connection failed: " + e.Message);
            }
        }

        static string ReadHead(Stream stream)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0) throw new EndOfStreamException();
                head.Append((char)b);
            }
            return head.ToString(0, head.Length - 4);
        }

        static void Write(Stream stream, string head, byte[] body)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            if (body != null) stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }
}
