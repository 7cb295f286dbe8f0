using GameServer;

namespace Game.Tests
{
    /// <summary>The shop's part of the servers' state, and what a user does on the way to a shop.</summary>
    public static class ShopFlows
    {
        /// <summary>hero01's player on the game server, to set what a test starts with and read what it ends with.</summary>
        public static PlayerState Hero(this Servers servers)
        {
            return servers.Store.FindPlayer(servers.Store.FindAccount("hero01").id);
        }

        /// <summary>From the main screen, the charge screen's charge items (the main screen's diamond button).</summary>
        public static string OpenCharge(this GameSession game)
        {
            game.EnterMain("hero01", "123456");
            game.Run("send Prefab_MainPage(Clone) OnClick_Gem");
            return game.WaitFor("ChargeItemPrefab(Clone)");
        }
    }
}
