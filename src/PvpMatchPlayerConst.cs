/*
 * Carries a match player's profile without score or HP: playerId, name, head, level, vipLevel,
 * faceLevel and sex, read and written in that order. Apart from the long id and the name string,
 * every field is a 32-bit int.
 */
using ConsoleApplication1;

public class PvpMatchPlayerConst : Complex
{
	public long playerId;
	public string name;
	public int head;
	public int level;
	public int vipLevel;
	public int faceLevel;
	public int sex;

	public PvpMatchPlayerConst()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		name = rm.ReceiveString();
		head = rm.ReceiveInt();
		level = rm.ReceiveInt();
		vipLevel = rm.ReceiveInt();
		faceLevel = rm.ReceiveInt();
		sex = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(name);
		msg.Send(head);
		msg.Send(level);
		msg.Send(vipLevel);
		msg.Send(faceLevel);
		msg.Send(sex);
	}
}
