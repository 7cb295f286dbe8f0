/*
 * Serializes one line of a battle log: a round byte, the acting AttackerSnap, lists of
 * sub-attackers and defenders, and a list of AttackEffect, in that order in both methods.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class BattleLine : Complex {
	public int round;

	public AttackerSnap attacker;

	public List<AttackerSnap> subAttacker;

	public List<AttackerSnap> defencers;

	public List<AttackEffect> list;
	
	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		// round is a single byte on the wire, so Write's cast limits it to 0 through 255.
		round = rm.ReceiveByte ();
		attacker = rm.ReceiveObj (typeof(AttackerSnap)) as AttackerSnap;
		subAttacker = rm.ReceiveList (typeof(AttackerSnap)) as List<AttackerSnap>;
		defencers = rm.ReceiveList (typeof(AttackerSnap)) as List<AttackerSnap>;
		list = rm.ReceiveList (typeof(AttackEffect)) as List<AttackEffect>;
	}

	public override void Write (Message msg)
	{
		msg.Send ((byte)round);
		msg.Send (attacker);
		msg.Send (subAttacker);
		msg.Send (defencers);
		msg.Send (list);
	}

	#endregion
}
