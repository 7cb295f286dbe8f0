/*
 * Holds a gate id, a mode, an end time as a long and the remaining seconds, read and written in
 * matching order.
 */
using ConsoleApplication1;

public class Farm : Complex
{
	public int gateId;
	public int mode;
	public long endTime;
	public int restSeconds;

	public Farm()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		gateId = rm.ReceiveInt();
		mode = rm.ReceiveInt();
		endTime = rm.ReceiveLong();
		restSeconds = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(gateId);
		msg.Send(mode);
		msg.Send(endTime);
		msg.Send(restSeconds);
	}
}
