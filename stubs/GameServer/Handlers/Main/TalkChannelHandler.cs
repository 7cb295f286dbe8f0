// The game server's TalkChannelHandler routes: entering and leaving talk channels, and a world
// chat line, pushed (PushWorldChatMessage) to every player in the game who has entered the world
// channel.
using System.Collections.Generic;

namespace GameServer
{
    public sealed partial class TalkChannelHandler : Handler
    {
        /// <summary>The world channel (TalkMessage.TALK_CHANNEL_WORLD).</summary>
        public const string World = "0";

        public bool enter(Session session, string channel)
        {
            PlayerState state = Player(session);
            lock (state.talkChannels) state.talkChannels.Add(channel);
            return true;
        }

        public bool enterBatch(Session session, List<string> list)
        {
            PlayerState state = Player(session);
            lock (state.talkChannels) state.talkChannels.UnionWith(list);
            return true;
        }

        public bool quit(Session session, string channel)
        {
            PlayerState state = Player(session);
            lock (state.talkChannels) return state.talkChannels.Remove(channel);
        }

        /// <summary>expand is the speaker's info as the client writes it (UserInstance.GenSelfTalkPlayerInfo).</summary>
        public bool talkForWorldChat(Session session, string userName, string textMsg, string expand)
        {
            Player(session);
            var line = new WorldChatMessage { userName = userName, textMsg = textMsg, expand = expand };
            foreach (Session other in session.Server.Sessions())
            {
                PlayerState listener = other.Player;
                if (listener == null) continue;
                bool inWorld;
                lock (listener.talkChannels) inWorld = listener.talkChannels.Contains(World);
                if (inWorld) other.Push("PushWorldChatMessage", line);
            }
            return true;
        }
    }
}
