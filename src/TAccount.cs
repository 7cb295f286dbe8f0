/// <summary>
/// Round-trips account data: longs for id, roleID and unlockedTime, strings for the names and
/// channel, a byte type and an int isBindMsisdn. type is declared as a byte, so it needs no cast on
/// either side, unlike int fields that are narrowed to bytes elsewhere.
/// </summary>
public class TAccount : ConsoleApplication1.Complex
{
	public const int BIND_SUCCESSS = 1;

	public const int BIND_FAIL = 0;

	public long id;

	public string username;

	public long roleID;

	public byte type;

	public string publishChannel;

	public string publishChannelUsername;

	public long unlockedTime;

	public int isBindMsisdn;

	public TAccount()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveLong();
		username = rm.ReceiveString();
		roleID = rm.ReceiveLong();
		type = rm.ReceiveByte();
		publishChannel = rm.ReceiveString();
		publishChannelUsername = rm.ReceiveString();
		unlockedTime = rm.ReceiveLong();
		isBindMsisdn = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(username);
		msg.Send(roleID);
		msg.Send(type);
		msg.Send(publishChannel);
		msg.Send(publishChannelUsername);
		msg.Send(unlockedTime);
		msg.Send(isBindMsisdn);
	}
}
