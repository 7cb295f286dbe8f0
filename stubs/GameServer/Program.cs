// Stand-in for the game's servers: starts the HTTP account server (account.do and the resource
// download) and the TCP game server, on 127.0.0.1 only, and runs until it is stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        private const string Usage = "usage: GameServer.exe [--data DIR] [--http-port N] [--game-port N]";

        public static int Main(string[] args)
        {
            var servers = new Servers();
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 >= args.Length)
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                switch (args[i])
                {
                    case "--data": servers.DataPath = args[i + 1]; break;
                    case "--http-port": servers.HttpPort = int.Parse(args[i + 1]); break;
                    case "--game-port": servers.GamePort = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
            }
            servers.Start();
            Console.WriteLine("account server on " + servers.HostUrl + ", game server on 127.0.0.1:" + servers.GamePort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
