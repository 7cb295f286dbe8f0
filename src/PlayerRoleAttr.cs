/*
 * Holds a role's combat attributes. fighting, attack, defence, maxhp and speed travel as 32-bit
 * ints, while hit, hitRes, crit and critRes are narrowed to shorts. In an unchecked context a crit
 * of 40000 is cast to -25536 and would not come back as 40000.
 */
using ConsoleApplication1;

public class PlayerRoleAttr : Complex
{
	public int fighting;
	public int attack;
	public int defence;
	public int maxhp;
	public int speed;
	public int hit;
	public int hitRes;
	public int crit;
	public int critRes;

	public PlayerRoleAttr()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		fighting = rm.ReceiveInt();
		attack = rm.ReceiveInt();
		defence = rm.ReceiveInt();
		maxhp = rm.ReceiveInt();
		speed = rm.ReceiveInt();
		hit = rm.ReceiveShort();
		hitRes = rm.ReceiveShort();
		crit = rm.ReceiveShort();
		critRes = rm.ReceiveShort();
	}

	public override void Write(Message msg)
	{
		msg.Send(fighting);
		msg.Send(attack);
		msg.Send(defence);
		msg.Send(maxhp);
		msg.Send(speed);
		msg.Send((short)hit);
		msg.Send((short)hitRes);
		msg.Send((short)crit);
		msg.Send((short)critRes);
	}
}
