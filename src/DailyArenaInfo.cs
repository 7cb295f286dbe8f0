/*
 * Holds daily arena counters: three counts packed into single bytes and the wait time as an int,
 * in matching Read and Write order.
 */
using ConsoleApplication1;

//修为练习
public class DailyArenaInfo : Complex
{
	public int count;
	public int countMax;
	public int vipCount;
	public int waitTime;

	public DailyArenaInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		count = rm.ReceiveByte();
		countMax = rm.ReceiveByte();
		vipCount = rm.ReceiveByte();
		waitTime = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		// A cast to byte keeps only the low eight bits, so a count of 256 would be sent as 0.
		msg.Send((byte) count);
		msg.Send((byte) countMax);
		msg.Send((byte) vipCount);
		msg.Send(waitTime);
	}
}
