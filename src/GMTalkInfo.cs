/*
 * Holds one GM conversation entry: a player id as a long, then three strings for type, player text
 * and GM text, read and written in the same order.
 */
using ConsoleApplication1;

//gm会话
public class GMTalkInfo : Complex
{
	public long playerId;
	public string type;
	public string playerInfo;
	public string GMInfo;

	public GMTalkInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		type = rm.ReceiveString();
		playerInfo = rm.ReceiveString();
		GMInfo = rm.ReceiveString();
	}
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(type);
		msg.Send(playerInfo);
		msg.Send(GMInfo);
	}
}
