/// <summary>
/// Round-trips one PVP log entry: the opponent's id, head and name, a long createTime, an int rank,
/// and a bool upon read with ReceiveBool and sent as a bool.
/// </summary>
public class TinyPvpLog : ConsoleApplication1.Complex
{
	public long oppPlayerId;

	public int oppHead;

	public string oppName;

	public long createTime;

	public int rank;

	public bool upon;

	public TinyPvpLog()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		oppPlayerId = rm.ReceiveLong();
		oppHead = rm.ReceiveInt();
		oppName = rm.ReceiveString();
		createTime = rm.ReceiveLong();
		rank = rm.ReceiveInt();
		upon = rm.ReceiveBool();
	}

	public override void Write(Message msg)
	{
		msg.Send(oppPlayerId);
		msg.Send(oppHead);
		msg.Send(oppName);
		msg.Send(createTime);
		msg.Send(rank);
		msg.Send(upon);
	}
}
