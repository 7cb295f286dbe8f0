/// <summary>
/// Round-trips a chat line: a nested PlayerTalkInfo object, the text, the channel, an int
/// createTime, and msgType sent as one byte.
/// </summary>
public class TalkMessage : ConsoleApplication1.Complex
{
	public const string TALK_CHANNEL_WORLD = "0";

	public const int MSGTYPE_LOUDSPEAKER = 1;

	public PlayerTalkInfo playerTalkInfo;

	public string msg;

	public string channel;

	public int createTime;

	public int msgType;

	public TalkMessage()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		playerTalkInfo = (PlayerTalkInfo)rm.ReceiveObj(typeof(PlayerTalkInfo));
		msg = rm.ReceiveString();
		channel = rm.ReceiveString();
		createTime = rm.ReceiveInt();
		msgType = rm.ReceiveByte();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerTalkInfo);
		// The Write parameter is also named msg, so this.msg is needed to send the text field
		// rather than the Message itself.
		msg.Send(this.msg);
		msg.Send(channel);
		msg.Send(createTime);
		msg.Send((byte)msgType);
	}
}
