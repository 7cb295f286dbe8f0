// The game server's MagicShopHandler routes (TenLuckyDrawView): the magic shop's free draws and
// their waits, and draws of one or ten, paid in diamonds (MagicShop's prices), free, or with a
// ticket, from the weighted pools of server.json's "shop"."magicShop".
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class MagicShopHandler : Handler
    {
        /// <summary>The tickets that pay for ten draws (buy way 3): normal, premium.</summary>
        public const int NormalTicket = 18;
        public const int PremiumTicket = 19;

        private static readonly Random random = new Random();

        private JsonData Conf { get { return Store.Shop["magicShop"]; } }

        public MagicShop queryMagicShop(Session session)
        {
            PlayerState state = Player(session);
            long now = Store.Now;
            return new MagicShop
            {
                normalCountdown = Math.Max(0, state.extra.dailyInfo.normalOneFreeTime - now),
                normalTimes = state.extra.dailyInfo.normalOneNum,
                normalTotal = MagicShop.NORMAL_ONE_MAX_TIMES,
                premiumCountdown = Math.Max(0, state.extra.lastingInfo.premiumOneFreeTime - now),
                normalExchange = Roles.Count(state, NormalTicket),
                premiumExchange = Roles.Count(state, PremiumTicket)
            };
        }

        /// <summary>
        /// A draw: type 1 normal one, 2 normal ten, 3 premium one, 4 premium ten; way 1 diamonds,
        /// 2 free (the single draws, when their wait is over; normal ones a few times a day), 3 a
        /// ticket (the ten draws).
        /// </summary>
        public List<Award> buy(Session session, int type, int buyWay)
        {
            return Draw(session, type, buyWay, null);
        }

        /// <summary>A draw as buy makes it; a prize given (the guide's draws) takes the pools' place.</summary>
        public List<Award> Draw(Session session, int type, int buyWay, List<Award> prize)
        {
            PlayerState state = Player(session);
            if (type < MagicShop.NORMAL_ONE || type > MagicShop.PREMIUM_TEN) throw new ServerError(Shop.NoSuchGoods, "draw " + type);
            bool premium = type >= MagicShop.PREMIUM_ONE;
            bool ten = type == MagicShop.NORMAL_TEN || type == MagicShop.PREMIUM_TEN;
            lock (state)
            {
                long now = Store.Now;
                DailyInfo daily = state.extra.dailyInfo;
                LastingInfo lasting = state.extra.lastingInfo;
                switch (buyWay)
                {
                    case MagicShop.FREE_BUY:
                        if (ten) throw new ServerError(Shop.NotFreeYet);
                        if (premium)
                        {
                            if (lasting.premiumOneFreeTime > now) throw new ServerError(Shop.NotFreeYet);
                            lasting.premiumOneFreeTime = now + (int)Conf["premiumFreeWaitSeconds"] * 1000L;
                        }
                        else
                        {
                            if (daily.normalOneFreeTime > now || daily.normalOneNum >= MagicShop.NORMAL_ONE_MAX_TIMES) throw new ServerError(Shop.NotFreeYet);
                            daily.normalOneNum++;
                            daily.normalOneFreeTime = now + (int)Conf["normalFreeWaitSeconds"] * 1000L;
                        }
                        break;
                    case MagicShop.EXCHANGE_BUY:
                        if (!ten) throw new ServerError(Shop.NoSuchGoods, "draw " + type);
                        Roles.Take(state, premium ? PremiumTicket : NormalTicket, 1, null);
                        break;
                    default:
                        int price = new[] { 0, MagicShop.NORMAL_ONE_PRICE, MagicShop.NORMAL_TEN_PRICE, MagicShop.PREMIUM_ONE_PRICE, MagicShop.PREMIUM_TEN_PRICE }[type];
                        Shop.Pay(state, MallConst.COST_TYPE_DIAMOND, price);
                        break;
                }
                List<Award> pool = Store.To<List<Award>>(Conf[premium ? "premium" : "normal"]);
                List<int> weights = Store.To<List<int>>(Conf[premium ? "premiumWeights" : "normalWeights"]);
                var awards = new List<Award>();
                if (prize != null) awards.AddRange(prize);
                else for (int i = 0; i < (ten ? 10 : 1); i++)
                {
                    int roll = random.Next(weights.Sum());
                    int k = 0;
                    while (roll >= weights[k]) roll -= weights[k++];
                    awards.Add(new Award { type = pool[k].type, itemId = pool[k].itemId, num = pool[k].num });
                }
                if (premium) lasting.drawTimes += awards.Count;
                var packs = new List<Pack>();
                var roles = new List<PlayerRole>();
                Roles.Give(Store, state, awards, packs, roles);
                if (buyWay == MagicShop.EXCHANGE_BUY) packs.Add(state.extra.packList.First(p => p.goodsId == (premium ? PremiumTicket : NormalTicket)));
                Roles.Tell(session, state, packs, roles);
                session.Push("PushDailyInfo", daily);
                session.Push("PushLastingInfo", lasting);
                return awards;
            }
        }
    }
}
