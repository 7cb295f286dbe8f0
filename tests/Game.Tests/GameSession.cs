using System;
using System.IO;
using ConsolePlayer;

namespace Game.Tests
{
    /// <summary>
    /// A run of the game from its start through the console player, which runs it in an application
    /// domain of its own, so each test begins with the game's static state fresh; with its own
    /// data folder, and its log kept.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        private readonly PlayerHost host;
        private readonly StringWriter log = new StringWriter();

        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public GameSession(string channel = "wds", string hostUrl = "http://127.0.0.1:8080/", bool intro = false, bool quickSdk = false)
        {
            host = new PlayerHost { DataPath = DataPath, Channel = channel, HostUrl = hostUrl, Intro = intro, QuickSdk = quickSdk, Log = TextWriter.Synchronized(log) };
            host.Start();
        }

        /// <summary>Runs a player command (tap, type, show, wait, send) and gives what it prints.</summary>
        public string Run(string command) { return host.Run(command); }

        public string Log { get { return log.ToString(); } }

        public void Dispose()
        {
            host.Dispose();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
