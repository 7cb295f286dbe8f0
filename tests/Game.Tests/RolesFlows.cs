using System;
using System.Linq;
using GameServer;

namespace Game.Tests
{
    /// <summary>What a user does on the screens of roles, items and pets, as player commands.</summary>
    public static class RolesFlows
    {
        /// <summary>The account of these tests (accounts.roles.json): roles 11 to 13, a full bag, VIP 2.</summary>
        public const string Account = "role01";

        /// <summary>The main screen, ready for its buttons (UIMainGameView takes no press in its first second).</summary>
        public static void EnterGame(this GameSession game)
        {
            game.EnterHome(Account);
        }

        /// <summary>From the first start to a role's screen, opened by a tap on its item of the role list.</summary>
        public static void OpenRole(this GameSession game, string item)
        {
            game.EnterGame();
            game.Press("OnClick_Role");
            // The items are filled one a frame after they are made; a tap waits for the item's name.
            game.WaitUntil(screen => Part(screen, item).Contains("roleName [label \"") && !Part(screen, item).Contains("roleName [label \"\"]"));
            game.Run("send " + item + " OnTouchRole");
            game.WaitFor("Prefab_PlayerProperty(Clone)");
        }

        /// <summary>A tab of the role screen, by its prefab's name (Skill, Fashion, RelationShip...).</summary>
        public static string RoleTab(this GameSession game, string tab)
        {
            game.Run("tap toggle_" + tab);
            return game.WaitFor("Prefab_" + tab + "(Clone)");
        }

        /// <summary>The lines of the shown tree below the first object of that name (the object's own line first).</summary>
        public static string Part(string screen, string name)
        {
            string[] lines = screen.Split('\n');
            int start = Array.FindIndex(lines, l => l.TrimStart() == name || l.TrimStart().StartsWith(name + " ["));
            if (start < 0) return string.Empty;
            int depth = lines[start].Length - lines[start].TrimStart().Length;
            var part = lines.Skip(start).TakeWhile((l, i) => i == 0 || l.Length - l.TrimStart().Length > depth);
            return string.Join("\n", part) + "\n";
        }

        public static string PartOf(this GameSession game, string name)
        {
            return Part(game.Run("show"), name);
        }

        /// <summary>The count an item of the grid shows, by its icon ("textureIco [texture id]"), or null.</summary>
        public static string ItemCount(string screen, string icon)
        {
            string grid = Part(screen, "grid");
            foreach (string item in grid.Split(new[] { "item(Clone)\n" }, StringSplitOptions.None).Skip(1))
            {
                if (!item.Contains("textureIco [texture " + icon + "]\n")) continue;
                string num = item.Split('\n').First(l => l.TrimStart().StartsWith("num [label \""));
                return num.Substring(num.IndexOf('"') + 1).TrimEnd(']', '"');
            }
            return null;
        }

        /// <summary>Runs the game until the bag's grid shows this count of an item.</summary>
        public static void WaitForCount(this GameSession game, string icon, string count)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (ItemCount(game.PartOf("Prefab_Props(Clone)"), icon) != count)
            {
                if (watch.Elapsed.TotalSeconds > 30) throw new Xunit.Sdk.XunitException("the grid did not show " + count + " of " + icon + ":\n" + game.Run("show"));
                game.Run("wait 0.3");
            }
        }

        public static PlayerState RolesPlayer(this Servers servers)
        {
            return servers.Store.FindPlayer(servers.Store.FindAccount(Account).id);
        }

        public static int CountOf(this Servers servers, int itemId)
        {
            Pack pack = servers.RolesPlayer().extra.packList.FirstOrDefault(p => p.goodsId == itemId);
            return pack == null ? 0 : pack.goodsCount;
        }
    }
}
