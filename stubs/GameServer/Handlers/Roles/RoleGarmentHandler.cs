// The game server's RoleGarmentHandler routes: the player's garments, and wearing one of them (a
// role wears a suit: its RoleGarmentConf row's suit, 0 the role's own clothes).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class RoleGarmentHandler : Handler
    {
        public List<RoleGarment> queryAll(Session session)
        {
            return Player(session).extra.roleGarmentList;
        }

        /// <summary>The role puts on a garment of its own that the player has. Replies the player's garments.</summary>
        public List<RoleGarment> dressing(Session session, int roleId, int garmentId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                RoleGarmentConf conf = Store.Table<RoleGarmentConf>().FirstOrDefault(g => g.garmentId == garmentId && g.roleId == roleId);
                if (conf == null || !state.extra.roleGarmentList.Any(g => g.garmentId == garmentId)) throw new ServerError(Roles.CannotUse);
                role.suit = conf.suit;
                session.Push("PushRoleUpdate", new List<PlayerRole> { role });
                return state.extra.roleGarmentList;
            }
        }

        /// <summary>
        /// Raises the player's face; the face level is one more than the FaceConst rows whose face
        /// the player has reached (a row's face is what passing its level takes).
        /// </summary>
        public static void AddFace(Store store, PlayerState state, int face)
        {
            Player player = state.player;
            player.face += face;
            List<FaceConst> levels = store.Table<FaceConst>().OrderBy(f => f.lv).ToList();
            if (levels.Count == 0) return;
            int level = 1 + levels.Count(f => f.face <= player.face);
            player.faceLevel = System.Math.Max(player.faceLevel, System.Math.Min(level, levels.Max(f => f.lv)));
        }
    }
}
