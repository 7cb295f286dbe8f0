// The game server's BattleHandler routes of the lineup: the roles, gems and lineup the player can
// set, and saving the lineup.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class BattleHandler : Handler
    {
        /// <summary>The player's roles, the gems it owns (the items that have a GEM_ATTR), and its lineup.</summary>
        public object[] queryBattleArray(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                List<Pack> gems = state.extra.packList.Where(p => p.goodsCount > 0 && Roles.Price(Store, "GEM_ATTR-" + p.goodsId) != null).ToList();
                return new object[] { state.extra.fighters, gems, new List<PlayerDefaultRole> { state.extra.playerDefaultRole } };
            }
        }

        /// <summary>
        /// Saves the lineup: the roles by place (0 for an empty place), each one the player owns and
        /// at most once, at least one; and the gems. The roles' attributes follow their new
        /// relations.
        /// </summary>
        public bool saveBattleArray(Session session, List<int> rIds, List<int> gIds)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                List<int> roles = rIds.Where(id => id != 0).ToList();
                if (roles.Count == 0) throw new ServerError(Battles.EmptyTeam);
                if (roles.Distinct().Count() != roles.Count) throw new ServerError(Roles.AlreadyDone);
                foreach (int id in roles) Roles.Role(state, id);
                state.extra.playerDefaultRole.rIds = rIds.ToList();
                state.extra.playerDefaultRole.gIds = gIds.ToList();
                foreach (PlayerRole role in state.extra.fighters) Roles.Compute(Store, state, role);
                Roles.Tell(session, state, null, state.extra.fighters);
                return true;
            }
        }
    }
}
