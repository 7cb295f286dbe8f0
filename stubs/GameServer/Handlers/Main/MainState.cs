// What the servers keep for the jobs of the main screen's area: the chat channels a player has
// entered and the private chat lines, and the rules of the profile's paid changes.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        /// <summary>The talk channels the player has entered (TalkChannelHandler.enter).</summary>
        public HashSet<string> talkChannels = new HashSet<string>();

        /// <summary>The private lines the player has sent and received, oldest first.</summary>
        public List<TalkMsg> privateTalks = new List<TalkMsg>();

        /// <summary>What other players see of this one beside a chat line or a loudspeaker message.</summary>
        public PlayerTalkInfo TalkInfo()
        {
            return new PlayerTalkInfo
            {
                playerId = player.playerId, name = player.name, accountID = account.id, level = player.level,
                vipLevel = player.vipLevel, faceLevel = player.faceLevel, headIco = player.head, sex = player.sex, status = 0
            };
        }
    }

    public sealed partial class Store
    {
        private long nextTalkId = 1;

        public PlayerState FindPlayerById(long playerId)
        {
            return AllPlayers().FirstOrDefault(p => p.player.playerId == playerId);
        }

        public long NextTalkId()
        {
            lock (sync) return nextTalkId++;
        }
    }
}
