/*
 * Declares no fields, so Read and Write consume and emit nothing.
 */
using ConsoleApplication1;

/// <summary>
/// 角色符文
/// </summary>
public class RoleRing : Complex
{
	public RoleRing()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
	}
	
	public override void Write(Message msg)
	{
	}
}
