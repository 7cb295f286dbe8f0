using System.Collections.Generic;
using ConsoleApplication1;

/// <summary>
/// 任务定义
/// </summary>
public class QuestDefine : Complex
{
	/// <summary>
	/// 任务ID
	/// </summary>
	public int questId;
	/// <summary>
	/// 阶段
	/// </summary>
	public int phase;
	/// <summary>
	/// 名称
	/// </summary>
	public string name;
	/// <summary>
	/// 描述
	/// </summary>
	public string description;
	/// <summary>
	/// 目标
	/// </summary>
	public int target;
	/// <summary>
	/// 奖励
	/// </summary>
	public List<Award> award;
	/// <summary>
	/// 玩家跳转的功能模块
	/// </summary>
	public string jumpModule;
	/// <summary>
	/// icon and disable follow jumpModule on the wire.
	/// </summary>
	public string icon;
    public bool disable;
	public QuestDefine()
	{
		
	}
	/// <summary>
	/// The strings and the award list are variable length, so every field after them depends on
	/// this exact order.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		questId = rm.ReceiveInt();
		phase = rm.ReceiveInt();
		name = rm.ReceiveString();
		description = rm.ReceiveString();
		target = rm.ReceiveInt();
		// The Award type argument must match the List<Award> cast.
		award = (List<Award>)(object)rm.ReceiveList(typeof(Award));
		jumpModule = rm.ReceiveString();
		icon = rm.ReceiveString();
        disable = rm.ReceiveBool();
	}
	
	/// <summary>
	/// Same order as Read; disable is the last field written.
	/// </summary>
	public override void Write(Message msg)
	{
		msg.Send(questId);
		msg.Send(phase);
		msg.Send(name);
		msg.Send(description);
		msg.Send(target);
		msg.Send(award);
		msg.Send(jumpModule);
		msg.Send(icon);
        msg.Send(disable);
	}
}
