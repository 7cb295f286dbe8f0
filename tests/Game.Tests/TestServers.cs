using System;
using System.Net;
using System.Net.Sockets;
using GameServer;

namespace Game.Tests
{
    /// <summary>The servers' stand-in on 127.0.0.1, on free ports, with the data it ships.</summary>
    public static class TestServers
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Servers Start()
        {
            for (int attempt = 1; ; attempt++)
            {
                var servers = new Servers { HttpPort = FreePort(), GamePort = FreePort() };
                try
                {
                    servers.Start();
                    return servers;
                }
                // A port found free may be taken by another socket (a client's own end) before the servers bind it.
                catch (Exception e) when (attempt < 5 && (e is SocketException || e is HttpListenerException))
                {
                    servers.Dispose();
                }
            }
        }
    }
}
