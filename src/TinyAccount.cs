/// <summary>
/// Round-trips a compact account: a long id, a byte type, then username, publishChannel and token
/// as strings. Its order differs from TAccount, where type follows roleID.
/// </summary>
public class TinyAccount : ConsoleApplication1.Complex
{
	public long id;

	public byte type;

	public string username;

	public string publishChannel;

	public string token;

	public TinyAccount()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveLong();
		type = rm.ReceiveByte();
		username = rm.ReceiveString();
		publishChannel = rm.ReceiveString();
		token = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(type);
		msg.Send(username);
		msg.Send(publishChannel);
		msg.Send(token);
	}
}
