/*
 * Configures one tower floor: floor, apple and gold numbers, an award list, a list of suggested
 * role ids, an effect type with a value, and an info string, all handled in matching order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//梦幻塔层数配置
public class DreamPagodaDefine : Complex
{
	public int floor;
	public string name;
	public int apple;
	public int gold;
	public List<Award> awardList;
	public List<int> suggestRoleList;
	public int effectType;
	public int effectVal;
	public string info;

	public DreamPagodaDefine()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		floor = rm.ReceiveInt();
		name = rm.ReceiveString();
		apple = rm.ReceiveInt();
		gold = rm.ReceiveInt();
		awardList = (List<Award>)rm.ReceiveList(typeof(Award));
		suggestRoleList = (List<int>)rm.ReceiveList(typeof(int));
		// The fields effectType and effectVal are stored next to each other and passed through as
		// plain ints. Nothing here interprets them.
		effectType = rm.ReceiveInt();
		effectVal = rm.ReceiveInt();
		info = rm.ReceiveString();
	}
	public override void Write(Message msg)
	{
		msg.Send(floor);
		msg.Send(name);
		msg.Send(apple);
		msg.Send(gold);
		msg.Send(awardList);
		msg.Send(suggestRoleList);
		msg.Send(effectType);
		msg.Send(effectVal);
		msg.Send(info);
	}
}
