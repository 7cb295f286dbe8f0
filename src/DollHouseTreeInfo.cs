/*
 * Carries the full state of a house tree: an owner id as a long, then fifteen ints for levels,
 * experience, gold, state, times, help counts, muck stats and a model id. Read and Write handle
 * them in one matching order. Every int has the same width, so swapping two fields in only one
 * method would not fail. It would quietly exchange their values.
 */
using ConsoleApplication1;

//娃娃屋摇钱树信息
public class DollHouseTreeInfo : Complex
{
	public long ownerId;
	public int level;
	public int maxLevel;
	public int exp;
	public int levelExp;
	public int gold;
	public int nextLevelGold;
	public int state;
	public int farmLastTime;
	public int helpCount;
	public int maxHelpCount;
	public int helpedCount;
	public int maxHelpedCount;
	public int muckNum;
	public int muckExp;
	public int modelId;

	public DollHouseTreeInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		ownerId = rm.ReceiveLong();
		level = rm.ReceiveInt();
		maxLevel = rm.ReceiveInt();
		exp = rm.ReceiveInt();
		levelExp = rm.ReceiveInt();
		gold = rm.ReceiveInt();
		nextLevelGold = rm.ReceiveInt();
		state = rm.ReceiveInt();
		farmLastTime = rm.ReceiveInt();
		helpCount = rm.ReceiveInt();
		maxHelpCount = rm.ReceiveInt();
		helpedCount = rm.ReceiveInt();
		maxHelpedCount = rm.ReceiveInt();
		muckNum = rm.ReceiveInt();
		muckExp = rm.ReceiveInt();
		modelId = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(ownerId);
		msg.Send(level);
		msg.Send(maxLevel);
		msg.Send(exp);
		msg.Send(levelExp);
		msg.Send(gold);
		msg.Send(nextLevelGold);
		msg.Send(state);
		msg.Send(farmLastTime);
		msg.Send(helpCount);
		msg.Send(maxHelpCount);
		msg.Send(helpedCount);
		msg.Send(maxHelpedCount);
		msg.Send(muckNum);
		msg.Send(muckExp);
		msg.Send(modelId);
	}
}
