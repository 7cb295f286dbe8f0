// The game server's PVEChallengeHandler routes of the gold and experience challenges (GoldBattleView):
// each challenge (ChallengeDefine row) has five modes, whose best stars, today's tries and
// rewards (server.json's "activity"."challengeLoots": by gate, five "type,itemId,num;..." texts)
// the player sees. A mode open at the player's level is fought (its NpcRole rows by gate and mode,
// in the battle area's way) for its rewards and stars; a mode won with three stars is swept for
// its rewards. Both take one of the day's tries.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        /// <summary>The best stars of each challenge's five modes (by gate), and the challenge battle being fought.</summary>
        public Dictionary<int, int[]> challengeStars;
        public BattleProgress challengeBattle;
    }

    public sealed partial class PVEChallengeHandler : Handler
    {
        public const int NoTriesLeft = 45008;
        public const int NotThreeStars = 45009;

        private ChallengeDefine Define(int gateId)
        {
            ChallengeDefine cd = Store.Table<ChallengeDefine>().FirstOrDefault(c => c.gateId == gateId);
            if (cd == null) throw new ServerError(Activities.NoSuchAward);
            return cd;
        }

        /// <summary>The stars at the start are server.json's "activity"."challengeStars" (by account, then gate).</summary>
        private int[] Stars(PlayerState state, int gateId)
        {
            if (state.challengeStars == null)
            {
                state.challengeStars = new Dictionary<int, int[]>();
                LitJson.JsonData all = Store.Activity["challengeStars"];
                if (all.Keys.Contains(state.account.name))
                {
                    foreach (string gate in all[state.account.name].Keys)
                    {
                        state.challengeStars[int.Parse(gate)] = Store.To<int[]>(all[state.account.name][gate]);
                    }
                }
            }
            int[] stars;
            if (!state.challengeStars.TryGetValue(gateId, out stars)) state.challengeStars[gateId] = stars = new int[5];
            return stars;
        }

        private static GateTry Tries(PlayerState state, int gateId)
        {
            GateTry t = state.extra.dailyInfo.careerTry.FirstOrDefault(g => g.gateId == gateId);
            if (t == null) state.extra.dailyInfo.careerTry.Add(t = new GateTry { gateId = gateId });
            return t;
        }

        private List<Award> Loots(int gateId, int mode)
        {
            return GoodsAttribute.stringToAwardList((string)Store.Activity["challengeLoots"][gateId.ToString()][mode]);
        }

        public ChallengeInfo queryChallengeInfo(Session session, int gateId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Define(gateId);
                return new ChallengeInfo
                {
                    gateId = gateId, stars = Stars(state, gateId).ToList(), times = Tries(state, gateId).tryTime,
                    loots1 = Loots(gateId, 0), loots2 = Loots(gateId, 1), loots3 = Loots(gateId, 2), loots4 = Loots(gateId, 3), loots5 = Loots(gateId, 4)
                };
            }
        }

        /// <summary>Sweeps a mode won with three stars: one of the day's tries, for its rewards.</summary>
        public BattleField wipe(Session session, int gateId, int mode)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                ChallengeDefine cd = Define(gateId);
                if (mode < 0 || mode > 4 || Stars(state, gateId)[mode] < 3) throw new ServerError(NotThreeStars);
                GateTry tries = Tries(state, gateId);
                if (tries.tryTime >= cd.timesLimit) throw new ServerError(NoTriesLeft);
                tries.tryTime++;
                List<Award> loots = Loots(gateId, mode);
                Activities.Give(Store, session, state, loots);
                return new BattleField
                {
                    record = new BattleRecord { leftWin = true, list = new List<BattleLine>(), attackOrder = new List<AttackOrder>() },
                    terminal = true,
                    result = new BattleResult
                    {
                        leftWin = true, star = 3, oldStar = 3, newStar = 3, list = loots, roles = new List<LevelAndExp>(),
                        gold = loots.Where(a => a.type == Award.TYPE_GOLD).Sum(a => a.num), gateTry = tries,
                        player = new LevelAndExp { oldLevel = state.player.level, newLevel = state.player.level, oldExp = state.player.exp, newExp = state.player.exp, oldFullExp = state.player.levelMaxExp, newFullExp = state.player.levelMaxExp }
                    }
                };
            }
        }
    
        /// <summary>Starts a battle of the challenge's mode, open at the player's level and with a try left: the places of the team and the waves.</summary>
        public BattlePosInfo startFight(Session session, int gateId, int mode, long friendId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                ChallengeDefine cd = Define(gateId);
                if (mode < 0 || mode >= cd.levelLimits.Count || cd.levelLimits[mode] > state.player.level) throw new ServerError(Activities.NotReached);
                if (Tries(state, gateId).tryTime >= cd.timesLimit) throw new ServerError(NoTriesLeft);
                var battle = new BattleProgress
                {
                    id = Store.NextBattleId(), gateId = gateId, mode = mode,
                    left = Battles.Team(Store, state), waves = Battles.Waves(Store, gateId, mode)
                };
                if (battle.waves.Count == 0) throw new ServerError(Activities.NoSuchAward);
                battle.random = new System.Random((int)battle.id);
                state.challengeBattle = battle;
                return new BattlePosInfo
                {
                    progressId = battle.id, left = new List<TeamPosInfo> { Battles.PosInfo(battle.left) },
                    right = battle.waves.Select(Battles.PosInfo).ToList()
                };
            }
        }

        /// <summary>
        /// Fights the next wave; a won last wave gives the mode's rewards and its stars (three less
        /// one for each member fallen), and takes a try. Asking again for the wave just fought gives
        /// its field again.
        /// </summary>
        public BattleField nextFight(Session session, long progressId, int wave, int petId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                BattleProgress battle = state.challengeBattle;
                if (battle == null || battle.id != progressId) throw new ServerError(Activities.NotReached);
                if (wave == battle.wave && battle.last != null) return battle.last;
                if (battle.over || wave != battle.wave + 1 || wave > battle.waves.Count) throw new ServerError(Activities.NotReached);
                BattleField field = Wave(Store, battle, wave);
                if (battle.over)
                {
                    int[] stars = Stars(state, battle.gateId);
                    List<Award> loots = field.record.leftWin ? Loots(battle.gateId, battle.mode) : new List<Award>();
                    GateTry tries = Tries(state, battle.gateId);
                    if (field.record.leftWin) tries.tryTime++;
                    field.result = Result(state, battle, field, stars[battle.mode], loots, tries);
                    stars[battle.mode] = field.result.newStar;
                    Activities.Give(Store, session, state, loots);
                }
                battle.last = field;
                return field;
            }
        }

        /// <summary>Fights the battle's next wave; a lost wave or the last one ends the battle.</summary>
        internal static BattleField Wave(Store store, BattleProgress battle, int wave)
        {
            battle.wave = wave;
            List<Fighter> enemies = battle.waves[wave - 1];
            var field = new BattleField
            {
                left = Battles.BattleTeam(battle.left), right = Battles.BattleTeam(enemies), wave = wave,
                progressId = battle.id, terminal = wave == battle.waves.Count
            };
            field.record = Battles.Fight(store, battle.left, enemies, battle.random);
            foreach (Fighter f in battle.left.Where(f => !f.Alive)) battle.dead.Add(f.roleId);
            if (!field.record.leftWin || field.terminal) battle.over = field.terminal = true;
            return field;
        }

        /// <summary>An ended battle's result: a win's stars (three less one for each member fallen) and rewards; the player's level as it stands.</summary>
        internal static BattleResult Result(PlayerState state, BattleProgress battle, BattleField field, int oldStar, List<Award> loots, GateTry tries)
        {
            int star = field.record.leftWin ? System.Math.Max(1, 3 - battle.dead.Count) : 0;
            return new BattleResult
            {
                leftWin = field.record.leftWin, star = star, oldStar = oldStar, newStar = System.Math.Max(star, oldStar),
                roleDead = battle.dead.Count, list = loots, roles = new List<LevelAndExp>(), gateTry = tries,
                gold = loots.Where(a => a.type == Award.TYPE_GOLD).Sum(a => a.num),
                mvpRoleId = battle.left.OrderByDescending(f => f.enmity).First().roleId,
                player = new LevelAndExp { oldLevel = state.player.level, newLevel = state.player.level, oldExp = state.player.exp, newExp = state.player.exp, oldFullExp = state.player.levelMaxExp, newFullExp = state.player.levelMaxExp }
            };
        }
    }
}
