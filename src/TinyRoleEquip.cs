/// <summary>
/// Round-trips an equipment entry as two bytes, type then level, so each must fit in 0 to 255.
/// </summary>
public class TinyRoleEquip : ConsoleApplication1.Complex
{
	public int type;

	public int level;

	public TinyRoleEquip()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		type = rm.ReceiveByte();
		level = rm.ReceiveByte();
	}

	public override void Write(Message msg)
	{
		msg.Send((byte)type);
		msg.Send((byte)level);
	}
}
