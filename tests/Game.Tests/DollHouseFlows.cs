namespace Game.Tests
{
    /// <summary>What a user does in the doll house, as player commands.</summary>
    public static class DollHouseFlows
    {
        public const string House = "Prefab_MainDollHouse(Clone)";

        public const string Editor = "Prefab_DollHouse(Clone)";

        /// <summary>
        /// From the first start to the own doll house (the main screen's house button), once it shows its
        /// help count and its camera has come to rest where the house set it, so that a touch lands where it aims.
        /// </summary>
        public static string EnterHouse(this GameSession game, string account)
        {
            game.EnterHome(account);
            return game.OpenHouse();
        }

        /// <summary>From the main screen to the own doll house, as EnterHouse waits for it.</summary>
        public static string OpenHouse(this GameSession game)
        {
            game.Press("OnClickDollHourse");
            game.WaitFor("label_helpCnt", 60);
            game.WaitUntil(screen => !screen.Contains("label_helpCnt [label \"\"]"), 60, "the house did not show its help count");
            return game.CameraAtRest();
        }

        /// <summary>Runs the game until the house's camera stands still (a touch lands where it aims).</summary>
        public static string CameraAtRest(this GameSession game)
        {
            string camera = null;
            return game.WaitUntil(screen => camera == (camera = CameraLine(screen)), 60, "the house's camera did not come to rest");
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

        /// <summary>From the house back to the main screen, once its buttons take a press (as EnterHome waits).</summary>
        public static void LeaveHouse(this GameSession game)
        {
            game.HousePress("ClickBack");
            game.WaitFor(MainFlows.Main, 60);
            game.Run("wait 1.2");
        }

        /// <summary>
        /// The house's editor, once its storage has arrived and its camera has come to rest straight
        /// above the first house, where a touch at (x, y) is on the cell (19.9 - (x - 640) / 10.8,
        /// 15 - (y - 360) / 10.8) of its grid, which the server keeps as the room's cell (40 - column, row + 1).
        /// </summary>
        public static void Edit(this GameSession game)
        {
            game.HousePress("OnClicEiditButton");
            game.WaitFor("label_desc [label \"家私仓库\"]", 30);
            game.WaitFor("Main Camera [camera at -1.04 19.02 -1.31]", 30);
        }

        /// <summary>In the editor, a piece of the storage placed in the house, where it stays chosen with its control.</summary>
        public static void Place(this GameSession game, string category, string piece)
        {
            game.Run("tap " + category);
            game.WaitFor("label_name [label \"" + piece + "\"]");
            game.Run("tap " + piece);
            game.WaitFor("itemControl");
        }

        /// <summary>In the editor, the chosen piece put down, and the storage's categories shown again.</summary>
        public static void PutDown(this GameSession game)
        {
            game.Run("send itemControl OnClickPutDonwButton");
            game.WaitUntil(s => !s.Contains("itemControl"), 30, "the piece was not put down");
            game.Run("send " + Editor + " ClickBack");
            game.WaitFor("label_desc [label \"家私仓库\"]");
        }

        /// <summary>The editor left from the storage's categories, saving the house, back in the house.</summary>
        public static void SaveHouse(this GameSession game)
        {
            game.Run("send " + Editor + " ClickBack");
            game.WaitFor("娃娃屋布置已经改变，是否保存？");
            game.Run("send Prefab_Messager(Clone) ClickOK");
            game.WaitUntil(s => !s.Contains(Editor), 30, "the editor did not close");
        }

        /// <summary>
        /// The house guide's decoration (steps 10,10-10,18), from the house: the sofa put in, the doll
        /// seated on it, and the house saved.
        /// </summary>
        public static void GuidedDecoration(this GameSession game)
        {
            game.WaitFor("点击装修，布置你的娃娃屋", 60);
            game.Run("tap fingerBoxColl");
            // The editor's storage has arrived (its categories show) before its steps are taken.
            game.WaitFor("label_desc [label \"家私仓库\"]", 60);
            foreach (string step in new[] { "点击座椅", "点击田园沙发，把它放进屋里", "点击确定，放下沙发", "点击返回", "点击娃娃", "点击艾莉娅，请她住进来" })
            {
                game.WaitFor(step, 60);
                game.Run("tap fingerBoxColl");
            }
            game.WaitFor("把艾莉娅拖到沙发上");
            // Let go anywhere, the doll goes onto the sofa and sits on one of its seats.
            game.Run("touch 640 360");
            game.WaitFor("点击确定，让艾莉娅坐下");
            game.Run("tap fingerBoxColl");
            game.WaitFor("点击返回，保存你的娃娃屋");
            game.Run("tap fingerBoxColl");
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
