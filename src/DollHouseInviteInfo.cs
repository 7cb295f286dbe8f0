/*
 * Carries a player's invite counters. All three fields, the two counts included, travel as 64-bit
 * longs in matching Read and Write order.
 */
using ConsoleApplication1;

//邀请好友信息
public class DollHouseInviteInfo : Complex
{
	public long playerId;
	public long maxCount;
	public long nowCount;

	public DollHouseInviteInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		maxCount = rm.ReceiveLong();
		nowCount = rm.ReceiveLong();
	}
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(maxCount);
		msg.Send(nowCount);
	}
}
