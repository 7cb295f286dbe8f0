/*
 * Has the same layout as BattleFieldR: both methods delegate to the base and add no fields of
 * their own.
 */
using ConsoleApplication1;

/// <summary>
/// PVP战斗信息
/// </summary>
public class PvpBattleField : BattleFieldR
{
	public PvpBattleField()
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
