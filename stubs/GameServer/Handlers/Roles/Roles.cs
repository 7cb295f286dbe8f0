// What the servers keep and compute for the jobs of the roles area: a role's attributes and
// fighting power from the config tables (RoleBase scaled by the role's rates, its equipment, its
// ring's passive skills, the active relations of the team), the costs read from FuncMall, the
// rings' passive skills and their draws, and the pushes that tell the client what changed. The
// area's own rules that no table holds (what a bottle's experience is, what an opened item gives,
// what a role experience card offers...) are server.json's "roles" part (server.roles.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>A role's ring: its three passive-skill slots and the draw in progress.</summary>
    public sealed class RoleRingState
    {
        public List<RingPassiveSkill> slots = new List<RingPassiveSkill>();
        /// <summary>The candidates of the last refresh still left to draw from.</summary>
        public List<RingPassiveSkill> candidates = new List<RingPassiveSkill>();
        /// <summary>The candidate drawn last and the slot it is for, until confirmed.</summary>
        public RingPassiveSkill drawn;
        public int drawSlot = -1;
    }

    public sealed partial class PlayerState
    {
        /// <summary>The rings of the player's roles, by role id (made on first use, all slots locked).</summary>
        public readonly Dictionary<int, RoleRingState> rings = new Dictionary<int, RoleRingState>();
    }

    public sealed partial class Store
    {
        /// <summary>The roles area's rules in server.json ("roles").</summary>
        public JsonData RoleRules { get { return Server["roles"]; } }
    }

    public static class Roles
    {
        public const int NotEnoughGold = 10007;
        public const int NotEnoughDiamond = 10009;
        public const int NotEnoughItems = 20003;
        /// <summary>The area's own error codes; their texts are ExceptionEntity rows (ExceptionEntity.roles.json).</summary>
        public const int NoSuchRole = 41001;
        public const int AboveTeamLevel = 41002;
        public const int AtTopLevel = 41003;
        public const int AlreadyDone = 41004;
        public const int SlotLocked = 41005;
        public const int NothingToDraw = 41006;
        public const int CannotUse = 41007;
        public const int CannotSell = 41008;
        public const int AlreadyOwned = 41009;
        public const int NoFreeSearch = 41010;

        /// <summary>The exp bottles, smallest first (ExperiencebottlePanel shows items 12 to 15).</summary>
        public static readonly int[] Bottles = { 12, 13, 14, 15 };

        public static readonly Random Random = new Random();

        // ---- the player's roles -----------------------------------------------------------

        public static PlayerRole Role(PlayerState state, int roleId)
        {
            PlayerRole role = state.extra.fighters.FirstOrDefault(r => r.roleId == roleId);
            if (role == null) throw new ServerError(NoSuchRole, roleId.ToString());
            return role;
        }

        public static RoleConfig Config(Store store, int roleId)
        {
            RoleConfig conf = store.Table<RoleConfig>().FirstOrDefault(c => c.id == roleId);
            if (conf == null) throw new ServerError(NoSuchRole, roleId.ToString());
            return conf;
        }

        /// <summary>The experience a role needs for its next level (server.json roles.levelExp: base + step * (level - 1)).</summary>
        public static int LevelMaxExp(Store store, int level)
        {
            JsonData rule = store.RoleRules["levelExp"];
            return (int)rule["base"] + (int)rule["step"] * (level - 1);
        }

        /// <summary>
        /// A new role of the player, at level 1 with its six pieces of equipment at level 1 and its
        /// default garment (suit 0), as the role screen expects of an owned role.
        /// </summary>
        public static PlayerRole AddRole(Store store, PlayerState state, int roleId)
        {
            RoleConfig conf = Config(store, roleId);
            var role = new PlayerRole
            {
                roleId = roleId, level = 1, exp = 0, levelMaxExp = LevelMaxExp(store, 1), starType = conf.starId,
                element = conf.element, roleType = conf.isMaster ? 1 : 0,
                skill1Level = 1, skill2Level = 1, skill3Level = 1, skill4Level = 1,
                basicAttr = new PlayerRoleAttr(), attr = new PlayerRoleAttr()
            };
            state.extra.fighters.Add(role);
            for (int type = 1; type <= 6; type++)
            {
                state.extra.roleEquipList.Add(new RoleEquip { roleId = roleId, type = type, level = 1 });
            }
            RoleGarmentConf garment = store.Table<RoleGarmentConf>().FirstOrDefault(g => g.roleId == roleId && g.suit == 0);
            if (garment != null && !state.extra.roleGarmentList.Any(g => g.garmentId == garment.garmentId))
            {
                state.extra.roleGarmentList.Add(new RoleGarment { garmentId = garment.garmentId, roleId = roleId });
            }
            Compute(store, state, role);
            return role;
        }

        // ---- attributes and fighting power --------------------------------------------------

        /// <summary>The role's base for its rebirth and level, scaled by its rates (ChapterHelper.ShowRoleBase).</summary>
        public static PlayerRoleAttr Base(Store store, RoleConfig conf, int rebirth, int level)
        {
            RoleBase b = store.Table<RoleBase>().FirstOrDefault(r => r.rebirth == rebirth && r.level == level);
            if (b == null) return new PlayerRoleAttr();
            return new PlayerRoleAttr
            {
                attack = Rate(b.attack, conf.attackRate), defence = Rate(b.defence, conf.defenceRate),
                speed = Rate(b.speed, conf.speedRate), maxhp = Rate(b.maxhp, conf.maxHpRate),
                hit = Rate(b.hit, conf.hitRate), hitRes = Rate(b.hitRes, conf.hitResRate),
                crit = Rate(b.crit, conf.critRate), critRes = Rate(b.critRes, conf.critResRate)
            };
        }

        private static int Rate(int value, int rate)
        {
            return (int)((float)value / 10000 * rate);
        }

        /// <summary>
        /// The role's own attributes: its base, plus its equipment's (RoleEquipConf of each piece's
        /// level), plus its ring's passive skills (a value below 1 is a share of the base, else
        /// added as it is); with its fighting power.
        /// </summary>
        public static PlayerRoleAttr BasicAttr(Store store, PlayerState state, PlayerRole role)
        {
            RoleConfig conf = Config(store, role.roleId);
            PlayerRoleAttr b = Base(store, conf, role.rebirth, role.level);
            var a = new PlayerRoleAttr
            {
                attack = b.attack, defence = b.defence, speed = b.speed, maxhp = b.maxhp,
                hit = b.hit, hitRes = b.hitRes, crit = b.crit, critRes = b.critRes
            };
            List<RoleEquipConf> equipConfs = store.Table<RoleEquipConf>();
            foreach (RoleEquip e in state.extra.roleEquipList.Where(e => e.roleId == role.roleId))
            {
                RoleEquipConf ec = equipConfs.FirstOrDefault(c => c.type == e.type && c.level == e.level);
                if (ec == null) continue;
                a.attack += ec.attack; a.defence += ec.defence; a.maxhp += ec.hp; a.speed += ec.speed;
                a.hit += ec.hit; a.hitRes += ec.hitRes; a.crit += ec.crit; a.critRes += ec.critRes;
            }
            RoleRingState ring;
            if (state.rings.TryGetValue(role.roleId, out ring))
            {
                foreach (RingPassiveSkill s in ring.slots) AddPassive(a, b, s);
            }
            Fighting(a);
            return a;
        }

        private static void AddPassive(PlayerRoleAttr a, PlayerRoleAttr b, RingPassiveSkill s)
        {
            Func<int, int> of = v => s.val < 1 ? (int)(v * s.val) : (int)s.val;
            switch (s.effectId)
            {
                case RingPassiveSkill.SKILL_ATTACK: a.attack += of(b.attack); break;
                case RingPassiveSkill.SKILL_DEFENCE: a.defence += of(b.defence); break;
                case RingPassiveSkill.SKILL_HP: a.maxhp += of(b.maxhp); break;
                case RingPassiveSkill.SKILL_SPEED: a.speed += of(b.speed); break;
                case RingPassiveSkill.SKILL_HIT: a.hit += of(b.hit); break;
                case RingPassiveSkill.SKILL_HITRES: a.hitRes += of(b.hitRes); break;
                case RingPassiveSkill.SKILL_CRIT: a.crit += of(b.crit); break;
                case RingPassiveSkill.SKILL_CRITRES: a.critRes += of(b.critRes); break;
            }
        }

        /// <summary>Fighting power as the client counts it (PlayerRoleInfo.CheckFighting): truncated, at least 1.</summary>
        public static void Fighting(PlayerRoleAttr a)
        {
            double f = (double)a.attack / 8 + (double)a.defence / 8 + (double)a.maxhp / 38 + (double)a.speed / 4
                + a.hit + a.hitRes + a.crit + a.critRes;
            a.fighting = (int)Math.Max(1, f);
        }

        /// <summary>
        /// A role of the team gains the bonuses of its relations whose roles are all in the team:
        /// the four main attributes by 1/10000s, the others added (PlayerRoleInfo.FullAttr).
        /// </summary>
        public static PlayerRoleAttr FullAttr(Store store, PlayerState state, PlayerRole role, PlayerRoleAttr basic)
        {
            List<int> team = state.extra.playerDefaultRole.rIds;
            var bonus = new PlayerRoleAttr();
            if (team.Contains(role.roleId))
            {
                foreach (RelationConf r in store.Table<RelationConf>())
                {
                    var members = new[] { r.role1, r.role2, r.role3, r.role4 };
                    if (!members.Contains(role.roleId) || members.Any(m => m != 0 && !team.Contains(m))) continue;
                    bonus.attack += r.attr.attack; bonus.defence += r.attr.defence; bonus.maxhp += r.attr.maxhp; bonus.speed += r.attr.speed;
                    bonus.hit += r.attr.hit; bonus.hitRes += r.attr.hitRes; bonus.crit += r.attr.crit; bonus.critRes += r.attr.critRes;
                }
            }
            var full = new PlayerRoleAttr
            {
                attack = basic.attack * (10000 + bonus.attack) / 10000, defence = basic.defence * (10000 + bonus.defence) / 10000,
                maxhp = basic.maxhp * (10000 + bonus.maxhp) / 10000, speed = basic.speed * (10000 + bonus.speed) / 10000,
                hit = basic.hit + bonus.hit, hitRes = basic.hitRes + bonus.hitRes, crit = basic.crit + bonus.crit, critRes = basic.critRes + bonus.critRes
            };
            Fighting(full);
            return full;
        }

        /// <summary>Sets the role's attributes from its state and the tables.</summary>
        public static void Compute(Store store, PlayerState state, PlayerRole role)
        {
            role.basicAttr = BasicAttr(store, state, role);
            role.attr = FullAttr(store, state, role, role.basicAttr);
        }

        // ---- costs and payments -------------------------------------------------------------

        /// <summary>A FuncMall row by its name ("SKILL_UP-3", "JINJIE-0"...), or null.</summary>
        public static FuncMall Price(Store store, string name)
        {
            return store.Table<FuncMall>().FirstOrDefault(f => f.name == name);
        }

        public static void PayGold(PlayerState state, int gold)
        {
            if (state.player.gold < gold) throw new ServerError(NotEnoughGold);
            state.player.gold -= gold;
        }

        public static void PayDiamond(PlayerState state, int diamond)
        {
            if (state.player.diamond < diamond) throw new ServerError(NotEnoughDiamond);
            state.player.diamond -= diamond;
        }

        public static int Count(PlayerState state, int itemId)
        {
            Pack pack = state.extra.packList.FirstOrDefault(p => p.goodsId == itemId);
            return pack == null ? 0 : pack.goodsCount;
        }

        /// <summary>
        /// Takes items from the pack, or refuses with "not enough items"; the pack is kept at 0, so that
        /// the client's copy is told. The pack is added to changed (when given).
        /// </summary>
        public static Pack Take(PlayerState state, int itemId, int count, List<Pack> changed)
        {
            Pack pack = state.extra.packList.FirstOrDefault(p => p.goodsId == itemId);
            if (pack == null || pack.goodsCount < count) throw new ServerError(NotEnoughItems, itemId.ToString());
            pack.goodsCount -= count;
            if (changed != null && !changed.Contains(pack)) changed.Add(pack);
            return pack;
        }

        /// <summary>
        /// Gives awards: items to the pack, the player's gold, diamonds, energy and other currencies; a
        /// role (TYPE_ROLE, by its card's item id) joins the player's roles. The packs that changed are
        /// added to changed, the roles to roles (when given).
        /// </summary>
        public static void Give(Store store, PlayerState state, IEnumerable<Award> awards, List<Pack> changed, List<PlayerRole> roles)
        {
            foreach (Award a in awards)
            {
                switch (a.type)
                {
                    case Award.TYPE_ITEM:
                        Pack pack = state.extra.packList.FirstOrDefault(p => p.goodsId == a.itemId);
                        if (pack == null)
                        {
                            ItemBase item = store.Table<ItemBase>().FirstOrDefault(i => i.id == a.itemId);
                            pack = new Pack { goodsId = a.itemId, goodsType = item == null ? 1 : item.itemType };
                            state.extra.packList.Add(pack);
                        }
                        pack.goodsCount += a.num;
                        if (!changed.Contains(pack)) changed.Add(pack);
                        break;
                    case Award.TYPE_GOLD:
                        state.player.gold += a.num;
                        break;
                    case Award.TYPE_DIAMOND:
                        state.player.diamond += a.num;
                        break;
                    case Award.TYPE_PLAYER_ENERGY:
                        state.player.energy += a.num;
                        break;
                    case Award.TYPE_APPLE: state.player.apple += a.num; break;
                    case Award.TYPE_SCORE: state.player.score += a.num; break;
                    case Award.TYPE_BIND_DIAMOND: state.player.bindDiamond += a.num; break;
                    case Award.TYPE_FRIENDSHIP_MEDAL: state.player.friendshipMedal += a.num; break;
                    case Award.TYPE_PVP_MATCH_TOKEN: state.player.pvpMatchToken += a.num; break;
                    case Award.TYPE_ROLE:
                        PlayerRole role = AddRole(store, state, (a.itemId - 3000) / 10);
                        if (roles != null) roles.Add(role);
                        break;
                    default:
                        throw new ServerError(100, "award type " + a.type);
                }
            }
        }

        /// <summary>Tells the client what changed: the player (gold, diamonds...), the packs, the roles.</summary>
        public static void Tell(Session session, PlayerState state, List<Pack> packs, List<PlayerRole> roles)
        {
            state.player.serverTime = Store.Now;
            session.Push("PushPlayerInfo", state.player);
            if (packs != null && packs.Count > 0) session.Push("PushPackUpdate", packs);
            if (roles != null && roles.Count > 0) session.Push("PushRoleUpdate", roles);
        }

        // ---- rings ---------------------------------------------------------------------------

        public static RoleRingState Ring(PlayerState state, int roleId)
        {
            RoleRingState ring;
            if (!state.rings.TryGetValue(roleId, out ring))
            {
                ring = new RoleRingState();
                for (int i = 0; i < 3; i++) ring.slots.Add(new RingPassiveSkill { effectId = RingPassiveSkill.SKILL_LOCK });
                state.rings[roleId] = ring;
            }
            return ring;
        }

        /// <summary>A copy of the skills, so that what is sent is what the ring held then.</summary>
        public static List<RingPassiveSkill> Copy(IEnumerable<RingPassiveSkill> skills)
        {
            return skills.Select(s => new RingPassiveSkill { effectId = s.effectId, val = s.val }).ToList();
        }
    }
}
