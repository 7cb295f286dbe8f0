/*
 * Carries a single buff effect type, sent as a short.
 */
using ConsoleApplication1;

/// <summary>
/// 角色Buff效果
/// </summary>
public class RoleBuffEffect : Complex
{
	public int effectType;
	public RoleBuffEffect()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		effectType = rm.ReceiveShort();
	}
	
	public override void Write(Message msg)
	{
		msg.Send((short)effectType);
	}
}
