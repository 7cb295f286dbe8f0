/*
 * Serializes a battle outcome: a win flag, gold and exp, four byte counters, a LevelAndExp for the
 * player and a list of them, awards, an mvp id, then nested GateTry and PetAward. Read and Write
 * keep this thirteen-field order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class BattleResult : Complex {
	public bool leftWin;

	public int gold;

	public int exp;

	public int star;

	public int oldStar;

	public int newStar;

	public int roleDead;

	public LevelAndExp player;

	public List<LevelAndExp> roles;

	public List<Award> list;

	public int mvpRoleId;

	public GateTry gateTry;

	public PetAward petAward;

	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		leftWin = rm.ReceiveBool ();
		gold = rm.ReceiveInt ();
		exp = rm.ReceiveInt ();
		// star, oldStar, newStar and roleDead are one byte each; Write casts them, so their values
		// must stay within 0 to 255.
		star = rm.ReceiveByte ();
		oldStar = rm.ReceiveByte ();
		newStar = rm.ReceiveByte ();
		roleDead = rm.ReceiveByte ();
		player = rm.ReceiveObj (typeof(LevelAndExp)) as LevelAndExp;
		roles = rm.ReceiveList (typeof(LevelAndExp)) as List<LevelAndExp>;
		list = rm.ReceiveList (typeof(Award)) as List<Award>;
		// mvpRoleId travels as a short, the same width as the role ids in Attacker and
		// AttackEffect.
		mvpRoleId = rm.ReceiveShort ();
		gateTry = rm.ReceiveObj (typeof(GateTry)) as GateTry;
		petAward = rm.ReceiveObj (typeof(PetAward)) as PetAward;
	}

	public override void Write (Message msg)
	{
		msg.Send (leftWin);
		msg.Send (gold);
		msg.Send (exp);
		msg.Send ((byte)star);
		msg.Send ((byte)oldStar);
		msg.Send ((byte)newStar);
		msg.Send ((byte)roleDead);
		msg.Send (player);
		msg.Send (roles);
		msg.Send (list);
		msg.Send ((short)mvpRoleId);
		msg.Send (gateTry);
		msg.Send (petAward);
	}

	#endregion
}
