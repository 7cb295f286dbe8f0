using ConsoleApplication1;

/// <summary>
/// 红点常量
/// </summary>
public class RedPointConst : Complex
{
    /// <summary>
    /// 魔法商店红点，魔法商店为一个红点
    /// </summary>
    public const int MAGIC_SHOP_NORMAL = 100;
    /// <summary>
    /// 魔法商店红点，高级商店为一个红点
    /// </summary>
    public const int MAGIC_SHOP_PREMIUM = 110;
    /// <summary>
    /// 剧情副本红点，星级奖励是否可领取
    /// </summary>
    public const int PVE_STAR_AWARD = 120;
    /// <summary>
    /// 剧情副本红点，精英副本是否开启
    /// </summary>
    public const int PVE_ELITE_OPEN = 130;
    /// <summary>
    /// 好友红点，好友体力是否可领取
    /// </summary>
    public const int FRIEND_ENERGY_RECEIVE = 140;
    /// <summary>
    /// 好友红点，搭讪消息
    /// </summary>
    public const int FRIEND_ACCOST = 160;
    /// <summary>
    /// 人物红点，变身消息
    /// </summary>
    public const int ROLE_SHAPE_SHIFTING = 170;
    /// <summary>
    /// 人物红点，转生消息
    /// </summary>
    public const int ROLE_REBIRTH = 180;
    /// <summary>
    /// 人物红点，时装消息
    /// </summary>
    public const int ROLE_NEW_GARMENT = 190;
    /// <summary>
    /// 聊天-私信消息
    /// </summary>
    public const int TALK_PRIVATE = 200;
    /// <summary>
    /// 聊天-客服消息
    /// </summary>
    public const int TALK_SERVICE = 210;
    /// <summary>
    /// 任务-活力可领取
    /// </summary>
    public const int QUEST_DAILY_AWARD_RECEIVE = 220;
    /// <summary>
    /// 任务-成就可领取
    /// </summary>
    public const int QUEST_AWARD_RECEIVE = 225;
    /// <summary>
    /// 邮件-新邮件，无附件
    /// </summary>
    public const int MAIL_NEW_NORMAL = 230;
    /// <summary>
    /// 邮件-新邮件，有附件
    /// </summary>
    public const int MAIL_NEW_ROB = 240;
    /// <summary>
    /// 决斗-自身战力高于对手
    /// </summary>
    public const int BATTLE_ARENA_CAN = 260;
    /// <summary>
    /// 决斗-新的防守战报，侧边栏一个红点
    /// </summary>
    public const int ARENA_RECORD = 300;
    /// <summary>
    /// 福利-签到可领取
    /// </summary>
    public const int WELFARE_SIGN_IN = 320;
    /// <summary>
    /// 福利-等级礼包可领取
    /// </summary>
    public const int WELFARE_LEVEL = 330;
    /// <summary>
    /// 福利-节日赠礼可领取
    /// </summary>
    public const int WELFARE_GIFT = 340;
    /// <summary>
    /// 福利-首次充值可领取
    /// </summary>
    public const int FIRST_CHARGE_AWARD = 350;
    /// <summary>
    /// 活动-七天活动登录奖励 可领取
    /// </summary>
    public const int ACTIVITY_SEVEN_DAYS = 360;
    /// <summary>
    /// 活动-七天活动组队战力排行奖励 可领取
    /// </summary>
    public const int ACTIVITY_TEAM_RANK_AWARD = 370;
    /// <summary>
    /// 活动-充值返利 可领取
    /// </summary>
    public const int ACTIVITY_RECHARGE_FEEDBACK = 380;
    /// <summary>
    /// 活动-连续登陆奖励 可领取
    /// </summary>
    public const int ACTIVITY_RECHARGE_LOGIN = 390;
    /// <summary>
    /// 好友-SOS信息
    /// </summary>
    public const int SOS_FRIEND = 400;

	/// <summary>
	/// Holds only constants, so there is nothing to read or write.
	/// </summary>
	public RedPointConst()
	{
		
	}
	/// <summary>
	/// Empty on purpose: this type carries no wire fields, only the red-point codes above.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
	}
	
	/// <summary>
	/// Writes nothing, to mirror the empty Read.
	/// </summary>
	public override void Write(Message msg)
	{
	}
}
