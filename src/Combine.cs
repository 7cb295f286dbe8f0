/*
 * Holds one gift-bundle record: ids, counts, category, gold, two flags as ints, two Award lists
 * and a bool. Read takes the fields from a ReceiveMsg in a fixed order and Write sends them to a
 * Message in that same order. The two methods must change together, because a field added or moved
 * in only one of them shifts every later value on the other side.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//礼包配
public class Combine : Complex
{
	/// <summary>
	/// The category values defined here are 1 to 5 and 8. Read and Write pass whatever int arrives
	/// without checking it against them.
	/// </summary>
	public const int CATEGORY_ITEM = 1;          //物品
	public const int CATEGORY_BOOK = 2;          //书籍
	public const int CATEGORY_STAR = 3;          //星图
	public const int CATEGORY_ROLE = 4;          //装备
	public const int CATEGORY_MASTER = 5;       //大师
	public const int CATEGORY_ORNAMENT = 8;         //装饰品

	public int id;
	public int num;
	public int category;
	public int gold;
	public int repeatable;
	public int display;
	public List<Award> baseInfo;
	public List<Award> toInfo;
	public bool canRob;

	public Combine()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		num = rm.ReceiveInt();
		category = rm.ReceiveInt();
		gold = rm.ReceiveInt();
		repeatable = rm.ReceiveInt();
		display = rm.ReceiveInt();
		baseInfo = (List<Award>)rm.ReceiveList(typeof(Award));
		toInfo = (List<Award>)rm.ReceiveList(typeof(Award));
		canRob = rm.ReceiveBool();
	}
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(num);
		msg.Send(category);
		msg.Send(gold);
		msg.Send(repeatable);
		msg.Send(display);
		msg.Send(baseInfo);
		msg.Send(toInfo);
		msg.Send(canRob);
	}
}
