/*
 * Extends BaseRank with a league name, a level and a diamond count. The base fields are read and
 * written first, then these three in the same order.
 */
using ConsoleApplication1;

//钻石榜
public class DiamondRank : BaseRank
{
	public string leagueName;
	public int level;
	public int diamond;

	public DiamondRank()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		leagueName = rm.ReceiveString();
		level = rm.ReceiveInt();
		diamond = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(leagueName);
		msg.Send(level);
		msg.Send(diamond);
	}
}
