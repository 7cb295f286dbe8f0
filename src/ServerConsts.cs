/// <summary>
/// Round-trips one int field, buyFundCount, through a message as a single int.
/// </summary>
public class ServerConsts : ConsoleApplication1.Complex
{
	public int buyFundCount;

	public ServerConsts()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		buyFundCount = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(buyFundCount);
	}
}
