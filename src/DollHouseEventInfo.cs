/*
 * Records one event instance: the player and event ids as longs, then the icon, type and house ids
 * as ints, read and written in the same sequence.
 */
using ConsoleApplication1;

//娃娃屋的救援事件信息类
public class DollHouseEventInfo : Complex
{
	public long playerId;
	public long eventId;
	public int iconid;
	public int eventType;
	public int eventHouseId;

	public DollHouseEventInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		eventId = rm.ReceiveLong();
		iconid = rm.ReceiveInt();
		eventType = rm.ReceiveInt();
		eventHouseId = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(eventId);
		msg.Send(iconid);
		msg.Send(eventType);
		msg.Send(eventHouseId);
	}
}
