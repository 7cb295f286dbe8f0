/*
 * Defines no fields, so Read and Write leave the stream unchanged.
 */
using ConsoleApplication1;

public class PvpMatchRecord : Complex
{
	public PvpMatchRecord()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
