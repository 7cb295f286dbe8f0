using System;
using System.Diagnostics;
using System.Linq;
using GameServer;

namespace Game.Tests
{
    /// <summary>What a user does in the activity area's screens, as player commands.</summary>
    public static class ActivityFlows
    {
        public const string Welfare = "Prefab_Activity(Clone)";
        public const string Centre = "Prefab_ActivityCenter(Clone)";
        public const string Awards = "Prefab_Messager_Item(Clone)";

        /// <summary>Enters the main screen with the account and opens the welfare screen (the main screen's activity button).</summary>
        public static string OpenWelfare(this GameSession game, string account)
        {
            game.EnterHome(account);
            game.Press("ClickActivity");
            return game.WaitFor("SingInTitle [label \"本月", 30);
        }

        /// <summary>Enters the main screen with the account and opens the activity centre on the tab with this name.</summary>
        public static string OpenCentre(this GameSession game, string account, string tab)
        {
            game.EnterHome(account);
            game.Press("ClickActivityCenter");
            game.WaitFor("TabName_Label [label \"" + tab + "\"]", 30);
            // The tabs show before the activities' data arrives; the first tab opens with it.
            game.WaitUntil(screen => game.Log.Contains("id is "), 30, "the activities' data did not arrive");
            game.Run("tap " + tab);
            return game.Run("show");
        }

        /// <summary>Waits for the awards window showing these amounts, closes it, and waits until it has gone.</summary>
        public static void TakeAwards(this GameSession game, params string[] amounts)
        {
            Stopwatch watch = Stopwatch.StartNew();
            string screen;
            int at;
            while ((at = (screen = game.Run("show")).IndexOf(Awards, StringComparison.Ordinal)) < 0
                || !amounts.All(a => screen.IndexOf("num [label \"" + a + "\"]", at, StringComparison.Ordinal) >= 0))
            {
                if (watch.Elapsed.TotalSeconds > 30) throw new Xunit.Sdk.XunitException("no awards window with " + string.Join(", ", amounts) + ":\n" + screen + "\n--- log ---\n" + game.Log);
                game.Run("wait 0.3");
            }
            // The window takes its button a moment after it opens (MessageItemView.btnEnabled).
            while (game.Run("show").Contains(Awards) && watch.Elapsed.TotalSeconds < 30)
            {
                game.Run("send " + Awards + " ClickNot");
                game.Run("wait 0.3");
            }
        }

        /// <summary>Waits until the server's state of the player meets the condition.</summary>
        public static void WaitUntil(this GameSession game, Func<bool> condition, double seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) throw new Xunit.Sdk.XunitException("the server's state did not change\n--- log ---\n" + game.Log);
                game.Run("wait 0.3");
            }
        }

        /// <summary>The lines of the show tree under the object at that place ("gateItem(Clone)#2": the second of that name).</summary>
        public static string Section(string screen, string item)
        {
            string[] parts = item.Split('#');
            string[] lines = screen.Split('\n');
            int seen = 0, depth = -1;
            var section = new System.Text.StringBuilder();
            foreach (string line in lines)
            {
                int d = line.Length - line.TrimStart(' ').Length;
                if (depth >= 0)
                {
                    if (d <= depth) break;
                    section.AppendLine(line);
                }
                else if ((line.Trim() == parts[0] || line.Trim().StartsWith(parts[0] + " [")) && ++seen == int.Parse(parts[1])) depth = d;
            }
            return section.ToString();
        }
    }
}
