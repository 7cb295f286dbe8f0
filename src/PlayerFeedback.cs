/*
 * Carries one feedback entry with its reply: ten fields read from a ReceiveMsg and written to a
 * Message in the same order, id first and name last. The id and both times are 64-bit, status is a
 * 32-bit int, and the player ID travels as a string.
 */
using ConsoleApplication1;

public class PlayerFeedback : Complex
{
	public long id;
	public string serverID;
	public string playerID;
	public string title;
	public string info;
	public string reply;
	public int status;
	public long createTime;
	public long replyTime;
	public string name;

	public PlayerFeedback()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveLong();
		serverID = rm.ReceiveString();
		playerID = rm.ReceiveString();
		title = rm.ReceiveString();
		info = rm.ReceiveString();
		reply = rm.ReceiveString();
		status = rm.ReceiveInt();
		createTime = rm.ReceiveLong();
		replyTime = rm.ReceiveLong();
		name = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(serverID);
		msg.Send(playerID);
		msg.Send(title);
		msg.Send(info);
		msg.Send(reply);
		msg.Send(status);
		msg.Send(createTime);
		msg.Send(replyTime);
		msg.Send(name);
	}
}
