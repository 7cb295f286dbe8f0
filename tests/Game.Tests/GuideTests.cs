using GameServer;
using Xunit;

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
        public void ThePetRadarsGuideCatchesItsPetInTheGuidedBattleAndLeadsToThePetsLineup()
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
    }
}
