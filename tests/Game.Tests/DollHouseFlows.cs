namespace Game.Tests
{
    /// <summary>What a user does in the doll house, as player commands.</summary>
    public static class DollHouseFlows
    {
        public const string House = "Prefab_MainDollHouse(Clone)";

        /// <summary>
        /// From the first start to the own doll house (the main screen's house button), once it shows its
        /// help count and its camera has come to rest where the house set it, so that a touch lands where it aims.
        /// </summary>
        public static string EnterHouse(this GameSession game, string account)
        {
            game.EnterHome(account);
            game.Press("OnClickDollHourse");
            var watch = System.Diagnostics.Stopwatch.StartNew();
            string screen = game.WaitFor("label_helpCnt", 60);
            while (screen.Contains("label_helpCnt [label \"\"]"))
            {
                if (watch.Elapsed.TotalSeconds > 60) throw new Xunit.Sdk.XunitException("the house did not show its help count:\n" + screen);
                game.Run("wait 0.3");
                screen = game.Run("show");
            }
            return game.CameraAtRest();
        }

        /// <summary>Runs the game until the house's camera stands still (a touch lands where it aims).</summary>
        public static string CameraAtRest(this GameSession game)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            string screen = game.Run("show"), camera = null;
            while (camera != (camera = CameraLine(screen)))
            {
                if (watch.Elapsed.TotalSeconds > 60) throw new Xunit.Sdk.XunitException("the house's camera did not come to rest:\n" + screen);
                game.Run("wait 0.3");
                screen = game.Run("show");
            }
            return screen;
        }

        /// <summary>Where the scene's main camera stands, as the screen shows it.</summary>
        public static string CameraLine(string screen)
        {
            return System.Array.Find(screen.Split('\n'), l => l.StartsWith("Main Camera "));
        }

        /// <summary>Presses a doll house button whose handler the prefab wires (a method of MainDollHouseView).</summary>
        public static void HousePress(this GameSession game, string method)
        {
            game.Run("send " + House + " " + method);
        }
        /// <summary>From the own house to 樱桃's (dh02), through the friend list.</summary>
        public static void VisitCherry(this GameSession game)
        {
            game.EnterHouse("dh01");
            game.HousePress("OnClickFriendButton");
            game.WaitFor("label_name [label \"琴音\"]");
            game.Run("send grid_friend/item_friend(Clone)#2 OnClickGoFriendsHome");
            game.WaitFor("樱桃的娃娃屋", 40);
        }
    }
}
