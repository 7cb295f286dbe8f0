/*
 * Carries an award configuration record of three ints (id, type and subType) and five strings, and
 * declares the TYPE_ codes 1 through 24 as named ints. Read and Write visit the eight fields in
 * one shared order.
 */
using ConsoleApplication1;

public class AwardConfig : Complex {
	public const int TYPE_CHEST = 1;
	
	public const int TYPE_SEVEN_DAYS = 2;
	
	public const int TYPE_CD_KEY = 3;
	
	public const int TYPE_LEVEL_AWARDS = 4;
	
	public const int TYPE_HIGH_RANK_AWARDS = 5;
	
	public const int TYPE_FESTIVAL_GIFT = 6;
	
	public const int TYPE_WORLD_LOOT = 7;
	
	public const int TYPE_FIRST_CHARGE = 8;

	public const int TYPE_个人基金 = 9;
	
	public const int TYPE_全服基金 = 10;
	
	public const int TYPE_累计充值 = 11;
	
	public const int TYPE_累计消费 = 12;

	public const int TYPE_本期橙色 = 13;

	public const int TYPE_叶罗丽热度奖励 = 14;

	public const int TYPE_全民兑换规则 = 15;

	public const int TYPE_掉落翻倍模式 = 16;

	public const int TYPE_某钻奖励 = 17;
	
	public const int TYPE_邀请奖励 = 18;
	
	public const int TYPE_绑定邀请人奖励 = 19;
	
	public const int TYPE_每日答题排名奖励 = 20;

	public const int TYPE_每日答题答对题目数奖励 = 21;
	
	public const int TYPE_每日答题每题奖励 = 22;

	public const int TYPE_充值回馈 = 23;

	public const int TYPE_充值登陆 = 24;

	/// <summary>
	/// Its value of 40 lies outside the 1 to 24 range of the TYPE_ codes, so it never equals one of
	/// them.
	/// </summary>
	public const int VAL_邀请奖励等级需求 = 40;

	public int id;

	public int type;

	public int subType;

	public string name;

	public string lootInfo;

	public string numInfo;

	public string randomLootInfo;

	public string extra;
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		id = rm.ReceiveInt ();
		type = rm.ReceiveInt ();
		subType = rm.ReceiveInt ();
		name = rm.ReceiveString ();
		// lootInfo, numInfo, randomLootInfo and extra are stored as received strings; nothing in
		// this class parses them.
		lootInfo = rm.ReceiveString ();
		numInfo = rm.ReceiveString ();
		randomLootInfo = rm.ReceiveString ();
		extra = rm.ReceiveString ();
	}

	/// <summary>
	/// The Send order must equal the Receive order in Read: the three ints first, then the five
	/// strings.
	/// </summary>
	public override void Write (Message msg)
	{
		msg.Send (id);
		msg.Send (type);
		msg.Send (subType);
		msg.Send (name);
		msg.Send (lootInfo);
		msg.Send (numInfo);
		msg.Send (randomLootInfo);
		msg.Send (extra);
	}
	#endregion
}
