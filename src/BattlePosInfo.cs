/*
 * Serializes a progress id, left and right lists of TeamPosInfo, and an enemy pet id. Both lists
 * hold the same element type, so swapping them would raise no error but would mirror the sides.
 */
using ConsoleApplication1;
using System.Collections.Generic;

public class BattlePosInfo : Complex {
	public long progressId;
	
	public List<TeamPosInfo> left;
	
	public List<TeamPosInfo> right;

	public int enemyPetId;
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		progressId = rm.ReceiveLong ();
		left = rm.ReceiveList (typeof(TeamPosInfo)) as List<TeamPosInfo>;
		right = rm.ReceiveList (typeof(TeamPosInfo)) as List<TeamPosInfo>;
		enemyPetId = rm.ReceiveInt ();
	}

	public override void Write (Message msg)
	{
		msg.Send (progressId);
		msg.Send (left);
		msg.Send (right);
		msg.Send (enemyPetId);
	}
	#endregion
}
