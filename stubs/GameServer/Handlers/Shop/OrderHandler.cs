// The game server's OrderHandler routes: the charge items and the player's VIP state
// (ChargeAndVIPView), charge orders (ChargeItem, ChargeSelectView) and their status
// (MessagerChargeView), the VIP level gift (VipItem) and the first-charge award (FirstChargeView).
// An order is created unpaid; the payment stand-ins never pay it (see Store.PayOrder).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class OrderHandler : Handler
    {
        /// <summary>The charge items (paid in money) and the player's VIP state.</summary>
        public object[] queryOrderMall(Session session)
        {
            PlayerState state = Player(session);
            return new object[] { state.extra.mallInfo.Where(m => m.costType == MallConst.COST_TYPE_RMB).ToList(), state.extra.vip };
        }

        private ShopOrder NewOrder(Session session, int mallId)
        {
            PlayerState state = Player(session);
            Mall mall = Shop.FindMall(state, mallId);
            if (mall.costType != MallConst.COST_TYPE_RMB) throw new ServerError(Shop.NoSuchGoods, mallId.ToString());
            return Store.NewOrder(state, mall);
        }

        /// <summary>An order for the SDK's or Alipay's pay: content is "count,unit,name,goods id", as LJ_LoginStrategy.Pay reads it.</summary>
        public OrderInfo createOrder(Session session, int payMode, int mallId, string imei)
        {
            ShopOrder order = NewOrder(session, mallId);
            Mall mall = Shop.FindMall(Player(session), mallId);
            return new OrderInfo
            {
                orderId = order.id,
                token = System.Guid.NewGuid().ToString("N"),
                sendType = 0,
                address = order.id.ToString(),
                content = mall.num + ",钻石," + mall.name + "," + mall.mallId
            };
        }

        /// <summary>An order for the SMS or card pay (ChargeSelectView): the order id, the time and the pay code.</summary>
        public SmsOrderInfo createSmsOrder(Session session, int payMode, int mallId, string imei)
        {
            ShopOrder order = NewOrder(session, mallId);
            return new SmsOrderInfo
            {
                appOrderid = order.id.ToString(),
                marketId = string.Empty,
                userLevel = Player(session).player.level,
                time = Store.Now,
                smsc = string.Empty,
                cpMallId = mallId
            };
        }

        public SmsOrderInfo createCsOrder(Session session, int payMode, int payType, int mallId, string imei)
        {
            return createSmsOrder(session, payMode, mallId, imei);
        }

        /// <summary>Whether the order is paid, and its charge item; the first look after the payment tells the client what it gave.</summary>
        public object[] queryOrderStatus(Session session, long orderId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                ShopOrder order = state.orders.FirstOrDefault(o => o.id == orderId);
                if (order == null) throw new ServerError(Shop.NoSuchOrder, orderId.ToString());
                if (order.paid && !order.told)
                {
                    order.told = true;
                    session.Push("PushChargeInfo", order.charge);
                    Shop.Tell(session, state, new List<Pack>());
                }
                return new object[] { order.paid, order.mallId };
            }
        }

        /// <summary>Buys the gift of a VIP level the player has reached, once, at the level's price.</summary>
        public object[] receiveVipBonus(Session session, int level)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Vip vip = state.extra.vip;
                if (state.player.vipLevel < level) throw new ServerError(Shop.NotEnoughVip);
                if (vip.vipBonus.Contains(level)) throw new ServerError(Shop.AlreadyReceived);
                VipConst conf = Shop.Vip(Store, level);
                Shop.Pay(state, conf.costType, conf.cost);
                List<Award> awards = Shop.Awards(conf.vipBonusInfo);
                vip.vipBonus.Add(level);
                Shop.Tell(session, state, Shop.Give(Store, state, awards));
                return new object[] { awards, vip };
            }
        }

        public List<Award> queryFirstCharge(Session session)
        {
            return Shop.Awards((string)Store.Shop["firstChargeAward"]);
        }

        /// <summary>The first-charge award, once the player has charged (firstCharge 1), once.</summary>
        public object[] receiveFirstCharge(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Vip vip = state.extra.vip;
                if (vip.firstCharge == 0) throw new ServerError(Shop.NotCharged);
                if (vip.firstCharge == 2) throw new ServerError(Shop.AlreadyReceived);
                List<Award> awards = queryFirstCharge(session);
                vip.firstCharge = 2;
                state.extra.lastingInfo.redPointInfo.hasFirstChargeAward = 0;
                Shop.Tell(session, state, Shop.Give(Store, state, awards));
                return new object[] { awards, vip };
            }
        }
    }
}
