using System.Linq;
using System.Text.RegularExpressions;
using ConsolePlayer;
using GameServer;
using Xunit;

namespace Game.Tests
{
    public class DollHouseTests
    {
        [Fact]
        public void TheOwnHouseShowsItsCountsItsRubbishAndItsRules()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.EnterHouse("dh01");
                // One room of the first address: 2 dolls and 8 pieces at most (HouseAddressConfig), 3 helps a day.
                Assert.Contains("label_loliCnt [label \"0/2\"]\n        furnitureCnt\n          label_furnitureCnt [label \"0/8\"]", screen);
                Assert.Contains("label_helpCnt [label \"3/3\"]", screen);
                // The three events of its house stand in the slots of the scene (MangerPos).
                Assert.Contains("  ljPos0\n    1001\n", screen);
                Assert.Contains("  ljPos4\n    1002\n", screen);
                Assert.Contains("  ljPos2\n    1003\n", screen);
                game.HousePress("OnClickRule");
                game.WaitFor("Prefab_Rule(Clone)");
            }
        }

        [Fact]
        public void APieceOfFurnitureIsUpgradedWithTheCardsPutIn()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("dh01");
                game.Press("OnClickFurnitureButton");
                // The counts of the eleven types; the seats' type holds the sofa.
                string screen = game.WaitFor("labelList10 [label \"( 0 )\"]");
                Assert.Contains("labelList4 [label \"( 1 )\"]", screen);
                game.Run("tap buttonList4");
                game.WaitFor("label_lv [label \"Lv1\"]");
                game.Run("send Prefab_UpgradeFurniture(Clone) OnClickUpgradeButton");
                game.WaitFor("请选择家私卡片再升级!!!");
                game.Run("tap grid_debir/1");
                game.Run("tap grid_debir/3");
                game.WaitFor("label_addLv [label \"2\"]");
                game.Run("send Prefab_UpgradeFurniture(Clone) OnClickUpgradeButton");
                game.WaitFor("升级成功!!!");
                Assert.Contains("label_totalFace [label \"124\"]", game.WaitFor("label_lv [label \"2\"]"));
                PlayerState state = servers.PlayerOf("dh01");
                Assert.Equal(2, state.extra.houseItemList.First(h => h.itemId == 11030).level);
                Assert.Equal(new[] { 1, 2 }, new[] { 11030, 16010 }.Select(id => state.extra.packList.First(p => p.goodsId == id).goodsCount));
            }
        }

        [Fact]
        public void RubbishIsCleanedByATouchAndFriendsAreInvitedToHelpWithARepair()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh01");
                PlayerState state = servers.PlayerOf("dh01");
                int gold = state.player.gold;
                // The rubbish in the first place: the owner cleans it for its award, with one help fewer left today.
                game.Run("touch 1001");
                game.TakeAwards("200");
                Assert.DoesNotContain("  ljPos0\n    1001\n", game.WaitFor("label_helpCnt [label \"2/3\"]"));
                Assert.Equal(gold + 200, state.player.gold);
                // A repair wants a friend's help: the owner is asked to invite one.
                game.Run("touch 1003");
                game.WaitFor("维修需要邀请朋友帮助");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("label_name [label \"樱桃\"]");
                game.Run("send grid_friend/item_friend(Clone)#1 OnClickGoFriendsHome");
                game.WaitFor("button_name [sprite invitation]");
                Assert.Contains(servers.PlayerOf("dh02").player.playerId, servers.Store.Doll(state).invited[1003]);
                Assert.Equal(RedPointInfo.POINT_SHOW, servers.PlayerOf("dh02").extra.lastingInfo.redPointInfo.hasSOSFriend);
            }
        }

        [Fact]
        public void TheHouseViewMovesWithADragAndTurnsWithATwist()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string at = DollHouseFlows.CameraLine(game.EnterHouse("dh01"));
                game.Run("drag 640 360 440 300 10");
                // A drag moves the point the camera looks at: the camera keeps its height.
                string moved = DollHouseFlows.CameraLine(game.CameraAtRest());
                Assert.NotEqual(at, moved);
                Assert.Equal(at.Split(' ')[5], moved.Split(' ')[5]);
                at = moved;
                // Two fingers turning turn the view around that point.
                game.Run("twist 30");
                game.WaitUntil(screen => DollHouseFlows.CameraLine(screen) != at);
            }
        }

        [Fact]
        public void TheFurnitureUpgradesGuideUpgradesTheSofaWithTheCardsAndShowsTheCharmTitles()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("dh06");
                PlayerState state = servers.PlayerOf("dh06");
                game.Press("OnClickFurnitureButton");
                // The screen fills over some frames, the counts last.
                game.WaitFor("labelList10 [label \"( 0 )\"]");
                game.WaitFor("升级家私可以提升魅力");
                game.Run("tap bgBoxColl");
                game.WaitFor("点击座椅");
                game.Run("tap fingerBoxColl");
                game.WaitFor("label_lv [label \"Lv1\"]");
                game.WaitFor("点击要升级的家私");
                game.Run("tap fingerBoxColl");
                game.WaitFor("点击一键放入，放入家私卡");
                game.Run("tap fingerBoxColl");
                // Both kinds of card go in; the guide's own route upgrades the sofa with them.
                game.WaitFor("label_addLv [label \"3\"]");
                game.WaitFor("点击升级");
                game.Run("tap fingerBoxColl");
                // The upgrade's animation, then the charm screen.
                game.WaitFor("Panel_faceChange(Clone)", 60);
                Assert.Equal(3, state.extra.houseItemList.First(h => h.itemId == 11030).level);
                game.WaitFor("魅力提升了，点击返回");
                game.Run("tap fingerBoxColl");
                game.WaitFor("点击查看魅力称号");
                game.Run("tap fingerBoxColl");
                game.WaitFor("Prefab_ArmyInformation(Clone)");
                game.WaitFor("魅力越高，称号越好");
                game.Run("tap bgBoxColl");
                game.WaitUntil(screen => state.extra.playerGuide.houseItem == 30, 30, "the guide's end was not saved");
                Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", game.WaitUntil(screen => !screen.Contains("Prefab_NewbieGuide(Clone)")));
            }
        }

        [Fact]
        public void StoppingTheFarmEarlyCostsDiamondsForTheTimeLeftAndNeedsThem()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh01");
                PlayerState state = servers.PlayerOf("dh01");
                int diamonds = state.player.diamond;
                // The tree farms for 240 minutes; each started 10 minutes left costs a diamond.
                game.WaitFor("Tree_Tree");
                game.HousePress("OnClickGetCoinButton");
                game.WaitFor("是否花费24钻石,立即领取金币?");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("减免CD时间成功,可以收获摇钱树!!!");
                Assert.Equal(diamonds - 24, state.player.diamond);
                Assert.Equal(DollHouses.TreeRipe, state.doll.treeState);
            }
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // 10 diamonds are too few: the game offers to charge instead.
                game.EnterHouse("dh03");
                game.WaitFor("Tree_Tree");
                game.HousePress("OnClickGetCoinButton");
                game.WaitFor("钻石不足");
                Assert.Equal(10, servers.PlayerOf("dh03").player.diamond);
            }
        }

        [Fact]
        public void AFriendsHouseOpensFromTheFriendListWithItsFurniture()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh01");
                game.HousePress("OnClickFriendButton");
                // The GM's house comes first, then the friends by face: 樱桃 (300), 琴音 (180).
                string screen = game.WaitFor("label_name [label \"琴音\"]");
                Assert.True(screen.IndexOf("GM姐姐") < screen.IndexOf("樱桃") && screen.IndexOf("樱桃") < screen.IndexOf("琴音"));
                game.Run("send grid_friend/item_friend(Clone)#2 OnClickGoFriendsHome");
                screen = game.WaitFor("樱桃的娃娃屋", 40);
                // Her three pieces, the rocking chair counted again for its seat (DollHouseInfo.InitLoliOrOtherCnt).
                Assert.Contains("label_furnitureCnt [label \"4/8\"]", screen);
            }
        }

        [Fact]
        public void TheFaceScreenListsTheFaceOfEachPieceAndTheSetRewardIsClaimedOnce()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh01");
                game.HousePress("OnclickFaceButton");
                string screen = game.WaitFor("label_totalFace [label \"120\"]");
                // A piece's face grows with its quality and level (FuncMall RARE_START_FACE, RARE_INCREASE_FACE).
                Assert.Contains("label_name [label \"公主床\"]\n            label_addFace [label \"64\"]\n            label_level [label \"3\"]", screen);
                Assert.Contains("label_name [label \"绿萝盆栽\"]\n            label_addFace [label \"12\"]\n            label_level [label \"1\"]", screen);
                game.Run("send Prefab_StaticTop(Clone) TurnBack");
                game.WaitFor(DollHouseFlows.House);

                // The first set (sofa, table and plant) is complete: its reward is 50 diamonds and 5000 gold.
                PlayerState state = servers.PlayerOf("dh01");
                int diamonds = state.player.diamond, gold = state.player.gold;
                game.HousePress("OnClickCollFur");
                game.WaitFor("label_name [label \"一楼·客厅\"]");
                game.Run("send Prefab_CollFurnCards(Clone) OnClickGetButton");
                game.WaitFor("Prefab_Messager_Item(Clone)");
                Assert.Equal(diamonds + 50, state.player.diamond);
                Assert.Equal(gold + 5000, state.player.gold);
                Assert.Equal(1, state.extra.lastingInfo.houseCollectReceive);

                // Paging: left of the first floor there is none, and right still turns to the second.
                game.Run("send Prefab_CollFurnCards(Clone) OnClickLeftButton");
                game.Run("send Prefab_CollFurnCards(Clone) OnClickRightButton");
                game.WaitFor("label_name [label \"二楼·卧室\"]");
            }
        }

        [Fact]
        public void TheNextHouseIsBoughtWithDiamondsAndEntered()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh01");
                game.HousePress("OnClickUpgradeButton");
                string screen = game.WaitFor("label_title [label \"花园洋房\"]");
                Assert.Contains("label_price [label \"300\"]", screen);
                game.Run("send Prefab_BuyDollHouse(Clone) OnClickUpgradeButton");
                game.WaitFor("升级娃娃屋会清空房间里的家私，需要重新摆放?");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                // The garden house: its three rooms hold only their wallpaper and floor, with room for 20 pieces.
                screen = game.WaitFor("label_furnitureCnt [label \"6/20\"]", 60);
                Assert.Contains("label_loliCnt [label \"0/4\"]", screen);
                Assert.Equal(200, servers.PlayerOf("dh01").player.diamond);
                Assert.Equal(3, servers.PlayerOf("dh01").extra.dollHouseList.Count);
            }
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh03");
                game.HousePress("OnClickUpgradeButton");
                game.WaitFor("label_title [label \"花园洋房\"]");
                game.Run("send Prefab_BuyDollHouse(Clone) OnClickUpgradeButton");
                game.WaitFor("是否确定购买钻石升级娃娃屋 ?");
                Assert.Equal(1, servers.PlayerOf("dh03").extra.dollHouseList[0].addressId);
            }
        }

        [Fact]
        public void AHouseCardOfTheNextHouseMovesThePlayerThereAndOnlyThatOne()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("dh01");
                game.Press("OnClick_Pack");
                game.WaitFor("Prefab_Props(Clone)", 30);
                // The castle's card (the best item, shown first), before the garden house's: the bag's own message, no request.
                game.WaitFor("label_propName [label \"城堡名片\"]", 30);
                game.Run("tap Prefab_Props(Clone)/buttonList0");
                game.WaitFor("娃娃名片使用顺序不对，请使用等级低的名片!!!", 30);
                game.Run("tap Prefab_Props(Clone)/grid/item(Clone)#2");
                game.WaitFor("label_propName [label \"洋房名片\"]", 30);
                game.Run("tap Prefab_Props(Clone)/buttonList0");
                game.WaitFor("label_button [label \"去娃娃屋\"]", 30);
                PlayerState state = servers.PlayerOf("dh01");
                Assert.Equal(2, state.extra.dollHouseList[0].addressId);
                Assert.Equal(0, Roles.Count(state, 40020));
                Assert.Equal(1, Roles.Count(state, 40030));
                Assert.Equal(500, state.player.diamond);
                game.Run("send Prefab_BuyDollHouse(Clone) OnClickUpgradeButton");
                game.WaitFor("label_furnitureCnt [label \"6/20\"]", 60);
            }
        }

        [Fact]
        public void WateringAFriendsTreeGivesItsAwardOnceADay()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.VisitCherry();
                // The watering award (server rules: 1 of item 12); her tree gets 30 exp.
                game.HousePress("RequestWatering");
                game.TakeAwards("1");
                Assert.Equal(180, servers.PlayerOf("dh02").doll.treeExp);
                game.HousePress("RequestWatering");
                game.WaitFor("今天已经给这棵摇钱树浇过水了");
                Assert.Equal(1, servers.PlayerOf("dh02").doll.wateredBy);
            }
        }

        [Fact]
        public void TheMailboxLogTellsOfTheWateringAndOfNoHelpYet()
        {
            using (Servers servers = TestServers.Start())
            {
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.VisitCherry();
                    game.HousePress("RequestWatering");
                    game.TakeAwards("1");
                }
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.EnterHouse("dh01");
                    game.Run("touch mailbox");
                    game.WaitFor("label_desc [label \"[2F2117FF]你为好友[a36e1eFF]樱桃[2F2117FF]的摇钱树浇水成功，获得[a36e1eFF]1[2F2117FF]友情勋章\"]", 40);
                    // No friend has helped her yet: the tab's own words.
                    game.Run("tap Prefab_Log(Clone)/toggleList1");
                    game.WaitFor("label_non [label \"还木有好友帮你打扫，快去邀请吧\"]");
                }
            }
        }

        [Fact]
        public void TheEditorPlacesMovesTurnsAndSavesPiecesWhichAreWhereTheyWereOnEnteringAgain()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh04");
                game.Edit();
                // The sofa goes to the first free cell; a touch on the floor moves it there (cell 20,14), and it is turned.
                game.Place("sofa", "田园沙发");
                Assert.Contains("label_furnitureCnt [label \"1/8\"]", game.Run("show"));
                game.Run("touch 639 371");
                game.Run("send itemControl OnRotateButton");
                game.PutDown();
                // The picture hangs on the left wall; a touch near the back wall moves it onto that wall,
                // turned to it, as the floor takes the touch (0.4 s later).
                game.Place("hanging", "星星挂画");
                game.Run("touch 639 511");
                game.Run("wait 1");
                game.PutDown();
                // The carpet is moved (cell 14,21) as the floor takes the touch, and turned.
                game.Place("carptet", "圆形地毯");
                game.Run("touch 700 300");
                game.Run("wait 1");
                game.Run("send itemControl OnRotateButton");
                game.PutDown();
                game.SaveHouse();
                DollHouse house = servers.PlayerOf("dh04").extra.dollHouseList[0];
                Assert.Equal("11030 20,15,1 2; 15010 20,1,1 1; 17010 26,22,1 2", Pieces(house));

                game.LeaveHouse();
                string screen = game.OpenHouse();
                Assert.Contains("    11030\n", screen);
                Assert.Contains("    15010\n", screen);
                Assert.Contains("    17010\n", screen);
                // Leaving the editor while a new piece is still chosen is refused; then saved, the pieces found again are saved where they were.
                game.Edit();
                game.Place("plant", "绿萝盆栽");
                game.Run("send " + DollHouseFlows.Editor + " ClickBack");
                game.Run("send " + DollHouseFlows.Editor + " ClickBack");
                game.WaitFor("请完成家私操作");
                game.Run("send itemControl OnClickPutDonwButton");
                game.SaveHouse();
                Assert.Equal("11030 20,15,1 2; 15010 20,1,1 1; 16010 32,9,1 1; 17010 26,22,1 2", Pieces(servers.PlayerOf("dh04").extra.dollHouseList[0]));
                // The house and its editor ran without an exception.
                Assert.DoesNotContain("Exception", game.Log);
            }
        }

        [Fact]
        public void TheHousesGuideDecoratesItFirstWithTheSofaAndADollSeatedOnIt()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // dh05 has reached the house guide's decoration (step 10,10).
                PlayerState player = servers.PlayerOf("dh05");
                game.EnterHome("dh05");
                game.Press("OnClickDollHourse");
                game.GuidedDecoration();
                // The guide's layout is saved (firstDecorate): the sofa with the doll in its seat; the decoration's last step is saved.
                game.WaitUntil(s => player.extra.dollHouseList[0].items.Any(i => i.itemId == 11030 && i.slotInfo.SequenceEqual(new[] { 1 })), 30, "the sofa with its doll was not saved");
                game.WaitUntil(s => player.extra.playerGuide.dollhouse == 18, 30, "the decoration's last step was not saved");
                // Back in the house, the doll sits on the sofa.
                game.WaitUntil(s => Regex.IsMatch(s, "\n    11030\n(      .+\n)*      1\n"), 30, "the doll is not on the sofa");
            }
        }

        /// <summary>The pieces of a room (not its wallpaper and floor), by id: "id x,y,room direction".</summary>
        private static string Pieces(DollHouse house)
        {
            return string.Join("; ", house.items.Where(i => i.itemId > 10999).OrderBy(i => i.itemId).Select(i => i.itemId + " " + i.x + "," + i.y + "," + i.z + " " + i.direction));
        }
    }
}
