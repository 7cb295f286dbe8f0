/// <summary>
/// Round-trips a leaderboard row: rank, level, vipLevel and monthCard as single bytes around a long
/// playerId and a string teamName, then fighting as an int. A rank above 255 does not come back
/// unchanged; for example, 256 is sent as 0 under the default unchecked conversion.
/// </summary>
public class TopTeam : ConsoleApplication1.Complex
{
	public int rank;

	public long playerId;

	public string teamName;

	public int level;

	public int vipLevel;

	public int monthCard;

	public int fighting;

	public TopTeam()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		rank = rm.ReceiveByte();
		playerId = rm.ReceiveLong();
		teamName = rm.ReceiveString();
		level = rm.ReceiveByte();
		vipLevel = rm.ReceiveByte();
		monthCard = rm.ReceiveByte();
		fighting = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send((byte)rank);
		msg.Send(playerId);
		msg.Send(teamName);
		msg.Send((byte)level);
		msg.Send((byte)vipLevel);
		msg.Send((byte)monthCard);
		msg.Send(fighting);
	}
}
