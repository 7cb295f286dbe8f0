using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;

namespace Game.Tests
{
    /// <summary>What a user does in the arena, robbing and the team battle, as player commands.</summary>
    public static class PvpFlows
    {
        public const string Challenge = "Prefab_Challenge(Clone)";
        public const string Arena = "Prefab_Arena(Clone)";
        public const string TeamBattle = "Prefab_TeamBattle(Clone)";
        public const string Matching = "Prefab_TeamBattle_Matching(Clone)";
        public const string Exchange = "Prefab_TeamBattle_Exchange(Clone)";
        public const string Messager = "Prefab_Messager(Clone)";
        public const string Rob = "Prefab_RobDebirs(Clone)";
        public const string Mailbox = "Prefab_Email(Clone)";

        /// <summary>
        /// The code reads times of day, so a team battle's day (TeamBattleDay) must not pass midnight: near
        /// it, a test waits until the day has turned before it starts the game.
        /// </summary>
        public static void WaitPastMidnight()
        {
            DateTime now = DateTime.Now;
            if (now.AddMinutes(-5).Date != now.Date || now.AddMinutes(15).Date != now.Date)
            {
                System.Threading.Thread.Sleep(now.Date.AddDays(now.Hour == 0 ? 0 : 1).AddMinutes(5) - now);
            }
        }

        /// <summary>
        /// The team battle's day, as the servers give it to the player: its entries open now and the
        /// battle later, or the entries closed and the battle on now (times of the day, server time).
        /// </summary>
        public static void TeamBattleDay(this Servers servers, string account, bool battleOn)
        {
            DateTime now = DateTime.Now;
            Func<double, string> at = minutes => now.AddMinutes(minutes).ToString("HH:mm:ss");
            PlayerExtra extra = servers.PlayerOf(account).extra;
            extra.pvpMatchApplyStart = at(battleOn ? -4 : -2);
            extra.pvpMatchApplyEnd = at(battleOn ? -3 : 3);
            extra.pvpMatchStartTime = at(battleOn ? -2 : 5);
            extra.pvpMatchEndTime = at(battleOn ? 10 : 6);
        }

        /// <summary>From the start to the challenges' screen (the main screen's PVP button), its items listed.</summary>
        public static string OpenChallenges(this GameSession game, string account)
        {
            game.EnterHome(account);
            game.Run("send Prefab_MainPage(Clone) ClickPVPSearch");
            return game.WaitFor("title [label \"组队战\"]", 30);
        }

        /// <summary>From the start to the arena, once the player's own place is shown.</summary>
        public static string OpenArena(this GameSession game, string account)
        {
            game.OpenChallenges(account);
            game.EnterChallenge("竞技场");
            game.WaitFor(Arena, 30);
            return game.WaitUntil(s => BattleFlows.Label(s, Arena + "/label_MyRankNum") != string.Empty, 30);
        }

        /// <summary>From the start to the robbery screen of a fragment: the compound screen, the fragment's sources, robbing.</summary>
        public static string OpenRob(this GameSession game, string account)
        {
            game.EnterHome(account);
            game.Run("send Prefab_MainPage(Clone) OnClickCompound");
            game.WaitFor("Prefab_Compound(Clone)", 30);
            // The people's tab, as its toggle does.
            game.WaitUntil(s =>
            {
                if (s.Contains("label_comName [label \"雷鸣法师名片\"]")) return true;
                game.Run("send Prefab_Compound(Clone) OnClickMainKindButton");
                return false;
            }, 30);
            game.Run("tap com_item(Clone)");
            string sources = game.WaitFor("title [label \"抢夺\"]");
            game.Run("send gotFromItem(Clone)#" + Nth(sources, "gotFromItem(Clone)", "title", "抢夺") + " OnClick1");
            return game.WaitFor(Rob + "\n", 30);
        }

        /// <summary>From the start to the mailbox's robbery records, the first one opened (a robbery lost).</summary>
        public static string OpenRobbery(this GameSession game, string account)
        {
            game.EnterHome(account);
            game.Run("send Prefab_MainPage(Clone) OnClick_Email");
            game.WaitFor(Mailbox, 30);
            game.Run("send " + Mailbox + " OnClickRobBUtton");
            game.WaitUntil(s => BattleFlows.Find(s, Mailbox + "/grid/item(Clone)") != null, 30);
            game.Run("send " + Mailbox + "/grid/item(Clone) EmailMessageOnClick");
            return game.WaitFor("lbTitle [label \"Challenge fails\"]", 30);
        }

        /// <summary>The challenge of that title pressed ("竞技场" the arena, "组队战" the team battle).</summary>
        public static void EnterChallenge(this GameSession game, string title)
        {
            game.Run("send " + Challenge + "/grid/item(Clone)#" + Nth(game.Run("show"), Challenge + "/grid/item(Clone)", "title", title) + " EnterModule");
        }

        /// <summary>Which of the objects at that path (from 1) has the label of that name with that text.</summary>
        public static int Nth(string screen, string path, string label, string text)
        {
            return Enumerable.Range(1, 9).First(n =>
                Regex.Match(SocialFlows.At(screen, path + "#" + n + "/" + label) ?? string.Empty, "\\[label \"([^\"]*)\"").Groups[1].Value == text);
        }

        /// <summary>A label of each place of the team battle's room: the player's team, then the other.</summary>
        public static string[] Members(string screen, string label = "textLabel0")
        {
            return new[] { "teamList0", "teamList1", "teamList2", "enemyList0", "enemyList1", "enemyList2" }
                .Select(place => BattleFlows.Label(screen, Matching + "/" + place + "/" + label)).ToArray();
        }

        /// <summary>The place shown by an opponent of the arena (rankTips0..2: "place\nfighting power"), or 0.</summary>
        public static int PlaceOf(string screen, string tip)
        {
            Match m = Regex.Match(screen, "\\b" + tip + "\\n\\s+label_Num \\[label \"(\\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }

        /// <summary>The texts of the labels of that name in the screen, in order.</summary>
        public static string[] Labels(string screen, string name)
        {
            return Regex.Matches(screen, "\\b" + Regex.Escape(name) + " \\[label \"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }
    }
}
