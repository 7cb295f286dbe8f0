/*
 * Serializes the results of a battle: exp and gold, a list of Pack goods, then the ints from
 * afterLevel through star. Read and Write keep the same order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class BattleAward : Complex {
	public int exp;

	public int gold;

	public List<Pack> goods;

	public int afterLevel;

	public int afterExp;

	public int afterMaxChapter;

	public int afterMaxSection;

	public int afterMaxFloor;

	public int star;

	
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		exp = rm.ReceiveInt ();
		gold = rm.ReceiveInt ();
		// goods is the only list, placed between gold and afterLevel; because the result passes
		// through as, a mismatched list type yields null.
		goods = rm.ReceiveList (typeof(Pack)) as List<Pack>;
		afterLevel = rm.ReceiveInt ();
		afterExp = rm.ReceiveInt ();
		afterMaxChapter = rm.ReceiveInt ();
		afterMaxSection = rm.ReceiveInt ();
		afterMaxFloor = rm.ReceiveInt ();
		star = rm.ReceiveInt ();
	}

	public override void Write (Message msg)
	{
		msg.Send (exp);
		msg.Send (gold);
		msg.Send (goods);
		msg.Send (afterLevel);
		msg.Send (afterExp);
		msg.Send (afterMaxChapter);
		msg.Send (afterMaxSection);
		msg.Send (afterMaxFloor);
		msg.Send (star);
	}
	#endregion
}
