// The console player's side outside the game: runs the game in an application domain of its own,
// as the device runs the app in a process, feeds it the commands, and starts it anew when the app
// asks to be restarted.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace ConsolePlayer
{
    /// <summary>
    /// Runs the game's GamePlayer in a new application domain, copies this object's settings onto
    /// it before calling its Start, and drives it one frame at a time. After each frame, a restart
    /// request from the player unloads the domain and builds a fresh one from the same settings.
    /// Run splits off the first word as the verb and runs one frame after it, except on an empty
    /// line, wait or show. Creating and unloading a domain share one lock on the type.
    /// </summary>
    public sealed class PlayerHost : IDisposable
    {
        public string DataPath = Path.GetFullPath("playerdata");

        public string AssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");

        public string ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

        public string HostUrl = "http://127.0.0.1:8080/";

        public string Channel = "wds";

        public bool Intro;

        public bool QuickSdk;

        /// <summary>Where the game's Debug.Log goes; standard error when not set.</summary>
        public TextWriter Log;

        private AppDomain domain;
        private GamePlayer player;

        public bool QuitRequested { get { return player.QuitRequested; } }

        public void Start()
        {
            // Mono's AppDomain.CreateDomain calls race with each other and with an unload (tests start and end several players at once).
            lock (typeof(PlayerHost))
            {
                domain = AppDomain.CreateDomain("game", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            }
            player = (GamePlayer)domain.CreateInstanceAndUnwrap(typeof(GamePlayer).Assembly.FullName, typeof(GamePlayer).FullName);
            if (Log != null) player.SetLog(Log);
            player.DataPath = DataPath;
            player.AssetsPath = AssetsPath;
            player.ResourcesPath = ResourcesPath;
            player.HostUrl = HostUrl;
            player.Channel = Channel;
            player.Intro = Intro;
            player.QuickSdk = QuickSdk;
            player.Start();
        }

        public void Frame()
        {
            player.Frame();
            if (player.RestartRequested)
            {
                Unload();
                Start();
            }
        }

        public void Wait(double seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Frame();
            } while (watch.Elapsed.TotalSeconds < seconds);
        }

        /// <summary>Runs one command line, then a frame; what it prints is returned.</summary>
        public string Run(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            string output;
            switch (parts[0])
            {
                case "":
                    return string.Empty;
                case "wait":
                    Wait(double.Parse(rest, CultureInfo.InvariantCulture));
                    return string.Empty;
                case "show":
                    return player.Show();
                case "tap":
                    output = player.Tap(Unquote(rest));
                    break;
                case "key":
                    output = player.Key(rest);
                    break;
                case "type":
                {
                    string target = Word(ref rest);
                    output = player.Type(target, rest);
                    break;
                }
                case "press":
                {
                    string target = Word(ref rest);
                    string method = Word(ref rest);
                    output = rest.Length == 0 ? "usage: press OBJECT METHOD BUTTON" : player.Press(target, method, rest);
                    break;
                }
                case "send":
                {
                    string target = Word(ref rest);
                    string method = Word(ref rest);
                    output = method.Length == 0 ? "usage: send OBJECT METHOD [ARG]" : player.Send(target, method, rest.Length > 0 ? rest : null);
                    break;
                }
                default:
                    output = player.Command(parts[0], rest);
                    if (output == null) return "unknown command: " + parts[0];
                    break;
            }
            Frame();
            return output;
        }

        /// <summary>The first word of the text, or its "quoted words"; the text keeps what follows.</summary>
        private static string Word(ref string text)
        {
            text = text.TrimStart();
            bool quoted = text.StartsWith("\"");
            int end = quoted ? text.IndexOf('"', 1) : text.IndexOf(' ');
            if (end < 0) end = text.Length;
            string word = quoted ? text.Substring(1, Math.Max(end - 1, 0)) : text.Substring(0, end);
            text = end + 1 < text.Length ? text.Substring(end + 1).TrimStart() : string.Empty;
            return word;
        }

        private static string Unquote(string text)
        {
            return text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
        }

        private void Unload()
        {
            lock (typeof(PlayerHost)) AppDomain.Unload(domain);
        }

        public void Dispose()
        {
            if (domain != null) Unload();
            domain = null;
        }
    }
}
