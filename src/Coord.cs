/*
 * Extends CoordBase with a name, a title and a model. Read and Write call the base first, so the
 * base fields come before these three on the stream.
 */
using ConsoleApplication1;


//座位配   
public class Coord : CoordBase
{
	public string name;
	public string title;
	public int model;

	public Coord()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		name = rm.ReceiveString();
		title = rm.ReceiveString();
		model = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(name);
		msg.Send(title);
		msg.Send(model);
	}
}
