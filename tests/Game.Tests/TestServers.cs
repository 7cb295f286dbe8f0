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
            var servers = new Servers { HttpPort = FreePort(), GamePort = FreePort() };
            servers.Start();
            return servers;
        }
    }
}
