/*
 * Holds the bulk of a player's extra state and moves it through the message layer. Read pulls 28
 * values from a ReceiveMsg and Write pushes the same 28 into a Message, both in one fixed order.
 * Lists come from ReceiveList, which is given the element type, and objects come from ReceiveObj,
 * which is given their type; each result is cast back to the field's declared type. This class
 * writes no tags or lengths of its own, so both methods and the peer must agree on position alone.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class PlayerExtra : Complex
{
	public List<Pack> packList;
	/// <summary>
	/// 每日数据
	/// </summary>
	public DailyInfo dailyInfo;
	/// <summary>
	/// 玩家玩法进度
	/// </summary>
	public PlayerCareer career;
	/// <summary>
	/// 玩家星球世界关卡配置
	/// </summary>
	public GameWorldConfig gameWorldConfig;
	/// <summary>
	/// 出场角色
	/// </summary>
	public List<PlayerRole> fighters;
	/// <summary>
	/// 玩家设置的武器
	/// </summary>
	public List<RoleEquip> roleEquipList;
	/// <summary>
	/// 玩家角色的时装
	/// </summary>
	public List<RoleGarment> roleGarmentList;
	/// <summary>
	/// 玩家购买的娃娃家家具
	/// </summary>
	public List<DollHouseItem> houseItemList;
	/// <summary>
	/// 玩家娃娃家布置
	/// </summary>
	public List<DollHouse> dollHouseList;
	/// <summary>
	/// 玩家buff
	/// </summary>
	public List<Buff> buffs;
	/// <summary>
	/// 默认角色
	/// </summary>
	public PlayerDefaultRole playerDefaultRole;
	/// <summary>
	/// 玩家的商城信息
	/// </summary>
	public List<Mall> mallInfo;
	public LastingInfo lastingInfo;
	// 玩家活动
	public List<ActivityControl> activityList;
	// 玩家新手引导步骤
	public PlayerGuide playerGuide;
	// 玩家vip信息
	public Vip vip;
	// 帮助
	public List<FriendHelpInfo> helpList;
	// 玩家太空礼包七日登录
	public SevenDays sevenDays;
	// 宠物信息
	public List<PlayerPet> petList;
	// 宠物放置信息
	public PetPlace petPlace;
	// 全服活动
	public FullActivityInfo fullActivityInfo;
	// 是否在答题中
	public bool canAns;
	// pvp匹配开始时间
	public string pvpMatchApplyStart;
	// papvp匹配截至时间
	public string pvpMatchApplyEnd;
	// pvp开始时间
	public string pvpMatchStartTime;
	// pvp截至时间
	public string pvpMatchEndTime;
	// 发放奖励时间
	public string pvpMatchSendRewardTime;
	// 是否已报名
	public bool isApply;



	public PlayerExtra()
	{
	}

	/// <summary>
	/// Values are matched by position on the wire, not by any key. Inserting, removing or swapping
	/// a line here without the same change in Write and on the other side shifts every later value.
	/// For example, dropping the ReceiveBool for canAns would make the first pvp string start
	/// reading one field early.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		// The cast after ReceiveList must match the type passed to it, such as typeof(Pack) with
		// List<Pack>. If the returned object is of another type, the explicit cast throws
		// InvalidCastException here.
		packList = (List<Pack>)rm.ReceiveList(typeof(Pack));
		dailyInfo = (DailyInfo)rm.ReceiveObj(typeof(DailyInfo));
		career = (PlayerCareer)rm.ReceiveObj(typeof(PlayerCareer));
		gameWorldConfig = (GameWorldConfig)rm.ReceiveObj(typeof(GameWorldConfig));
		fighters = (List<PlayerRole>)rm.ReceiveList(typeof(PlayerRole));
		roleEquipList = (List<RoleEquip>)rm.ReceiveList(typeof(RoleEquip));
		roleGarmentList = (List<RoleGarment>)rm.ReceiveList(typeof(RoleGarment));
		houseItemList = (List<DollHouseItem>)rm.ReceiveList(typeof(DollHouseItem));
		dollHouseList = (List<DollHouse>)rm.ReceiveList(typeof(DollHouse));
		buffs = (List<Buff>)rm.ReceiveList(typeof(Buff));
		playerDefaultRole = (PlayerDefaultRole)rm.ReceiveObj(typeof(PlayerDefaultRole));
		mallInfo = (List<Mall>)rm.ReceiveList(typeof(Mall));
		lastingInfo = (LastingInfo)rm.ReceiveObj(typeof(LastingInfo));
		activityList = (List<ActivityControl>)rm.ReceiveList(typeof(ActivityControl));
		playerGuide = (PlayerGuide)rm.ReceiveObj(typeof(PlayerGuide));
		vip = (Vip)rm.ReceiveObj(typeof(Vip));
		helpList = (List<FriendHelpInfo>)rm.ReceiveList(typeof(FriendHelpInfo));
		sevenDays = (SevenDays)rm.ReceiveObj(typeof(SevenDays));
		petList = (List<PlayerPet>)rm.ReceiveList(typeof(PlayerPet));
		petPlace = (PetPlace)rm.ReceiveObj(typeof(PetPlace));
		fullActivityInfo = (FullActivityInfo)rm.ReceiveObj(typeof(FullActivityInfo));
		// The trailing scalars come after the 21 lists and objects: one bool, then five strings
		// kept as raw text with no date parsing here, then a second bool.
		canAns = rm.ReceiveBool();
		pvpMatchApplyStart = rm.ReceiveString();
		pvpMatchApplyEnd = rm.ReceiveString();
		pvpMatchStartTime = rm.ReceiveString();
		pvpMatchEndTime = rm.ReceiveString();
		pvpMatchSendRewardTime = rm.ReceiveString();
		isApply = rm.ReceiveBool();
	}

	/// <summary>
	/// Mirrors Read field for field, so a new field must be added at the same position in both
	/// methods.
	/// </summary>
	public override void Write(Message msg)
	{
		msg.Send(packList);
		msg.Send(dailyInfo);
		msg.Send(career);
		msg.Send(gameWorldConfig);
		msg.Send(fighters);
		msg.Send(roleEquipList);
		msg.Send(roleGarmentList);
		msg.Send(houseItemList);
		msg.Send(dollHouseList);
		msg.Send(buffs);
		msg.Send(playerDefaultRole);
		msg.Send(mallInfo);
		msg.Send(lastingInfo);
		msg.Send(activityList);
		msg.Send(playerGuide);
		msg.Send(vip);
		msg.Send(helpList);
		msg.Send(sevenDays);
		msg.Send(petList);
		msg.Send(petPlace);
		msg.Send(fullActivityInfo);
		msg.Send(canAns);
		msg.Send(pvpMatchApplyStart);
		msg.Send(pvpMatchApplyEnd);
		msg.Send(pvpMatchStartTime);
		msg.Send(pvpMatchEndTime);
		msg.Send(pvpMatchSendRewardTime);
		msg.Send(isApply);
	}
}
