/*
 * Defines one festival with an id, a name, a description, an isLunar flag, a month and a date. The
 * month and date travel as plain ints, and no date conversion happens here.
 */
using ConsoleApplication1;

//节日
public class Festival : Complex
{
	public int id;
	public string name;
	public string description;
	public bool isLunar;
	public int month;
	public int date;

	public Festival()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		name = rm.ReceiveString();
		description = rm.ReceiveString();
		isLunar = rm.ReceiveBool();
		month = rm.ReceiveInt();
		date = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(name);
		msg.Send(description);
		msg.Send(isLunar);
		msg.Send(month);
		msg.Send(date);
	}
}
