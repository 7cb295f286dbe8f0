// The game server's BattleCareerHandler routes: a campaign gate's battle (its start, each wave, a
// revive after a lost wave, life restored between waves) and the sweep of a cleared gate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class BattleCareerHandler : Handler
    {
        /// <summary>
        /// Starts a battle of the gate in that mode (0 normal, 1 elite) with the player's lineup, once
        /// the gate is open and the player has the energy (and, for an elite gate, a try) it costs:
        /// the places of the team and of each wave's enemies. The helper friendId is not fought
        /// with but is marked used for today; npcPetId is the wild pet of the gate the player tries to catch.
        /// </summary>
        public BattlePosInfo startFight(Session session, int gateId, int mode, long friendId, int npcPetId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                GateDefine gate = Battles.Gate(Store, gateId);
                bool elite = mode == 1;
                if (!Battles.IsOpen(state, gate, elite)) throw new ServerError(Battles.GateLocked, gateId.ToString());
                Battles.CheckCost(state, gateId, elite, 1);
                var battle = new BattleProgress
                {
                    id = Store.NextBattleId(), gateId = gateId, mode = mode, petId = npcPetId,
                    left = Battles.Team(Store, state), waves = Battles.Waves(Store, gateId, mode)
                };
                if (battle.waves.Count == 0) throw new ServerError(Battles.GateLocked, gateId.ToString());
                battle.random = new Random((int)battle.id);
                state.battle = battle;
                UseHelper(session, state, friendId);
                return new BattlePosInfo
                {
                    progressId = battle.id, left = new List<TeamPosInfo> { Battles.PosInfo(battle.left) },
                    right = battle.waves.Select(Battles.PosInfo).ToList(), enemyPetId = npcPetId
                };
            }
        }

        /// <summary>
        /// The helper the player picked (a player of its helpList; not an experience role, whose
        /// entry counts its days instead) has helped today: its entry is marked used and the list
        /// pushed, so the helper screen shows it used and tells the player to pick another.
        /// </summary>
        private static void UseHelper(Session session, PlayerState state, long friendId)
        {
            FriendHelpInfo help = friendId == 0 ? null : state.extra.helpList.FirstOrDefault(h => h.playerId == friendId && !(h.playerId < 0 && h.lastTime > 0));
            if (help == null) return;
            help.isHelp = true;
            session.Push("PushFriendHelp", state.extra.helpList);
        }

        /// <summary>
        /// The next wave of the battle, fought out: the field as it stood before, the record of the
        /// rounds, and after the last wave or a lost one the result. Asking again for the wave just
        /// fought gives its field again (the client asks again after a reconnection).
        /// </summary>
        public BattleField pveNext(Session session, long snapId, int wave, int petId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                BattleProgress battle = Current(state, snapId);
                if (wave == battle.wave && battle.last != null) return battle.last;
                if (battle.over || wave != battle.wave + 1 || wave > battle.waves.Count) throw new ServerError(Battles.NoBattle);
                battle.wave = wave;
                return Play(session, state, battle);
            }
        }

        /// <summary>
        /// After a lost wave, once a battle and for reviveDiamond diamonds: the team stands up with
        /// full life and fights the wave's enemies that are left.
        /// </summary>
        public BattleField pveRevive(Session session, long snapId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                BattleProgress battle = Current(state, snapId);
                if (battle.last == null || !battle.last.revive) throw new ServerError(Battles.NoBattle);
                Roles.PayDiamond(state, (int)Store.BattleRules["reviveDiamond"]);
                Roles.Tell(session, state, null, null);
                battle.revived = true;
                battle.over = false;
                foreach (Fighter f in battle.left)
                {
                    f.hp = f.hpMax;
                    f.anger = 0;
                }
                return Play(session, state, battle);
            }
        }

        /// <summary>Between two waves the team's living members get their full life back.</summary>
        public bool pveWaveRecover(Session session, long snapId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                BattleProgress battle = Current(state, snapId);
                if (battle.over || battle.last == null || !battle.last.record.leftWin) return false;
                foreach (Fighter f in battle.left.Where(f => f.Alive)) f.hp = f.hpMax;
                return true;
            }
        }

        /// <summary>Sweeps a gate cleared with three stars once: its rewards without the battle.</summary>
        public BattleField wipe(Session session, int gateId, int mode)
        {
            PlayerState state = Player(session);
            lock (state) return Wipe(session, state, gateId, mode, 1)[0];
        }

        /// <summary>Sweeps a gate num times at once, which the player's VIP level must allow (VipConst.multiWipe).</summary>
        public List<BattleField> multiWipe(Session session, int gateId, int mode, int num)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                VipConst vip = Store.Table<VipConst>().FirstOrDefault(v => v.vipLevel == state.player.vipLevel);
                if (vip == null || !vip.multiWipe) throw new ServerError(Battles.NeedVip);
                return Wipe(session, state, gateId, mode, num);
            }
        }

        private List<BattleField> Wipe(Session session, PlayerState state, int gateId, int mode, int times)
        {
            GateDefine gate = Battles.Gate(Store, gateId);
            bool elite = mode == 1;
            if (Battles.Stars(state, gateId, elite) < 3) throw new ServerError(Battles.NotCleared);
            Battles.CheckCost(state, gateId, elite, times);
            var random = new Random((int)Store.NextBattleId());
            var fields = new List<BattleField>();
            var packs = new List<Pack>();
            var roles = new List<PlayerRole>();
            for (int i = 0; i < times; i++)
            {
                BattleResult result = Battles.Win(Store, state, gate, mode, 3, new HashSet<int>(), random, packs, roles);
                fields.Add(new BattleField
                {
                    record = new BattleRecord { leftWin = true, list = new List<BattleLine>(), attackOrder = new List<AttackOrder>() },
                    terminal = true, result = result
                });
            }
            Battles.TellResult(session, state, packs, roles);
            return fields;
        }

        private static BattleProgress Current(PlayerState state, long snapId)
        {
            if (state.battle == null || state.battle.id != snapId) throw new ServerError(Battles.NoBattle);
            return state.battle;
        }

        /// <summary>
        /// Fights the battle's current wave from where its members stand, and ends the battle when
        /// it is won at the last wave or lost (a first loss may still be revived).
        /// </summary>
        private BattleField Play(Session session, PlayerState state, BattleProgress battle)
        {
            List<Fighter> enemies = battle.waves[battle.wave - 1];
            var field = new BattleField
            {
                left = Battles.BattleTeam(battle.left), right = Battles.BattleTeam(enemies), wave = battle.wave,
                progressId = battle.id, terminal = battle.wave == battle.waves.Count
            };
            field.record = Battles.Fight(Store, battle.left, enemies, battle.random);
            foreach (Fighter f in battle.left.Where(f => !f.Alive)) battle.dead.Add(f.roleId);
            if (field.record.leftWin && field.terminal)
            {
                var packs = new List<Pack>();
                var roles = new List<PlayerRole>();
                GateDefine gate = Battles.Gate(Store, battle.gateId);
                int stars = Math.Max(1, 3 - battle.dead.Count);
                field.result = Battles.Win(Store, state, gate, battle.mode, stars, battle.dead, battle.random, packs, roles);
                field.result.mvpRoleId = battle.left.OrderByDescending(f => f.enmity).First().roleId;
                if (battle.petId != 0) field.result.petAward = Battles.CatchPet(Store, session, state, battle.gateId, battle.petId);
                Battles.TellResult(session, state, packs, roles);
                battle.over = true;
            }
            else if (!field.record.leftWin)
            {
                field.revive = !battle.revived;
                field.result = Battles.Loss(state, battle);
                battle.over = true;
            }
            battle.last = field;
            return field;
        }
    }
}
