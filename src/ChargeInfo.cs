/*
 * Serializes three ints, diamond, mallId and monthCard, then the hasDouble flag, in one order for
 * Read and Write. mallId is an int here, unlike the string mallId in ArenaMall.
 */
using ConsoleApplication1;

public class ChargeInfo : Complex {
	public int diamond;

	public int mallId;

	public int monthCard;

	public bool hasDouble;

	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		diamond = rm.ReceiveInt ();
		mallId = rm.ReceiveInt ();
		monthCard = rm.ReceiveInt ();
		hasDouble = rm.ReceiveBool ();
	}

	public override void Write (Message msg)
	{
		msg.Send (diamond);
		msg.Send (mallId);
		msg.Send (monthCard);
		msg.Send (hasDouble);
	}

	#endregion
}
