using System;
using System.IO;
using ConsolePlayer;

namespace Game.Tests
{
    /// <summary>
    /// A run of the game from its start, in its own application domain so that each test begins
    /// with the game's static state fresh, with its own data folder; its log is kept.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        private readonly AppDomain domain;
        private readonly Remote remote;

        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public GameSession(string channel = "wds", string hostUrl = "http://127.0.0.1:8080/")
        {
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
            domain = AppDomain.CreateDomain("game", null, setup);
            remote = (Remote)domain.CreateInstanceAndUnwrap(typeof(Remote).Assembly.FullName, typeof(Remote).FullName);
            remote.Start(DataPath, channel, hostUrl);
        }

        /// <summary>Runs a player command (tap, type, show, wait, send) and gives what it prints.</summary>
        public string Run(string command) { return remote.Run(command); }

        public string Log { get { return remote.Log; } }

        public void Dispose()
        {
            AppDomain.Unload(domain);
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        private sealed class Remote : MarshalByRefObject
        {
            private readonly StringWriter log = new StringWriter();
            private GamePlayer player;

            public void Start(string dataPath, string channel, string hostUrl)
            {
                Console.SetError(TextWriter.Synchronized(log));
                player = new GamePlayer { DataPath = dataPath, Channel = channel, HostUrl = hostUrl };
                player.Start();
            }

            public string Run(string command) { return player.Run(command); }

            public string Log { get { return log.ToString(); } }

            public override object InitializeLifetimeService() { return null; }
        }
    }
}
