using ConsoleApplication1;

public class AttackOrder : Complex {
	public int round;

	public int pos;

	public bool isLeft;
	
	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		round = rm.ReceiveInt ();
		pos = rm.ReceiveInt ();
		isLeft = rm.ReceiveBool ();
	}

	public override void Write (Message msg)
	{
		msg.Send (round);
		msg.Send (pos);
		msg.Send (isLeft);
	}

	#endregion
}
