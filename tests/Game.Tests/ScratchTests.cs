using System.IO;
using GameServer;
using Xunit;

namespace Game.Tests
{
    public class ScratchTests
    {
        [Fact]
        public void Scratch()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterMain("hero01", "123456");
                game.Run("wait 2");
                foreach (Session s in servers.Game.Sessions()) s.Close();
                game.Run("wait 2");
                game.Run("send Prefab_MainPage(Clone) OnClick_Email");
                game.Run("wait 3");
                game.Run("send Prefab_MainPage(Clone) OnClick_Task");
                game.Run("wait 20");
                File.WriteAllText("/tmp/scratch1.out", game.Run("show"));
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.Run("wait 20");
                File.WriteAllText("/tmp/scratch2.out", game.Run("show"));
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.Run("wait 10");
                File.WriteAllText("/tmp/scratch.out", game.Run("show") + "\n--- log ---\n" + game.Log);
            }
        }
    }
}
