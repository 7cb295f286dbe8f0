/*
 * Serializes a battle preference as an int followed by three bools in the order Read expects, and
 * declares the ATTACK_TYPE_ codes 1 to 4.
 */
using ConsoleApplication1;

public class BattleSetting : Complex {
	public const int ATTACK_TYPE_RANDOM = 1;

	public const int ATTACK_TYPE_WEAK = 2;

	public const int ATTACK_TYPE_STRONG = 3;

	public const int ATTACK_TYPE_TREAT = 4;

	/// <summary>
	/// Sent as a full int; nothing here checks that it equals one of the ATTACK_TYPE_ codes.
	/// </summary>
	public int attackType;

	public bool combineFirst;

	public bool autoRecover;

	public bool guardPartner;

	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		attackType = rm.ReceiveInt ();
		combineFirst = rm.ReceiveBool ();
		autoRecover = rm.ReceiveBool ();
		guardPartner = rm.ReceiveBool ();
	}

	public override void Write (Message msg)
	{
		msg.Send (attackType);
		msg.Send (combineFirst);
		msg.Send (autoRecover);
		msg.Send (guardPartner);
	}
	#endregion
}
