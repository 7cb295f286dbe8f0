// The game server's routes of the welfare screen (ActivityView): the daily sign-in of the month,
// level rewards, the seven-day login rewards, the high-rank rewards and the festival gifts. Their
// rewards are server.json's "activity" part; the festivals are the Festival table's rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class SignInHandler : Handler
    {
        private SignInConfig Config()
        {
            return Store.To<SignInConfig>(Store.Activity["signIn"]);
        }

        private static bool SignedToday(PlayerState state)
        {
            return state.extra.lastingInfo.lastSignIn > 0 && Activities.Local(state.extra.lastingInfo.lastSignIn).Date == Activities.Today;
        }

        /// <summary>Days signed whose VIP double the player's VIP level now reaches and has not had.</summary>
        private static List<int> Doubles(SignInConfig config, PlayerState state)
        {
            var days = new List<int>();
            for (int day = 1; day <= state.signedDays && day <= config.award.Count; day++)
            {
                int vip = config.award[day - 1].vipLevel;
                if (vip > 0 && state.player.vipLevel >= vip && !state.signInDoubled.Contains(day)) days.Add(day);
            }
            return days;
        }

        /// <summary>The month's awards, whether today is signed, the days signed, and the days whose VIP double can be claimed.</summary>
        public object[] querySignIn(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                SignInConfig config = Config();
                return new object[] { config, SignedToday(state), state.signedDays, Doubles(config, state) };
            }
        }

        /// <summary>Signs day <paramref name="times"/> (the next day, once a day), or claims a signed day's VIP double.</summary>
        public Award signIn(Session session, int times)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                SignInConfig config = Config();
                if (times < 1 || times > config.award.Count) throw new ServerError(Activities.NoSuchAward);
                SignInAward award = config.award[times - 1];
                var given = new Award { type = award.type, itemId = award.itemId, num = award.num };
                if (times == state.signedDays + 1 && !SignedToday(state))
                {
                    state.signedDays = times;
                    state.extra.lastingInfo.lastSignIn = Store.Now;
                    if (award.vipLevel > 0 && state.player.vipLevel >= award.vipLevel)
                    {
                        given.num *= 2;
                        state.signInDoubled.Add(times);
                    }
                }
                else if (Doubles(config, state).Contains(times))
                {
                    state.signInDoubled.Add(times);
                }
                else
                {
                    throw new ServerError(times <= state.signedDays ? Activities.AlreadyTaken : Activities.NotReached);
                }
                state.extra.lastingInfo.redPointInfo.hasSignIn = 0;
                Activities.Give(Store, session, state, new List<Award> { given });
                return given;
            }
        }
    }

    public sealed partial class LevelAwardsHandler : Handler
    {
        /// <summary>A pack for each level: 2 taken, 1 reached, 0 not yet.</summary>
        public List<AwardPack> query(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                List<AwardPack> packs = Store.ActPacks("levelAwards");
                foreach (AwardPack p in packs)
                {
                    p.status = state.levelAwardsTaken.Contains(p.id) ? Award.ALEADY_GET : state.player.level >= p.id ? Award.CAN_GET : Award.CANNOT_GET;
                }
                return packs;
            }
        }

        public List<Award> receiveAward(Session session, int level)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                AwardPack pack = Store.ActPacks("levelAwards").FirstOrDefault(p => p.id == level);
                if (pack == null) throw new ServerError(Activities.NoSuchAward);
                if (state.levelAwardsTaken.Contains(level)) throw new ServerError(Activities.AlreadyTaken);
                if (state.player.level < level) throw new ServerError(Activities.NotReached);
                state.levelAwardsTaken.Add(level);
                return Activities.Give(Store, session, state, pack.awards);
            }
        }
    }

    public sealed partial class SevenDaysHandler : Handler
    {
        /// <summary>The seven days' packs (2 taken, 1 logged in and not taken, 0 not yet), and the days logged in.</summary>
        public object[] query(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                SevenDays days = state.extra.sevenDays;
                List<AwardPack> packs = Store.ActPacks("sevenDays");
                foreach (AwardPack p in packs)
                {
                    p.status = (days.status & (1 << (p.id - 1))) != 0 ? Award.ALEADY_GET : p.id <= days.dayMax ? Award.CAN_GET : Award.CANNOT_GET;
                }
                return new object[] { packs, days.dayMax };
            }
        }

        public object[] receiveAward(Session session, int day)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                SevenDays days = state.extra.sevenDays;
                AwardPack pack = Store.ActPacks("sevenDays").FirstOrDefault(p => p.id == day);
                if (pack == null) throw new ServerError(Activities.NoSuchAward);
                if ((days.status & (1 << (day - 1))) != 0) throw new ServerError(Activities.AlreadyTaken);
                if (day > days.dayMax) throw new ServerError(Activities.NotReached);
                days.status |= 1 << (day - 1);
                return new object[] { Activities.Give(Store, session, state, pack.awards), days };
            }
        }
    }

    public sealed partial class HighRankAwardsHandler : Handler
    {
        /// <summary>The rewards of the ranking boards' places (id: board * 10000 + from * 100 + to).</summary>
        public List<AwardPack> query(Session session)
        {
            Player(session);
            return Store.ActPacks("highRankAwards");
        }
    }

    public sealed partial class FestivalGiftHandler : Handler
    {
        /// <summary>A pack for each festival: 2 taken, 1 from its day on, 0 before it.</summary>
        public List<AwardPack> query(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                List<AwardPack> packs = Store.ActPacks("festivalGifts");
                foreach (AwardPack p in packs)
                {
                    p.status = state.festivalTaken.Contains(p.id) ? Award.ALEADY_GET : Reached(p.id) ? Award.CAN_GET : Award.CANNOT_GET;
                }
                return packs;
            }
        }

        private bool Reached(int id)
        {
            Festival festival = Store.Table<Festival>().FirstOrDefault(f => f.id == id);
            return festival != null && Activities.Today >= new DateTime(Activities.Today.Year, festival.month, festival.date);
        }

        public List<Award> receiveAward(Session session, int id)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                AwardPack pack = Store.ActPacks("festivalGifts").FirstOrDefault(p => p.id == id);
                if (pack == null) throw new ServerError(Activities.NoSuchAward);
                if (state.festivalTaken.Contains(id)) throw new ServerError(Activities.AlreadyTaken);
                if (!Reached(id)) throw new ServerError(Activities.NotReached);
                state.festivalTaken.Add(id);
                return Activities.Give(Store, session, state, pack.awards);
            }
        }
    }
}
