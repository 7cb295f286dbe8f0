/*
 * Holds the shared rank header (rank, name, head and uid) that subclasses such as ArenaRank read
 * and write first through base calls, in exactly this order.
 */
using ConsoleApplication1;

public class BaseRank : Complex {
	public const int RANK_OUT_OF_RANK = 9999;

	public int rank;

	public string name;

	public int head;

	public long uid;
	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		rank = rm.ReceiveInt ();
		name = rm.ReceiveString ();
		head = rm.ReceiveInt ();
		uid = rm.ReceiveLong ();
	}

	public override void Write (Message msg)
	{
		msg.Send (rank);
		msg.Send (name);
		msg.Send (head);
		msg.Send (uid);
	}

	#endregion
}
