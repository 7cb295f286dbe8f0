/*
 * Carries a feedback entry as eleven fields in one shared read and write order. Unlike
 * PlayerFeedback, it has no id, sends playerID as a 64-bit long rather than a string, and appends
 * publishChannel and type. The two classes therefore cannot stand in for each other on the wire.
 */
using ConsoleApplication1;

public class PlayerFeedbackInfo : Complex
{
	public string serverID;
	public long playerID;
	public string title;
	public string info;
	public string reply;
	public int status;
	public long createTime;
	public long replyTime;
	public string name;
	public string publishChannel;
	public string type;

	public PlayerFeedbackInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		serverID = rm.ReceiveString();
		playerID = rm.ReceiveLong();
		title = rm.ReceiveString();
		info = rm.ReceiveString();
		reply = rm.ReceiveString();
		status = rm.ReceiveInt();
		createTime = rm.ReceiveLong();
		replyTime = rm.ReceiveLong();
		name = rm.ReceiveString();
		publishChannel = rm.ReceiveString();
		type = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(serverID);
		msg.Send(playerID);
		msg.Send(title);
		msg.Send(info);
		msg.Send(reply);
		msg.Send(status);
		msg.Send(createTime);
		msg.Send(replyTime);
		msg.Send(name);
		msg.Send(publishChannel);
		msg.Send(type);
	}
}
