// The game server's PvpSearchHandler and BattleRobHandler routes: robbing other players of the
// fragments they hold. A search finds the players holding the fragment sought (a fragment a
// combine may be robbed of); the fight takes one from the defender on a win; a robbed player may
// take revenge, at a price for a stronger team, and win the fragment back. Every fight counts
// toward the day's robberies and leaves a record for each side (the mailbox's robbery records).
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class PvpSearchHandler : Handler
    {
        /// <summary>Players holding the goods, up to PvpSearch.SEARCH_NUM_MAX; robbing is open for goods a combine may be robbed of.</summary>
        public object[] search(Session session, int goodsId)
        {
            PlayerState state = Player(session);
            var found = new RobSearch { goodsId = goodsId };
            found.isOpen = Store.Table<Combine>().Any(c => c.canRob && c.baseInfo.Any(a => a.itemId == goodsId));
            if (found.isOpen)
            {
                found.found = Store.AllPlayers().Where(p => p != state && Roles.Count(p, goodsId) > 0)
                    .OrderByDescending(p => Roles.Count(p, goodsId)).ThenBy(p => p.player.playerId)
                    .Take(PvpSearch.SEARCH_NUM_MAX).Select(p => p.player.playerId).ToList();
            }
            state.robSearch = found;
            return new object[] { found.isOpen, Search(state) };
        }

        /// <summary>The last search, asked again before a robbery.</summary>
        public object[] query(Session session)
        {
            PlayerState state = Player(session);
            if (state.robSearch == null) state.robSearch = new RobSearch();
            return new object[] { state.robSearch.isOpen, Search(state) };
        }

        private PvpSearch Search(PlayerState state)
        {
            RobSearch s = state.robSearch;
            DailyInfo daily = state.extra.dailyInfo;
            return new PvpSearch
            {
                playerId = state.player.playerId, name = state.player.name, goodsId = s.goodsId, waitTime = 0, count = daily.robCount,
                fightInfo = s.found.Select(id => Store.FindPlayerById(id)).Select(p => new PvpFightInfo
                {
                    playerId = p.player.playerId, name = p.player.name, sex = p.player.sex, vipLevel = p.player.vipLevel,
                    fighting = Socials.TeamFighting(Store, p), level = p.player.level, leagueName = string.Empty, rank = Store.ArenaRank(p),
                    faceTotal = p.player.face, faceLevel = p.player.faceLevel, head = p.player.head,
                    list = Socials.Team(p).Select(Socials.Tiny).ToList(), petList = new List<PlayerPet>(), cardList = new List<bool>(),
                    pvpStatus = s.robbed.Contains(p.player.playerId) ? PvpFightInfo.PVP_STATUS_YET : PvpFightInfo.PVP_STATUS_NOT
                }).ToList()
            };
        }
    }

    public sealed partial class BattleRobHandler : Handler
    {
        /// <summary>A robbery of a player found by the last search; false when it no longer holds the goods.</summary>
        public object[] startFight(Session session, long defendId)
        {
            PlayerState state = Player(session);
            RobSearch s = state.robSearch;
            if (s == null || !s.found.Contains(defendId)) throw new ServerError(Socials.NoSuchPlayer);
            CheckTries(state);
            PlayerState defender = Socials.Other(Store, defendId);
            if (Roles.Count(defender, s.goodsId) == 0) return new object[] { false, null };
            state.robFight = Pvps.NewFight(Store, state, defender);
            state.robFight.goodsId = s.goodsId;
            return new object[] { true, Pvps.PosInfo(state.robFight) };
        }

        /// <summary>
        /// Revenge on the robber of a record that still allows it: buff 1 or 2 strengthens the team
        /// (REVENGE-1 or REVENGE-2's price in diamonds); false when the record allows none.
        /// </summary>
        public object[] pvpRevenge(Session session, int pvpRecordId, int buff)
        {
            PlayerState state = Player(session);
            PvpRecord record;
            lock (state.pvpRecords) record = state.pvpRecords.FirstOrDefault(r => r.id == pvpRecordId);
            if (record == null) throw new ServerError(Pvps.NoSuchRecord);
            if (record.type != PvpRecord.TYPE_DEFEND || record.revenge != PvpRecord.CAN_REVENGE) return new object[] { false, null };
            CheckTries(state);
            if (buff != PvpRecord.BUFF_NIL)
            {
                FuncMall price = Store.Table<FuncMall>().First(f => f.name == "REVENGE-" + buff);
                Shop.Pay(state, MallConst.COST_TYPE_DIAMOND, price.price);
                Shop.Tell(session, state, new List<Pack>());
            }
            PvpFight fight = Pvps.NewFight(Store, state, Socials.Other(Store, record.attackId));
            int percent = buff == PvpRecord.BUFF_NIL ? 0 : (int)Store.PvpRules["rob"]["revengeBuff"][buff - 1];
            foreach (Fighter f in fight.left) f.attack += f.attack * percent / 100;
            fight.revenge = record;
            fight.goodsId = record.awardlist != null && record.awardlist.Count > 0 ? record.awardlist[0].itemId : 0;
            state.robFight = fight;
            return new object[] { true, Pvps.PosInfo(fight) };
        }

        /// <summary>
        /// The robbery or revenge fought out: on a win one of the goods passes from the defender to
        /// the player; a try is counted; each side gets its record.
        /// </summary>
        public BattleField nextFight(Session session, long progressId, int petId)
        {
            PlayerState state = Player(session);
            PvpFight fight = state.robFight;
            if (fight == null || fight.id != progressId) throw new ServerError(Battles.NoBattle);
            if (fight.last != null) return fight.last;
            PlayerState enemy = Socials.Other(Store, fight.enemyId);
            BattleField field = Pvps.Fight(Store, state, fight);
            bool win = field.result.leftWin;
            var packs = new List<Pack>();
            if (win && fight.goodsId != 0 && Roles.Count(enemy, fight.goodsId) > 0)
            {
                Roles.Take(enemy, fight.goodsId, 1, null);
                var award = new Award { type = Award.TYPE_ITEM, itemId = fight.goodsId, num = 1 };
                field.result.list.Add(award);
                packs = Shop.Give(Store, state, new[] { award });
            }
            state.extra.dailyInfo.robCount++;
            if (fight.revenge != null)
            {
                fight.revenge.revenge = PvpRecord.ALEADY_REVENGE;
            }
            else
            {
                state.robSearch.robbed.Add(enemy.player.playerId);
            }
            var mine = Pvps.Record<PvpRecord>(Store, state, enemy, PvpRecord.TYPE_ATTACK, win, field.result.list);
            var theirs = Pvps.Record<PvpRecord>(Store, state, enemy, PvpRecord.TYPE_DEFEND, win, field.result.list);
            lock (state.pvpRecords) state.pvpRecords.Add(mine);
            lock (enemy.pvpRecords) enemy.pvpRecords.Add(theirs);
            Store.KeepReplay(mine.id, field);
            Store.KeepReplay(theirs.id, field);
            if (win)
            {
                enemy.extra.lastingInfo.redPointInfo.hasNewRobRecord = 1;
                Socials.TellRedPoint(session, enemy);
            }
            fight.last = field;
            Shop.Tell(session, state, packs);
            Pvps.TellDaily(session, state);
            return field;
        }

        /// <summary>The day's robberies: ten, the VIP level's more and those bought.</summary>
        private void CheckTries(PlayerState state)
        {
            DailyInfo daily = state.extra.dailyInfo;
            if (daily.robCount >= daily.robBuyCount + Shop.Vip(Store, state.player.vipLevel).pvpRevenge + 10) throw new ServerError(Battles.NoTriesLeft);
        }
    }
}
