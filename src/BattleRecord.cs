/*
 * Carries a win flag, then a list of BattleLine and a list of AttackOrder; Read and Write must
 * keep the order leftWin, list, attackOrder.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class BattleRecord : Complex {
	public bool leftWin;

	public List<BattleLine> list;

	public List<AttackOrder> attackOrder;
	
	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		leftWin = rm.ReceiveBool ();
		list = rm.ReceiveList (typeof(BattleLine)) as List<BattleLine>;
		attackOrder = rm.ReceiveList (typeof(AttackOrder)) as List<AttackOrder>;
	}

	public override void Write (Message msg)
	{
		msg.Send (leftWin);
		msg.Send (list);
		msg.Send (attackOrder);
	}

	#endregion
}
