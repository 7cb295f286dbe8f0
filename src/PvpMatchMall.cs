/*
 * An empty Complex; Read and Write transfer nothing.
 */
using ConsoleApplication1;

public class PvpMatchMall : Complex
{
	public PvpMatchMall()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
