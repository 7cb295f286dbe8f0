/*
 * Describes a story section by its chapter id and section id, with a name and description. Read
 * and Write use this order.
 */
using ConsoleApplication1;

/// <summary>
/// 节点
/// </summary>
public class SectionDefine : Complex
{
	public int chapterId;
	public int sectionId;
	/// <summary>
	/// 名称
	/// </summary>
	public string name;
	/// <summary>
	/// 描述
	/// </summary>
	public string description;
	public SectionDefine()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// Both ids are full ints here, unlike SectionBoxInfo, which packs them into one byte.
		chapterId = rm.ReceiveInt();
		sectionId = rm.ReceiveInt();
		name = rm.ReceiveString();
		description = rm.ReceiveString();
	}
	
	public override void Write(Message msg)
	{
		msg.Send(chapterId);
		msg.Send(sectionId);
		msg.Send(name);
		msg.Send(description);
	}
}
