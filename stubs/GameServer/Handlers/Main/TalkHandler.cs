// The chat server's TalkHandler route of private chat ("M:TalkHandler.talkForPrivate"): the line is
// kept for both players and pushed to the receiver, when in the game, as a TalkMessage of the
// private channel (PushTalkMessage).
using System;

namespace GameServer
{
    public sealed partial class TalkHandler : Handler
    {
        /// <summary>The private channel, in the numbering of the client's chat (0 world, 1 league, 2 private, 3 service).</summary>
        public const string Private = "2";

        /// <summary>No player of that id (ExceptionEntity.main.json).</summary>
        public const int NoSuchPlayer = 42001;

        public TalkMsg talkForPrivate(Session session, long rPlayerId, string content)
        {
            PlayerState sender = Player(session);
            PlayerState receiver = Store.FindPlayerById(rPlayerId);
            if (receiver == null) throw new ServerError(NoSuchPlayer);
            long now = Store.Now;
            var msg = new TalkMsg
            {
                id = Store.NextTalkId(), sendPlayerId = sender.player.playerId, receivePlayerId = rPlayerId,
                content = content, status = TalkMsg.STATUS_UNREAD, createTime = now
            };
            lock (sender.privateTalks) sender.privateTalks.Add(msg);
            if (receiver != sender)
            {
                lock (receiver.privateTalks) receiver.privateTalks.Add(msg);
            }
            Session online = session.Server.SessionOf(receiver);
            if (online != null)
            {
                online.Push("PushTalkMessage", new TalkMessage
                {
                    playerTalkInfo = sender.TalkInfo(), msg = content, channel = Private,
                    createTime = (int)(now / 1000), msgType = 0
                });
                msg.status = TalkMsg.STATUS_READ;
            }
            return msg;
        }
    }
}
