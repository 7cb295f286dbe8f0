// The game server's MallTimeLimitHandler route: buying a time-limited privilege of the item mall
// (MallView), from server.json's "shop"."timeLimitMalls".
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class MallTimeLimitHandler : Handler
    {
        /// <summary>Buys a privilege on sale now: its cost paid, one of each of its goods (a comma list of item ids) given.</summary>
        public bool buy(Session session, int id)
        {
            PlayerState state = Player(session);
            long now = Store.Now;
            MallTimeLimit mall = Store.To<List<MallTimeLimit>>(Store.Shop["timeLimitMalls"])
                .FirstOrDefault(t => t.id == id && t.startTime <= now && now < t.endTime);
            if (mall == null) throw new ServerError(Shop.NoSuchGoods, id.ToString());
            lock (state)
            {
                Shop.Pay(state, mall.costType, mall.cost);
                var awards = mall.goodsId.Split(',').Select(g => new Award { type = Award.TYPE_ITEM, itemId = int.Parse(g), num = 1 });
                Shop.Tell(session, state, Shop.Give(Store, state, awards));
            }
            return true;
        }
    }
}
