/*
 * Tracks claimed growth-fund levels as two int lists, read and written in the same order: the
 * player's own levels first, then the server-wide levels.
 */
using System.Collections.Generic;
using ConsoleApplication1;

/// <summary>
/// 玩家成长基金
/// </summary>
public class PlayerFund : Complex
{
	public List<int> receiveSelfLevels;
	public List<int> receiveServerLevels;

	public PlayerFund()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		receiveSelfLevels = (List<int>)rm.ReceiveList(typeof(int));
		receiveServerLevels = (List<int>)rm.ReceiveList(typeof(int));
	}

	public override void Write(Message msg)
	{
		msg.Send(receiveSelfLevels);
		msg.Send(receiveServerLevels);
	}
}
