// The game server's PetHandler route of the battle area: the pets the player takes into battle.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PetHandler : Handler
    {
        /// <summary>Saves the pet lineup: pets the player owns, each at most once.</summary>
        public bool saveBattleArray(Session session, List<int> petIds)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                List<int> pets = petIds.Where(id => id != 0).ToList();
                if (pets.Distinct().Count() != pets.Count || pets.Any(id => !state.extra.petList.Any(p => p.petId == id))) return false;
                state.extra.playerDefaultRole.pIds = petIds.ToList();
                return true;
            }
        }
    }
}
