// The game server's MallHandler routes: the item mall (MallView), the goods shop (ShopMallView,
// GoodsAttribute), buying gold and energy (BuyGoldEnergyView) and asking a friend to pay
// (PayForAnother). The malls are the player's PlayerExtra.mallInfo; which screen shows one follows
// from its fields, as MallConst names them.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class MallHandler : Handler
    {
        private static bool OnSale(Mall m)
        {
            return m.display == MallConst.DISPLAY_GOOD && m.costType != MallConst.COST_TYPE_RMB;
        }

        /// <summary>The item mall: outfits, the time-limited privileges on sale now, chests, and the outfits the player has.</summary>
        public object[] queryItemAll(Session session)
        {
            PlayerState state = Player(session);
            List<Mall> malls = state.extra.mallInfo.Where(OnSale).ToList();
            long now = Store.Now;
            List<MallTimeLimit> limited = Store.To<List<MallTimeLimit>>(Store.Shop["timeLimitMalls"])
                .Where(t => t.startTime <= now && now < t.endTime).ToList();
            return new object[]
            {
                malls.Where(m => m.buyType == MallConst.BUY_TYPE_GARMENT).ToList(),
                limited,
                malls.Where(m => m.goodType == MallConst.GROUP_BOX).ToList(),
                state.extra.roleGarmentList
            };
        }

        /// <summary>The goods shop: the items and gifts on sale, with the player's buy counts.</summary>
        public List<Mall> queryMallGoods(Session session)
        {
            return Player(session).extra.mallInfo.Where(m => OnSale(m) && m.goodType != MallConst.GROUP_BOX
                && (m.buyType == MallConst.BUY_TYPE_ITEM || m.buyType == MallConst.BUY_TYPE_GIFT)).ToList();
        }

        /// <summary>Buys a mall's goods: within its VIP level, time and buy limit, paid in its currency.</summary>
        public List<Award> buyMallGood(Session session, int mallId, int num)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Mall mall = Shop.FindMall(state, mallId);
                if (!OnSale(mall) || num < 1) throw new ServerError(Shop.NoSuchGoods, mallId.ToString());
                if (mall.labelType == MallConst.LABEL_VIP && state.player.vipLevel < mall.limitVIP) throw new ServerError(Shop.NotEnoughVip);
                if (mall.hasLimitTime && (Store.Now < mall.limitStartTime || Store.Now >= mall.limitEndTime)) throw new ServerError(Shop.NoSuchGoods, mallId.ToString());
                if (mall.limitType != MallConst.LIMIT_NIL && mall.buyNum + num > mall.limitNum) throw new ServerError(Shop.SoldOut);
                Shop.Pay(state, mall.costType, mall.cost * num);
                mall.buyNum += num;
                List<Award> awards = Shop.Goods(mall, num);
                Shop.Tell(session, state, Shop.Give(Store, state, awards));
                return awards;
            }
        }

        /// <summary>Buys from the item mall (one outfit or chest), as buyMallGood does.</summary>
        public bool buy(Session session, int mallId, int num)
        {
            buyMallGood(session, mallId, num);
            return true;
        }

        /// <summary>
        /// The day's next purchase of gold or energy: the mall of that purchase number (ids from 101
        /// or 201, the last one after them), within the VIP level's daily count.
        /// </summary>
        private DailyInfo BuyTimes(Session session, int times, bool gold)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                DailyInfo daily = state.extra.dailyInfo;
                int bought = gold ? daily.buyGoldTimes : daily.buyEnergyTimes;
                VipConst vip = Shop.Vip(Store, state.player.vipLevel);
                if (times != bought + 1 || bought >= (gold ? vip.buyGold : vip.buyEnergy)) throw new ServerError(Shop.NoTimesLeft);
                int first = gold ? 101 : 201;
                Mall mall = state.extra.mallInfo.FirstOrDefault(m => m.mallId == first + bought)
                    ?? state.extra.mallInfo.Last(m => m.mallId > first - 1 && m.mallId < first + 99);
                Shop.Pay(state, mall.costType, mall.cost);
                if (gold) daily.buyGoldTimes++;
                else daily.buyEnergyTimes++;
                Shop.Tell(session, state, Shop.Give(Store, state, Shop.Goods(mall, 1)));
                return daily;
            }
        }

        public DailyInfo buyGold(Session session, int times)
        {
            return BuyTimes(session, times, true);
        }

        public DailyInfo buyEnergy(Session session, int times)
        {
            return BuyTimes(session, times, false);
        }
    }
}
