/*
 * Round-trips the effect of an item use: an int type, then a list of Award. The constants name
 * type codes 1 to 6, but Read stores any int and always reads the award list after it.
 */
using System.Collections.Generic;

public class UseEffect : ConsoleApplication1.Complex
{
	public const int UNLOCK_PLAYER_ROLE = 1;

	public const int GET_HOUSE_ITEM = 2;

	public const int GET_GARMENT = 3;

	public const int GET_AWARD = 4;

	public const int GET_EXP = 5;

	public const int GET_ENERGY = 6;

	public int type;

	public List<Award> awards;

	public UseEffect()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		type = rm.ReceiveInt();
		awards = (List<Award>)rm.ReceiveList(typeof(Award));
	}

	public override void Write(Message msg)
	{
		msg.Send(type);
		msg.Send(awards);
	}
}
