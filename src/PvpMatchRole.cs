/*
 * Adds current hp to the Role layout, read and written as an int after every base field.
 */
using ConsoleApplication1;

/// <summary>
/// 战斗信息里的角色
/// </summary>
public class PvpMatchRole : Role
{
	/// <summary>
	/// 当前血量
	/// </summary>
	public int hp;

	public PvpMatchRole()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		hp = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(hp);
	}
}
