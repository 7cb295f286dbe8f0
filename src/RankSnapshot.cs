/*
 * Pairs a ranking text payload with its creation time, sent as a string followed by a long.
 */
using ConsoleApplication1;

/// <summary>
/// 排行榜
/// </summary>
public class RankSnapshot : Complex
{
	public string info;
	public long createTime;
	public RankSnapshot()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		info = rm.ReceiveString();
		createTime = rm.ReceiveLong();
	}
	
	public override void Write(Message msg)
	{
		msg.Send(info);
		msg.Send(createTime);
	}
}
