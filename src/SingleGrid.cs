/// <summary>
/// Round-trips a grid cell as int row, int column and string gridInfo, in that fixed order.
/// </summary>
public class SingleGrid : ConsoleApplication1.Complex
{
	public int row;

	public int column;

	public string gridInfo;

	public SingleGrid()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		row = rm.ReceiveInt();
		column = rm.ReceiveInt();
		gridInfo = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(row);
		msg.Send(column);
		msg.Send(gridInfo);
	}
}
