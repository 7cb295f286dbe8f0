/*
 * Groups three matched players as PvpMatchPlayer objects, read and written in first, second, third
 * order. All three slots share one type and carry no slot marker, so swapping two lines on only
 * one side would swap those players at the other end.
 */
using ConsoleApplication1;

/// <summary>
/// Pvp匹配对战玩家
/// </summary>
public class PvpMatchGroup : Complex
{
	public PvpMatchPlayer firstPlayer;
	public PvpMatchPlayer secondPlayer;
	public PvpMatchPlayer thirdPlayer;

	public PvpMatchGroup()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		firstPlayer = (PvpMatchPlayer)rm.ReceiveObj(typeof(PvpMatchPlayer));
		secondPlayer = (PvpMatchPlayer)rm.ReceiveObj(typeof(PvpMatchPlayer));
		thirdPlayer = (PvpMatchPlayer)rm.ReceiveObj(typeof(PvpMatchPlayer));
	}

	public override void Write(Message msg)
	{
		msg.Send(firstPlayer);
		msg.Send(secondPlayer);
		msg.Send(thirdPlayer);
	}
}
