/*
 * Extends BaseRank with a role name, rebirth and level. In both Read and Write the base fields go
 * first and the three additions follow in that order.
 */
using ConsoleApplication1;

public class PlayerRoleRank : BaseRank
{
	public string roleName;
	public int rebirth;
	public int level;

	public PlayerRoleRank()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		roleName = rm.ReceiveString();
		rebirth = rm.ReceiveInt();
		level = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(roleName);
		msg.Send(rebirth);
		msg.Send(level);
	}
}
