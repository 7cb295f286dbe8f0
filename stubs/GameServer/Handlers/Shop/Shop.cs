// What the shop's routes keep and share: the charge orders (created unpaid; only a test's own call,
// Store.PayOrder, marks one paid, as the payment service's notice would), the shop's part of
// server.json ("shop": time-limited malls, the first-charge award, the magic shop), and paying a
// cost from the player's gold or diamonds and giving awards to the player and the pack, with the
// pushes that tell the client. The malls on sale are each player's PlayerExtra.mallInfo
// (newplayer.shop.json), which also carries the player's buy counts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed class ShopOrder
    {
        public long id;
        public int mallId;
        public bool paid;
        /// <summary>Whether the client was told of the payment (PushChargeInfo).</summary>
        public bool told;
        /// <summary>What the payment gave: the diamonds and whether they were doubled.</summary>
        public ChargeInfo charge;
    }

    public sealed partial class PlayerState
    {
        public readonly List<ShopOrder> orders = new List<ShopOrder>();
    }

    public sealed partial class Store
    {
        private long nextOrderId = 880001;

        public JsonData Shop { get { return Server["shop"]; } }

        public ShopOrder NewOrder(PlayerState state, Mall mall)
        {
            lock (sync)
            {
                var order = new ShopOrder { id = nextOrderId++, mallId = mall.mallId };
                state.orders.Add(order);
                return order;
            }
        }

        /// <summary>
        /// The payment service's notice that an order is paid: the diamonds, the VIP level and the
        /// first charge are given now, and the client is told at its next look at the order. Only
        /// tests call this; the payment stand-ins always answer unpaid.
        /// </summary>
        public void PayOrder(long orderId)
        {
            PlayerState state = AllPlayers().First(p => p.orders.Any(o => o.id == orderId));
            lock (state)
            {
                ShopOrder order = state.orders.First(o => o.id == orderId);
                if (order.paid) return;
                order.paid = true;
                order.charge = GameServer.Shop.Charge(this, state, GameServer.Shop.FindMall(state, order.mallId));
            }
        }
    }

    public static class Shop
    {
        public const int NotEnoughGold = 10007;
        public const int NotEnoughDiamond = 10009;
        public const int NotEnoughVip = 10035;
        public const int NotEnoughItems = 20003;
        /// <summary>The shop's own error codes, whose texts are ExceptionEntity rows (ExceptionEntity.shop.json).</summary>
        public const int SoldOut = 40001;
        public const int NoSuchGoods = 40002;
        public const int NoTimesLeft = 40003;
        public const int AlreadyReceived = 40004;
        public const int NoSuchOrder = 40005;
        public const int NotCharged = 40006;
        public const int NotFreeYet = 40007;

        public const long Day = 24L * 3600 * 1000;

        public static Mall FindMall(PlayerState state, int mallId)
        {
            Mall mall = state.extra.mallInfo.FirstOrDefault(m => m.mallId == mallId);
            if (mall == null) throw new ServerError(NoSuchGoods, mallId.ToString());
            return mall;
        }

        public static VipConst Vip(Store store, int level)
        {
            return store.Table<VipConst>().First(v => v.vipLevel == level);
        }

        /// <summary>Takes a cost from the player, or refuses it with the code the client knows for too little.</summary>
        public static void Pay(PlayerState state, int costType, int amount)
        {
            switch (costType)
            {
                case MallConst.COST_TYPE_DIAMOND:
                    Roles.PayDiamond(state, amount);
                    break;
                case MallConst.COST_TYPE_GOLD:
                    Roles.PayGold(state, amount);
                    break;
                default:
                    throw new ServerError(NoSuchGoods, "cost type " + costType);
            }
        }

        /// <summary>Gives awards to the player and the pack; the packs that changed are returned.</summary>
        public static List<Pack> Give(Store store, PlayerState state, IEnumerable<Award> awards)
        {
            var changed = new List<Pack>();
            Roles.Give(store, state, awards, changed, null);
            return changed;
        }

        /// <summary>Tells the client the player's new values and the packs that changed.</summary>
        public static void Tell(Session session, PlayerState state, List<Pack> packs)
        {
            Roles.Tell(session, state, packs, null);
        }

        public static List<Award> Awards(string text)
        {
            return GoodsAttribute.stringToAwardList(text);
        }

        /// <summary>What one mall buy gives: the goods times the count, or a gift's contents.</summary>
        public static List<Award> Goods(Mall mall, int count)
        {
            switch (mall.buyType)
            {
                case MallConst.BUY_TYPE_GIFT:
                    return Enumerable.Range(0, count).SelectMany(i => Awards(mall.tinyAwardConfig.awardInfo)).ToList();
                case MallConst.BUY_TYPE_GOLD:
                    return new List<Award> { new Award { type = Award.TYPE_GOLD, num = mall.num * count } };
                case MallConst.BUY_TYPE_ENERGY:
                    return new List<Award> { new Award { type = Award.TYPE_PLAYER_ENERGY, num = mall.num * count } };
                default:
                    return new List<Award> { new Award { type = Award.TYPE_ITEM, itemId = mall.goodsId, num = mall.num * count } };
            }
        }

        /// <summary>
        /// A paid charge: its diamonds (doubled the first time for a "double" item), the sum charged
        /// and the VIP level it reaches, the month card's days, and the first charge's award made
        /// claimable.
        /// </summary>
        public static ChargeInfo Charge(Store store, PlayerState state, Mall mall)
        {
            Player player = state.player;
            Vip vip = state.extra.vip;
            bool first = !vip.charge.Contains(mall.mallId);
            bool doubled = first && mall.goodType == MallConst.RECHARGE_DOUBLE_ITEM;
            int diamond = doubled ? mall.num * 2 : mall.num;
            player.diamond += diamond;
            player.sumCharge += mall.num;
            player.vipLevel = Math.Max(player.vipLevel, store.Table<VipConst>().Where(v => v.totalRecharge <= player.sumCharge).Max(v => v.vipLevel));
            if (first) vip.charge.Add(mall.mallId);
            if (mall.mallId == MallConst.ID_MONTH_CARD)
            {
                vip.monthCard = Math.Max(vip.monthCard, Store.Now) + (int)store.Shop["monthCardDays"] * Day;
            }
            if (vip.firstCharge == 0)
            {
                vip.firstCharge = 1;
                state.extra.lastingInfo.redPointInfo.hasFirstChargeAward = 1;
            }
            return new ChargeInfo { diamond = diamond, mallId = mall.mallId, monthCard = mall.mallId == MallConst.ID_MONTH_CARD ? 1 : 0, hasDouble = doubled };
        }
    }
}
