/// <summary>
/// Round-trips two ints, dayMax then status; Read must take them in the order Write sends them.
/// </summary>
public class SevenDays : ConsoleApplication1.Complex
{
	public int dayMax;

	public int status;

	public SevenDays()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		dayMax = rm.ReceiveInt();
		status = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(dayMax);
		msg.Send(status);
	}
}
