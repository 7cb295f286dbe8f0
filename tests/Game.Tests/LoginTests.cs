/*
 * Each test starts fresh TestServers and a GameSession on them, disposed by nested using blocks,
 * and drives the login flow through player commands such as YoLogin, TypedLogin, Register and Run
 * with send, tap, type or wait. WaitFor blocks until the screen text contains a marker and returns
 * that screen, so assertions read the same screen the marker appeared on. Outcomes are checked
 * twice: on the screen and in the server's state through servers.Store or servers.Game.
 */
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
                // The "wds" session logs in with YoLogin, then the agreement body must be on the
                // screen that first shows the agree prompt.
                game.YoLogin("hero01", "123456");
                Assert.Contains("一、本游戏的账号归注册者本人使用。", game.WaitFor("点击同意用户协议"));
                // The server-select screen must list this server once the agreement is shown.
                game.WaitFor("三区 风暴之眼");
            }
        }

        [Fact]
        public void TypedAccountsAreKeptInTheAccountList()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("std", servers.HostUrl))
            {
                // A four-character password breaks the six-to-ten rule that the message states, so
                // no request gets past this check.
                game.TypedLogin("test01", "1234");
                Assert.Contains("密码须为6到10位字母、数字或下划线", game.WaitFor("密码须为"));
                // The account exists but the password differs, so the failure message carries the
                // wrong-password reason.
                game.TypedLogin("test01", "654321");
                Assert.Contains("Landing failed! 密码错误", game.WaitFor("Landing failed!"));
                // The message box is closed before the next attempt so the login screen takes
                // input again.
                game.Run("send Prefab_Messager(Clone) ClickNot");
                game.TypedLogin("test01", "123456");
                game.WaitFor("点击同意用户协议");
                // Changing account returns to the login screen, where a second account is typed
                // in.
                game.Run("send Prefab_SelectServiece(Clone) OnClickChangeAccount");
                game.TypedLogin("hero01", "123456");
                game.WaitFor("点击同意用户协议");
                game.Run("send Prefab_SelectServiece(Clone) OnClickChangeAccount");
                // After the second account change the password field holds "123456", the last
                // password entered.
                game.WaitFor("input_password [input \"123456\"]");
                // Opening the drop-down must list both accounts typed in this run, test01 and
                // hero01.
                game.Run("tap populist");
                string list = game.WaitFor("Drop-down List");
                Assert.Contains("test01", list);
                Assert.Contains("hero01", list);
            }
        }
    
        [Fact]
        public void RegisteringAnAccountLogsItIn()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("std", servers.HostUrl))
            {
                // The register button is sent to the login prefab only once that screen is up.
                game.WaitFor("input_password");
                game.Run("send Prefab_Load(Clone) OnClickRegisterButton");
                // The confirmation differs from the password, so registration stops before it
                // reaches the store.
                game.Register("newbie1", "123456", "654321");
                Assert.Contains("两次输入的密码不一致", game.WaitFor("两次输入"));
                // test01 is already in the store, so the server refuses it.
                game.Register("test01", "123456", "123456");
                Assert.Contains("注册失败：账号已存在", game.WaitFor("注册失败"));
                // Letters, digits and the underscore, in the password and its confirmation alike.
                game.Register("newbie1", "qwe_123", "qwe_123");
                Assert.Contains("账号注册成功", game.WaitFor("账号注册成功"));
                game.WaitFor("点击同意用户协议");
                // The store keeps the password exactly as typed, underscore included.
                Assert.Equal("qwe_123", servers.Store.FindAccount("newbie1").password);
            }
        }

        [Fact]
        public void AGuestAccountIsMadeThenBoundToANameOfItsOwn()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("std", servers.HostUrl))
            {
                game.WaitFor("input_password");
                game.Run("send Prefab_Load(Clone) OnClickTryPlayButton");
                game.WaitFor("点击同意用户协议");
                // In a fresh store the guest account gets this name, and it is marked as a guest.
                Account guest = servers.Store.FindAccount("游客1000000001");
                Assert.True(guest.guest);
                game.Run("send Prefab_SelectServiece(Clone) OnClickChangeAccount");
                // The login screen shows the guest's name after the account change, which the bind
                // button then acts on.
                game.WaitFor("userName [label \"游客1000000001\"]");
                game.Run("send Prefab_Load(Clone) OnClickBindAccountButton");
                game.Register("bound01", "abcdef", "abcdef");
                Assert.Contains("账号绑定成功", game.WaitFor("账号绑定成功"));
                game.WaitFor("点击同意用户协议");
                // Binding renames the same Account object rather than creating a new one, and
                // clears its guest flag.
                Assert.Same(guest, servers.Store.FindAccount("bound01"));
                Assert.False(guest.guest);
            }
        }

        [Fact]
        public void ANewAccountCreatesItsPlayerWithARandomName()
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
                // An empty name is refused before any player is created.
                game.Run("type inputName ");
                game.Run("tap Prefab_Server(Clone)");
                Assert.Contains("昵称不能为空！", game.WaitFor("昵称不能为空"));
                game.Run("send Prefab_Messager(Clone) ClickNot");
                // This name is already taken by a player in the store.
                game.Run("type inputName 冰雪女王");
                game.Run("tap Prefab_Server(Clone)");
                Assert.Contains("该名字已被使用", game.WaitFor("该名字已被使用"));
                game.Run("send Prefab_Messager(Clone) ClickNot");
                game.Run("send Prefab_Server(Clone) RandomName");
                // RandomName writes into inputName; the new name is read back from the input's
                // shown value.
                string name = System.Text.RegularExpressions.Regex.Match(game.Run("show"), "inputName \\[input \"(.+)\"\\]").Groups[1].Value;
                Assert.NotEqual("冰雪女王", name);
                game.Run("tap Prefab_Server(Clone)");
                // A new player starts the newbie guide with its introduction.
                game.WaitFor("Prefab_GuiderAside(Clone)");
                // The player stored for test01's account id carries the random name that was
                // shown.
                Assert.Equal(name, servers.Store.FindPlayer(servers.Store.FindAccount("test01").id).player.name);
            }
        }

        [Fact]
        public void TheChannelSdkLogsTheChannelAccountIn()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("std", servers.HostUrl, quickSdk: true))
            {
                game.WaitFor("New Game Object");
                game.Run("wait 1");
                // The SDK's login callback is delivered as a JSON message to its object, which
                // logs in or creates the channel account by uid.
                game.Run("send \"New Game Object\" onQuickSDKMessage {\"callback\":\"onLoginSuccess\",\"uid\":\"qk2001\",\"userName\":\"qk2001\",\"token\":\"t1\"}");
                game.WaitFor("点击同意用户协议");
                // The store now holds an account under the channel uid.
                Assert.NotNull(servers.Store.FindAccount("qk2001"));
            }
        }

        [Fact]
        public void ANewAppVersionOpensItsDownloadAndQuits()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // The server reports a newer app version than the client's before login.
                servers.Store.Server["appVersion"] = "2.1.0";
                game.YoLogin("hero01", "123456");
                game.WaitFor("点击同意用户协议");
                game.Run("tap mask");
                game.Run("tap mask");
                Assert.Contains("发现新版本", game.WaitFor("发现新版本"));
                game.Run("send Prefab_Messager(Clone) ClickNot");
                game.Run("wait 1");
                // Declining the update still opens the store's appUrl and then quits, both seen in
                // the session log.
                Assert.Contains("Application.OpenURL " + servers.Store.Server["appUrl"], game.Log);
                Assert.Contains("Application.Quit", game.Log);
            }
        }

        [Fact]
        public void AServerUnderMaintenanceCannotBeEntered()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.YoLogin("hero01", "123456");
                game.StartOn("三区 风暴之眼");
                Assert.Contains("服务器维护中", game.WaitFor("服务器维护中"));
                // No game session was opened on the game server.
                Assert.Empty(servers.Game.Sessions());
            }
        }

        [Fact]
        public void AServerThatCannotBeReachedSaysSoAndCanBeTriedAgain()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.YoLogin("hero01", "123456");
                game.TakeUpdate();
                game.YoLogin("hero01", "123456");
                // The game server is stopped before the start press, so the connection fails.
                servers.Game.Stop();
                game.StartOn("一区 冰雪之城");
                // The failure message is shown with no Mask(Clone) left over it, so the screen
                // still takes input.
                Assert.DoesNotContain("Mask(Clone)", game.WaitFor("无法连接服务器，请检查网络后重试"));
                game.Run("send Prefab_Messager(Clone) ClickOK");
                servers.Game.Start();
                // A start within 5 seconds of the last one is refused.
                game.Run("wait 5");
                game.Run("send Prefab_SelectServiece(Clone) OnClickStartGameButton");
                // After the restart the same server-select screen reaches the main page, given a
                // longer wait.
                game.WaitFor("Prefab_MainPage(Clone)", 20);
            }
        }
    }
}
