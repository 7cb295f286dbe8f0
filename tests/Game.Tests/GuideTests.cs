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
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    // guide01 saved step 1,1, a key step: the guide resumes there on the main screen.
                    game.EnterMain("guide01", "123456");
                    game.WaitFor("这里是你的主界面，点击任意处继续", 30);
                    game.Run("tap bgBoxColl");
                    game.WaitFor("点击魔法屋，召唤新的伙伴");
                    Assert.Equal(1, Player(servers, "guide01").extra.playerGuide.smallStep);
                    // A step with a target takes only the finger's click.
                    game.Run("tap bgBoxColl");
                    game.Run("wait 1");
                    Assert.DoesNotContain("点击召唤一次", game.Run("show"));
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("Prefab_TenLuckyDraw(Clone)");
                    game.WaitFor("点击召唤一次");
                    Assert.Equal(2, Player(servers, "guide01").extra.playerGuide.smallStep);
                    // The guided draw (magicShopBuy1) is the shop's free draw.
                    game.Run("tap fingerBoxColl");
                    game.WaitFor("恭喜获得新伙伴，点击返回");
                    Assert.Equal(1, Player(servers, "guide01").extra.dailyInfo.normalOneNum);
                    Assert.Equal(3, Player(servers, "guide01").extra.playerGuide.smallStep);
                }
                // Step 1,3 is not a key step: after a restart the guide goes back to its group's key step.
                using (var game = new GameSession("wds", servers.HostUrl))
                {
                    game.EnterMain("guide01", "123456");
                    game.WaitFor("这里是你的主界面，点击任意处继续", 30);
                }
            }
        }
    }
}
