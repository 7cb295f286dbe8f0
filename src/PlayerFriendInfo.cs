/*
 * Describes one friend-list entry: fourteen fields moved between ReceiveMsg and Message in a
 * single order, twelve of them 32-bit ints plus a 64-bit playerId and a name string. The state
 * fields here come after an extra id and before the player details, so this layout differs from
 * PlayerFriendHelper's.
 */
using ConsoleApplication1;

public class PlayerFriendInfo : Complex
{
	public int id;
	public int state;
	public int receiveState;
	public int giveState;
	public long playerId;
	public string name;
	public int sex;
	public int level;
	public int vipLevel;
	public int faceTotal;
	public int faceLevel;
	public int head;
	public int sosStatus;
	public int inviteStatus;

	public PlayerFriendInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		state = rm.ReceiveInt();
		receiveState = rm.ReceiveInt();
		giveState = rm.ReceiveInt();
		// playerId is the only 64-bit value. Reading it with ReceiveInt would misalign name and
		// every field after it.
		playerId = rm.ReceiveLong();
		name = rm.ReceiveString();
		sex = rm.ReceiveInt();
		level = rm.ReceiveInt();
		vipLevel = rm.ReceiveInt();
		faceTotal = rm.ReceiveInt();
		faceLevel = rm.ReceiveInt();
		head = rm.ReceiveInt();
		sosStatus = rm.ReceiveInt();
		inviteStatus = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(state);
		msg.Send(receiveState);
		msg.Send(giveState);
		msg.Send(playerId);
		msg.Send(name);
		msg.Send(sex);
		msg.Send(level);
		msg.Send(vipLevel);
		msg.Send(faceTotal);
		msg.Send(faceLevel);
		msg.Send(head);
		msg.Send(sosStatus);
		msg.Send(inviteStatus);
	}
}
