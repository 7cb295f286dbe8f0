/*
 * Pairs a position number with a nested TinyRole, read through ReceiveObj after the int.
 */
using ConsoleApplication1;

/// <summary>
/// 角色位置信息
/// </summary>
public class RolePosInfo : Complex
{
	public int pos;
	public TinyRole tinyRole;

	public RolePosInfo()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		pos = rm.ReceiveInt();
		tinyRole = (TinyRole)rm.ReceiveObj(typeof(TinyRole));
	}
	
	public override void Write(Message msg)
	{
		msg.Send(pos);
		msg.Send(tinyRole);
	}
}
