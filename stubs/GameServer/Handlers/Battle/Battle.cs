// What the servers keep and compute for the jobs of the battle area: the campaign's gates (GateDefine)
// and their enemies (NpcRole), a battle in progress (the player's team and each wave's enemies),
// the battle itself fought out round by round into the records the client plays (BattleField,
// BattleLine, AttackEffect), and its result: stars, experience, gold and drops, the gate cleared,
// the energy spent, a wild pet caught. The rules no table holds (a player level's experience,
// anger, a revive's diamonds, a caught pet's growth) are server.json's "battle" part
// (server.battle.json).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>One side's member in a battle, with what it has left.</summary>
    public sealed class Fighter
    {
        public int roleId, pos, hp, hpMax, attack, defence, speed, hit, hitRes, crit, critRes, anger, enmity;
        public int skillId, roleClass, element, level, rebirth, modelId, modelExtra, npcType;
        public bool isLeft;
        public string name;

        public bool Alive { get { return hp > 0; } }

        public TinyRole Tiny()
        {
            return new TinyRole
            {
                level = level, rebirth = rebirth, skillId = skillId, modelId = modelId, modelExtra = modelExtra,
                npcType = npcType, roleClass = roleClass, element = element, name = name
            };
        }

        /// <summary>The member as the client builds it (a new object: Write packs its flags into it).</summary>
        public Attacker Attacker()
        {
            return new Attacker
            {
                roleId = roleId, isAlive = Alive, isActive = true, isLeft = isLeft, hp = hp, hpMax = hpMax,
                enmity = enmity, anger = anger, pos = pos, buff = new List<RoleBuffEffect>(), roleInfo = Tiny()
            };
        }

        /// <summary>The member after an action, as a battle line shows it.</summary>
        public AttackerSnap Snap(int skill, bool hurt)
        {
            return new AttackerSnap
            {
                roleId = roleId, isAlive = Alive, isLeft = isLeft, hp = hp, anger = anger, skillId = skill, isHurt = hurt,
                buff = new List<RoleBuffEffectSnap>()
            };
        }
    }

    /// <summary>A gate battle in progress: the player's team, the enemies of each wave, what has been fought.</summary>
    public sealed class BattleProgress
    {
        public long id;
        public int gateId, mode, petId;
        public List<Fighter> left = new List<Fighter>();
        public List<List<Fighter>> waves = new List<List<Fighter>>();
        /// <summary>The last wave fought (0 before the first).</summary>
        public int wave;
        public bool revived, over;
        public BattleField last;
        public Random random;
        /// <summary>The team's roles that fell, over all waves.</summary>
        public HashSet<int> dead = new HashSet<int>();
    }

    public sealed partial class PlayerState
    {
        /// <summary>The gate battle being fought, if any.</summary>
        public BattleProgress battle;
    }

    public sealed partial class Store
    {
        private long nextBattleId = 1;

        public long NextBattleId()
        {
            lock (sync) return nextBattleId++;
        }

        /// <summary>The battle area's rules in server.json ("battle").</summary>
        public JsonData BattleRules { get { return Server["battle"]; } }
    }

    public static class Battles
    {
        public const int NotEnoughEnergy = 30002;
        public const int NoTriesLeft = 31007;
        /// <summary>The area's own error codes; their texts are ExceptionEntity rows (ExceptionEntity.battle.json).</summary>
        public const int GateLocked = 31001;
        public const int NotEnoughStars = 31002;
        public const int BoxTaken = 31003;
        public const int NotCleared = 31004;
        public const int NoResetsLeft = 31005;
        public const int NoBattle = 31006;
        public const int EmptyTeam = 31009;
        public const int NeedVip = 10035;

        /// <summary>Rounds after which a wave ends as the defenders' win.</summary>
        public const int MaxRounds = 30;

        public static GateDefine Gate(Store store, int gateId)
        {
            GateDefine gate = store.Table<GateDefine>().FirstOrDefault(g => g.gateId == gateId);
            if (gate == null) throw new ServerError(GateLocked, gateId.ToString());
            return gate;
        }

        /// <summary>
        /// The player's record of a gate, or null. SectionInfo.Write packs the stars into the gateId
        /// it sends (the career goes out with the player's data), so the gate is its low 12 bits.
        /// </summary>
        public static SectionInfo Record(PlayerState state, int gateId)
        {
            return state.extra.career.careerInfo.FirstOrDefault(s => (s.gateId & 4095) == gateId);
        }

        public static int Stars(PlayerState state, int gateId, bool elite)
        {
            SectionInfo s = Record(state, gateId);
            return s == null ? 0 : elite ? s.eliteStar : s.star;
        }

        public static GateTry Tries(PlayerState state, int gateId)
        {
            GateTry t = state.extra.dailyInfo.careerTry.FirstOrDefault(g => g.gateId == gateId);
            if (t == null)
            {
                t = new GateTry { gateId = gateId };
                state.extra.dailyInfo.careerTry.Add(t);
            }
            return t;
        }

        /// <summary>
        /// A gate can be fought once the one before it is cleared and the player has its level; its
        /// elite mode once its chapter is cleared in normal mode and the elite gate before it too.
        /// </summary>
        public static bool IsOpen(PlayerState state, GateDefine gate, bool elite)
        {
            PlayerCareer c = state.extra.career;
            return gate.gateId <= c.maxGateId + 1 && state.player.level >= gate.level
                && (!elite || c.maxGateId >= gate.sectionMaxGateId && gate.gateId <= c.maxEliteGateId + 1);
        }

        public static int EnergyCost(PlayerState state, bool elite)
        {
            GameWorldConfig w = state.extra.gameWorldConfig;
            return elite ? w.vitElite : w.vitNormal;
        }

        /// <summary>Checks what a fight or sweep of the gate costs: energy, and a try of an elite gate.</summary>
        public static void CheckCost(PlayerState state, int gateId, bool elite, int times)
        {
            if (state.player.energy < EnergyCost(state, elite) * times) throw new ServerError(NotEnoughEnergy);
            if (elite && Tries(state, gateId).tryTime + times > state.extra.gameWorldConfig.eliteDaily) throw new ServerError(NoTriesLeft);
        }

        // ---- the result --------------------------------------------------------------------------

        /// <summary>
        /// A won battle or a sweep of the gate: its energy (and an elite try) is spent, the gate
        /// keeps its best stars and becomes the furthest cleared, the player gets its experience and
        /// gold, each role of the lineup its role experience, and each drop comes with its weight's
        /// chance in a hundred.
        /// </summary>
        public static BattleResult Win(Store store, PlayerState state, GateDefine gate, int mode, int stars, HashSet<int> dead,
            Random random, List<Pack> packs, List<PlayerRole> roles)
        {
            bool elite = mode == 1;
            GateLoot loot = elite ? gate.elite : gate.normal;
            state.player.energy -= EnergyCost(state, elite);
            GateTry tries = Tries(state, gate.gateId);
            if (elite) tries.tryTime++;
            PlayerCareer career = state.extra.career;
            SectionInfo record = Record(state, gate.gateId);
            if (record == null)
            {
                record = new SectionInfo { gateId = gate.gateId };
                career.careerInfo.Add(record);
            }
            int oldStar = elite ? record.eliteStar : record.star;
            if (elite)
            {
                record.eliteStar = Math.Max(oldStar, stars);
                career.maxEliteGateId = Math.Max(career.maxEliteGateId, gate.gateId);
            }
            else
            {
                record.star = Math.Max(oldStar, stars);
                career.maxGateId = Math.Max(career.maxGateId, gate.gateId);
            }
            state.player.gold += loot.gold;
            var result = new BattleResult
            {
                leftWin = true, gold = loot.gold, exp = loot.exp, star = stars, oldStar = oldStar, newStar = Math.Max(oldStar, stars),
                roleDead = dead.Count, player = PlayerExp(store, state, loot.exp), roles = new List<LevelAndExp>(),
                list = loot.itemList.Where(w => random.Next(100) < w.weight).Select(w => new Award { type = w.type, itemId = w.itemId, num = w.num }).ToList(),
                gateTry = tries
            };
            Roles.Give(store, state, result.list, packs, roles);
            foreach (PlayerRole role in state.extra.fighters.Where(r => state.extra.playerDefaultRole.rIds.Contains(r.roleId)))
            {
                result.roles.Add(RoleExp(store, state, role, loot.roleExp));
                result.list.Add(new Award { type = Award.TYPE_ROLE_EXP, itemId = role.roleId, num = loot.roleExp });
                if (!roles.Contains(role)) roles.Add(role);
            }
            return result;
        }

        /// <summary>
        /// The wild pet of the gate (on the radar, PetHandler) caught by a won battle: it leaves the
        /// radar and joins the player's pets, its growth by its quality (server.json
        /// battle.petGrowth: base + step * quality). A pet the player has already keeps the better
        /// growth, and the other one is sold for petGold gold a point of its growth.
        /// </summary>
        public static PetAward CatchPet(Store store, Session session, PlayerState state, int gateId, int petId)
        {
            PlaceInfo place = state.extra.petPlace.petInfoList.FirstOrDefault(p => p.gateId == gateId && p.petId == petId);
            if (place == null) return null;
            state.extra.petPlace.petInfoList.Remove(place);
            JsonData rules = store.BattleRules;
            var got = new PlayerPet { petId = petId, quality = place.quality, growth = (int)rules["petGrowth"]["base"] + (int)rules["petGrowth"]["step"] * place.quality };
            PlayerPet pet = state.extra.petList.FirstOrDefault(p => p.petId == petId);
            var award = new PetAward { petId = petId, newgot = got };
            if (pet == null)
            {
                state.extra.petList.Add(pet = got);
            }
            else
            {
                award.old = new PlayerPet { petId = petId, growth = pet.growth, quality = pet.quality };
                award.isBetter = got.growth > pet.growth;
                award.money = (int)rules["petGold"] * Math.Min(got.growth, pet.growth);
                state.player.gold += award.money;
                if (award.isBetter)
                {
                    pet.growth = got.growth;
                    pet.quality = got.quality;
                }
            }
            session.Push("PushPlayerPet", pet);
            session.Push("PushPetPlace", state.extra.petPlace);
            return award;
        }

        /// <summary>A lost battle: the fallen roles, and nothing gained.</summary>
        public static BattleResult Loss(PlayerState state, BattleProgress battle)
        {
            Player p = state.player;
            return new BattleResult
            {
                roleDead = battle.dead.Count, roles = new List<LevelAndExp>(), list = new List<Award>(),
                player = new LevelAndExp { oldLevel = p.level, oldExp = p.exp, oldFullExp = p.levelMaxExp, newLevel = p.level, newExp = p.exp, newFullExp = p.levelMaxExp },
                gateTry = Tries(state, battle.gateId)
            };
        }

        /// <summary>The player's experience, a level each time it reaches the level's (server.json battle.levelExp: base + step * (level - 1)).</summary>
        private static LevelAndExp PlayerExp(Store store, PlayerState state, int exp)
        {
            Player p = state.player;
            var change = new LevelAndExp { oldLevel = p.level, oldExp = p.exp, oldFullExp = p.levelMaxExp };
            JsonData rule = store.BattleRules["levelExp"];
            for (p.exp += exp; p.exp >= p.levelMaxExp; p.levelMaxExp = (int)rule["base"] + (int)rule["step"] * (p.level - 1))
            {
                p.exp -= p.levelMaxExp;
                p.level++;
            }
            change.newLevel = p.level;
            change.newExp = p.exp;
            change.newFullExp = p.levelMaxExp;
            return change;
        }

        /// <summary>A role's experience, a level each time it reaches the level's, up to the player's level (then it keeps the experience).</summary>
        private static LevelAndExp RoleExp(Store store, PlayerState state, PlayerRole role, int exp)
        {
            var change = new LevelAndExp { roleId = role.roleId, rebirth = role.rebirth, oldLevel = role.level, oldExp = role.exp, oldFullExp = role.levelMaxExp };
            for (role.exp += exp; role.exp >= role.levelMaxExp && role.level < state.player.level; role.levelMaxExp = Roles.LevelMaxExp(store, role.level))
            {
                role.exp -= role.levelMaxExp;
                role.level++;
            }
            Roles.Compute(store, state, role);
            change.newLevel = role.level;
            change.newExp = role.exp;
            change.newFullExp = role.levelMaxExp;
            return change;
        }

        /// <summary>
        /// Tells the client what a won battle or a sweep changed: the player, the packs, the roles,
        /// the daily tries. The career is not pushed: the campaign's screens ask for it
        /// (findChapterCareer), and the battle tells its story's end only on a gate's first clear,
        /// which it reads from the career the client has.
        /// </summary>
        public static void TellResult(Session session, PlayerState state, List<Pack> packs, List<PlayerRole> roles)
        {
            Roles.Tell(session, state, packs, roles);
            session.Push("PushDailyInfo", state.extra.dailyInfo);
        }

        // ---- the teams ------------------------------------------------------------------------

        /// <summary>
        /// The hatred a member starts a battle with: a defender (class 2) draws the enemies to it with
        /// as much as its life, the others start with none.
        /// </summary>
        private static int Taunt(int roleClass, int hp)
        {
            return roleClass == 2 ? hp : 0;
        }

        /// <summary>The player's team in its lineup's places, with its roles' full attributes.</summary>
        public static List<Fighter> Team(Store store, PlayerState state)
        {
            var team = new List<Fighter>();
            List<int> ids = state.extra.playerDefaultRole.rIds;
            for (int pos = 0; pos < ids.Count; pos++)
            {
                PlayerRole role = state.extra.fighters.FirstOrDefault(r => r.roleId == ids[pos]);
                if (role == null) continue;
                RoleConfig conf = Roles.Config(store, role.roleId);
                PlayerRoleAttr a = Roles.FullAttr(store, state, role, role.basicAttr);
                team.Add(new Fighter
                {
                    roleId = role.roleId, pos = pos, isLeft = true, hp = a.maxhp, hpMax = a.maxhp, attack = a.attack,
                    defence = a.defence, speed = a.speed, hit = a.hit, hitRes = a.hitRes, crit = a.crit, critRes = a.critRes,
                    enmity = Taunt(conf.roleClass, a.maxhp), skillId = conf.skill1, roleClass = conf.roleClass, element = conf.element, level = role.level,
                    rebirth = role.rebirth, modelId = role.roleId, modelExtra = role.suit, name = conf.name
                });
            }
            if (team.Count == 0) throw new ServerError(EmptyTeam);
            return team;
        }

        /// <summary>
        /// The enemies of each wave of the gate in that mode, with the attributes of their level
        /// (RoleBase) as their class has them: a defender (2) has more life (six fifths, the others
        /// four fifths) and half as much defence again, an attacker (1) a quarter more attack, a
        /// boss (npcType 1) twice the life.
        /// </summary>
        public static List<List<Fighter>> Waves(Store store, int gateId, int mode)
        {
            List<NpcRole> npcs = store.Table<NpcRole>().Where(n => n.gateId == gateId && n.mode == mode).ToList();
            var waves = new List<List<Fighter>>();
            foreach (IGrouping<int, NpcRole> wave in npcs.GroupBy(n => n.wave).OrderBy(w => w.Key))
            {
                var enemies = new List<Fighter>();
                foreach (NpcRole n in wave)
                {
                    RoleBase b = store.Table<RoleBase>().First(r => r.level == n.level && r.rebirth == n.rebirth);
                    int hp = b.maxhp * (n.roleClass == 2 ? 6 : 4) / 5 * (n.npcType == 1 ? 2 : 1);
                    enemies.Add(new Fighter
                    {
                        roleId = n.roleId, pos = n.pos, isLeft = false, hp = hp, hpMax = hp, enmity = Taunt(n.roleClass, hp),
                        attack = b.attack * (n.roleClass == 1 ? 5 : 4) / 4, defence = b.defence * (n.roleClass == 2 ? 3 : 2) / 2,
                        speed = b.speed, hit = b.hit, hitRes = b.hitRes, crit = b.crit, critRes = b.critRes,
                        skillId = n.skillId, roleClass = n.roleClass, element = n.element, level = n.level, rebirth = n.rebirth,
                        modelId = n.modelId, npcType = n.npcType, name = n.name
                    });
                }
                waves.Add(enemies);
            }
            return waves;
        }

        public static TeamPosInfo PosInfo(List<Fighter> team)
        {
            return new TeamPosInfo { attackers = team.Select(f => f.Attacker()).ToList() };
        }

        public static BattleTeam BattleTeam(List<Fighter> team)
        {
            return new BattleTeam { attackerSnap = team.Select(f => f.Attacker()).ToList() };
        }

        // ---- the battle ------------------------------------------------------------------------

        /// <summary>
        /// Fights a wave out: each round every living member acts in order of speed (the left side
        /// first on a tie, then by place). A member attacks (skill 1) the enemy that hates it most
        /// (the highest enmity, a tie to the front place); with full anger it uses its skill instead:
        /// a skill on enemies hits the same target harder, a skill on its own side (target 1) heals
        /// every living ally. The wave ends when a side has no one left or after MaxRounds rounds.
        /// </summary>
        public static BattleRecord Fight(Store store, List<Fighter> left, List<Fighter> right, Random random)
        {
            var record = new BattleRecord { list = new List<BattleLine>(), attackOrder = new List<AttackOrder>() };
            JsonData rules = store.BattleRules;
            for (int round = 1; round <= MaxRounds && left.Any(f => f.Alive) && right.Any(f => f.Alive); round++)
            {
                List<Fighter> order = left.Concat(right).Where(f => f.Alive)
                    .OrderByDescending(f => f.speed).ThenBy(f => f.isLeft ? 0 : 1).ThenBy(f => f.pos).ToList();
                foreach (Fighter actor in order)
                {
                    List<Fighter> foes = actor.isLeft ? right : left;
                    List<Fighter> friends = actor.isLeft ? left : right;
                    if (!actor.Alive || !foes.Any(f => f.Alive)) continue;
                    record.attackOrder.Add(new AttackOrder { round = round, pos = actor.pos, isLeft = actor.isLeft });
                    SkillConst skill = actor.anger >= (int)rules["angerFull"]
                        ? store.Table<SkillConst>().FirstOrDefault(s => s.id == actor.skillId) : null;
                    record.list.Add(skill != null && skill.target == SkillConst.TARGET_OWN
                        ? Heal(store, actor, friends, skill, round)
                        : Attack(store, actor, Target(foes), skill, round, random));
                }
            }
            record.leftWin = !right.Any(f => f.Alive);
            return record;
        }

        private static Fighter Target(List<Fighter> foes)
        {
            return foes.Where(f => f.Alive).OrderByDescending(f => f.enmity).ThenBy(f => f.pos).First();
        }

        /// <summary>
        /// An attack or a skill on one enemy: it may miss (it hits with hit - hitRes in a thousand),
        /// may be critical (crit - critRes in a thousand, half as much again); the damage is the attack (the skill's
        /// effect in hundredths of it) less half the defence, at least a tenth of the attack, a
        /// fifth more on an element the attacker's restrains and a fifth less the other way
        /// (FuncMall FIGHTSTAR-a-b: 0 restrains, 2 is restrained). Anger rises by angerAttack for
        /// the attacker and angerHurt for a hurt defender, a skill empties it; the attacker's
        /// enmity rises by the damage (three times that for a defender, class 2).
        /// </summary>
        private static BattleLine Attack(Store store, Fighter actor, Fighter target, SkillConst skill, int round, Random random)
        {
            JsonData rules = store.BattleRules;
            int skillId = skill == null ? 1 : skill.id;
            int type = AttackEffect.TYPE_DODGE;
            int damage = 0;
            if (random.Next(1000) < actor.hit - target.hitRes)
            {
                bool crit = random.Next(1000) < actor.crit - target.critRes;
                int power = skill == null ? 100 : int.Parse(skill.effect);
                damage = Math.Max(actor.attack / 10, actor.attack * power / 100 - target.defence / 2);
                damage = damage * (95 + random.Next(11)) / 100 * Restraint(store, actor.element, target.element) / 100;
                if (crit) damage = damage * 3 / 2;
                type = crit ? AttackEffect.TYPE_CRIT : AttackEffect.TYPE_HIT;
                damage = Math.Min(damage, target.hp);
                target.hp -= damage;
                if (target.Alive) target.anger = Math.Min((int)rules["angerFull"], target.anger + (int)rules["angerHurt"]);
                else target.anger = 0;
            }
            actor.anger = skill != null ? 0 : Math.Min((int)rules["angerFull"], actor.anger + (int)rules["angerAttack"]);
            actor.enmity += damage * (actor.roleClass == 2 ? 3 : 1);
            var effect = new AttackEffect
            {
                attackLeft = actor.isLeft, defencerLeft = target.isLeft, attackerRoleId = actor.roleId, defenceRoleId = target.roleId,
                attackType = type, magicId = skillId, hp = new List<int> { -damage }, buff = new List<RoleBuffEffect>()
            };
            return new BattleLine
            {
                round = round, attacker = actor.Snap(skillId, false), subAttacker = new List<AttackerSnap>(),
                defencers = new List<AttackerSnap> { target.Snap(skillId, damage > 0) }, list = new List<AttackEffect> { effect }
            };
        }

        /// <summary>A heal of every living ally by the skill's effect in hundredths of the healer's attack, up to their life.</summary>
        private static BattleLine Heal(Store store, Fighter actor, List<Fighter> friends, SkillConst skill, int round)
        {
            actor.anger = 0;
            var line = new BattleLine
            {
                round = round, subAttacker = new List<AttackerSnap>(), defencers = new List<AttackerSnap>(), list = new List<AttackEffect>()
            };
            foreach (Fighter f in friends.Where(f => f.Alive))
            {
                int heal = Math.Min(f.hpMax - f.hp, actor.attack * int.Parse(skill.effect) / 100);
                f.hp += heal;
                actor.enmity += heal / 2;
                line.list.Add(new AttackEffect
                {
                    attackLeft = actor.isLeft, defencerLeft = f.isLeft, attackerRoleId = actor.roleId, defenceRoleId = f.roleId,
                    attackType = AttackEffect.TYPE_WHITE_MAGIC, magicId = HealMagic, hp = new List<int> { heal }, buff = new List<RoleBuffEffect>()
                });
                line.defencers.Add(f.Snap(skill.id, false));
            }
            line.attacker = actor.Snap(skill.id, false);
            return line;
        }

        /// <summary>The magic of a heal, which the battle's statistics count as healing (Live.CountBattleEnd).</summary>
        public const int HealMagic = 1002;

        /// <summary>The damage in hundredths for an attacker's element on a defender's (FuncMall FIGHTSTAR-a-b).</summary>
        private static int Restraint(Store store, int attacker, int defender)
        {
            FuncMall f = Roles.Price(store, "FIGHTSTAR-" + attacker + "-" + defender);
            return f == null ? 100 : f.price == 0 ? 120 : f.price == 2 ? 80 : 100;
        }
    }
}
