// The match server's PvpMatchHandler routes: entering the day's 3v3 team battle, the room the
// matchmaker puts an entered player in (its team of three, then the other team, then the bouts),
// leaving it, and the ranking by team battle score. The room is filled from the players who have
// entered (the player's team the first two of them, the other team the next three) and told by the
// pushes PushRoomUpdate (the room in each state) and PushPvpMatchFightInfo (each bout fought out,
// one player against one, the winner staying with the life it has left), and PushPvpMatchEnd at the
// day's end of the battle; a bout's winner gains score and tokens (server.json's pvp part,
// "teamBattle").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LitJson;

namespace GameServer
{
    public sealed partial class PvpMatchHandler : Handler
    {
        private JsonData Rules { get { return Store.PvpRules["teamBattle"]; } }

        public bool join(Session session)
        {
            PlayerState state = Player(session);
            state.extra.isApply = true;
            return true;
        }

        /// <summary>
        /// The player's room, made when it has none: its team waiting for the other; the other team
        /// and the bouts follow as pushes.
        /// </summary>
        public PvpMatchRoom getBattleInfo(Session session)
        {
            PlayerState state = Player(session);
            if (!state.extra.isApply) throw new ServerError(Pvps.NotApplied);
            if (state.matchRoom != null && !state.matchRoom.closed) return Room(state.matchRoom);
            List<PlayerState> others = Store.AllPlayers().Where(p => p != state && p.extra.isApply).OrderBy(p => p.player.playerId).ToList();
            var room = new MatchRoom { one = new[] { state }.Concat(others.Take(2)).ToList(), two = others.Skip(2).Take(3).ToList() };
            foreach (PlayerState p in room.one.Concat(room.two)) room.teams[p.player.playerId] = p == state || room.one.Contains(p) ? Battles.Team(Store, p) : Pvps.Enemy(Store, p);
            state.matchRoom = room;
            PvpMatchRoom first = Room(room);
            EndAt(session, state);
            int delay = (int)Rules["pushMs"];
            int step = 0;
            room.timer = new Timer(_ =>
            {
                lock (room)
                {
                    if (room.closed) return;
                    step++;
                    if (step == 1)
                    {
                        room.state = 1;
                        session.Push("PushRoomUpdate", Room(room));
                    }
                    else
                    {
                        FightOut(session, room);
                        room.timer.Dispose();
                    }
                }
            }, null, delay, delay);
            return first;
        }

        /// <summary>
        /// At the end of the day's battle (PlayerExtra.pvpMatchEndTime, looked at every second on
        /// the servers' clock) the player's entry closes and it is told (PushPvpMatchEnd).
        /// </summary>
        private void EndAt(Session session, PlayerState state)
        {
            if (state.matchEnd != null) state.matchEnd.Dispose();
            DateTime last = DateTime.Now;
            state.matchEnd = new Timer(_ =>
            {
                DateTime now = DateTime.Now, end = now.Date + TimeSpan.Parse(state.extra.pvpMatchEndTime);
                bool ended = last < end && end <= now;
                last = now;
                if (!ended) return;
                state.matchEnd.Dispose();
                state.extra.isApply = false;
                if (session.Server.SessionOf(state) == session) session.Push("PushPvpMatchEnd", true);
            }, null, 1000, 1000);
        }

        /// <summary>The player leaves its room: no more of its pushes.</summary>
        public string playerLeave(Session session, long playerId)
        {
            PlayerState state = Player(session);
            MatchRoom room = state.matchRoom;
            if (room == null) return string.Empty;
            lock (room)
            {
                room.closed = true;
                room.timer.Dispose();
            }
            state.matchRoom = null;
            return string.Empty;
        }

        /// <summary>Everyone with a team battle score, highest first, and the player's own place (playerId 0 when it has none).</summary>
        public object[] getPlayerRanking(Session session, long playerId)
        {
            Player(session);
            List<PlayerState> ranked = Store.AllPlayers().Where(p => Store.MatchScore(p) > 0)
                .OrderByDescending(p => Store.MatchScore(p)).ThenBy(p => p.player.playerId).ToList();
            Func<PlayerState, int, PvpMatchPlayerScoreRank> rank = (p, i) => new PvpMatchPlayerScoreRank
            {
                playerId = p.player.playerId, rank = i + 1, head = p.player.head, playerName = p.player.name, score = Store.MatchScore(p),
                level = p.player.level, sex = p.player.sex, faceLevel = p.player.faceLevel
            };
            List<PvpMatchPlayerScoreRank> list = ranked.Select(rank).ToList();
            PvpMatchPlayerScoreRank mine = list.FirstOrDefault(r => r.playerId == playerId)
                ?? new PvpMatchPlayerScoreRank { rank = PvpMatchPlayerScoreRank.RANK_OUT_OF_RANK, playerName = string.Empty };
            return new object[] { list, mine };
        }

