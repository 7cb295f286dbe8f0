/*
 * Describes one player in a PVP match as eleven fields moved in a single order. These are a 64-bit
 * playerId, ints for head, power, score and profile values, a dead flag, and two strings holding
 * role HP and max HP as text, which are not parsed here.
 */
using ConsoleApplication1;

/// <summary>
/// Pvp匹配对战玩家
/// </summary>
public class PvpMatchPlayer : Complex
{
	public long playerId;
	public int head;
	public string name;
	public int combatPower;
	public int score;
	public int vipLevel;
	public int faceLevel;
	public int sex;
	public bool dead;
	public string rolesHpStr;
	public string rolesMaxHpStr;

	public PvpMatchPlayer()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		// head comes before name here, whereas PvpMatchPlayerConst sends name before head. Copying
		// a read sequence between the two classes would misplace both fields.
		head = rm.ReceiveInt();
		name = rm.ReceiveString();
		combatPower = rm.ReceiveInt();
		score = rm.ReceiveInt();
		vipLevel = rm.ReceiveInt();
		faceLevel = rm.ReceiveInt();
		sex = rm.ReceiveInt();
		dead = rm.ReceiveBool();
		rolesHpStr = rm.ReceiveString();
		rolesMaxHpStr = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(head);
		msg.Send(name);
		msg.Send(combatPower);
		msg.Send(score);
		msg.Send(vipLevel);
		msg.Send(faceLevel);
		msg.Send(sex);
		msg.Send(dead);
		msg.Send(rolesHpStr);
		msg.Send(rolesMaxHpStr);
	}
}
