/*
 * Moves three ints, oldRank, nowRank and awardNum, through the stream; Read must mirror Write's
 * order or each value lands in the wrong field.
 */
using ConsoleApplication1;

public class ArenaTopChange : Complex {
	public int oldRank;

	public int nowRank;

	public int awardNum;

	
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		oldRank = rm.ReceiveInt ();
		nowRank = rm.ReceiveInt ();
		awardNum = rm.ReceiveInt ();
	}

	public override void Write (Message msg)
	{
		msg.Send (oldRank);
		msg.Send (nowRank);
		msg.Send (awardNum);
	}

	#endregion
}
