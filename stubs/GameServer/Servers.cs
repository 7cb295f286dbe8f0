// The game servers' stand-in as one object: its data, the account server and the game server.
using System;
using System.IO;

namespace GameServer
{
    public sealed class Servers : IDisposable
    {
        public string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        public int HttpPort = 8080;

        public int GamePort = 8601;

        public Store Store { get; private set; }

        public AccountServer Accounts { get; private set; }

        public GameTcpServer Game { get; private set; }

        public string HostUrl { get { return "http://127.0.0.1:" + HttpPort + "/"; } }

        public void Start()
        {
            Store = new Store(DataPath, HostUrl, "127.0.0.1:" + GamePort);
            Accounts = new AccountServer(Store, HttpPort);
            Game = new GameTcpServer(Store, GamePort);
            Accounts.Start();
            Game.Start();
        }

        public void Dispose()
        {
            Accounts?.Stop();
            Game?.Stop();
        }
    }
}
