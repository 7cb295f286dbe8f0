/*
 * Adds three int friend states to the constant set of PlayerFriendConst. Because the base methods
 * are empty, the payload is exactly state, receiveState and giveState, in that order.
 */
using ConsoleApplication1;

public class PlayerFriendHelper : PlayerFriendConst
{
	public int state;
	public int receiveState;
	public int giveState;

	public PlayerFriendHelper()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		state = rm.ReceiveInt();
		receiveState = rm.ReceiveInt();
		giveState = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(state);
		msg.Send(receiveState);
		msg.Send(giveState);
	}
}