        /// <summary>
        /// The bouts, fought out: the first of each team meet; the loser's next comes in against the
        /// winner, who keeps the life it has left, until one team has no one left. The room shows
        /// the first pair, then each bout is pushed with the pair that follows ("" after the last).
        /// </summary>
        private void FightOut(Session session, MatchRoom room)
        {
            room.state = 2;
            room.fightState = "1:1";
            room.progressId = Store.NextBattleId();
            PvpMatchRoom shown = Room(room);
            var bouts = new List<PvpMatchInfo>();
            int a = 0, b = 0;
            var random = new Random(room.one[0].player.playerId.GetHashCode());
            while (a < room.one.Count && b < room.two.Count)
            {
                PlayerState left = room.one[a], right = room.two[b];
                List<Fighter> l = room.teams[left.player.playerId], r = room.teams[right.player.playerId];
                long id = bouts.Count == 0 ? room.progressId : Store.NextBattleId();
                var field = new BattleField { left = Battles.BattleTeam(l), right = Battles.BattleTeam(r), wave = 1, progressId = id, terminal = true };
                field.record = Battles.Fight(Store, l, r, random);
                bool leftWin = field.record.leftWin;
                field.result = new BattleResult
                {
                    leftWin = leftWin, roleDead = l.Count(f => !f.Alive), roles = new List<LevelAndExp>(), list = new List<Award>(),
                    player = new LevelAndExp(), mvpRoleId = l[0].roleId, gateTry = new GateTry()
                };
                Store.KeepReplay(-id, field);
                PlayerState winner = leftWin ? left : right;
                Store.MatchScore(winner);
                winner.matchScore += (int)Rules["winScore"];
                winner.player.pvpMatchToken += (int)Rules["winTokens"];
                if (leftWin) b++; else a++;
                bouts.Add(new PvpMatchInfo
                {
                    isLeftWin = leftWin, leftRolesId = l.Select(f => f.roleId).ToList(), leftRolesHp = l.Select(f => Math.Max(0, f.hp)).ToList(),
                    leftRolesMaxHp = l.Select(f => f.hpMax).ToList(), rightRolesId = r.Select(f => f.roleId).ToList(),
                    rightRolesHp = r.Select(f => Math.Max(0, f.hp)).ToList(), rightRolesMaxHp = r.Select(f => f.hpMax).ToList(),
                    battleProgressId = id, fightStat = a < room.one.Count && b < room.two.Count ? (a + 1) + ":" + (b + 1) : string.Empty
                });
            }
            session.Push("PushRoomUpdate", shown);
            foreach (PvpMatchInfo bout in bouts) session.Push("PushPvpMatchFightInfo", bout);
            PlayerState me = room.one[0];
            me.player.serverTime = Store.Now;
            session.Push("PushPlayerInfo", me.player);
        }

        /// <summary>The room as the client has it; the other team's places are empty until it has been found.</summary>
        private PvpMatchRoom Room(MatchRoom room)
        {
            return new PvpMatchRoom
            {
                groupOne = Group(room, room.one), groupSecond = Group(room, room.state == 0 ? new List<PlayerState>() : room.two),
                fightProgressId = room.progressId, roomState = room.state, fightState = room.fightState
            };
        }

        private PvpMatchGroup Group(MatchRoom room, List<PlayerState> players)
        {
            Func<int, PvpMatchPlayer> at = i => i < players.Count ? Member(room, players[i]) : new PvpMatchPlayer { name = string.Empty, rolesHpStr = string.Empty, rolesMaxHpStr = string.Empty };
            return new PvpMatchGroup { firstPlayer = at(0), secondPlayer = at(1), thirdPlayer = at(2) };
        }

        private PvpMatchPlayer Member(MatchRoom room, PlayerState p)
        {
            List<Fighter> team = room.teams[p.player.playerId];
            return new PvpMatchPlayer
            {
                playerId = p.player.playerId, head = p.player.head, name = p.player.name, combatPower = Socials.TeamFighting(Store, p), score = Store.MatchScore(p),
                vipLevel = p.player.vipLevel, faceLevel = p.player.faceLevel, sex = p.player.sex, dead = !team.Any(f => f.Alive),
                rolesHpStr = string.Join(",", team.Select(f => Math.Max(0, f.hp))), rolesMaxHpStr = string.Join(",", team.Select(f => f.hpMax))
            };
        }
    }
}
