// The game server's PackHandler route of the loudspeaker: one loudspeaker item is used and the
// message, in the colour the player chose, is pushed to every player in the game (PushUserSpeak).
using System.Linq;

namespace GameServer
{
    public sealed partial class PackHandler : Handler
    {
        /// <summary>The loudspeaker item (PropsView opens the message input for it).</summary>
        public const int LoudspeakerItem = 46;

        /// <summary>Not enough of an item (GeneratedException: 20003).</summary>
        public const int ItemsShort = 20003;

        public bool loudspeaker(Session session, int color, string words)
        {
            PlayerState state = Player(session);
            Pack pack;
            lock (state.extra.packList)
            {
                pack = state.extra.packList.FirstOrDefault(p => p.goodsId == LoudspeakerItem && p.goodsCount > 0);
                if (pack == null) throw new ServerError(ItemsShort);
                pack.goodsCount--;
                if (pack.goodsCount == 0) state.extra.packList.Remove(pack);
            }
            session.Push("PushPackUpdate", new System.Collections.Generic.List<Pack> { pack });
            var colors = Store.Server["loudspeakerColors"];
            string rgb = (string)colors[color >= 0 && color < colors.Count ? color : 0];
            var message = new TalkMessage
            {
                playerTalkInfo = state.TalkInfo(), msg = "[" + rgb + "]" + words + "[-]", channel = TalkMessage.TALK_CHANNEL_WORLD,
                createTime = (int)(Store.Now / 1000), msgType = TalkMessage.MSGTYPE_LOUDSPEAKER
            };
            foreach (Session other in session.Server.Sessions().Where(s => s.Player != null))
            {
                other.Push("PushUserSpeak", message);
            }
            return true;
        }
    }
}
