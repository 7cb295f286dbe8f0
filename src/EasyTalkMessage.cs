using System;

/// <summary>
/// A chat line as the chat screen keeps and shows it (ChatAppender, ChatHelper).
/// </summary>
public class EasyTalkMessage
{
    /// <summary>
    /// 0 world, 1 league, 2 private, 3 customer service.
    /// </summary>
    public int channel;

    /// <summary>
    /// The conversation a private or service line belongs to: the other player's id.
    /// </summary>
    public long groupId;

    public long playerId;
    public string playerName;

    /// <summary>
    /// The sender's info in the form of UserInstance.GenTalkPalyerInfo.
    /// </summary>
    public string expand;

    public string text;
    public DateTime sendTime;

    /// <summary>
    /// Sent by this player (drawn in another colour).
    /// </summary>
    public bool isSelf;

    /// <summary>
    /// A loudspeaker message (drawn with its own font and mark).
    /// </summary>
    public bool isUserSpeak;

    /// <summary>
    /// Shown in the private conversation's list instead of the channel's list.
    /// </summary>
    public bool privateShow;

    /// <summary>
    /// A voice message: soundPlay plays it, soundTime is its length in seconds.
    /// </summary>
    public bool isVoice;
    public Action soundPlay;
    public int soundTime;
}
