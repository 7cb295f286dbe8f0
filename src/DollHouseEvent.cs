/*
 * Defines one house event with an id, a type and an icon. It also holds three award strings,
 * selfAward, helpAward and helpedAward, which are passed through as text and never parsed here.
 */
using ConsoleApplication1;

//娃娃家的事件提醒（不同于个人事件）
public class DollHouseEvent : Complex
{
	public int id;
	public int type;
	public int iconId;
	public string selfAward;
	public string helpAward;
	public string helpedAward;

	public DollHouseEvent()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		type = rm.ReceiveInt();
		iconId = rm.ReceiveInt();
		selfAward = rm.ReceiveString();
		helpAward = rm.ReceiveString();
		helpedAward = rm.ReceiveString();
	}
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(type);
		msg.Send(iconId);
		msg.Send(selfAward);
		msg.Send(helpAward);
		msg.Send(helpedAward);
	}
}
