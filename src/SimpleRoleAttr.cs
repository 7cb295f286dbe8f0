/// <summary>
/// Holds four stats as ints but sends each as a short, in the order attack, defence, maxhp, speed.
/// </summary>
public class SimpleRoleAttr : ConsoleApplication1.Complex
{
	public int attack;

	public int defence;

	public int maxhp;

	public int speed;

	public SimpleRoleAttr()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		attack = rm.ReceiveShort();
		defence = rm.ReceiveShort();
		maxhp = rm.ReceiveShort();
		speed = rm.ReceiveShort();
	}

	public override void Write(Message msg)
	{
		// The short cast keeps only 16 bits, so an attack of 40000 does not come back as 40000.
		msg.Send((short)attack);
		msg.Send((short)defence);
		msg.Send((short)maxhp);
		msg.Send((short)speed);
	}
}
