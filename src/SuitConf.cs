/// <summary>
/// Round-trips a suit definition: id, name, description, six item ids in itemId1 through itemId6,
/// then face. All numbers are sent as full ints.
/// </summary>
public class SuitConf : ConsoleApplication1.Complex
{
	public int id;

	public string name;

	public string description;

	public int itemId1;

	public int itemId2;

	public int itemId3;

	public int itemId4;

	public int itemId5;

	public int itemId6;

	public int face;

	public SuitConf()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		name = rm.ReceiveString();
		description = rm.ReceiveString();
		// The six item slots are fixed fields rather than a list, so the wire always carries
		// exactly six ints here, whatever their values.
		itemId1 = rm.ReceiveInt();
		itemId2 = rm.ReceiveInt();
		itemId3 = rm.ReceiveInt();
		itemId4 = rm.ReceiveInt();
		itemId5 = rm.ReceiveInt();
		itemId6 = rm.ReceiveInt();
		face = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(name);
		msg.Send(description);
		msg.Send(itemId1);
		msg.Send(itemId2);
		msg.Send(itemId3);
		msg.Send(itemId4);
		msg.Send(itemId5);
		msg.Send(itemId6);
		msg.Send(face);
	}
}
