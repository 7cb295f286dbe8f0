/*
 * Serializes one side of a battle: a pet as a single Attacker, an int effect code, the Attacker
 * list, fighting and faceLevel. Read and Write keep that order, with the pet before the list.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class BattleTeam : Complex {
	public const int TMP_EFFECT_PRICE = 20;

	public const int TMP_EFFECT_ATTACK = 1;

	public const int TMP_EFFECT_DEFEND = 2;

	public const int TMP_EFFECT_HP = 3;

	public const int TMP_EFFECT_SPEED = 4;

	public Attacker pet;

	/// <summary>
	/// A plain int; the TMP_EFFECT_ codes 1 to 4 are named above, while TMP_EFFECT_PRICE, 20, lies
	/// outside that run.
	/// </summary>
	public int tmpEffect;

	public List<Attacker> attackerSnap;

	public int fighting;

	public int faceLevel;

	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		pet = rm.ReceiveObj (typeof(Attacker)) as Attacker;
		tmpEffect = rm.ReceiveInt ();
		attackerSnap = rm.ReceiveList (typeof(Attacker)) as List<Attacker>;
		fighting = rm.ReceiveInt ();
		faceLevel = rm.ReceiveInt ();
	}

	public override void Write (Message msg)
	{
		msg.Send (pet);
		msg.Send (tmpEffect);
		msg.Send (attackerSnap);
		msg.Send (fighting);
		msg.Send (faceLevel);
	}
	#endregion
}
