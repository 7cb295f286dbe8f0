/// <summary>
/// Round-trips a stored message between two players: the ids and createTime as longs, content as a
/// string and status as an int. STATUS_UNREAD and STATUS_READ name 0 and 1, but Read accepts any
/// int into status.
/// </summary>
public class TalkMsg : ConsoleApplication1.Complex
{
	public const int STATUS_UNREAD = 0;

	public const int STATUS_READ = 1;

	public long id;

	public long sendPlayerId;

	public long receivePlayerId;

	public string content;

	public int status;

	public long createTime;

	public TalkMsg()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveLong();
		sendPlayerId = rm.ReceiveLong();
		receivePlayerId = rm.ReceiveLong();
		content = rm.ReceiveString();
		status = rm.ReceiveInt();
		createTime = rm.ReceiveLong();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(sendPlayerId);
		msg.Send(receivePlayerId);
		msg.Send(content);
		msg.Send(status);
		msg.Send(createTime);
	}
}
