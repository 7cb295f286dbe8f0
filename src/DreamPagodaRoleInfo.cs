/*
 * Holds one role's id, type and hp as three ints, read and written in the same order. DreamPagoda
 * keeps a list of these.
 */
using ConsoleApplication1;

//梦幻塔角色信息
public class DreamPagodaRoleInfo : Complex
{
	public int roleId;
	public int type;
	public int hp;

	public DreamPagodaRoleInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		roleId = rm.ReceiveInt();
		type = rm.ReceiveInt();
		hp = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(roleId);
		msg.Send(type);
		msg.Send(hp);
	}
}
