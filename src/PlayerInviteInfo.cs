/*
 * Carries invite details as eight fields in a fixed order: the player's own id and code, the
 * inviter's id and code, then name, level, a progress string and an int count. Both ids are
 * 64-bit, and progress is kept as text.
 */
using ConsoleApplication1;

public class PlayerInviteInfo : Complex
{
	public long playerId;
	public string inviteCode;
	public long invitePlayerId;
	public string invitePlayerCode;
	public string name;
	public int level;
	public string progress;
	public int inviteSum;

	public PlayerInviteInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		inviteCode = rm.ReceiveString();
		invitePlayerId = rm.ReceiveLong();
		invitePlayerCode = rm.ReceiveString();
		name = rm.ReceiveString();
		level = rm.ReceiveInt();
		progress = rm.ReceiveString();
		inviteSum = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(inviteCode);
		msg.Send(invitePlayerId);
		msg.Send(invitePlayerCode);
		msg.Send(name);
		msg.Send(level);
		msg.Send(progress);
		msg.Send(inviteSum);
	}
}
