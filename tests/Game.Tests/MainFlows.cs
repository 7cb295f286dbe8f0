using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using ConsolePlayer;
using GameServer;

namespace Game.Tests
{
    /// <summary>What a user does on the main screen and its shared pieces, as player commands.</summary>
    public static class MainFlows
    {
        public const string Main = "Prefab_MainPage(Clone)";

        /// <summary>Presses a main screen button whose handler the prefab wires (a method of UIMainGameView).</summary>
        public static void Press(this GameSession game, string method)
        {
            game.Run("send " + Main + " " + method);
        }

        /// <summary>
        /// Enters the main screen and lets it finish opening: its buttons take no press in the
        /// first second (UIMainGameView.LateActiveButton).
        /// </summary>
        public static string EnterHome(this GameSession game, string account)
        {
            game.EnterMain(account, "123456");
            game.Run("wait 1.2");
            return game.Run("show");
        }

        /// <summary>Two players enter the main screen at the same time.</summary>
        public static void EnterBoth(GameSession a, string nameA, GameSession b, string nameB)
        {
            Task other = Task.Run(() => b.EnterHome(nameB));
            a.EnterHome(nameA);
            other.Wait();
        }

        /// <summary>
        /// The app started again on the same device: a player on this run's data folder, which
        /// the first run no longer uses (its frames run only while it is given commands).
        /// </summary>
        public static PlayerHost Relaunch(this GameSession game, string hostUrl)
        {
            var host = new PlayerHost { DataPath = game.DataPath, HostUrl = hostUrl, Log = TextWriter.Null };
            host.Start();
            return host;
        }

        /// <summary>Runs the relaunched app until the screen shows this text.</summary>
        public static string WaitFor(this PlayerHost host, string text, double seconds = 20)
        {
            Stopwatch watch = Stopwatch.StartNew();
            string screen;
            while (!(screen = host.Run("show")).Contains(text))
            {
                if (watch.Elapsed.TotalSeconds > seconds) throw new Xunit.Sdk.XunitException("the screen did not show \"" + text + "\":\n" + screen);
                host.Run("wait 0.3");
            }
            return screen;
        }

        public static PlayerState PlayerOf(this Servers servers, string account)
        {
            return servers.Store.FindPlayer(servers.Store.FindAccount(account).id);
        }
    }
}
