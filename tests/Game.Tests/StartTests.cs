/*
 * xUnit tests that drive a GameSession on the wds channel through text commands, then check its
 * screen dump and its log. They cover the login screen and intro movie at start, a resource update
 * from TestServers, background music per screen, and the quit prompt on the back key.
 */
using System.IO;
using GameServer;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheLoginScreenOfTheChannel()
        {
            using (var game = new GameSession("wds"))
            {
                // This waits a fixed two seconds instead of for a marker, so the screen is dumped
                // after start-up however it went.
                game.Run("wait 2");
                string screen = game.Run("show");
                Assert.Contains("panelYoLogin", screen);
                Assert.DoesNotContain("Exception:", game.Log);
            }
        }

        [Fact]
        public void TheIntroMoviePlaysBeforeTheLoginScreen()
        {
            using (var game = new GameSession("wds", intro: true))
            {
                // The login panel is awaited first, so the movie call must already be in the log
                // once login appears.
                game.WaitFor("panelYoLogin");
                Assert.Contains("Handheld.PlayFullScreenMovie OP.mp4", game.Log);
            }
        }

        [Fact]
        public void TheResourceUpdateIsUnpackedAndTheAppRestartsWithIt()
        {
            // The nested using statements dispose the session before the servers.
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.YoLogin("hero01", "123456");
                game.TakeUpdate();
                // The version label must match the store's resource version.
                Assert.Contains("label_version [label \"" + servers.Store.Resources.Version + "\"]", game.Run("show"));
                Assert.True(File.Exists(Path.Combine(game.DataPath, "Res/Xml/GateDefine.xml")));
                // A second login after the restart must reach the notice text.
                game.YoLogin("hero01", "123456");
                Assert.Contains("点击关闭公告", game.WaitFor("label_noticeContent"));
            }
        }

        [Fact]
        public void TheMusicOfTheScreenPlays()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.YoLogin("hero01", "123456");
                game.TakeUpdate();
                game.WaitFor("audio Login_background playing");
                game.YoLogin("hero01", "123456");
                game.StartOn("一区 冰雪之城");
                // The main-screen music gets 20 as its wait argument.
                game.WaitFor("audio Main_background playing", 20);
            }
        }

        [Fact]
        public void TheBackKeyAsksBeforeTheAppQuits()
        {
            using (var game = new GameSession("wds"))
            {
                game.WaitFor("panelYoLogin");
                game.Run("key Escape");
                Assert.Contains("确定要退出游戏吗？", game.WaitFor("确定要退出游戏吗？"));
                // After OK is clicked, the one-second wait gives the session time to log the quit
                // call.
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.Run("wait 1");
                Assert.Contains("Application.Quit", game.Log);
            }
        }
    }
}
