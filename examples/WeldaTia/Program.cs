using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using WeldaTia;

namespace WeldaTiaExample
{
    // Example host of WeldaTia.MibelixSocket: does the part of a script or VB client (create it, set URL/Port/UseSSL/
    // TestServer, subscribe to the events, Connect, Send, Disconnect, Download) against loopback peers it starts.
    static class Program
    {
        static readonly BlockingCollection<string> events = new BlockingCollection<string>();

        static int Main()
        {
            var certificate = Peers.Setup();
            var echo = Peers.Echo(0, null);
            var tlsEcho = Peers.Echo(443, certificate);
            var https = Peers.Http(0, certificate);
            var http = Peers.Http(0, null);
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int refused = Peers.Port(closed);
            closed.Stop();
            try
            {
                Console.WriteLine("== plain TCP");
                var socket = Create("127.0.0.1", Peers.Port(echo), false);
                socket.Connect();
                Await("OnConnect");
                socket.Send("48656C6C6F"); // "Hello"
                Await("OnReceive");
                socket.Disconnect();

                Console.WriteLine("== TLS (server.example:443)");
                socket = Create("server.example", 0, false);
                socket.Connect();
                Await("OnConnect");
                socket.Send("48656C6C6F20544C53");
                Await("OnReceive");
                socket.Disconnect();

                Console.WriteLine("== HTTPS post");
                socket = Create("https://server.example:" + Peers.Port(https) + "/", 0, true);
                socket.Connect();
                Await("OnConnect");
                socket.Send("48656C6C6F2048545450");
                Await("OnReceive");
                socket.Disconnect();

                Console.WriteLine("== Download");
                string file = Path.GetTempFileName();
                Create(null, 0, false).Download("http://127.0.0.1:" + Peers.Port(http) + "/200000", file);
                Await("Complete");
                Console.WriteLine(file + ": " + new FileInfo(file).Length + " bytes");
                File.Delete(file);

                Console.WriteLine("== refused connection");
                Create("127.0.0.1", refused, false).Connect();
                Await("OnError");
                return 0;
            }
            catch (TimeoutException e)
            {
                Console.WriteLine("no " + e.Message);
                return 1;
            }
            finally
            {
                echo.Stop(); tlsEcho.Stop(); https.Stop(); http.Stop();
            }
        }

        static MibelixSocket Create(string url, int port, bool useSsl)
        {
            var socket = new MibelixSocket { URL = url, Port = port, UseSSL = useSsl, TestServer = false };
            socket.OnConnect += () => Event("OnConnect", "");
            socket.OnDisconnect += () => Event("OnDisconnect", "");
            socket.OnError += (description, source) => Event("OnError", source + ": " + description.Split('\n')[0]);
            socket.OnInformation += description => Console.WriteLine("  OnInformation " + description);
            socket.OnReceive += (data, length) => Event("OnReceive", data + " (" + length + ")");
            socket.OnSent += (data, length) => Event("OnSent", data + " (" + length + ")");
            socket.Progress += percent => Event("Progress", percent + " %");
            socket.Complete += () => Event("Complete", "");
            return socket;
        }

        static void Event(string name, string text)
        {
            Console.WriteLine("  " + name + " " + text);
            events.Add(name);
        }

        static void Await(string name)
        {
            string seen;
            do
                if (!events.TryTake(out seen, 10000)) throw new TimeoutException(name);
            while (seen != name);
        }
    }
}
