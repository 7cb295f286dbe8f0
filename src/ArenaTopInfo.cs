/*
 * Serializes one player's ranking entry: a long id, a name, eight ints and a trailing list of
 * TinyPlayerRole. Read and Write share one fixed order, and roles comes last, so its list encoding
 * follows all the scalars.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class ArenaTopInfo : Complex {
	public long playerId;

	public string name;

	public int score;

	public int level;

	public int vipLevel;

	public int rank;

	public int rankMax;

	public int head;

	public int suit;

	public int totalFighting;

	public List<TinyPlayerRole> roles;

	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong ();
		name = rm.ReceiveString ();
		score = rm.ReceiveInt ();
		level = rm.ReceiveInt ();
		vipLevel = rm.ReceiveInt ();
		rank = rm.ReceiveInt ();
		rankMax = rm.ReceiveInt ();
		head = rm.ReceiveInt ();
		suit = rm.ReceiveInt ();
		totalFighting = rm.ReceiveInt ();
		// The as cast leaves roles null, rather than throwing, if ReceiveList returns anything
		// other than a List<TinyPlayerRole>.
		roles = rm.ReceiveList (typeof(TinyPlayerRole)) as List<TinyPlayerRole>;
	}

	public override void Write (Message msg)
	{
		msg.Send (playerId);
		msg.Send (name);
		msg.Send (score);
		msg.Send (level);
		msg.Send (vipLevel);
		msg.Send (rank);
		msg.Send (rankMax);
		msg.Send (head);
		msg.Send (suit);
		msg.Send (totalFighting);
		msg.Send (roles);
	}

	#endregion
}
