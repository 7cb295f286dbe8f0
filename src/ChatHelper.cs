using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the chat of the session: the lines of each channel and private conversation, and the
/// players talked with, latest first. Lines arriving from the server go through its ChatAppender,
/// which stores them here and shows them on the chat screen when it is open. The instance is made
/// when first needed (the main screen starts it, ChatController.StartInitChatButNotShow) and
/// lives to the logout.
/// </summary>
public class ChatHelper
{
    private static ChatHelper current;

    public static ChatHelper instance
    {
        get { return current ?? (current = new ChatHelper()); }
        set { current = value; }
    }

    private readonly ChatAppender appender;

    /// <summary>
    /// The session's pushes of chat lines (PushTalkMessage), once Listen has started them.
    /// </summary>
    private PushDefault pushes;

    /// <summary>
    /// The names of the players of the private conversations, by player id.
    /// </summary>
    private readonly Dictionary<long, string> names = new Dictionary<long, string>();

    /// <summary>
    /// Players talked with, by channel, latest first.
    /// </summary>
    private readonly Dictionary<int, List<TalkPlayerInfo>> talkers = new Dictionary<int, List<TalkPlayerInfo>>();

    /// <summary>
    /// Lines by channel and conversation (TalkKey), oldest first.
    /// </summary>
    private readonly Dictionary<string, List<EasyTalkMessage>> talkMessages = new Dictionary<string, List<EasyTalkMessage>>();

    public ChatHelper()
    {
        appender = new ChatAppender(this);
    }

    public ChatAppender Appender
    {
        get { return appender; }
    }

    /// <summary>
    /// Drops the session's chat on logout; the next main screen starts a new one.
    /// </summary>
    public void Logout()
    {
        if (pushes != null)
        {
            pushes.PushTalkMessage(TalkMessageInfo, false);
            pushes = null;
        }
        talkers.Clear();
        names.Clear();
        talkMessages.Clear();
        appender.SetView(null);
        if (current == this)
        {
            current = null;
        }
    }

    /// <summary>
    /// Starts the session's chat once it is in the game: enters the world channel, whose lines the
    /// server then pushes (PushWorldChatMessage), and takes the lines pushed to this player
    /// (PushTalkMessage) on the session's server object, which lives as long as the connection.
    /// </summary>
    public void Listen()
    {
        if (pushes != null || ServerObjectView.instance == null)
        {
            return;
        }
        pushes = new PushDefault(ServerObjectView.instance);
        pushes.PushTalkMessage(TalkMessageInfo, true);
        new ReqTalkChannel().Enter(ok => { }, TalkMessage.TALK_CHANNEL_WORLD);
    }

    /// <summary>
    /// A line another player said to this one on a channel other than the world's: a private line
    /// (channel "2") goes to the conversation with its speaker.
    /// </summary>
    private void TalkMessageInfo(TalkMessage tm)
    {
        int channel;
        if (tm == null || tm.playerTalkInfo == null || !int.TryParse(tm.channel, out channel) || channel == 0)
        {
            return;
        }
        EasyTalkMessage etm = new EasyTalkMessage();
        etm.expand = UserInstance.GenUserSpeakPlyerInfo(tm.playerTalkInfo);
        etm.channel = channel;
        etm.groupId = tm.playerTalkInfo.playerId;
        etm.playerName = tm.playerTalkInfo.name;
        etm.text = tm.msg;
        etm.isUserSpeak = false;
        etm.isVoice = false;
        etm.isSelf = false;
        etm.privateShow = channel != 1;
        etm.sendTime = DateTime.Now;
        names[tm.playerTalkInfo.playerId] = tm.playerTalkInfo.name;
        appender.Append(etm);
        if (ChatView.instance != null)
        {
            ChatView.instance.ShowTalkers();
        }
    }

    /// <summary>
    /// This player's own line of a private conversation, as the server has taken it.
    /// </summary>
    public void SelfPrivateMessage(TalkMsg msg)
    {
        EasyTalkMessage etm = new EasyTalkMessage();
        etm.expand = UserInstance.GenSelfTalkPlayerInfo(msg.receivePlayerId);
        etm.channel = 2;
        etm.groupId = msg.receivePlayerId;
        etm.playerName = UserInstance.instance.USER_DATA.name;
        etm.text = msg.content;
        etm.isUserSpeak = false;
        etm.isVoice = false;
        etm.isSelf = true;
        etm.privateShow = true;
        etm.sendTime = DateTime.Now;
        appender.Append(etm);
    }

    /// <summary>
    /// Remembers the name of a player talked with in private (the chat opened on a conversation).
    /// </summary>
    public void SetName(long playerId, string name)
    {
        names[playerId] = name;
    }

