using ConsoleApplication1;

/// <summary>
/// 红点信息
/// </summary>
public class RedPointInfo : Complex
{
    /// <summary>
    /// 显示
    /// </summary>
    public const int POINT_SHOW = 1;
    /// <summary>
    /// 关闭
    /// </summary>
    public const int POINT_HIDE = 0;
    /// <summary>
    /// 通知过了，等待用户打开
    /// </summary>
    public const int POINT_HOLD = 2;

    /// <summary>
    /// 好友-搭讪消息
    /// </summary>
    public int hasNewFriendAccost;
    /// <summary>
    /// 好友-体力可领取
    /// </summary>
    public int hasFriendEnergy;
    /// <summary>
    /// 竞技场-红点
    /// </summary>
    public int hasNewArenaRecord;
    /// <summary>
    /// 掠夺-红点
    /// </summary>
    public int hasNewRobRecord;
    /// <summary>
    /// 邮件-红点
    /// </summary>
    public int hasNewMail;
    /// <summary>
    /// 任务-活力可领取
    /// </summary>
    public int hasQuestDailyAward;
    /// <summary>
    /// 任务-成就可领取
    /// </summary>
    public int hasQuestAward;
    /// <summary>
    /// 七天活动-红点
    /// </summary>
    public int hasSevenDaysAward;
    /// <summary>
    /// 签到-红点
    /// </summary>
    public int hasSignIn;
    /// <summary>
    /// 等级奖励-红点
    /// </summary>
    public int hasLevelAward;
    /// <summary>
    /// 节日礼包-红点
    /// </summary>
    public int hasFestivalAward;
    /// <summary>
    /// 首次充值-红点
    /// </summary>
    public int hasFirstChargeAward;
    /// <summary>
    /// 反馈-常规反馈
    /// </summary>
    public int hasFeedbackNormal;
    /// <summary>
    /// 反馈-错误信息反馈
    /// </summary>
    public int hasFeedbackBug;
    /// <summary>
    /// 反馈-充值反馈
    /// </summary>
    public int hasChargeFeedback;
    /// <summary>
    /// 反馈-连续登陆奖励
    /// </summary>
    public int hasChargeLogin;
    /// <summary>
    /// 好友-SOS信息
    /// </summary>
    public int hasSOSFriend;
    
	/// <summary>
	/// Each flag holds one of POINT_HIDE, POINT_SHOW or POINT_HOLD.
	/// </summary>
	public RedPointInfo()
	{
		
	}
	/// <summary>
	/// Seventeen one-byte flags in a fixed order. A new flag must be appended at the end in both
	/// Read and Write, or every later flag shifts.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		// Each flag takes one byte even though the field is an int.
		hasNewFriendAccost = rm.ReceiveByte();
		hasFriendEnergy = rm.ReceiveByte();
		hasNewArenaRecord = rm.ReceiveByte();
		hasNewRobRecord = rm.ReceiveByte();
		hasNewMail = rm.ReceiveByte();
		hasQuestDailyAward = rm.ReceiveByte();
		hasQuestAward = rm.ReceiveByte();
		hasSevenDaysAward = rm.ReceiveByte();
		hasSignIn = rm.ReceiveByte();
		hasLevelAward = rm.ReceiveByte();
		hasFestivalAward = rm.ReceiveByte();
		hasFirstChargeAward = rm.ReceiveByte();
		hasFeedbackNormal = rm.ReceiveByte();
		hasFeedbackBug = rm.ReceiveByte();
		hasChargeFeedback = rm.ReceiveByte();
		hasChargeLogin = rm.ReceiveByte();
		hasSOSFriend = rm.ReceiveByte();
	}
	
	/// <summary>
	/// Same order as Read; the byte casts drop everything above 255.
	/// </summary>
	public override void Write(Message msg)
	{
		msg.Send((byte)hasNewFriendAccost);
		msg.Send((byte)hasFriendEnergy);
		msg.Send((byte)hasNewArenaRecord);
		msg.Send((byte)hasNewRobRecord);
		msg.Send((byte)hasNewMail);
		msg.Send((byte)hasQuestDailyAward);
		msg.Send((byte)hasQuestAward);
		msg.Send((byte)hasSevenDaysAward);
		msg.Send((byte)hasSignIn);
		msg.Send((byte)hasLevelAward);
		msg.Send((byte)hasFestivalAward);
		msg.Send((byte)hasFirstChargeAward);
		msg.Send((byte)hasFeedbackNormal);
		msg.Send((byte)hasFeedbackBug);
		msg.Send((byte)hasChargeFeedback);
		msg.Send((byte)hasChargeLogin);
		msg.Send((byte)hasSOSFriend);
	}
}
