using GameServer;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginButtonAnsweredByAndroidOpensServerSelectWithTheAgreement()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.YoLogin("hero01", "123456");
                string screen = game.WaitFor("点击同意用户协议");
                Assert.Contains("一、本游戏的账号归注册者本人使用。", screen);
                Assert.Contains("三区 风暴之眼", screen);
            }
        }

        [Fact]
        public void EnteringTheGameShowsThePlayerFromTheServer()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.EnterMain("hero01", "123456");
                Assert.Contains("playerName [label \"冰雪女王\"]", screen);
                Assert.Contains("goldLabel [label \"5000\"]", screen);
                Assert.Contains("diamondLabel [label \"100\"]", screen);
            }
        }
    }
}
