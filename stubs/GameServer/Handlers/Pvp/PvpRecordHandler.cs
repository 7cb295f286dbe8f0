// The game server's PvpRecordHandler routes: the player's arena records, newest first, and the
// replay of a record (an arena fight, a robbery) or of a team battle's bout. A robbery record the
// servers started with has no fight kept: its two teams are fought anew, the same way every time.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PvpRecordHandler : Handler
    {
        public List<PvpArenaRecord> queryArenaRecord(Session session, int type)
        {
            PlayerState state = Player(session);
            Store.ArenaRecordsReady();
            state.extra.lastingInfo.redPointInfo.hasNewArenaRecord = 0;
            lock (state.arenaRecords) return state.arenaRecords.OrderByDescending(r => r.createTime).ToList();
        }

        public BattleField playback(Session session, int pvpRecordId)
        {
            PlayerState state = Player(session);
            Store.ArenaRecordsReady();
            PvpRecord record;
            lock (state.arenaRecords) record = state.arenaRecords.FirstOrDefault(r => r.id == pvpRecordId);
            if (record == null) lock (state.pvpRecords) record = state.pvpRecords.FirstOrDefault(r => r.id == pvpRecordId);
            if (record == null) throw new ServerError(Pvps.NoSuchRecord);
            BattleField field = Store.Replay(record.id);
            if (field == null)
            {
                PlayerState attacker = Socials.Other(Store, record.attackId), defender = Socials.Other(Store, record.defendId);
                var fight = new PvpFight { id = record.id, left = Battles.Team(Store, attacker), right = Pvps.Enemy(Store, defender), random = new System.Random(record.id) };
                field = Pvps.Fight(Store, attacker, fight);
                Store.KeepReplay(record.id, field);
            }
            return field;
        }

        /// <summary>A bout of a team battle, by its fight's id (kept under the id's negative).</summary>
        public BattleField pvpMatchPlayback(Session session, int pvpRecordId)
        {
            Player(session);
            BattleField field = Store.Replay(-pvpRecordId);
            if (field == null) throw new ServerError(Pvps.NoSuchRecord);
            return field;
        }
    }
}
