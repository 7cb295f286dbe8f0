/*
 * Holds one row of a PVP score ranking as eight fields in a fixed order, starting with the 64-bit
 * playerId and then rank. RANK_OUT_OF_RANK is a compile-time constant and is not itself sent. rank
 * travels as a plain int, so 9999 fits without narrowing.
 */
using ConsoleApplication1;

public class PvpMatchPlayerScoreRank : Complex
{
	/// <summary>
	/// 未上榜排名
	/// </summary>
	public const int RANK_OUT_OF_RANK = 9999;
	public long playerId;
	public int rank;
	public int head;
	public string playerName;
	public int score;
	public int level;
	public int sex;
	public int faceLevel;

	public PvpMatchPlayerScoreRank()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		rank = rm.ReceiveInt();
		head = rm.ReceiveInt();
		playerName = rm.ReceiveString();
		score = rm.ReceiveInt();
		level = rm.ReceiveInt();
		sex = rm.ReceiveInt();
		faceLevel = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(rank);
		msg.Send(head);
		msg.Send(playerName);
		msg.Send(score);
		msg.Send(level);
		msg.Send(sex);
		msg.Send(faceLevel);
	}
}
