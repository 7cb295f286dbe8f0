/*
 * Carries no fields; both serialization methods are empty.
 */
using ConsoleApplication1;

public class PvpMatchPlayerLiteral : Complex
{
	public PvpMatchPlayerLiteral()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
