/// <summary>
/// Round-trips a role summary in narrow widths: roleId as a short; level, rebirth and starType as
/// bytes; and fighting as an int. A level above 255 does not come back unchanged.
/// </summary>
public class TinyPlayerRole : ConsoleApplication1.Complex
{
	public int roleId;

	public int level;

	public int rebirth;

	public int fighting;

	public int starType;

	public TinyPlayerRole()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		roleId = rm.ReceiveShort();
		level = rm.ReceiveByte();
		rebirth = rm.ReceiveByte();
		fighting = rm.ReceiveInt();
		starType = rm.ReceiveByte();
	}

	public override void Write(Message msg)
	{
		msg.Send((short)roleId);
		msg.Send((byte)level);
		msg.Send((byte)rebirth);
		msg.Send(fighting);
		msg.Send((byte)starType);
	}
}
