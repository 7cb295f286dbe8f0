/*
 * Describes one daily quest definition. It holds ids and a target, two numbered sets of award
 * points and award lists, module and icon strings, and a disable flag. Read and Write handle the
 * fields in the same order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//日常任务配置
public class DailyQuestDefine : Complex
{
	public int id;
	public int level;
	public string name;
	public string description;
	public int target;
	public int awardPoint1;
	public int awardPoint2;
	public List<Award> award1;
	public List<Award> award2;
	public string jumpModule;
	public string icon;
	public bool disable;

	public DailyQuestDefine()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		level = rm.ReceiveInt();
		name = rm.ReceiveString();
		description = rm.ReceiveString();
		target = rm.ReceiveInt();
		awardPoint1 = rm.ReceiveInt();
		awardPoint2 = rm.ReceiveInt();
		award1 = (List<Award>)rm.ReceiveList(typeof(Award));
		award2 = (List<Award>)rm.ReceiveList(typeof(Award));
		jumpModule = rm.ReceiveString();
		icon = rm.ReceiveString();
		// The flag disable is the last field on the stream. A new field belongs at the same
		// position in both methods so that the earlier fields stay aligned.
		disable = rm.ReceiveBool();
	}
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(level);
		msg.Send(name);
		msg.Send(description);
		msg.Send(target);
		msg.Send(awardPoint1);
		msg.Send(awardPoint2);
		msg.Send(award1);
		msg.Send(award2);
		msg.Send(jumpModule);
		msg.Send(icon);
		msg.Send(disable);
	}
}
