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
                Assert.Equal(1, Player(servers, "test01").extra.playerGuide.bigStep);
                Assert.Equal(1, Player(servers, "test01").extra.playerGuide.smallStep);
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
                    Assert.Equal(1, player.extra.playerGuide.smallStep);
                    // A step with a target takes only the finger's click.
                    game.Run("tap bgBoxColl");
                    game.Run("wait 1");
                    Assert.DoesNotContain("点击召唤一次", game.Run("show"));
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("Prefab_TenLuckyDraw(Clone)");
                    game.WaitFor("点击召唤一次");
                    Assert.Equal(2, player.extra.playerGuide.smallStep);
                    // The guided draws (magicShopBuy1, magicShopBuy2) are the shop's free draws, each bringing a new partner.
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("恭喜获得新伙伴，点击返回");
                    Assert.Equal(1, player.extra.dailyInfo.normalOneNum);
                    Assert.Equal(3, player.extra.playerGuide.smallStep);
                    PartnerShown(game, 1);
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
                    game.WaitFor("Prefab_preFight(Clone)");
                    Assert.Equal(2, player.extra.playerGuide.bigStep);
                    Assert.Equal(3, player.extra.playerGuide.smallStep);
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
    }
}
