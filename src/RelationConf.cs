/*
 * Describes a bond between up to four role ids, with a name, a description and the attribute block
 * it grants. Fields are serialized in declaration order.
 */
using ConsoleApplication1;

/// <summary>
/// 羁绊
/// </summary>
public class RelationConf : Complex
{
	public int id;

	public int role1;
	public int role2;
	public int role3;
	public int role4;

	public string name;
	public string description;
	public PlayerRoleAttr attr;
	public RelationConf()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		role1 = rm.ReceiveInt();
		role2 = rm.ReceiveInt();
		role3 = rm.ReceiveInt();
	role4 = rm.ReceiveInt();
		name = rm.ReceiveString();
		description = rm.ReceiveString();
		// attr is a nested object read through ReceiveObj; Write hands the same object back to
		// Send.
		attr = (PlayerRoleAttr)rm.ReceiveObj(typeof(PlayerRoleAttr));
	}
	
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(role1);
		msg.Send(role2);
		msg.Send(role3);
	msg.Send(role4);
		msg.Send(name);
		msg.Send(description);
		msg.Send(attr);
	}
}
