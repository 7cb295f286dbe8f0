/// <summary>
/// Adds no fields to PveBattleField; both methods only delegate to the base layout.
/// </summary>
public class StarBattleField : PveBattleField
{
	public StarBattleField()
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
