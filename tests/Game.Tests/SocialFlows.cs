using System.Text.RegularExpressions;
using GameServer;

namespace Game.Tests
{
    /// <summary>What a user does with friends, mail and the rank lists, as player commands.</summary>
    public static class SocialFlows
    {
        public const string Friends = "Prefab_Friends(Clone)";
        public const string Mailbox = "Prefab_Email(Clone)";
        public const string Profile = "Prefab_OtherPlayerInfo(Clone)";
        public const string Helpers = "Prefab_HelpBattle(Clone)";
        public const string Ranks = "Prefab_RankList(Clone)";

        /// <summary>The n-th row (from 1) of the friends screen's list.</summary>
        public static string Row(int n)
        {
            return Friends + "/grid/goPrefabItem(Clone)#" + n;
        }

        /// <summary>The n-th row (from 1) of the mailbox's list.</summary>
        public static string MailRow(int n)
        {
            return Mailbox + "/grid/item(Clone)#" + n;
        }

        /// <summary>From the start to the friends screen, on the friends' tab.</summary>
        public static string OpenFriends(this GameSession game, string account)
        {
            game.EnterHome(account);
            game.Press("OnClick_Friends");
            game.WaitFor(Friends, 30);
            return game.WaitUntil(s => BattleFlows.Label(s, Friends + "/lbFriendCount") != string.Empty, 30);
        }

        /// <summary>A tab of the friends screen (its toggles, wired in code): 0 friends, 1 recommended and found players, 2 requests.</summary>
        public static void FriendsTab(this GameSession game, int tab)
        {
            game.Run("tap " + Friends + "/toggleList" + tab);
        }

        /// <summary>From the start to the mailbox, once its mails are listed.</summary>
        public static string OpenMail(this GameSession game, string account)
        {
            game.EnterHome(account);
            game.Press("OnClick_Email");
            return game.WaitFor(Mailbox + "\n        item\n        grid\n          item(Clone)", 30);
        }

        /// <summary>
        /// The line of the show tree of the first object at that path, or null; a name "name#n" is
        /// the n-th (from 1) of the siblings so named, as the player's commands take it.
        /// </summary>
        public static string At(string screen, string path)
        {
            string[] names = path.Split('/');
            var stack = new System.Collections.Generic.List<string>();
            var counts = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>>();
            foreach (string line in screen.Split('\n'))
            {
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string name = Regex.Match(line.Trim(), "^(.*?)( \\[.*)?$").Groups[1].Value;
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                if (counts.Count > depth + 1) counts.RemoveRange(depth + 1, counts.Count - depth - 1);
                while (counts.Count <= depth) counts.Add(new System.Collections.Generic.Dictionary<string, int>());
                int n;
                counts[depth].TryGetValue(name, out n);
                counts[depth][name] = ++n;
                stack.Add(name + "#" + n);
                if (stack.Count < names.Length) continue;
                bool match = true;
                for (int i = 0; i < names.Length && match; i++)
                {
                    string seen = stack[stack.Count - names.Length + i];
                    match = names[i].Contains("#") ? seen == names[i] : seen.Substring(0, seen.LastIndexOf('#')) == names[i];
                }
                if (match) return line;
            }
            return null;
        }

        /// <summary>The text of the label at that path (as At takes it).</summary>
        public static string LabelAt(string screen, string path)
        {
            Match m = Regex.Match(At(screen, path) ?? string.Empty, "\\[label \"([^\"]*)\"");
            Xunit.Assert.True(m.Success, "no label " + path + " on the screen:\n" + screen);
            return m.Groups[1].Value;
        }

        /// <summary>The names in the friends screen's rows, in their order.</summary>
        public static string[] Names(string screen)
        {
            return Column(screen, "\n          goPrefabItem\\(Clone\\)\n            lbName \\[label \"([^\"]*)\"\\]");
        }

        /// <summary>The titles of the mailbox's rows, in their order.</summary>
        public static string[] MailTitles(string screen)
        {
            return Column(screen, "\n          item\\(Clone\\)\n            date \\[label \"[^\"]*\"\\]\n            title \\[label \"([^\"]*)\"\\]");
        }

        private static string[] Column(string screen, string pattern)
        {
            var names = new System.Collections.Generic.List<string>();
            foreach (Match m in Regex.Matches(screen, pattern)) names.Add(m.Groups[1].Value);
            return names.ToArray();
        }

        /// <summary>The player's side of its relation with the other player, by their accounts, or null.</summary>
        public static FriendLink Link(this Servers servers, string owner, string other)
        {
            return servers.Store.Link(servers.PlayerOf(owner).player.playerId, servers.PlayerOf(other).player.playerId);
        }
    }
}
