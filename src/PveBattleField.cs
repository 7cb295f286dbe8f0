/*
 * Adds nothing to BattleFieldR; Read and Write only pass through to the base.
 */
using ConsoleApplication1;

public class PveBattleField : BattleFieldR
{
	public PveBattleField()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
	}
}
