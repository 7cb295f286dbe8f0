/*
 * Holds five notification flags, each one bool, read and written in the same order. A new flag has
 * to be added at the same place in both methods.
 */
using ConsoleApplication1;

//娃娃屋红点信息
public class DollHouseRedPointInfo : Complex
{
	public bool log;
	public bool log1;
	public bool log2;
	public bool friend;
	public bool watering;

	public DollHouseRedPointInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		log = rm.ReceiveBool();
		log1 = rm.ReceiveBool();
		log2 = rm.ReceiveBool();
		friend = rm.ReceiveBool();
		watering = rm.ReceiveBool();
	}
	public override void Write(Message msg)
	{
		msg.Send(log);
		msg.Send(log1);
		msg.Send(log2);
		msg.Send(friend);
		msg.Send(watering);
	}
}
