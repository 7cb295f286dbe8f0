// The game server's PlayerRoleHandle routes: a role's level-up with experience bottles, its skills,
// buying a garment, rebirth (rank-up) and its preview, reincarnation (samsara: the role back to
// level 1 and rank 0, with what was spent on it returned) and its preview, shape-shifting, and the
// role experience cards of the bag.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class PlayerRoleHandle : Handler
    {
        /// <summary>
        /// Raises the role by upLevel levels (not past the team's level), paying the experience with
        /// bottles, smallest first. Replies the bottles used, the new level and what it gained.
        /// </summary>
        public object[] levelUpBy(Session session, int roleId, int upLevel)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                int target = System.Math.Min(role.level + upLevel, state.player.level);
                if (role.level >= target) throw new ServerError(Roles.AboveTeamLevel);
                JsonData bottleExp = Store.RoleRules["bottleExp"];
                var used = new Dictionary<int, int>();
                var packs = new List<Pack>();
                PlayerRoleAttr before = role.attr;
                int startLevel = role.level;
                while (role.level < target)
                {
                    while (role.exp < role.levelMaxExp)
                    {
                        int bottle = Roles.Bottles.FirstOrDefault(b => Roles.Count(state, b) > 0);
                        if (bottle == 0) break;
                        Roles.Take(state, bottle, 1, packs);
                        used[bottle] = (used.ContainsKey(bottle) ? used[bottle] : 0) + 1;
                        role.exp += (int)bottleExp[bottle.ToString()];
                    }
                    if (role.exp < role.levelMaxExp) break;
                    role.exp -= role.levelMaxExp;
                    role.level++;
                    role.levelMaxExp = Roles.LevelMaxExp(Store, role.level);
                }
                if (role.level == startLevel)
                {
                    // Nothing was paid: the bottles taken on the way are given back.
                    foreach (KeyValuePair<int, int> u in used) state.extra.packList.First(p => p.goodsId == u.Key).goodsCount += u.Value;
                    role.exp -= used.Sum(u => (int)bottleExp[u.Key.ToString()] * u.Value);
                    throw new ServerError(Roles.NotEnoughItems);
                }
                Roles.Compute(Store, state, role);
                PlayerRoleAttr a = role.attr;
                var gain = new PlayerRoleAttr
                {
                    attack = a.attack - before.attack, defence = a.defence - before.defence, speed = a.speed - before.speed,
                    maxhp = a.maxhp - before.maxhp, hit = a.hit - before.hit, hitRes = a.hitRes - before.hitRes,
                    crit = a.crit - before.crit, critRes = a.critRes - before.critRes, fighting = a.fighting - before.fighting
                };
                session.Push("PushPackUpdate", packs);
                session.Push("PushRoleUpdate", new List<PlayerRole> { role });
                List<Award> awards = used.Select(u => new Award { type = Award.TYPE_ITEM, itemId = u.Key, num = u.Value }).ToList();
                return new object[] { awards, role.level, gain };
            }
        }

        /// <summary>
        /// Raises one of the role's skills by addLevel levels, each paid in gold (SKILL_UP-level),
        /// not past the role's level; a slot opens with the role's rank (skills 2, 3 and 4 at ranks
        /// 2, 3 and 5). Replies the skill's new level and the gold paid.
        /// </summary>
        public object[] upSkillLevel(Session session, int roleId, int skillId, int addLevel)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                RoleConfig conf = Roles.Config(Store, roleId);
                int slot = new[] { conf.skill1, conf.skill2, conf.skill3, conf.skill4 }.ToList().IndexOf(skillId);
                if (slot < 0) throw new ServerError(100, "no skill " + skillId);
                if (role.rebirth < new[] { 0, 2, 3, 5 }[slot]) throw new ServerError(Roles.SlotLocked);
                int level = new[] { role.skill1Level, role.skill2Level, role.skill3Level, role.skill4Level }[slot];
                int gold = 0;
                for (int i = 0; i < addLevel; i++)
                {
                    if (level + 1 > role.level) throw new ServerError(Roles.AtTopLevel);
                    FuncMall price = Roles.Price(Store, "SKILL_UP-" + level);
                    if (price == null) throw new ServerError(Roles.AtTopLevel);
                    gold += price.price;
                    level++;
                }
                Roles.PayGold(state, gold);
                switch (slot)
                {
                    case 0: role.skill1Level = level; break;
                    case 1: role.skill2Level = level; break;
                    case 2: role.skill3Level = level; break;
                    default: role.skill4Level = level; break;
                }
                Roles.Tell(session, state, null, new List<PlayerRole> { role });
                return new object[] { new SkillInfo { skillId = skillId, level = level }, gold };
            }
        }

        /// <summary>Buys the role's garment of that suit for its diamonds; the player's face rises by the garment's.</summary>
        public bool buyRoleGarment(Session session, int roleId, int suit)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Roles.Role(state, roleId);
                RoleGarmentConf conf = Store.Table<RoleGarmentConf>().FirstOrDefault(g => g.roleId == roleId && g.suit == suit);
                if (conf == null) throw new ServerError(100, "no garment " + roleId + "-" + suit);
                if (state.extra.roleGarmentList.Any(g => g.garmentId == conf.garmentId)) throw new ServerError(Roles.AlreadyOwned);
                Roles.PayDiamond(state, conf.diamond);
                var garment = new RoleGarment { garmentId = conf.garmentId, roleId = roleId };
                state.extra.roleGarmentList.Add(garment);
                RoleGarmentHandler.AddFace(Store, state, conf.face);
                session.Push("PushRoleGarmentUpdate", new List<RoleGarment> { garment });
                Roles.Tell(session, state, null, null);
                return true;
            }
        }

        /// <summary>
        /// Raises the role's rank by one, paying JINJIE-rank ("cards,stones,gold"): the role's cards
        /// (3000 + id * 10), the stones of its star (7000 + (star - 1) * 10) and gold.
        /// </summary>
        public PlayerRole rebirth(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                int[] cost = RebirthCost(Store, role.rebirth);
                if (cost == null) throw new ServerError(Roles.AtTopLevel);
                if (Roles.Count(state, CardOf(roleId)) < cost[0] || Roles.Count(state, StoneOf(role)) < cost[1]) throw new ServerError(Roles.NotEnoughItems);
                Roles.PayGold(state, cost[2]);
                var packs = new List<Pack>();
                Roles.Take(state, CardOf(roleId), cost[0], packs);
                if (cost[1] > 0) Roles.Take(state, StoneOf(role), cost[1], packs);
                role.rebirth++;
                Roles.Compute(Store, state, role);
                Roles.Tell(session, state, packs, new List<PlayerRole> { role });
                return role;
            }
        }

        /// <summary>
        /// The rank-up's cards held, and the role's attributes now, after the rank-up at level 1, and
        /// after it at its level (the comparison of ReincarnationView).
        /// </summary>
        public object[] rebirthView(Session session, int roleId)
        {
            PlayerState state = Player(session);
            PlayerRole role = Roles.Role(state, roleId);
            RoleConfig conf = Roles.Config(Store, roleId);
            var list = new List<RoleBase>
            {
                AsBase(Roles.Base(Store, conf, role.rebirth, role.level)),
                AsBase(Roles.Base(Store, conf, role.rebirth + 1, 1)),
                AsBase(Roles.Base(Store, conf, role.rebirth + 1, role.level))
            };
            return new object[] { Roles.Count(state, CardOf(roleId)), list };
        }

        /// <summary>What reincarnation would return for the role.</summary>
        public ResetReturn previewSamsara(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state) return Returns(Store, state, Roles.Role(state, roleId));
        }

        /// <summary>
        /// Reincarnates the role for SAMSARA's diamonds: back to level 1 and rank 0, its skills at 1,
        /// its equipment at 1, not shape-shifted, and what was spent on all that is given back.
        /// </summary>
        public ResetReturn samsara(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                ResetReturn back = Returns(Store, state, role);
                FuncMall price = Roles.Price(Store, "SAMSARA");
                Roles.PayDiamond(state, price == null ? 0 : price.price);
                role.level = 1;
                role.exp = 0;
                role.levelMaxExp = Roles.LevelMaxExp(Store, 1);
                role.rebirth = 0;
                role.skill1Level = role.skill2Level = role.skill3Level = role.skill4Level = 1;
                role.shapeShifting = false;
                role.angerMax = 0;
                var equips = state.extra.roleEquipList.Where(e => e.roleId == roleId).ToList();
                foreach (RoleEquip e in equips) e.level = 1;
                var packs = new List<Pack>();
                var roles = new List<PlayerRole>();
                Roles.Give(Store, state, back.expReturn.Concat(back.equipReturn).Concat(back.skillReturn)
                    .Concat(back.rebirthReturn).Concat(back.shapeShiftingReturn), packs, roles);
                Roles.Compute(Store, state, role);
                session.Push("PushRoleEquip", equips);
                Roles.Tell(session, state, packs, new List<PlayerRole> { role });
                return back;
            }
        }

        /// <summary>Shape-shifts the role for SHAPE-SHIFTING-0's gold (HenshinShow shows that price).</summary>
        public bool shapeShifting(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                if (role.shapeShifting) throw new ServerError(Roles.AlreadyDone);
                FuncMall price = Roles.Price(Store, "SHAPE-SHIFTING-0");
                Roles.PayGold(state, price == null ? 0 : price.price);
                role.shapeShifting = true;
                role.angerMax = 100;
                Roles.Compute(Store, state, role);
                Roles.Tell(session, state, null, new List<PlayerRole> { role });
                return true;
            }
        }

        /// <summary>Whether the player already has an experience role, and the card's three offers.</summary>
        public object[] hasRoleExperience(Session session, int itemId)
        {
            PlayerState state = Player(session);
            ExRoleCardConfig card = ExperienceCard(itemId);
            return new object[] { state.extra.helpList.Any(h => h.playerId < 0 && h.lastTime > 0), card };
        }

        /// <summary>
        /// Uses an experience card: its role, at the rank of the offer chosen (1 to 3), helps in
        /// battle for that offer's days, in place of an earlier experience role.
        /// </summary>
        public FriendHelpInfo roleExperience(Session session, int itemId, int index)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                ExRoleCardConfig card = ExperienceCard(itemId);
                int rank = index == 1 ? card.quality1 : index == 2 ? card.quality2 : card.quality3;
                int days = index == 1 ? card.lastTime1 : index == 2 ? card.lastTime2 : card.lastTime3;
                var packs = new List<Pack>();
                Roles.Take(state, itemId, 1, packs);
                RoleConfig conf = Roles.Config(Store, card.roleId);
                int level = state.player.level;
                var trial = new PlayerRole { roleId = card.roleId, level = level, rebirth = rank };
                PlayerRoleAttr attr = Roles.Base(Store, conf, rank, level);
                Roles.Fighting(attr);
                var help = new FriendHelpInfo
                {
                    playerId = -card.roleId, name = conf.name, vipLevel = 0, level = level, head = card.roleId,
                    role = new TinyPlayerRole { roleId = trial.roleId, level = level, rebirth = rank, fighting = attr.fighting, starType = conf.starId },
                    isFriend = false, isHelp = false, lastTime = days * 24 * 3600
                };
                state.extra.helpList.RemoveAll(h => h.playerId < 0 && h.lastTime > 0);
                state.extra.helpList.Insert(0, help);
                session.Push("PushPackUpdate", packs);
                return help;
            }
        }

        // ---- rules --------------------------------------------------------------------------

        private ExRoleCardConfig ExperienceCard(int itemId)
        {
            JsonData cards = Store.RoleRules["experienceCards"];
            if (!cards.Keys.Contains(itemId.ToString())) throw new ServerError(Roles.CannotUse);
            return Store.To<ExRoleCardConfig>(cards[itemId.ToString()]);
        }

        public static int CardOf(int roleId) { return 3000 + roleId * 10; }

        public static int StoneOf(PlayerRole role) { return 7000 + (role.starType - 1) * 10; }

        /// <summary>The rank-up from this rank: cards, stones, gold; null at the top rank (no row, or gold "0").</summary>
        private static int[] RebirthCost(Store store, int rank)
        {
            FuncMall price = Roles.Price(store, "JINJIE-" + rank);
            if (price == null) return null;
            int[] cost = price.extra.Split(',').Select(int.Parse).ToArray();
            return cost[2] == 0 ? null : cost;
        }

        private static RoleBase AsBase(PlayerRoleAttr a)
        {
            return new RoleBase { attack = a.attack, defence = a.defence, speed = a.speed, maxhp = a.maxhp, hit = a.hit, hitRes = a.hitRes, crit = a.crit, critRes = a.critRes };
        }

        /// <summary>
        /// What was spent on the role: its experience as bottles (largest first), its equipment's
        /// gold and stones, its skills' gold, its rank-ups' cards, stones and gold, its shape-shift's gold.
        /// </summary>
        public static ResetReturn Returns(Store store, PlayerState state, PlayerRole role)
        {
            var back = new ResetReturn
            {
                expReturn = new List<Award>(), equipReturn = new List<Award>(), skillReturn = new List<Award>(),
                rebirthReturn = new List<Award>(), shapeShiftingReturn = new List<Award>()
            };
            JsonData bottleExp = store.RoleRules["bottleExp"];
            int exp = role.exp;
            for (int l = 1; l < role.level; l++) exp += Roles.LevelMaxExp(store, l);
            foreach (int bottle in Roles.Bottles.Reverse())
            {
                int n = exp / (int)bottleExp[bottle.ToString()];
                if (n > 0) Add(back.expReturn, Award.TYPE_ITEM, bottle, n);
                exp -= n * (int)bottleExp[bottle.ToString()];
            }
            List<RoleEquipConf> equipConfs = store.Table<RoleEquipConf>();
            foreach (RoleEquip e in state.extra.roleEquipList.Where(e => e.roleId == role.roleId))
            {
                foreach (RoleEquipConf c in equipConfs.Where(c => c.type == e.type && c.level < e.level))
                {
                    foreach (Award u in c.upgrade.Where(u => u.num > 0)) Add(back.equipReturn, Award.TYPE_ITEM, u.itemId, u.num);
                    Add(back.equipReturn, Award.TYPE_GOLD, 0, c.gold);
                }
            }
            foreach (int level in new[] { role.skill1Level, role.skill2Level, role.skill3Level, role.skill4Level })
            {
                for (int l = 1; l < level; l++)
                {
                    FuncMall price = Roles.Price(store, "SKILL_UP-" + l);
                    if (price != null) Add(back.skillReturn, Award.TYPE_GOLD, 0, price.price);
                }
            }
            for (int r = 0; r < role.rebirth; r++)
            {
                int[] cost = RebirthCost(store, r);
                if (cost == null) continue;
                Add(back.rebirthReturn, Award.TYPE_ITEM, CardOf(role.roleId), cost[0]);
                if (cost[1] > 0) Add(back.rebirthReturn, Award.TYPE_ITEM, StoneOf(role), cost[1]);
                Add(back.rebirthReturn, Award.TYPE_GOLD, 0, cost[2]);
            }
            if (role.shapeShifting)
            {
                FuncMall price = Roles.Price(store, "SHAPE-SHIFTING-0");
                if (price != null) Add(back.shapeShiftingReturn, Award.TYPE_GOLD, 0, price.price);
            }
            return back;
        }

        private static void Add(List<Award> list, int type, int itemId, int num)
        {
            if (num <= 0) return;
            Award a = list.FirstOrDefault(x => x.type == type && x.itemId == itemId);
            if (a == null) list.Add(new Award { type = type, itemId = itemId, num = num });
            else a.num += num;
        }
    }
}