    /// <summary>
    /// The name of the player of a private conversation.
    /// </summary>
    public string GetName(long playerId)
    {
        string name;
        return names.TryGetValue(playerId, out name) ? name : playerId.ToString();
    }

    /// <summary>
    /// A loudspeaker message (PushUserSpeak), shown as a world line marked as such.
    /// </summary>
    public void SendUserSpeakTextMessage(TalkMessage tm)
    {
        EasyTalkMessage etm = new EasyTalkMessage();
        etm.expand = UserInstance.GenUserSpeakPlyerInfo(tm.playerTalkInfo);
        etm.channel = 0;
        etm.playerName = tm.playerTalkInfo.name;
        etm.text = tm.msg;
        etm.isUserSpeak = true;
        etm.isVoice = false;
        etm.isSelf = tm.playerTalkInfo.playerId == UserInstance.instance.USER_DATA.playerId;
        etm.privateShow = false;
        etm.sendTime = DateTime.Now;
        appender.Append(etm);
    }

    /// <summary>
    /// A world chat line from the server (PushWorldChatMessage); expand is the speaker's info in
    /// the form of UserInstance.GenTalkPalyerInfo.
    /// </summary>
    public void WorldChatInfo(string textMsg, string expand, string userName)
    {
        TalkPlayerInfo tpi = UserInstance.ParsePlayerInfo(expand);
        EasyTalkMessage etm = new EasyTalkMessage();
        etm.expand = expand;
        etm.channel = 0;
        etm.playerName = userName;
        etm.text = textMsg;
        etm.isUserSpeak = false;
        etm.isVoice = false;
        etm.isSelf = tpi != null && tpi.playerId == UserInstance.instance.USER_DATA.playerId;
        etm.privateShow = false;
        etm.sendTime = DateTime.Now;
        appender.Append(etm);
    }

    /// <summary>
    /// Puts the player first in the list of players talked with on its channel, once.
    /// </summary>
    public void CheckAndAddAtFirst(TalkPlayerInfo tpi)
    {
        List<TalkPlayerInfo> list;
        if (!talkers.TryGetValue(tpi.channelType, out list))
        {
            list = new List<TalkPlayerInfo>();
            talkers.Add(tpi.channelType, list);
        }
        list.RemoveAll(a => a.groupId == tpi.groupId);
        list.Insert(0, tpi);
    }

    /// <summary>
    /// The players talked with on a channel, latest first.
    /// </summary>
    public List<TalkPlayerInfo> GetTalkers(int channel)
    {
        List<TalkPlayerInfo> list;
        if (!talkers.TryGetValue(channel, out list))
        {
            list = new List<TalkPlayerInfo>();
            talkers.Add(channel, list);
        }
        return list;
    }

    /// <summary>
    /// Keeps the line with the others of its channel, or of its conversation on the private and
    /// service channels.
    /// </summary>
    public void AddTalkMessage(TalkPlayerInfo tpi, EasyTalkMessage etm)
    {
        GetTalkMessages(tpi.channelType, tpi.groupId).Add(etm);
    }

    /// <summary>
    /// The lines kept for a channel (groupId is ignored for world and league) or a conversation,
    /// oldest first.
    /// </summary>
    public List<EasyTalkMessage> GetTalkMessages(int channel, long groupId)
    {
        string key = TalkKey(channel, groupId);
        List<EasyTalkMessage> list;
        if (!talkMessages.TryGetValue(key, out list))
        {
            list = new List<EasyTalkMessage>();
            talkMessages.Add(key, list);
        }
        return list;
    }

    private static string TalkKey(int channel, long groupId)
    {
        if (channel == 0 || channel == 1)
        {
            return channel.ToString();
        }
        return channel + "_" + groupId;
    }

    /// <summary>
    /// Shows the chat screen's lines through the appender while the screen is open; null when it
    /// closes.
    /// </summary>
    public void SetView(ChatView view)
    {
        appender.SetView(view);
    }

    /// <summary>
    /// After the grid has been laid out, scrolls the list to its last line.
    /// </summary>
    public static IEnumerator ScrollToBottom(MyVerticalGrid grid, UIScrollView scrollView)
    {
        yield return null;
        scrollView.SetDragAmount(0f, 1f, false);
    }

    /// <summary>
    /// After the grid has been laid out, scrolls the list back to its top.
    /// </summary>
    public static IEnumerator ScrollToTop(MyVerticalGrid grid, UIScrollView scrollView)
    {
        yield return null;
        scrollView.ResetPosition();
    }
}
