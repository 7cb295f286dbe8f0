/*
 * Exercises the client's networking against in-process servers: energy recovery, heartbeats,
 * server pushes and reconnecting after a dropped connection. Each test starts the servers and a
 * game session, drives the client through scripted commands, and then reads or changes the
 * server's player and session objects directly. The test changes those objects in place, so a
 * change shows up on the server without any request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    public class NetTests
    {
        /// <summary>
        /// Looks up the account "hero01" and then its player state by account id. The test then
        /// holds the same object the server uses, so it can set fields on it or compare identity
        /// against it.
        /// </summary>
        private static PlayerState Hero(Servers servers)
        {
            return servers.Store.FindPlayer(servers.Store.FindAccount("hero01").id);
        }

        [Fact]
        public void EnergyRecoversOverTimeFromTheServer()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                Player player = Hero(servers).player;
                // engeryRecover is scaled by 1000 to match Store.Now's milliseconds. This moves
                // the last recovery back by ten whole intervals plus one second, and the extra
                // second makes the tenth interval complete rather than borderline. The label must
                // then read 110.
                player.lastEnergyRecoverTime = Store.Now - 10 * player.engeryRecover * 1000L - 1000;
                game.EnterMain("hero01", "123456");
                game.WaitFor("energyLabel [label \"110 / 200\"]");
                Assert.Equal(110, player.energy);
            }
        }

        [Fact]
        public void TheHeartbeatKeepsTheSessionAlive()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterMain("hero01", "123456");
                // Single both picks the session and asserts that the login opened exactly one.
                Session session = servers.Game.Sessions().Single();
                DateTime entered = DateTime.Now;
                // The game's clock (WaitForSeconds) falls behind on a loaded machine: wait up to 150 s.
                for (int i = 0; i < 30 && session.LastHeartbeat < entered; i++) game.Run("wait 5");
                // The assertion is strict, so it needs a heartbeat that arrived after login. A
                // heartbeat sent during login itself does not count.
                Assert.True(session.LastHeartbeat > entered);
            }
        }

        [Fact]
        public void ServerPushesChangeWhatTheScreenShows()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterMain("hero01", "123456");
                Session session = servers.Game.Sessions().Single();
                // startTime 0 and an endTime one hour ahead make the notice active now. The test
                // waits for its body text to appear on screen.
                var notice = new Notice { noticeId = 9, title = "活动", body = "周末双倍经验开启！", startTime = 0, endTime = Store.Now + 3600000, priority = 10, serverId = "1", channelId = "", delaySecond = 5, xtype = 1 };
                session.Push("PushNotice", new List<Notice> { notice });
                game.WaitFor("周末双倍经验开启！");
                // The gold is changed on the server's own player object, and then that object is
                // pushed. The label can only show 4321 if the client applies the push.
                session.Player.player.gold = 4321;
                session.Push("PushPlayerInfo", session.Player.player);
                game.WaitFor("goldLabel [label \"4321\"]");
            }
        }

        [Fact]
        public void ADroppedConnectionIsReconnectedAndTheRequestSentAgain()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterMain("hero01", "123456");
                // Closes the session on the server side. The client is not told about it until it
                // next uses the connection.
                servers.Game.Sessions().Single().Close();
                // Waits one second so the client sees the closed connection before the mail
                // request goes out.
                game.Run("wait 1");
                game.Run("send Prefab_MainPage(Clone) OnClick_Email");
                // A request into the lost connection times out ("Network interruption, retry?") or
                // fails to send ("Connection server error, retry"); retrying ends in a new connection.
                for (int i = 0; i < 3 && !game.Log.Contains("Reconnect server successfully!"); i++)
                {
                    // Each round waits up to 25 s for either retry prompt, and confirms it with
                    // OK. At most three rounds run, so the test ends even if the client never
                    // reconnects.
                    game.WaitFor(", retry", 25);
                    game.Run("send Prefab_Messager(Clone) ClickOK");
                    game.Run("wait 3");
                }
                Session session = servers.Game.Sessions().Single();
                // Assert.Same requires that the new session is bound to the very same player state
                // object. A freshly loaded copy would fail it.
                Assert.Same(Hero(servers), session.Player);
                Assert.Contains("Reconnect server successfully!", game.Log);
            }
        }
    }
}
