using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>What a user does in the campaign and its battles, as player commands.</summary>
    public static class BattleFlows
    {
        public const string Gates = "Prefab_GateSelect(Clone)";
        public const string Battle = "Prefab_Battle(Clone)";
        public const string Victory = "Prefab_BattleVictory(Clone)";
        public const string Fail = "Prefab_BattleFail(Clone)";
        public const string Lineup = "Prefab_preFight(Clone)";
        public const string PetLineup = "Prefab_PetPreFight(Clone)";

        /// <summary>
        /// Where the screen shows a place of the lineups' stages (the player's prefab table, Prefabs.Lineups.cs),
        /// as a drag's end: "X Y".
        /// </summary>
        public static string Place(int place)
        {
            return "391 " + new[] { 594, 500, 407, 313, 220, 126 }[place];
        }

        /// <summary>
        /// From the start to the main screen, then the campaign's button: the gates of the chapter
        /// the player has reached, through the season screen when it has cleared no gate yet.
        /// </summary>
        public static string EnterCampaign(this GameSession game, string account, bool newPlayer = false)
        {
            game.EnterMain(account, "123456");
            game.Run("wait 1.2");
            game.Run("send Prefab_MainPage(Clone) OnTranscriptClick");
            if (newPlayer)
            {
                game.WaitFor("Prefab_TranscripSeason(Clone)");
                game.Run("tap item(Clone)");
            }
            return game.WaitFor("label_chapter [label \"Chapter ");
        }

        /// <summary>
        /// The gate screen's arrow (OnClickLeftArrow, OnClickRightArrow) to that chapter ("Chapter 1"),
        /// pressed again while the last turn's slide still runs (the arrows take no press then).
        /// </summary>
        public static string TurnChapter(this GameSession game, string arrow, string chapter)
        {
            return game.WaitUntil(screen =>
            {
                if (Label(screen, Gates + "/label_chapter") == chapter) return true;
                game.Run("send " + Gates + " " + arrow);
                return false;
            });
        }

        /// <summary>A gate's detail panel: item is the gate's place in the list ("item_normal(Clone)#2", "item_boss(Clone)#1").</summary>
        public static string OpenGate(this GameSession game, string item)
        {
            game.Run("send list/" + item + " OnClickGateItem");
            return game.WaitUntil(screen => Label(screen, Gates + "/label_gate_detail_seq") != string.Empty);
        }

        /// <summary>
        /// The open gate's fight button (MakeWar); where the game offers friends to help, the
        /// player goes on without one (the helper screen's skip).
        /// </summary>
        public static void StartGate(this GameSession game)
        {
            game.Run("send " + Gates + " MakeWar");
            if (game.Run("show").Contains("Prefab_HelpBattle(Clone)")) game.Run("send Prefab_HelpBattle(Clone) ClickSkip");
        }

        /// <summary>Starts the open gate's battle and plays it to its result screen.</summary>
        public static string FightToEnd(this GameSession game, string result = Victory, System.Action<string> watch = null)
        {
            game.StartGate();
            return game.PlayToEnd(result, watch);
        }

        /// <summary>
        /// Plays the battle on the screen to its result screen, telling each screen to watch and going
        /// on through the story's dialogues (Next, as their button does).
        /// </summary>
        public static string PlayToEnd(this GameSession game, string result, System.Action<string> watch = null, double seconds = 240)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                string screen = game.Run("show");
                if (watch != null) watch(screen);
                if (screen.Contains(result)) return screen;
                if (screen.Contains("Prefab_BattleDialogue(Clone)")) game.Run("send Prefab_BattleDialogue(Clone) Next");
                if (clock.Elapsed.TotalSeconds > seconds) game.WaitFor(result, 0);
                game.Run("wait 1");
            }
        }

        /// <summary>
        /// The text of the label at that path ("Prefab_GateSelect(Clone)/label_gateName", its last
        /// names as the show tree has them), the first one shown.
        /// </summary>
        public static string Label(string screen, string path)
        {
            string line = Find(screen, path);
            Match m = Regex.Match(line ?? string.Empty, "\\[label \"([^\"]*)\"");
            Assert.True(m.Success, "no label " + path + " on the screen:\n" + screen);
            return m.Groups[1].Value;
        }

        /// <summary>The line of the show tree of the first object at that path, or null.</summary>
        public static string Find(string screen, string path)
        {
            string[] names = path.Split('/');
            var stack = new System.Collections.Generic.List<string>();
            foreach (string line in screen.Split('\n'))
            {
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string name = Regex.Match(line.Trim(), "^(.*?)( \\[.*)?$").Groups[1].Value;
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(name);
                if (stack.Count < names.Length) continue;
                bool match = true;
                for (int i = 0; i < names.Length && match; i++) match = stack[stack.Count - names.Length + i] == names[i];
                if (match) return line;
            }
            return null;
        }
    }
}
