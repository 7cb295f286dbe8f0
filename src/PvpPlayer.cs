/*
 * Serializes an arena opponent for the message stream. PlayerBase's fields go first, then name,
 * head, face, faceLevel and level, in the same order on both sides.
 */
using ConsoleApplication1;

/// <summary>
/// 竞技场对手
/// </summary>
public class PvpPlayer : PlayerBase
{
	public string name;
	public int head;
	public int face; // 头部 装备 头像品质，头像 ->Face
	public int faceLevel; // 头部 装备 强化等级
	public int level; // 等级
	public PvpPlayer()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// Base fields must come off the stream before the subclass fields, to mirror Write.
		base.Read(rm);
		name = rm.ReceiveString();
		head = rm.ReceiveInt();
		face = rm.ReceiveInt();
		faceLevel = rm.ReceiveInt();
		level = rm.ReceiveInt();
	}
	
	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(name);
		msg.Send(head);
		msg.Send(face);
		msg.Send(faceLevel);
		msg.Send(level);
	}
}
