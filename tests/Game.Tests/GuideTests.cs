using System.Collections.Generic;
using GameServer;
using Xunit;
using static Game.Tests.BattleFlows;

namespace Game.Tests
{
    public class GuideTests
    {
        private static PlayerState Player(Servers servers, string account)
        {
            return servers.Store.FindPlayer(servers.Store.FindAccount(account).id);
        }

        [Fact]
        public void ANewPlayersIntroLeadsToTheGuidesFirstKeyStepOnTheMainScreen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.YoLogin("test01", "123456");
                game.TakeUpdate();
                game.YoLogin("test01", "123456");
                game.StartOn("一区 冰雪之城");
                game.WaitFor("Prefab_Server(Clone)");
                game.Run("wait 1");
                game.Run("send Prefab_Server(Clone) RandomName");
                game.Run("tap Prefab_Server(Clone)");
                game.WaitFor("Prefab_GuiderAside(Clone)", 30);
                Assert.Equal(0, Player(servers, "test01").extra.playerGuide.bigStep);
                // Each tap shows the next line at once; a tap after the last line ends the intro.
                for (int i = 0; i < 12 && game.Run("show").Contains("Prefab_GuiderAside(Clone)"); i++) game.Run("tap bg");
                // Step 1,0 is not a key step: the guide goes on at its group's key step 1,1.
                game.WaitFor("这里是你的主界面，点击任意处继续", 30);
                game.Run("tap bgBoxColl");
                game.WaitFor("点击魔法屋，召唤新的伙伴");
                PlayerGuide saved = Player(servers, "test01").extra.playerGuide;
                game.WaitUntil(s => saved.bigStep == 1 && saved.smallStep == 1, 30, "the key step was not saved");
            }
        }

        [Fact]
        public void TheStepsMoveOnOnlyWithTheirClickSaveProgressAndResumeAfterARestart()
        {
            using (Servers servers = TestServers.Start())
            {
                PlayerState player = Player(servers, "guide01");
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    // guide01 saved step 1,1, a key step: the guide resumes there on the main screen.
                    game.EnterMain("guide01", "123456");
                    game.WaitFor("这里是你的主界面，点击任意处继续", 30);
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击魔法屋，召唤新的伙伴");
                    game.WaitUntil(_ => player.extra.playerGuide.smallStep == 1, 30, "step 1 was not saved");
                    // A step with a target takes only the finger's click.
                    game.Run("tap bgBoxColl");
                    game.Run("wait 1");
                    Assert.DoesNotContain("点击召唤一次", game.Run("show"));
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("Prefab_TenLuckyDraw(Clone)");
                    game.WaitFor("点击召唤一次");
                    game.WaitUntil(_ => player.extra.playerGuide.smallStep == 2, 30, "step 2 was not saved");
                    // The guided draws (magicShopBuy1, magicShopBuy2) are the shop's free draws, each bringing a new partner.
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("恭喜获得新伙伴，点击返回");
                    game.WaitUntil(_ => player.extra.playerGuide.smallStep == 3, 30, "step 3 was not saved");
                    PartnerShown(game, 1);
                    Assert.Equal(1, player.extra.dailyInfo.normalOneNum);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击离开");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击高级召唤");
                    game.Run("tap fingerBoxColl");
                    PartnerShown(game, 2);
                    Assert.Contains(player.extra.fighters, r => r.roleId == 11);
                    Assert.Contains(player.extra.fighters, r => r.roleId == 12);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击离开");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击返回箭头回到主界面");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击开始战斗，让新伙伴上阵");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("把新伙伴拖到阵位上");
                    // The lineup's own hint (PreFightGuider) shows how to drag the first partner.
                    game.WaitUntil(s => BattleFlows.Find(s, "Prefab_preFight(Clone)/panel_guider(Clone)/guiderActionList0(Clone)") != null, 30, "no lineup hint");
                    game.WaitUntil(_ => player.extra.playerGuide.bigStep == 2 && player.extra.playerGuide.smallStep == 3, 30, "step 2,3 was not saved");
                }
                // After a restart the guide resumes at the saved step on the main screen.
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.EnterMain("guide01", "123456");
                    game.WaitFor("点击开始战斗，让新伙伴上阵", 30);
                }
            }
        }

        /// <summary>
        /// Drags a lineup's list item (grid/3, headGrid/5) onto a place its guide does not ask for: the
        /// item stays in the list; gives the screen a second later.
        /// </summary>
        private static string DropElsewhere(GameSession game, string item, int place)
        {
            game.Run("drag " + item + " " + Place(place));
            game.Run("wait 1");
            string screen = game.Run("show");
            Assert.NotNull(Find(screen, item));
            return screen;
        }

        /// <summary>Runs the player commands given and waits for each guide's text given between them.</summary>
        private static void Guided(GameSession game, params string[] steps)
        {
            foreach (string step in steps)
            {
                if (step.StartsWith("tap ") || step.StartsWith("wait ")) game.Run(step);
                else game.WaitFor(step, 60);
            }
        }

        /// <summary>Waits until the partner's screen has handed itself to the guide (Shift2Over) for the nth time.</summary>
        private static void PartnerShown(GameSession game, int times)
        {
            game.WaitUntil(screen => game.Log.Split(new[] { "isshowOver:" }, System.StringSplitOptions.None).Length > times, 30, "the new partner was not shown");
        }

        [Fact]
        public void TheArenasGuideRunsItsOwnRoutesTheFirstTimeTheArenaIsOpened()
        {
            using (Servers servers = TestServers.Start())
            {
                PlayerState player = Player(servers, "guide02");
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.OpenChallenges("guide02");
                    game.WaitFor("在这里可以挑战其他玩家");
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击竞技场");
                    game.Run("tap fingerBoxColl");
                    // The guide's arena (arenaView) and its fight (arenaFight) against the first opponent listed.
                    game.WaitFor("点击挑战排名最前的对手");
                    game.Run("tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains(BattleFlows.Victory) || s.Contains(BattleFlows.Fail), 240);
                    Assert.NotNull(player.arenaFight);
                    Assert.Equal(1, player.extra.dailyInfo.dailyArenaInfo.count);
                    game.WaitFor("点击查看战斗数据", 30);
                    game.Run("tap fingerBoxColl");
                    // Back from the battle's scene, the arena shows again with the guide's next step.
                    game.WaitUntil(s => s.Contains(PvpFlows.Arena) && BattleFlows.Label(s, PvpFlows.Arena + "/label_MyRankNum") != string.Empty, 60);
                    game.WaitFor("点击查看排名奖励", 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("排名越高，奖励越多");
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击关闭奖励");
                    game.Run("tap fingerBoxColl");
                    // With 200 arena points or more the guide goes on to the arena's shop.
                    game.WaitFor("再次点击竞技场");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("竞技场积分可以兑换物品");
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击兑换");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击购买");
                    game.WaitFor("goodsItem(Clone)", 30);
                    int score = player.player.score;
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击确定");
                    game.Run("tap fingerBoxColl");
                    // Bought; the arena's own guide is saved in its own field, and the main guide's step stays.
                    game.WaitUntil(s => player.player.score < score && player.extra.playerGuide.arena == 23, 30, "nothing was bought, or the step was not saved");
                    Assert.Equal(99, player.extra.playerGuide.bigStep);
                    game.WaitFor("点击关闭获得的物品", 30);
                    game.WaitFor("Prefab_Messager_Item(Clone)", 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击关闭兑换", 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("竞技场的引导结束了", 30);
                    game.Run("tap bgBoxColl");
                    game.WaitUntil(s => player.extra.playerGuide.arena == 32, 30, "the guide's end was not saved");
                }
                // After a restart the arena opens without its guide.
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.OpenArena("guide02");
                    Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", game.Run("show"));
                }
            }
        }

        [Fact]
        public void ThePetRadarsGuideCatchesItsPetInTheGuidedBattleAndPutsItOnThePetsLineup()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState player = Player(servers, "guide03");
                game.EnterHome("guide03");
                game.Press("OnClick_PetRadar");
                game.WaitFor("灵宠探测可以找到灵宠");
                game.Run("tap bgBoxColl");
                game.WaitFor("点击探测");
                game.Run("tap fingerBoxColl");
                // The guide's radar shows its own pet; the pet's gate opens for the guided battle (firstPetBattle).
                game.WaitFor("点击发现的灵宠");
                game.Run("wait 3");
                game.Run("tap fingerBoxColl");
                game.WaitFor("点击战斗，捕捉灵宠");
                game.Run("tap fingerBoxColl");
                // The battle waits for the guide's click to begin.
                game.WaitFor("点击开始战斗", 60);
                game.Run("tap fingerBoxColl");
                string screen = game.WaitUntil(s => s.Contains(BattleFlows.Victory) || s.Contains(BattleFlows.Fail), 240);
                Assert.Contains(BattleFlows.Victory, screen);
                game.WaitFor("nameLabel [label \"小灵狐\"]", 30);
                Assert.Contains(player.extra.petList, p => p.petId == 5);
                // Closing the caught pet leads to the pets' lineup, where the guide asks for the pet on stage.
                game.WaitUntil(s => game.Log.Contains("add event  SetClickBack"), 30, "the pet's screen took no click");
                game.Run("tap Prefab_GetSingleRole(Clone)/mask");
                game.WaitFor("点击让灵宠上阵", 60);
                Assert.Contains("Prefab_PetPreFight(Clone)", game.Run("show"));
                // The radar's own guide is saved in its own field.
                game.WaitUntil(s => player.extra.playerGuide.radar == 10, 30, "the radar's step was not saved");
                Assert.Equal(99, player.extra.playerGuide.bigStep);
                // The guide steps aside for the drag, which counts only on the second place.
                game.Run("tap fingerBoxColl");
                game.WaitUntil(s => !s.Contains("Prefab_NewbieGuide(Clone)") && Find(s, PetLineup + "/headGrid/5") != null, 30, "the guide did not step aside");
                Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", DropElsewhere(game, "headGrid/5", 0));
                game.Run("drag headGrid/5 " + Place(1));
                game.WaitFor("灵宠上阵后会在战斗中帮助你");
                game.Run("tap bgBoxColl");
                game.WaitFor("点击保存");
                // The guide's save (firstSavePetBattleArray) is the pets' own lineup.
                game.Run("tap fingerBoxColl");
                // Two requests: the guide's step (updateStep) may be answered before the lineup.
                game.WaitUntil(s => player.extra.playerGuide.radar == 13 && player.extra.playerDefaultRole.pIds.Count > 0, 30, "the radar's last step or the lineup was not saved");
                Assert.Equal(new[] { 0, 5, 0, 0 }, player.extra.playerDefaultRole.pIds);
                game.WaitFor("growthLabelList1 [label \"小灵狐 ");
            }
        }

        [Fact]
        public void TheCombineGuideRobsTheMissingFragmentAndCombinesTheNewPartner()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState player = Player(servers, "guide04");
                game.EnterHome("guide04");
                game.Press("OnClickCompound");
                game.WaitFor("碎片集齐就能合成新伙伴", 30);
                game.Run("tap bgBoxColl");
                game.WaitFor("点击仙灵");
                game.Run("tap fingerBoxColl");
                game.WaitFor("点击烈火名片");
                game.Run("tap fingerBoxColl");
                // The faery tab's eighth entry: one of its three pieces is short.
                string pieces = game.WaitFor("还差一块碎片，点击碎片");
                Assert.Contains("label_comName [label \"烈火名片\"]", pieces);
                Assert.Contains("num [label \"9/10\"]", pieces);
                game.Run("tap fingerBoxColl");
                game.WaitFor("点击抢夺，从其他玩家那里夺取碎片");
                game.Run("tap fingerBoxColl");
                // The guide's search (robView) finds the player holding the piece.
                game.WaitFor("Text [label \"点击抢夺\"]");
                Assert.Contains("label_tname [label \"小新\"]", game.WaitFor("Prefab_RobDebirs(Clone)", 30));
                game.Run("tap fingerBoxColl");
                Assert.Contains(BattleFlows.Victory, game.WaitUntil(s => s.Contains(BattleFlows.Victory) || s.Contains(BattleFlows.Fail), 240));
                Assert.Equal(1, Roles.Count(Player(servers, "guide01"), 3201));
                game.WaitFor("抢到碎片了，点击回到合成", 30);
                game.Run("tap fingerBoxColl");
                game.WaitFor("碎片集齐了，点击合成", 60);
                // The new screen opens on no tab in the player (its tab is its prefab toggle's): the guided card is chosen again.
                game.Run("send Prefab_Compound(Clone) OnClickFaeryButton");
                game.Run("tap 3200");
                game.Run("tap fingerBoxColl");
                Assert.Contains("roleName [label \"烈火\"]", game.WaitFor("恭喜获得新伙伴，点击返回", 30));
                Assert.Contains(player.extra.fighters, r => r.roleId == 20);
                Assert.Equal(0, Roles.Count(player, 3201));
                // The guide's last step leads home and ends it; its step is saved.
                game.Run("tap fingerBoxColl");
                game.WaitFor("Prefab_MainPage(Clone)", 60);
                game.WaitUntil(s => player.extra.playerGuide.combine == 11, 30, "the combine guide's end was not saved");
            }
        }

        [Fact]
        public void TheGmsPresetHouseIsVisitedFromTheFriendList()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHouse("dh01");
                game.HousePress("OnClickFriendButton");
                game.WaitFor("label_name [label \"琴音\"]");
                // The GM's entry comes first; its house is the guide's route (queryGmHouse), the preset of server.json.
                game.Run("send grid_friend/item_friend(Clone)#1 OnClickGoFriendsHome");
                string screen = game.WaitFor("label_houseName [label \"GM姐姐的娃娃屋\"]", 40);
                // Three pieces, the rocking chair counted again for its seat.
                Assert.Contains("label_furnitureCnt [label \"4/8\"]", screen);
            }
        }

        [Fact]
        public void TheGuidedLineupTakesTheTwoNewPartnersOnlyOnTheirPlacesAndSavesThem()
        {
            using (Servers servers = TestServers.Start())
            {
                PlayerState player = Player(servers, "guide05");
                // Every new player has partners 2 and 3 on stage (newplayer.battle.json, for the battles'
                // accounts), and an account's data only adds to a list: the guide's drags begin with them off it.
                player.extra.playerDefaultRole.rIds = new List<int> { 1, 0, 0, 0, 0, 0 };
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    // guide05 saved step 2,3: the guide resumes there, on the main screen.
                    game.EnterMain("guide05", "123456");
                    game.WaitFor("点击开始战斗，让新伙伴上阵", 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("把新伙伴拖到阵位上");
                    game.WaitUntil(s => Find(s, Lineup + "/grid/3") != null);
                    // The first partner (3) is taken only on the hint's place (1).
                    Assert.DoesNotContain("再把一位新伙伴拖到阵位上", DropElsewhere(game, "grid/3", 2));
                    game.Run("drag grid/3 " + Place(1));
                    game.WaitFor("再把一位新伙伴拖到阵位上");
                    game.Run("drag grid/2 " + Place(3));
                    game.WaitFor("点击保存阵容");
                    // The guide's save (saveBattleArray) sends nothing: the server puts the two partners on their places.
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击返回主界面");
                    game.WaitUntil(_ => player.extra.playerDefaultRole.rIds[3] == 2, 30, "the lineup was not saved");
                    Assert.Equal(new[] { 1, 3, 0, 2, 0, 0 }, player.extra.playerDefaultRole.rIds);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("Prefab_MainPage(Clone)");
                    game.WaitUntil(_ => player.extra.playerGuide.bigStep == 2 && player.extra.playerGuide.smallStep == 7, 30, "the guide's last step was not saved");
                }
            }
        }

        [Fact]
        public void SiSisGuidedLineupAfterAWonBattleTakesHerOnlyOnHerPlaceAndSavesIt()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState player = Player(servers, "guide06");
                // guide06 saved step 20,0: the next battle won brings SiSi (role 4), then leads home.
                game.EnterCampaign("guide06");
                game.OpenGate("item_normal(Clone)#1");
                game.FightToEnd(Victory);
                game.WaitFor("恭喜获得新伙伴寺寺", 60);
                game.Run("tap fingerBoxColl");
                game.WaitFor("点击返回主界面", 60);
                game.Run("tap fingerBoxColl");
                game.WaitFor("Prefab_MainPage(Clone)", 60);
                game.WaitUntil(_ => player.extra.playerGuide.bigStep == 20 && player.extra.playerGuide.smallStep == 0, 30, "step 20,0 was not saved");
                // The lineup takes up the guide at step 20,1.
                game.Run("wait 1.2");
                game.Run("send Prefab_MainPage(Clone) OnClick_PreFight");
                game.WaitFor("把寺寺拖到阵位上");
                game.WaitUntil(s => Find(s, Lineup + "/grid/4") != null);
                // She is taken only on her place (4).
                Assert.Contains("把寺寺拖到阵位上", DropElsewhere(game, "grid/4", 3));
                game.Run("drag grid/4 " + Place(4));
                game.WaitFor("寺寺上阵了");
                game.Run("tap bgBoxColl");
                game.WaitFor("点击缘分");
                game.Run("tap fingerBoxColl");
                Assert.Contains("relationName [label \"林间姐妹\"]", game.WaitFor("Prefab_luckyChance(Clone)"));
                game.WaitFor("同时上阵的伙伴有缘分加成");
                game.Run("tap bgBoxColl");
                game.WaitFor("点击返回阵容");
                game.Run("tap fingerBoxColl");
                game.WaitFor("点击保存阵容");
                // The guide's save (saveBattleChenSS) sends nothing: the server puts SiSi on her place.
                game.Run("tap fingerBoxColl");
                game.WaitUntil(_ => player.extra.playerDefaultRole.rIds[4] == 4, 30, "the lineup was not saved");
                Assert.Equal(new[] { 1, 2, 3, 0, 4, 0 }, player.extra.playerDefaultRole.rIds);
                game.WaitFor("[label \"点击返回\"]");
                game.Run("tap fingerBoxColl");
                game.WaitUntil(_ => player.extra.playerGuide.bigStep == 21 && player.extra.playerGuide.smallStep == 0, 30, "step 21,0 was not saved");
            }
        }

        [Fact]
        public void TheHouseGuideTeachesTheGesturesDecoratesVisitsTheGmsHouseAndEndsWithTheSetCards()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // guide07 has not seen the house guide (dollhouse 0): the house starts it at its first key step, 10,0.
                PlayerState player = Player(servers, "guide07");
                game.EnterHome("guide07");
                game.Press("OnClickDollHourse");
                game.WaitFor("这是你的娃娃屋，点击任意处，学习怎样看你的家", 60);
                game.Run("tap bgBoxColl");
                // Each gesture, once let go, moves the guide on (GuiderMouseUp); the house's first release is not counted.
                game.WaitFor("用手指拖动，移动视角");
                game.Run("drag 640 360 400 300");
                game.Run("drag 640 360 400 300");
                game.WaitFor("用两根手指缩放");
                game.Run("pinch 20");
                game.Run("touch 640 360");
                game.WaitFor("用两根手指旋转");
                game.Run("twist 30");
                game.Run("touch 640 360");
                game.WaitFor("点击装修，布置你的娃娃屋");
                game.WaitUntil(s => player.extra.playerGuide.dollhouse == 5, 30, "the gestures' end was not saved");
                game.GuidedDecoration();
                // Back in the house, the friend list and the GM's house as the guide shows it (queryGmHouse), without the counts.
                game.WaitFor("点击好友，去别人家看看", 60);
                game.Run("tap fingerBoxColl");
                game.WaitFor("label_name [label \"GM姐姐\"]");
                game.WaitFor("点击GM姐姐，参观她的娃娃屋");
                game.Run("tap fingerBoxColl");
                string screen = game.WaitFor("sprite_edit [sprite go home]");
                Assert.Contains("这是GM姐姐的娃娃屋，点击任意处继续", screen);
                Assert.DoesNotContain("label_furnitureCnt", screen);
                game.Run("tap bgBoxColl");
                game.WaitFor("点击回家");
                game.Run("tap fingerBoxColl");
                Assert.Contains("sprite_edit [sprite decorate]", game.WaitFor("点击图鉴，看看家私套装"));
                // The set cards in guided mode, then the furniture's info without its upgrade; the guide's end is saved.
                game.Run("tap fingerBoxColl");
                game.WaitFor("Prefab_CollFurnCards(Clone)");
                game.WaitFor("集齐一套家私，可以得到奖励，点击任意处继续");
                game.Run("tap bgBoxColl");
                game.WaitFor("家私卡越多，套装越容易集齐，点击任意处继续");
                game.Run("tap bgBoxColl");
                game.WaitFor("点击家私卡，查看家私");
                game.Run("tap fingerBoxColl");
                // The upgrade button is hidden before the info is filled in (SingleFurnitureInfoView.InitView).
                Assert.DoesNotContain("button_upgrade", game.WaitFor("label_name [label \"樱花摇椅\"]"));
                game.WaitFor("点击任意处，完成娃娃屋的引导");
                game.Run("tap bgBoxColl");
                game.WaitUntil(s => player.extra.playerGuide.dollhouse == 28 && !s.Contains("Prefab_NewbieGuide(Clone)"), 30, "the guide's end was not saved");
            }
        }

        [Fact]
        public void TheTaskPanelsGuideLeadsHomeToTheTasksAndEndsTheGuide()
        {
            using (Servers servers = TestServers.Start())
            {
                PlayerGuide saved = Player(servers, "guide22").extra.playerGuide;
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    // guide22 saved step 22,0: the guide resumes there on the first screen that opens it (not the
                    // main screen, past big step 9), and its next step leads back to the main screen.
                    game.OpenChallenges("guide22");
                    game.WaitFor("任务开放了", 30);
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击回到主界面");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击任务");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("Prefab_TaskAchievement(Clone)", 30);
                    game.WaitFor("引导结束了");
                    game.Run("tap bgBoxColl");
                    // The task panel reports the guide's end (40,0); the step the guide then saves (22,1) ends it too.
                    game.WaitUntil(_ => saved.bigStep == 22 && saved.smallStep == 1, 30, "the guide's end was not saved");
                    Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", game.Run("show"));
                }
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.EnterMain("guide22", "123456");
                    game.Run("wait 3");
                    Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", game.Run("show"));
                }
            }
        }

        [Fact]
        public void TheGoldAndExpChallengesGuidesLeadToTheirFirstStagesFight()
        {
            using (Servers servers = TestServers.Start())
            {
                PlayerState player = Player(servers, "guide23");
                foreach (var fb in new[] { new { name = "金币挑战", gateId = 10001 }, new { name = "经验挑战", gateId = 10002 } })
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.OpenChallenges("guide23");
                    game.EnterChallenge(fb.name);
                    game.WaitFor(fb.name + "可以获得大量", 30);
                    game.Run("tap bgBoxColl");
                    // The guide leads back through the challenges' screen to its own.
                    game.WaitFor("点击挑战");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击" + fb.name, 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击第一关，开始挑战", 30);
                    game.WaitFor("gateItem(Clone)", 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor(BattleFlows.Battle, 60);
                    Assert.Equal(fb.gateId, player.challengeBattle.gateId);
                    Assert.Equal(0, player.challengeBattle.mode);
                }
                Assert.Equal(1, player.extra.playerGuide.goldFb);
                Assert.Equal(1, player.extra.playerGuide.expFb);
            }
        }

        [Fact]
        public void TheStarPveGuideFlipsALuckyCardThenABattleCard()
        {
            using (Servers servers = TestServers.Start())
            {
                PlayerState player = Player(servers, "guide23");
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.OpenChallenges("guide23");
                    game.EnterChallenge("星级副本");
                    game.WaitFor("星级副本里可以翻牌拿奖励", 30);
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击翻开第一张牌");
                    game.WaitFor("cardGo(Clone)", 30);
                    // The guide's cards (newbieGuideOpenLucky, newbieGuideOpenBattle): a lucky card first, a battle card second.
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("翻到了幸运牌");
                    game.WaitFor("Prefab_Messager_Item(Clone)", 30);
                    Assert.Equal(40, player.star.cardList[0].state);
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击关闭");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击翻开第二张牌");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("战斗牌要打败守卫");
                    game.WaitUntil(s => player.star.cardList[1].state == 20 && s.Contains("topIcon [sprite icon_battle]"), 30, "no battle card was flipped");
                    Assert.Equal(1, player.star.cardList[1].type);
                    game.Run("tap bgBoxColl");
                    game.WaitUntil(s => player.extra.playerGuide.starFb == 2 && !s.Contains("Prefab_NewbieGuide(Clone)"), 30, "the guide's end was not saved");
                }
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    // Its end saved (small step 2, whose first row is its last), star PvE opens without it.
                    game.OpenChallenges("guide23");
                    game.EnterChallenge("星级副本");
                    game.WaitFor("cardGo(Clone)", 30);
                    game.Run("wait 2");
                    Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", game.Run("show"));
                }
            }
        }

        [Fact]
        public void PhaseOneLeadsThroughItsGuidedBattlesAndPartnersToItsEndSavesEachStepAndResumesAfterARestart()
        {
            using (Servers servers = TestServers.Start())
            {
                PlayerState player = Player(servers, "phase01");
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    // phase01 saved step 3,0, a key step: the guide resumes there, on the main screen.
                    game.EnterMain("phase01", "123456");
                    game.WaitFor("点击副本，开始冒险", 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains("Prefab_TranscripSeason(Clone)") && s.Contains("点击第一章"));
                    game.Run("tap fingerBoxColl");
                    // The chapter's introduction moves the guide past 3,4 when the gates have come.
                    game.WaitUntil(s => s.Contains(Gates) && s.Contains("点击第一关"));
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击开始战斗");
                    game.Run("tap fingerBoxColl");
                    // The first attack waits for the guide: its lesson (3,7), then its click (3,8).
                    game.WaitUntil(s =>
                    {
                        if (s.Contains("Prefab_BattleDialogue(Clone)")) game.Run("send Prefab_BattleDialogue(Clone) Next");
                        return s.Contains(Battle) && s.Contains("伙伴会轮流出手攻击敌人");
                    }, 120);
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击攻击");
                    game.Run("tap fingerBoxColl");
                    game.PlayToEnd(Victory);
                    game.WaitUntil(_ => player.extra.playerGuide.bigStep == 3 && player.extra.playerGuide.smallStep == 8, 30, "step 3,8 was not saved");
                    game.WaitFor("队伍升级了，点击关闭", 30);
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击确定，回到关卡");
                    game.Run("tap fingerBoxColl");
                    // Back on the gates, the guide leads to the first partner's equipment.
                    game.WaitUntil(s => s.Contains(Gates) && s.Contains("点击伙伴"), 60);
                    game.Run("wait 1");
                    game.Run("tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains("Prefab_Role(Clone)") && s.Contains("点击第一位伙伴"));
                    game.Run("wait 1");
                    game.Run("tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains("Prefab_RoleShow(Clone)") && s.Contains("点击装备"));
                    game.Run("wait 1");
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("点击升级装备");
                    game.Run("wait 1");
                    game.Run("tap fingerBoxColl");
                    // Gate 1's experience brought the team and its roles to level 2, which the piece may reach.
                    game.WaitFor("equipLevel [label \"LV2\"]", 30);
                    game.WaitFor("装备升级了");
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击返回");
                    game.Run("tap fingerBoxColl");
                    game.Run("wait 1");
                    game.Run("tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains(Gates) && s.Contains("[label \"点击副本\"]"));
                    game.WaitUntil(_ => player.extra.playerGuide.bigStep == 5 && player.extra.playerGuide.smallStep == 2, 30, "step 5,2 was not saved");
                    // Gate 2: a skill waits for the guide's click (5,6), then the team's level (5,7) and the first partner's skill (6-7).
                    Guided(game, "wait 1", "tap fingerBoxColl", "点击第二关", "wait 1", "tap fingerBoxColl", "点击开始战斗", "tap fingerBoxColl");
                    game.WaitUntil(s =>
                    {
                        if (s.Contains("Prefab_BattleDialogue(Clone)")) game.Run("send Prefab_BattleDialogue(Clone) Next");
                        return s.Contains(Battle) && s.Contains("点击释放技能");
                    }, 120);
                    game.Run("tap fingerBoxColl");
                    game.PlayToEnd(Victory);
                    Guided(game, "队伍升级了，点击关闭", "tap fingerBoxColl", "点击确定，回到关卡", "tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains(Gates) && s.Contains("点击伙伴"), 60);
                    Guided(game, "wait 1", "tap fingerBoxColl", "点击第一位伙伴", "wait 1", "tap fingerBoxColl", "点击技能", "wait 1", "tap fingerBoxColl",
                        "点击升级技能", "wait 1", "tap fingerBoxColl", "技能升级了", "lbLevel [label \"Lv 2\"]", "tap bgBoxColl", "点击返回", "tap fingerBoxColl", "wait 1", "tap fingerBoxColl");
                    game.WaitUntil(_ => player.extra.playerGuide.bigStep == 7 && player.extra.playerGuide.smallStep == 1, 30, "step 7,1 was not saved");
                    Assert.Equal(2, player.extra.fighters.Find(r => r.roleId == 1).skill1Level);
                }
                // After a restart the guide resumes at big step 7's key step, the campaign's button on the main screen:
                // gate 3 with the guide's helper, the second partner's fashion, and home, where phase one ends (phaseOneEnd after step 9,0).
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.EnterMain("phase01", "123456");
                    game.WaitUntil(s => s.Contains("Prefab_MainPage(Clone)") && s.Contains("[label \"点击副本\"]"), 30);
                    Guided(game, "wait 1", "tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains(Gates) && s.Contains("点击第三关"));
                    Guided(game, "wait 1", "tap fingerBoxColl", "点击开始战斗", "tap fingerBoxColl", "好友可以助战", "tap bgBoxColl", "点击第一位助战伙伴", "tap fingerBoxColl");
                    game.PlayToEnd(Victory);
                    Guided(game, "胜利了", "tap bgBoxColl", "点击确定，回到关卡", "tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains(Gates) && s.Contains("伙伴可以换上时装"), 60);
                    Guided(game, "tap bgBoxColl", "时装可以提升伙伴的属性", "tap bgBoxColl", "点击伙伴", "tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains("Prefab_Role(Clone)") && s.Contains("点击第二位伙伴"));
                    Guided(game, "wait 1", "tap fingerBoxColl");
                    game.WaitUntil(s => s.Contains("Prefab_RoleShow(Clone)") && s.Contains("点击时装"));
                    Guided(game, "wait 1", "tap fingerBoxColl", "点击购买时装", "wait 1", "tap fingerBoxColl", "点击关闭", "wait 1", "tap fingerBoxColl",
                        "点击穿上时装", "wait 1", "tap fingerBoxColl", "点击回到主界面", "wait 1", "tap fingerBoxColl");
                    game.WaitUntil(_ => player.guidePhaseOneEnded, 30, "phaseOneEnd was not sent");
                    Assert.Contains(player.extra.roleGarmentList, g => g.roleId == 2 && g.garmentId == 20201);
                    game.WaitUntil(s => s.Contains("Prefab_MainPage(Clone)") && s.Contains("新手引导的第一阶段完成了"), 60);
                    game.WaitUntil(_ => player.extra.playerGuide.bigStep == 9 && player.extra.playerGuide.smallStep == 0, 30, "step 9,0 was not saved");
                }
            }
        }
    }
}
