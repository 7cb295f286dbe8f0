/// <summary>
/// Round-trips a ranking entry: long playerId, string teamName, then roleId and fighting as ints,
/// in that order.
/// </summary>
public class TopPlayerRole : ConsoleApplication1.Complex
{
	public long playerId;

	public string teamName;

	public int roleId;

	public int fighting;

	public TopPlayerRole()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		teamName = rm.ReceiveString();
		roleId = rm.ReceiveInt();
		fighting = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(teamName);
		msg.Send(roleId);
		msg.Send(fighting);
	}
}
