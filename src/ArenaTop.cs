/*
 * Serializes a long player id and two int ranks; Read and Write walk playerId, rank and rankMax in
 * one order, which both must keep.
 */
using ConsoleApplication1;

public class ArenaTop : Complex {
	public long playerId;

	public int rank;

	public int rankMax;

	
	#region implemented abstract members of Complex
	
	public override void Read (ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong ();
		rank = rm.ReceiveInt ();
		rankMax = rm.ReceiveInt ();
	}
	
	public override void Write (Message msg)
	{
		msg.Send (playerId);
		msg.Send (rank);
		msg.Send (rankMax);
	}
	
	#endregion
}
