/*
 * Bundles both BattleTeam sides, the BattleRecord and the BattleResult, which are BattleFieldR's
 * first four fields in the same order, without wave, revive, progressId or terminal.
 */
using ConsoleApplication1;

public class BattleSnap : Complex {
	public BattleTeam left;

	public BattleTeam right;

	public BattleRecord record;

	public BattleResult result;

	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		left = rm.ReceiveObj (typeof(BattleTeam)) as BattleTeam;
		right = rm.ReceiveObj (typeof(BattleTeam)) as BattleTeam;
		record = rm.ReceiveObj (typeof(BattleRecord)) as BattleRecord;
		result = rm.ReceiveObj (typeof(BattleResult)) as BattleResult;
	}

	public override void Write (Message msg)
	{
		msg.Send (left);
		msg.Send (right);
		msg.Send (record);
		msg.Send (result);
	}

	#endregion
}
