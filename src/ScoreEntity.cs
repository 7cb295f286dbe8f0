/*
 * Declares no fields, so Read and Write consume and emit nothing.
 */
using ConsoleApplication1;

/// <summary>
/// 玩家评分实体
/// </summary>
public class ScoreEntity : Complex
{
	public ScoreEntity()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
	}
	
	public override void Write(Message msg)
	{
	}
}
