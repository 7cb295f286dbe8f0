/*
 * Serializes a buff as an int id, a long endTime and an int level; Read and Write must keep the
 * int, long, int order or the widths misalign.
 */
using ConsoleApplication1;

public class Buff : Complex {

	public int buffId;

	public long endTime;

	public int level;

	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		buffId = rm.ReceiveInt ();
		endTime = rm.ReceiveLong ();
		level = rm.ReceiveInt ();
	}

	public override void Write (Message msg)
	{
		msg.Send (buffId);
		msg.Send (endTime);
		msg.Send (level);
	}

	#endregion
}
