/// <summary>
/// Round-trips three ints, level, gold and modelId, in that order in both directions.
/// </summary>
public class TinyDollHouseTreeInfo : ConsoleApplication1.Complex
{
	public int level;

	public int gold;

	public int modelId;

	public TinyDollHouseTreeInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		level = rm.ReceiveInt();
		gold = rm.ReceiveInt();
		modelId = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(level);
		msg.Send(gold);
		msg.Send(modelId);
	}
}
