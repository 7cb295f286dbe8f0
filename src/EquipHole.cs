/*
 * Pairs a hole position with a gem id, both ints, read and written in the same order.
 */
using ConsoleApplication1;

//装备孔
public class EquipHole : Complex
{
	public int pos;
	public int gemId;

	public EquipHole()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		pos = rm.ReceiveInt();
		gemId = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(pos);
		msg.Send(gemId);
	}
}
