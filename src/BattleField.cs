/*
 * Bundles two BattleTeam sides, a BattleRecord, wave, revive, progressId, terminal and a
 * BattleResult into one record. Nested objects go through ReceiveObj and Send in matching order.
 */
using ConsoleApplication1;

public class BattleField : Complex {
	public BattleTeam left;

	public BattleTeam right;

	public BattleRecord record;

	public int wave;

	public bool revive;

	public long progressId;

	public bool terminal;

	public BattleResult result;
	
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		left = rm.ReceiveObj (typeof(BattleTeam)) as BattleTeam;
		right = rm.ReceiveObj (typeof(BattleTeam)) as BattleTeam;
		record = rm.ReceiveObj (typeof(BattleRecord)) as BattleRecord;
		// wave travels as a single byte, so Write's cast only keeps values from 0 to 255.
		wave = rm.ReceiveByte ();
		revive = rm.ReceiveBool ();
		progressId = rm.ReceiveLong ();
		terminal = rm.ReceiveBool ();
		result = rm.ReceiveObj (typeof(BattleResult)) as BattleResult;
	}

	public override void Write (Message msg)
	{
		msg.Send (left);
		msg.Send (right);
		msg.Send (record);
		msg.Send ((byte)wave);
		msg.Send (revive);
		msg.Send (progressId);
		msg.Send (terminal);
		msg.Send (result);
	}
	#endregion
}
