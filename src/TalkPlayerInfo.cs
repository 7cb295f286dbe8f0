/// <summary>
/// A chat speaker: the fields of the player info string chat lines carry (UserInstance.ParsePlayerInfo
/// and GenTalkPalyerInfo, in that order), and the channel and name of the line.
/// </summary>
public class TalkPlayerInfo
{
    public long playerId;
    public int faceLevel;
    public int vipLevel;
    public int userLevel;
    public long groupId;
    public int headIco;
    public int sex;

    /// <summary>
    /// 0 world, 1 league, 2 private, 3 customer service.
    /// </summary>
    public int channelType;

    public string name;
}
