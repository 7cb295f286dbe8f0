// The game server's BattleArenaHandler routes: the arena's screen (the opponents the player may
// challenge, its own place, its cooldown), a new search, the fight against an opponent (its tries
// and cooldown counted, the places swapped on a win, the arena points won, each side's record), and
// buying tries or clearing the cooldown for diamonds. RankHandler.arenaRankTop3 gives the first three.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class BattleArenaHandler : Handler
    {
        private JsonData Rules { get { return Store.PvpRules["arena"]; } }

        /// <summary>The opponents, the player's own place and the end of its cooldown (seconds).</summary>
        public object[] indexView(Session session)
        {
            PlayerState state = Player(session);
            return new object[] { Opponents(state), Pvps.TopInfo(Store, state), state.extra.dailyInfo.dailyArenaInfo.waitTime };
        }

        public List<ArenaTopInfo> search(Session session)
        {
            return Opponents(Player(session));
        }

        /// <summary>A fight against the opponent's team, if the player has tries left and no cooldown.</summary>
        public BattlePosInfo startFight(Session session, long enemyId)
        {
            PlayerState state = Player(session);
            DailyArenaInfo daily = state.extra.dailyInfo.dailyArenaInfo;
            if (daily.count >= daily.countMax + Shop.Vip(Store, state.player.vipLevel).arenaBattleCount) throw new ServerError(Battles.NoTriesLeft);
            if (daily.waitTime > Store.Now / 1000) throw new ServerError(Pvps.CoolingDown);
            PlayerState enemy = Socials.Other(Store, enemyId);
            state.arenaFight = Pvps.NewFight(Store, state, enemy);
            return Pvps.PosInfo(state.arenaFight);
        }

        /// <summary>
        /// The fight, fought out: a try counted and the cooldown started; a win over a player placed
        /// higher swaps their places; the arena points of a win or a loss; a record for each side
        /// that replays the fight.
        /// </summary>
        public object[] nextFight(Session session, long progressId, int petId)
        {
            PlayerState state = Player(session);
            PvpFight fight = state.arenaFight;
            if (fight == null || fight.id != progressId) throw new ServerError(Battles.NoBattle);
            if (fight.last != null) return new object[] { fight.last, fight.change };
            PlayerState enemy = Socials.Other(Store, fight.enemyId);
            Store.ArenaRecordsReady();
            BattleField field = Pvps.Fight(Store, state, fight);
            bool win = field.result.leftWin;
            int myOld = Store.ArenaRank(state), theirOld = Store.ArenaRank(enemy);
            if (win) Store.ArenaSwap(state, enemy);
            int points = (int)Rules[win ? "winScore" : "loseScore"];
            state.player.score += points;
            field.result.list.Add(new Award { type = Award.TYPE_SCORE, num = points });
            DailyArenaInfo daily = state.extra.dailyInfo.dailyArenaInfo;
            daily.count++;
            daily.waitTime = (int)(Store.Now / 1000) + (int)Rules["waitSeconds"];
            fight.change = new ArenaTopChange { oldRank = myOld, nowRank = Store.ArenaRank(state), awardNum = points };
            Pvps.TopInfo(Store, state);

            var mine = Pvps.Record<PvpArenaRecord>(Store, state, enemy, PvpRecord.TYPE_ARENA_ATTACK, win, field.result.list);
            mine.atc = fight.change;
            var theirs = Pvps.Record<PvpArenaRecord>(Store, state, enemy, PvpRecord.TYPE_ARENA_DEFEND, win, new List<Award>());
            theirs.atc = new ArenaTopChange { oldRank = theirOld, nowRank = Store.ArenaRank(enemy) };
            lock (state.arenaRecords) state.arenaRecords.Add(mine);
            lock (enemy.arenaRecords) enemy.arenaRecords.Add(theirs);
            Store.KeepReplay(mine.id, field);
            Store.KeepReplay(theirs.id, field);
            enemy.extra.lastingInfo.redPointInfo.hasNewArenaRecord = 1;
            Socials.TellRedPoint(session, enemy);

            fight.last = field;
            Shop.Tell(session, state, new List<Pack>());
            Pvps.TellDaily(session, state);
            return new object[] { field, fight.change };
        }

        /// <summary>More tries for diamonds: as many buys a day as the VIP level and one.</summary>
        public object[] buyBattleCount(Session session, int count)
        {
            PlayerState state = Player(session);
            DailyArenaInfo daily = state.extra.dailyInfo.dailyArenaInfo;
            if (daily.vipCount + count > state.player.vipLevel + 1) throw new ServerError(Pvps.NoBuysLeft);
            Shop.Pay(state, MallConst.COST_TYPE_DIAMOND, (int)Rules["buyCost"] * count);
            daily.vipCount += count;
            daily.count = System.Math.Max(0, daily.count - count);
            Shop.Tell(session, state, new List<Pack>());
            return new object[] { true, state.extra.dailyInfo };
        }

        /// <summary>The cooldown cleared for diamonds, from VIP 3 up.</summary>
        public bool clearWaitTime(Session session)
        {
            PlayerState state = Player(session);
            if (state.player.vipLevel < (int)Rules["clearVip"]) throw new ServerError(Battles.NeedVip);
            DailyArenaInfo daily = state.extra.dailyInfo.dailyArenaInfo;
            if (daily.waitTime > Store.Now / 1000)
            {
                Shop.Pay(state, MallConst.COST_TYPE_DIAMOND, (int)Rules["clearCost"]);
                Shop.Tell(session, state, new List<Pack>());
            }
            daily.waitTime = 0;
            Pvps.TellDaily(session, state);
            return true;
        }

        /// <summary>
        /// The players placed just above the player (as many as the rules say); near the top, the
        /// ones below fill the list.
        /// </summary>
        private List<ArenaTopInfo> Opponents(PlayerState state)
        {
            List<PlayerState> order = Store.ArenaOrder();
            int me = order.IndexOf(state), n = (int)Rules["opponents"];
            List<PlayerState> above = order.Take(me).Reverse().Take(n).ToList();
            List<PlayerState> below = order.Skip(me + 1).Take(n - above.Count).ToList();
            return above.Concat(below).Select(p => Pvps.TopInfo(Store, p)).OrderBy(i => i.rank).ToList();
        }
    }

    public sealed partial class RankHandler
    {
        /// <summary>The arena's first three.</summary>
        public List<ArenaTopInfo> arenaRankTop3(Session session)
        {
            Player(session);
            return Store.ArenaOrder().Take(3).Select(p => Pvps.TopInfo(Store, p)).ToList();
        }
    }
}
