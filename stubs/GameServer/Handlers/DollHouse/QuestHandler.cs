// The game server's QuestHandler route of the doll house: claiming the reward of a furniture set
// (the HouseSet rows of a group) once the player has every piece of it, in the groups' order.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class QuestHandler : Handler
    {
        /// <summary>Gives the set's awards (its first row's) and counts the group as claimed; replies the player's lasting info.</summary>
        public LastingInfo receiveHouseItemGroupSet(Session session, int id)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                LastingInfo lasting = state.extra.lastingInfo;
                List<HouseSet> set = Store.Table<HouseSet>().Where(s => s.groupId == id).ToList();
                if (set.Count == 0 || id != lasting.houseCollectReceive + 1) throw new ServerError(DollHouses.SetNotNext);
                if (!set.All(s => state.extra.houseItemList.Any(h => h.itemId == s.id))) throw new ServerError(DollHouses.SetIncomplete);
                var changed = new List<Pack>();
                DollHouses.Give(Store, state, GoodsAttribute.stringToAwardList(set[0].awards), changed);
                lasting.houseCollectReceive = id;
                DollHouses.Tell(session, state, changed);
                return lasting;
            }
        }
    }
}
