/*
 * Adds no fields; serialization is entirely PvpBattleField's Read and Write.
 */
using ConsoleApplication1;

/// <summary>
/// 掠夺战斗
/// </summary>
public class RobBattleField : PvpBattleField
{
	public RobBattleField()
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
