// The game server's PlayerRoleHandle route of another player's profile: one role of that player's
// team, with its equipment and its ring's passive skills (SingleRoleInfoView shows them).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PlayerRoleHandle : Handler
    {
        public object[] queryOneRole(Session session, long playerId, int roleId)
        {
            Player(session);
            PlayerState other = Socials.Other(Store, playerId);
            PlayerRole role = other.extra.fighters.FirstOrDefault(r => r.roleId == roleId);
            if (role == null) throw new ServerError(Roles.NoSuchRole);
            List<RoleEquip> equips = other.extra.roleEquipList.Where(e => e.roleId == roleId).ToList();
            return new object[] { role, equips, Roles.Copy(Roles.Ring(other, roleId).slots) };
        }
    }
}
