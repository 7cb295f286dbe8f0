/*
 * Carries the same eight fields as BattleField, but result moves up to follow record and precede
 * wave. The two byte layouts differ, so a stream written by one cannot be read by the other.
 */
using ConsoleApplication1;

public class BattleFieldR : Complex {
	public BattleTeam left;
	
	public BattleTeam right;
	
	public BattleRecord record;

	public BattleResult result;
	
	public int wave;
	
	public bool revive;
	
	public long progressId;
	
	public bool terminal;

	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		left = rm.ReceiveObj (typeof(BattleTeam)) as BattleTeam;
		right = rm.ReceiveObj (typeof(BattleTeam)) as BattleTeam;
		record = rm.ReceiveObj (typeof(BattleRecord)) as BattleRecord;
		// This is the one position where the layout departs from BattleField's; if it changes,
		// Read and Write must change together.
		result = rm.ReceiveObj (typeof(BattleResult)) as BattleResult;
		wave = rm.ReceiveByte ();
		revive = rm.ReceiveBool ();
		progressId = rm.ReceiveLong ();
		terminal = rm.ReceiveBool ();
	}

	public override void Write (Message msg)
	{
		msg.Send (left);
		msg.Send (right);
		msg.Send (record);
		msg.Send (result);
		msg.Send ((byte)wave);
		msg.Send (revive);
		msg.Send (progressId);
		msg.Send (terminal);
	}

	#endregion
}
