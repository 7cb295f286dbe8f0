// The game server's ActivityHandler routes of the activity centre (ActivityCenterView): the growth
// fund, cumulative charge and spend rewards, the featured role, the heat reward, the daily VIP
// gift, the exchange, charge feedback, charge sign-in and the two lucky draws. The rewards are the
// AwardConfig rows of server.json's "activity" part ("awardConfigs"), sent to the client in
// FullActivityInfo.list; what a player has claimed is its PlayerExtra.fullActivityInfo.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        /// <summary>Claimed charge feedback and charge sign-in packs, and the days charged.</summary>
        public HashSet<int> chargeFeedbackTaken = new HashSet<int>();
        public HashSet<int> chargeLoginTaken = new HashSet<int>();
        /// <summary>Days on which the player charged (the payment service's count; tests set it).</summary>
        public int chargeDays;
        /// <summary>Lucky draws made from each pool (1 each prize once, 2 repeating), and the prizes drawn from pool 1.</summary>
        public Dictionary<int, int> draws = new Dictionary<int, int>();
        public List<int> drawnFromPool1 = new List<int>();
    }

    public sealed partial class Store
    {
        /// <summary>How many players have bought the growth fund on this server.</summary>
        public int fundBuyers;

        public List<AwardConfig> AwardConfigs()
        {
            return To<List<AwardConfig>>(Activity["awardConfigs"]);
        }
    }

    public sealed partial class ActivityHandler : Handler
    {
        /// <summary>The player's activity centre record, with what the client reads beside it.</summary>
        private FullActivityInfo Info(PlayerState state)
        {
            FullActivityInfo info = state.extra.fullActivityInfo;
            info.pf = info.pf ?? new PlayerFund { receiveSelfLevels = new List<int>(), receiveServerLevels = new List<int>() };
            info.serverBaughtFundCount = Store.fundBuyers;
            info.vipInfo = state.extra.vip;
            info.list = Store.AwardConfigs();
            if (string.IsNullOrEmpty(info.receiveHeat)) info.receiveHeat = "0";
            info.canReceiveVipDaily = state.player.vipLevel > 0 && !VipTakenToday(state);
            return info;
        }

        private PlayerActivity Activity(FullActivityInfo info)
        {
            return new PlayerActivity
            {
                totalCharge = info.totalCharge, totalCost = info.totalCost, receiveExchange = info.receiveExchange ?? "",
                roleId = info.roleId, receiveChargeLevels = info.receiveChargeLevels, receiveCostLevels = info.receiveCostLevels
            };
        }

        private AwardConfig Config(int type, int subType)
        {
            AwardConfig c = Store.AwardConfigs().FirstOrDefault(a => a.type == type && a.subType == subType);
            if (c == null) throw new ServerError(Activities.NoSuchAward);
            return c;
        }

        private static bool VipTakenToday(PlayerState state)
        {
            return state.extra.vip.receiveDailyVipTime > 0 && Activities.Local(state.extra.vip.receiveDailyVipTime).Date == Activities.Today;
        }

        public FullActivityInfo queryFullActivity(Session session)
        {
            PlayerState state = Player(session);
            lock (state) return Info(state);
        }

        /// <summary>Buys the growth fund for the diamonds server.json gives ("fundPrice"), once.</summary>
        public FullActivityInfo buyFund(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FullActivityInfo info = Info(state);
                if (info.baughtFund) throw new ServerError(Activities.AlreadyTaken);
                Roles.PayDiamond(state, (int)Store.Activity["fundPrice"]);
                info.totalCost += (int)Store.Activity["fundPrice"];
                info.baughtFund = true;
                lock (Store) Store.fundBuyers++;
                Activities.Tell(session, state, null);
                return Info(state);
            }
        }

        public object[] receiveSelfFund(Session session, int order)
        {
            return ReceiveFund(session, AwardConfig.TYPE_个人基金, order);
        }

        public object[] receiveServerFund(Session session, int id)
        {
            return ReceiveFund(session, AwardConfig.TYPE_全服基金, id);
        }

        /// <summary>A fund reward: the player's level (own fund) or the server's buyers (server fund) reaching its step.</summary>
        private object[] ReceiveFund(Session session, int type, int step)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FullActivityInfo info = Info(state);
                AwardConfig c = Config(type, step);
                List<int> taken = type == AwardConfig.TYPE_个人基金 ? info.pf.receiveSelfLevels : info.pf.receiveServerLevels;
                if (!info.baughtFund) throw new ServerError(Activities.NotReached);
                if (taken.Contains(step)) throw new ServerError(Activities.AlreadyTaken);
                if ((type == AwardConfig.TYPE_个人基金 ? state.player.level : Store.fundBuyers) < step) throw new ServerError(Activities.NotReached);
                taken.Add(step);
                return new object[] { info.pf, Activities.Give(Store, session, state, GoodsAttribute.stringToAwardList(c.lootInfo)) };
            }
        }

        public object[] receiveTotalChargeBounus(Session session, int id)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FullActivityInfo info = Info(state);
                return Bonus(session, state, info, Config(AwardConfig.TYPE_累计充值, id), info.totalCharge, info.receiveChargeLevels);
            }
        }

        public object[] receiveTotalCostBounus(Session session, int step)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FullActivityInfo info = Info(state);
                return Bonus(session, state, info, Config(AwardConfig.TYPE_累计消费, step), info.totalCost, info.receiveCostLevels);
            }
        }

        private object[] Bonus(Session session, PlayerState state, FullActivityInfo info, AwardConfig c, int total, List<int> taken)
        {
            if (taken.Contains(c.subType)) throw new ServerError(Activities.AlreadyTaken);
            if (total < c.subType) throw new ServerError(Activities.NotReached);
            taken.Add(c.subType);
            List<Award> given = Activities.Give(Store, session, state, GoodsAttribute.stringToAwardList(c.lootInfo));
            return new object[] { Activity(info), given };
        }

        /// <summary>The featured role of this period (the AwardConfig row of type 13), seen by the player.</summary>
        public PlayerActivity updateSubType(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FullActivityInfo info = Info(state);
                AwardConfig c = info.list.FirstOrDefault(a => a.type == AwardConfig.TYPE_本期橙色);
                if (c == null) throw new ServerError(Activities.NoSuchAward);
                info.roleId = c.subType;
                return Activity(info);
            }
        }

        /// <summary>The heat reward, once the heat reaches the row's step (type 14).</summary>
        public object[] receiveHeat(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FullActivityInfo info = Info(state);
                AwardConfig c = info.list.FirstOrDefault(a => a.type == AwardConfig.TYPE_叶罗丽热度奖励);
                if (c == null) throw new ServerError(Activities.NoSuchAward);
                if (info.receiveHeat != "0") throw new ServerError(Activities.AlreadyTaken);
                if (info.heatValue < c.subType) throw new ServerError(Activities.NotReached);
                info.receiveHeat = "1";
                List<Award> given = Activities.Give(Store, session, state, GoodsAttribute.stringToAwardList(c.lootInfo));
                return new object[] { info, given };
            }
        }

        /// <summary>The daily gift of the player's VIP level (VipConst.vipDailyBonusInfo), once a day.</summary>
        public object[] receiveDailyVip(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                if (state.player.vipLevel == 0) throw new ServerError(Activities.NotReached);
                if (VipTakenToday(state) && state.extra.vip.receiveDailyVipLevel == state.player.vipLevel) throw new ServerError(Activities.AlreadyTaken);
                VipConst vip = Store.Table<VipConst>().First(v => v.vipLevel == state.player.vipLevel);
                state.extra.vip.receiveDailyVipTime = Store.Now;
                state.extra.vip.receiveDailyVipLevel = vip.vipLevel;
                List<Award> given = Activities.Give(Store, session, state, GoodsAttribute.stringToAwardList(vip.vipDailyBonusInfo));
                return new object[] { state.extra.vip, given };
            }
        }

        /// <summary>
        /// One exchange of a type 15 row: its lootInfo is paid (gold, diamonds or items) for its
        /// randomLootInfo, up to the times its numInfo allows; the times are kept as "step,times;...".
        /// </summary>
        public object[] receiveExchange(Session session, int step)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FullActivityInfo info = Info(state);
                AwardConfig c = Config(AwardConfig.TYPE_全民兑换规则, step);
                Dictionary<int, int> done = string.IsNullOrEmpty(info.receiveExchange) ? new Dictionary<int, int>()
                    : info.receiveExchange.Split(';').Select(s => s.Split(',')).ToDictionary(p => int.Parse(p[0]), p => int.Parse(p[1]));
                int times;
                done.TryGetValue(step, out times);
                if (times >= int.Parse(c.numInfo.Split(',')[0])) throw new ServerError(Activities.AlreadyTaken);
                var changed = new List<Pack>();
                foreach (Award cost in GoodsAttribute.stringToAwardList(c.lootInfo))
                {
                    if (cost.type == Award.TYPE_GOLD) Roles.PayGold(state, cost.num);
                    else if (cost.type == Award.TYPE_DIAMOND) Roles.PayDiamond(state, cost.num);
                    else Roles.Take(state, cost.itemId, cost.num, changed);
                }
                done[step] = times + 1;
                info.receiveExchange = string.Join(";", done.Select(d => d.Key + "," + d.Value));
                if (changed.Count > 0) session.Push("PushPackUpdate", changed);
                List<Award> given = Activities.Give(Store, session, state, GoodsAttribute.stringToAwardList(c.randomLootInfo));
                return new object[] { Activity(info), given };
            }
        }

        /// <summary>Charge feedback packs (type 23 rows): each charged sum's reward; extra is the sum charged.</summary>
        public List<AwardPack> getChargeFeedback(Session session)
        {
            PlayerState state = Player(session);
            lock (state) return Feedback(state);
        }

        private List<AwardPack> Feedback(PlayerState state)
        {
            int charged = state.extra.fullActivityInfo.totalCharge;
            return Store.AwardConfigs().Where(c => c.type == AwardConfig.TYPE_充值回馈).Select(c => new AwardPack
            {
                id = c.subType, name = c.name ?? "", awards = GoodsAttribute.stringToAwardList(c.lootInfo), extra = charged.ToString(),
                status = state.chargeFeedbackTaken.Contains(c.subType) ? Award.ALEADY_GET : charged >= c.subType ? Award.CAN_GET : Award.CANNOT_GET
            }).ToList();
        }

        public object[] receiveChargeFeedback(Session session, int id)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                AwardPack pack = Feedback(state).FirstOrDefault(p => p.id == id);
                if (pack == null) throw new ServerError(Activities.NoSuchAward);
                if (pack.status == Award.ALEADY_GET) throw new ServerError(Activities.AlreadyTaken);
                if (pack.status == Award.CANNOT_GET) throw new ServerError(Activities.NotReached);
                state.chargeFeedbackTaken.Add(id);
                List<Award> given = Activities.Give(Store, session, state, pack.awards);
                return new object[] { given, Feedback(state) };
            }
        }

        /// <summary>
        /// Charge sign-in packs (type 24 rows): a reward for each number of days charged; extra is
        /// "days charged/days needed".
        /// </summary>
        public List<AwardPack> getChargeLogin(Session session)
        {
            PlayerState state = Player(session);
            lock (state) return ChargeLogin(state);
        }

        private List<AwardPack> ChargeLogin(PlayerState state)
        {
            int days = state.chargeDays;
            return Store.AwardConfigs().Where(c => c.type == AwardConfig.TYPE_充值登陆).Select(c => new AwardPack
            {
                id = c.subType, name = c.name ?? "", awards = GoodsAttribute.stringToAwardList(c.lootInfo), extra = days + "/" + c.subType,
                status = state.chargeLoginTaken.Contains(c.subType) ? Award.ALEADY_GET : days >= c.subType ? Award.CAN_GET : Award.CANNOT_GET
            }).ToList();
        }

        public List<Award> receiveChargeLogin(Session session, int id)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                AwardPack pack = ChargeLogin(state).FirstOrDefault(p => p.id == id);
                if (pack == null) throw new ServerError(Activities.NoSuchAward);
                if (pack.status == Award.ALEADY_GET) throw new ServerError(Activities.AlreadyTaken);
                if (pack.status == Award.CANNOT_GET) throw new ServerError(Activities.NotReached);
                state.chargeLoginTaken.Add(id);
                return Activities.Give(Store, session, state, pack.awards);
            }
        }

        /// <summary>
        /// A lucky draw pool of server.json ("draws": {"1": {...}, "2": {...}}): its prizes, the
        /// price of the next draw (rising by "step" a draw; VIP players pay "vipRate" percent), the
        /// draws made, and whether pool 1 still has prizes (each of its prizes is drawn once).
        /// </summary>
        private ActivityInfo Draws(PlayerState state, int type)
        {
            JsonData pool = Store.Activity["draws"][type.ToString()];
            int count;
            state.draws.TryGetValue(type, out count);
            List<Award> prizes = GoodsAttribute.stringToAwardList((string)pool["pool"]);
            if (type == 1)
            {
                for (int i = 0; i < prizes.Count; i++) if (state.drawnFromPool1.Contains(i)) prizes[i].num = -prizes[i].num;
            }
            int price = (int)pool["price"] + (type == 1 ? count * (int)pool["step"] : 0);
            return new ActivityInfo
            {
                pool = prizes, price = price, vipPrice = price * (int)pool["vipRate"] / 100, count = type == 1 ? count + 1 : count,
                canDraw = type != 1 || state.drawnFromPool1.Count < prizes.Count
            };
        }

        public ActivityInfo getActivityDraw(Session session, int type)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                if (type != 1 && type != 2) throw new ServerError(Activities.NoSuchAward);
                return Draws(state, type);
            }
        }

        /// <summary>One draw for the (VIP) price: a prize of the pool by chance, not one drawn before from pool 1.</summary>
        public ActivityInfo draw(Session session, int type)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                if (type != 1 && type != 2) throw new ServerError(Activities.NoSuchAward);
                ActivityInfo before = Draws(state, type);
                if (!before.canDraw) throw new ServerError(Activities.AlreadyTaken);
                List<int> left = Enumerable.Range(0, before.pool.Count).Where(i => type != 1 || !state.drawnFromPool1.Contains(i)).ToList();
                Roles.PayDiamond(state, state.player.vipLevel > 0 ? before.vipPrice : before.price);
                state.extra.fullActivityInfo.totalCost += state.player.vipLevel > 0 ? before.vipPrice : before.price;
                int index = left[Activities.Random.Next(left.Count)];
                Award prize = before.pool[index];
                if (type == 1) state.drawnFromPool1.Add(index);
                state.draws[type] = (state.draws.ContainsKey(type) ? state.draws[type] : 0) + 1;
                Activities.Give(Store, session, state, new List<Award> { prize });
                ActivityInfo after = Draws(state, type);
                after.award = prize;
                return after;
            }
        }
    }
}
