// The game server's ArenaMallHandler routes for the arena's shop and PvpMatchMallHandler's for the
// team battle's: the goods (server.json's pvp part) and those bought since the last refresh, a buy
// paid in arena points or team battle tokens (once a refresh), and a refresh paid in apples or tokens.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class ArenaMallHandler : Handler
    {
        public object[] queryArenaList(Session session)
        {
            PlayerState state = Player(session);
            return new object[] { Pvps.Goods(Store, "arenaMall"), state.arenaShop.bought.ToList() };
        }

        /// <summary>All goods on sale again, for apples.</summary>
        public List<int> refreshArena(Session session)
        {
            PlayerState state = Player(session);
            int cost = (int)Store.PvpRules["arena"]["refreshCost"];
            if (state.player.apple < cost) throw new ServerError(Pvps.NotEnoughApples);
            state.player.apple -= cost;
            state.arenaShop.bought.Clear();
            Shop.Tell(session, state, new List<Pack>());
            return state.arenaShop.bought.ToList();
        }

        public List<Award> buyArena(Session session, int mallId)
        {
            PlayerState state = Player(session);
            Mall mall = Pvps.Goods(Store, "arenaMall").FirstOrDefault(m => m.mallId == mallId);
            if (mall == null) throw new ServerError(Shop.NoSuchGoods, mallId.ToString());
            return PvpShops.Buy(Store, session, state, state.arenaShop, mall, () => state.player.score, v => state.player.score = v, Pvps.NotEnoughScore);
        }

        /// <summary>The guide's first buy: the first goods not bought yet.</summary>
        public List<Award> firstBuyArena(Session session)
        {
            PlayerState state = Player(session);
            Mall mall = Pvps.Goods(Store, "arenaMall").First(m => !state.arenaShop.bought.Contains(m.mallId));
            return buyArena(session, mall.mallId);
        }
    }

    public sealed partial class PvpMatchMallHandler : Handler
    {
        public object[] queryPvpMatchList(Session session)
        {
            PlayerState state = Player(session);
            return new object[] { Pvps.Goods(Store, "matchMall"), state.matchShop.bought.ToList() };
        }

        /// <summary>All goods on sale again, for tokens.</summary>
        public List<int> refreshPvpMatch(Session session)
        {
            PlayerState state = Player(session);
            int cost = (int)Store.PvpRules["teamBattle"]["refreshCost"];
            if (state.player.pvpMatchToken < cost) throw new ServerError(Pvps.NotEnoughTokens);
            state.player.pvpMatchToken -= cost;
            state.matchShop.bought.Clear();
            Shop.Tell(session, state, new List<Pack>());
            return state.matchShop.bought.ToList();
        }

        public List<Award> buyPvpMatch(Session session, int mallId)
        {
            PlayerState state = Player(session);
            Mall mall = Pvps.Goods(Store, "matchMall").FirstOrDefault(m => m.mallId == mallId);
            if (mall == null) throw new ServerError(Shop.NoSuchGoods, mallId.ToString());
            return PvpShops.Buy(Store, session, state, state.matchShop, mall, () => state.player.pvpMatchToken, v => state.player.pvpMatchToken = v, Pvps.NotEnoughTokens);
        }
    }

    public static class PvpShops
    {
        /// <summary>One buy of the goods: once a refresh, its cost taken from the shop's currency.</summary>
        public static List<Award> Buy(Store store, Session session, PlayerState state, PvpShop shop, Mall mall,
            System.Func<int> money, System.Action<int> setMoney, int notEnough)
        {
            if (shop.bought.Contains(mall.mallId)) throw new ServerError(Shop.SoldOut);
            if (money() < mall.cost) throw new ServerError(notEnough);
            setMoney(money() - mall.cost);
            shop.bought.Add(mall.mallId);
            List<Award> awards = Shop.Goods(mall, 1);
            Shop.Tell(session, state, Shop.Give(store, state, awards));
            return awards;
        }
    }
}
