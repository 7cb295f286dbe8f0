/*
 * An empty Complex whose Read and Write move no data.
 */
using ConsoleApplication1;

public class PlayerInfo : Complex
{
	public PlayerInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
