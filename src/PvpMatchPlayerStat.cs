/*
 * An empty Complex whose Read and Write move no data.
 */
using ConsoleApplication1;

public class PvpMatchPlayerStat : Complex
{
	public PvpMatchPlayerStat()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
