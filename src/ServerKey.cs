/// <summary>
/// Round-trips one string field, xvalue, through a message as a single string.
/// </summary>
public class ServerKey : ConsoleApplication1.Complex
{
	public string xvalue;

	public ServerKey()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		xvalue = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(xvalue);
	}
}
