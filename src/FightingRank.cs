/*
 * Extends BaseRank with a league name and a fighting value. Both are handled after the base fields
 * in Read and in Write.
 */
using ConsoleApplication1;


//战斗力榜
public class FightingRank : BaseRank
{
	public string leagueName;
	public int fighting;

	public FightingRank()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		leagueName = rm.ReceiveString();
		fighting = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(leagueName);
		msg.Send(fighting);
	}
}
