/// <summary>
/// Round-trips five ints: defineId, goal, now, status, gold. A new field must go at the same
/// position in both Read and Write.
/// </summary>
public class SingleMission : ConsoleApplication1.Complex
{
	public int defineId;

	public int goal;

	public int now;

	public int status;

	public int gold;

	public SingleMission()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		defineId = rm.ReceiveInt();
		goal = rm.ReceiveInt();
		now = rm.ReceiveInt();
		status = rm.ReceiveInt();
		gold = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(defineId);
		msg.Send(goal);
		msg.Send(now);
		msg.Send(status);
		msg.Send(gold);
	}
}
