/*
 * Carries a player id and an x, y, z position in one fixed order. Coord builds on that order by
 * calling these methods before its own.
 */
using ConsoleApplication1;

public class CoordBase : Complex
{
	public long playerId;
	public int x;
	public int y;
	public int z;

	public CoordBase()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		x = rm.ReceiveInt();
		y = rm.ReceiveInt();
		z = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(x);
		msg.Send(y);
		msg.Send(z);
	}
}
