// The game server's RoleEquipHandle routes: a role's six pieces of equipment, raised one level at
// a time or all as far as the player can pay. A level's RoleEquipConf row holds what raising it
// costs (its gold and its two stones) and what the piece gives at that level; no piece passes the
// role's level.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class RoleEquipHandle : Handler
    {
        public List<RoleEquip> queryAll(Session session, int roleId)
        {
            PlayerState state = Player(session);
            Roles.Role(state, roleId);
            return state.extra.roleEquipList.Where(e => e.roleId == roleId).OrderBy(e => e.type).ToList();
        }

        public RoleEquip query(Session session, int roleId, int equipType)
        {
            return queryAll(session, roleId).FirstOrDefault(e => e.type == equipType);
        }

        /// <summary>The role's equipment, its attributes and its fighting power.</summary>
        public object[] queryAllForDetail(Session session, int roleId)
        {
            PlayerState state = Player(session);
            PlayerRole role = Roles.Role(state, roleId);
            return new object[] { queryAll(session, roleId), role.attr, role.attr.fighting };
        }

        /// <summary>Raises one piece to newLevel, its current level plus one. Replies the piece and what was paid, gold last.</summary>
        public object[] upLevel(Session session, int roleId, int equipType, int newLevel)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                RoleEquip equip = state.extra.roleEquipList.FirstOrDefault(e => e.roleId == roleId && e.type == equipType);
                if (equip == null || newLevel != equip.level + 1) throw new ServerError(100, "no equipment " + equipType + " at " + (newLevel - 1));
                var paid = new List<Award>();
                var packs = new List<Pack>();
                int refused = Raise(state, role, equip, paid, packs);
                if (refused != 0) throw new ServerError(refused);
                Finish(session, state, role, packs, paid);
                return new object[] { equip, paid };
            }
        }

        /// <summary>
        /// Raises the role's pieces, the lowest first, one level at a time, as long as the player
        /// can pay and the pieces are below the role's level. Replies the pieces raised and what
        /// was paid, gold last.
        /// </summary>
        public object[] allUpLevel(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                List<RoleEquip> equips = state.extra.roleEquipList.Where(e => e.roleId == roleId).ToList();
                var raised = new List<RoleEquip>();
                var paid = new List<Award>();
                var packs = new List<Pack>();
                int firstRefusal = 0;
                var blocked = new HashSet<RoleEquip>();
                while (true)
                {
                    RoleEquip lowest = equips.Where(e => !blocked.Contains(e)).OrderBy(e => e.level).ThenBy(e => e.type).FirstOrDefault();
                    if (lowest == null) break;
                    int refused = Raise(state, role, lowest, paid, packs);
                    if (refused != 0)
                    {
                        if (firstRefusal == 0) firstRefusal = refused;
                        blocked.Add(lowest);
                        continue;
                    }
                    if (!raised.Contains(lowest)) raised.Add(lowest);
                }
                if (raised.Count == 0) throw new ServerError(firstRefusal);
                Finish(session, state, role, packs, paid);
                return new object[] { raised.OrderBy(e => e.type).ToList(), paid };
            }
        }

        /// <summary>Raises the piece one level and adds what was paid; or the code of the refusal, paying nothing.</summary>
        private int Raise(PlayerState state, PlayerRole role, RoleEquip equip, List<Award> paid, List<Pack> packs)
        {
            List<RoleEquipConf> confs = Store.Table<RoleEquipConf>();
            RoleEquipConf conf = confs.FirstOrDefault(c => c.type == equip.type && c.level == equip.level);
            if (conf == null || equip.level >= role.level || !confs.Any(c => c.type == equip.type && c.level == equip.level + 1)) return Roles.AtTopLevel;
            if (conf.upgrade.Any(u => Roles.Count(state, u.itemId) < u.num)) return Roles.NotEnoughItems;
            if (state.player.gold < conf.gold) return Roles.NotEnoughGold;
            foreach (Award u in conf.upgrade.Where(u => u.num > 0))
            {
                Roles.Take(state, u.itemId, u.num, packs);
                Award a = paid.FirstOrDefault(x => x.type == Award.TYPE_ITEM && x.itemId == u.itemId);
                if (a == null) paid.Add(new Award { type = Award.TYPE_ITEM, itemId = u.itemId, num = u.num });
                else a.num += u.num;
            }
            Roles.PayGold(state, conf.gold);
            Award gold = paid.FirstOrDefault(x => x.type == Award.TYPE_GOLD);
            if (gold == null) paid.Add(gold = new Award { type = Award.TYPE_GOLD });
            gold.num += conf.gold;
            equip.level++;
            return 0;
        }

        private void Finish(Session session, PlayerState state, PlayerRole role, List<Pack> packs, List<Award> paid)
        {
            // The gold paid is the list's last entry (EquipmentPanel reads it so).
            Award gold = paid.First(x => x.type == Award.TYPE_GOLD);
            paid.Remove(gold);
            paid.Add(gold);
            Roles.Compute(Store, state, role);
            Roles.Tell(session, state, packs, new List<PlayerRole> { role });
        }
    }
}
