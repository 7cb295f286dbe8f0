/*
 * Holds a role's base stats: level and rebirth, four main stats, and hit, hit-resist, crit and
 * crit-resist. Each is sent with a fixed width that Read and Write must agree on.
 */
using ConsoleApplication1;

/// <summary>
/// 人物基础属性
/// </summary>
public class RoleBase : Complex
{
	public int level;
	public int rebirth;
	public int attack;
	public int defence;
	public int speed;
	public int maxhp;
	public int hit;
	public int hitRes;
	public int crit;
	public int critRes;
	public RoleBase()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// level and rebirth travel as one byte each, so values above 255 do not survive Write's
		// cast.
		level = rm.ReceiveByte();
		rebirth = rm.ReceiveByte();
		attack = rm.ReceiveInt();
		defence = rm.ReceiveInt();
		speed = rm.ReceiveInt();
		maxhp = rm.ReceiveInt();
		// The four hit/crit stats are shorts, limited to −32768..32767 on the wire.
		hit = rm.ReceiveShort();
		hitRes = rm.ReceiveShort();
		crit = rm.ReceiveShort();
		critRes = rm.ReceiveShort();
	}
	
	public override void Write(Message msg)
	{
		msg.Send((byte)level);
		msg.Send((byte)rebirth);
		msg.Send(attack);
		msg.Send(defence);
		msg.Send(speed);
		msg.Send(maxhp);
		msg.Send((short)hit);
		msg.Send((short)hitRes);
		msg.Send((short)crit);
		msg.Send((short)critRes);
	}
}
