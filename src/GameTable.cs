/*
 * Holds a table id and two nested PlayerBase objects, home then away. Read and Write keep that
 * order, so swapping them in only one method swaps the players.
 */
using ConsoleApplication1;

//游戏会话
public class GameTable : Complex
{
	public long tableId;
	public PlayerBase home;
	public PlayerBase away;

	public GameTable()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		tableId = rm.ReceiveLong();
		home = (PlayerBase)rm.ReceiveObj(typeof(PlayerBase));
		away = (PlayerBase)rm.ReceiveObj(typeof(PlayerBase));
	}
	public override void Write(Message msg)
	{
		msg.Send(tableId);
		msg.Send(home);
		msg.Send(away);
	}
}
