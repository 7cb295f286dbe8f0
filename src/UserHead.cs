/// <summary>
/// Round-trips three ints, id, type and num, in the same order in Read and Write.
/// </summary>
public class UserHead : ConsoleApplication1.Complex
{
	public int id;

	public int type;

	public int num;

	public UserHead()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		type = rm.ReceiveInt();
		num = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(type);
		msg.Send(num);
	}
}
