/*
 * Keeps the red-dot notification flags for the current player on the shared
 * Global.UserInstance.RedPoint instance and fills them in from two sources. SetRedPointData copies
 * the server flags into that instance and then calls SetActivityRedPoint, which derives the
 * activity flags from playerExtra. Most flags only ever move from 0 to a nonzero value while data
 * is being merged. ResetRedPointData puts most of them back to 0, so the next SetRedPointData call
 * can take fresh values again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RedPoint
{

	public bool hasNormalOneFreeTime; //普通免费体力
	public bool hasPremiumOneFreeTime; //高级免费体力
	public bool hasNewPrivateTalk; //有新的私聊
	public bool hasNewServiceTalk; //有新的系统消息
	public bool hasNewGlobalTalk; //有新的世界聊天
	public bool hasNewLeagueTalk; //有新的公会聊天
	public bool hasBattleArenaCan; //竞技场有不能打的
	public bool hasBattleGoldOpen; //金币战开了，有免费次数
	public bool hasBattleExpOpen; //经验战开了，有免费次数
	public bool hasBattleStarOpen; //星魂战开了，有免费次数
	public bool hasArenaStatus;//竞技场有新结果
	/// <summary>
	/// The int flags below are set by the methods of this class; 0 means no red dot, and 1 is the
	/// value the activity checks write.
	/// </summary>
	public int hasTaskAwardReceive;//每日任务领奖
	public int hasAchieAwardReceive;//成就任务领奖
	public int hasNewMail;//是否有新收件
	public int hasNewRobRcord;//是否有新的打劫记录
	public int hasFriendEnergy; //是否有好友返回体力
	public int hasFriendApplied; //是否有玩家申请成为好友
	public int hasNewArenaRecord;
	public int hasSevenDaysAward;//七日奖励
	public int hasSignIn;//签到奖励
	public int hasLevelAward;//等级礼包
	public int hasFestivalAward;//节日奖励
	public int hasFirstChargeAward;//首冲礼包
	public int hasFundAward;//自己等级达到

	public int hasTotalChargeAward; //总充值
	public int hasTotalCostAward;//总消费
	public int hasVipDaliyAward;//vip每日
	public int hasHotValueAward;
	public int hasExchangeAward;
	public int hasNewRoleAward;
	public int newDropActivity;
	public int hasInvitationAward;
	public int hasChargeGet;
	public int hasChargeSign;
    /// <summary>
    /// hasFairlyBag and hasPeopleBag are not written by the methods of this class, and
    /// ResetRedPointData does not clear them.
    /// </summary>
    public int hasFairlyBag;
    public int hasPeopleBag;
	public int hasSOSFriend;

	//拿到红点数据
	public static void SetRedPointData (RedPointInfo info)
	{
		// Without an info object nothing is merged, and SetActivityRedPoint is not run either.
		if (info == null) {
			return;
		}

		// Each block uses the same merge rule: a local flag that is already nonzero is left alone,
		// and an incoming value of 2 is ignored. For example, local 0 and incoming 1 gives 1; a
		// later incoming 0 keeps the 1 until ResetRedPointData runs.
		if (Global.UserInstance.RedPoint.hasFriendApplied == 0) {
			if (info.hasNewFriendAccost != 2) {
				Global.UserInstance.RedPoint.hasFriendApplied = info.hasNewFriendAccost;
			}
		}
		if (Global.UserInstance.RedPoint.hasFriendEnergy == 0) {
			if (info.hasFriendEnergy != 2) {
				Global.UserInstance.RedPoint.hasFriendEnergy = info.hasFriendEnergy;
			}
		}
		if (Global.UserInstance.RedPoint.hasNewRobRcord == 0) {
			if (info.hasNewRobRecord != 2) {
				Global.UserInstance.RedPoint.hasNewRobRcord = info.hasNewRobRecord;
			}
		}
		if (Global.UserInstance.RedPoint.hasNewArenaRecord == 0) {
			if (info.hasNewArenaRecord != 2) {
				Global.UserInstance.RedPoint.hasNewArenaRecord = info.hasNewArenaRecord;
			}
		}

		if (Global.UserInstance.RedPoint.hasNewMail == 0) {
			if (info.hasNewMail != 2) {
				Global.UserInstance.RedPoint.hasNewMail = info.hasNewMail;
			}
		}
		if (Global.UserInstance.RedPoint.hasTaskAwardReceive == 0) {
			if (info.hasQuestDailyAward != 2) {
				Global.UserInstance.RedPoint.hasTaskAwardReceive = info.hasQuestDailyAward;
			}
		}
		if (Global.UserInstance.RedPoint.hasAchieAwardReceive == 0) {
			if (info.hasQuestAward != 2) {
				Global.UserInstance.RedPoint.hasAchieAwardReceive = info.hasQuestAward;
			}
		}

		if (Global.UserInstance.RedPoint.hasSevenDaysAward == 0) {
			if (info.hasSevenDaysAward != 2) {
				Global.UserInstance.RedPoint.hasSevenDaysAward = info.hasSevenDaysAward;
			}
		}

		if (Global.UserInstance.RedPoint.hasSignIn == 0) {
			if (info.hasSignIn != 2) {
				Global.UserInstance.RedPoint.hasSignIn = info.hasSignIn;
			}
		}

		if (Global.UserInstance.RedPoint.hasLevelAward == 0) {
			if (info.hasLevelAward != 2) {
				Global.UserInstance.RedPoint.hasLevelAward = info.hasLevelAward;
			}
		}

		if (Global.UserInstance.RedPoint.hasFestivalAward == 0) {
			if (info.hasFestivalAward != 2) {
				Global.UserInstance.RedPoint.hasFestivalAward = info.hasFestivalAward;
			}
		}

		if (Global.UserInstance.RedPoint.hasFirstChargeAward == 0) {
			if (info.hasFirstChargeAward != 2) {
				Global.UserInstance.RedPoint.hasFirstChargeAward = info.hasFirstChargeAward;
			}
		}

		// Types 23 and 24 in SetActivityRedPoint later assign hasChargeGet and hasChargeSign
		// directly, with 1 or 0. When those activities are open, that overrides the value merged
		// here.
		if (Global.UserInstance.RedPoint.hasChargeGet == 0) {
			if (info.hasChargeFeedback != 2) {
				Global.UserInstance.RedPoint.hasChargeGet = info.hasChargeFeedback;
			}

		}
		if (Global.UserInstance.RedPoint .hasChargeSign== 0) {
			if (info.hasChargeLogin != 2) {
				Global.UserInstance.RedPoint.hasChargeSign = info.hasChargeLogin;
			}

		}
		if (Global.UserInstance.RedPoint.hasSOSFriend == 0) {
			if (info.hasSOSFriend != 2) {
				Global.UserInstance.RedPoint.hasSOSFriend = info.hasSOSFriend;
			}
		}

		// This runs after the server merge, so the activity checks can add flags on top of it, or
		// for charge get/sign overwrite it.
		SetActivityRedPoint ();
	}

	//拿到活动的红点数据
	public static void SetActivityRedPoint ()
	{
		// Without player extra data or an activity list, no activity flag is touched.
		if (UserInstance.instance.playerExtra == null || UserInstance.instance.playerExtra.activityList == null) {
			return;
		} 
		// Only activities with vtype 2 are kept here. item is looked up from this list and is used
		// only by the type 17 branch, for its startTime.
		List<ActivityControl> activityList = UserInstance.instance.playerExtra.activityList.Where (a => a.vtype == 2).ToList (); 
		FullActivityInfo fInfo = UserInstance.instance.playerExtra.fullActivityInfo;
       

		// The invite flag is set only when canReceiveInviteAward parses to 1.
		if(ActivityOpen(19))
		{
			if((int.Parse(fInfo.canReceiveInviteAward)==1))
				Global.UserInstance.RedPoint.hasInvitationAward = 1;
		}

		// Each award config entry is matched by its type to one check. Within the loop, every flag
		// except charge get/sign is only ever raised to 1, never cleared.
		for (int i = 0; i < fInfo.list.Count; i++) 
		{
			ActivityControl item = activityList.Find (a => a.id == fInfo.list [i].type); 
			List<int> level=null;
			if (fInfo.list [i].type == 9 && ActivityOpen (9)) { 
				if (fInfo.pf != null) {
					level = fInfo.pf.receiveSelfLevels;
					// The entry is skipped when there is no list of received levels, or when that
					// list already holds this subType. Otherwise the fund flag is raised once the
					// player's level reaches subType; for example, subType 30 with level 32 gives
					// 1.
					if (level == null || level.Find(a => a == fInfo.list[i].subType) >0) {
						continue;
					}
					if (UserInstance.UserData.level >= fInfo.list [i].subType) {
						Global.UserInstance.RedPoint.hasFundAward = 1;
					}
				} 
			} else if (fInfo.list [i].type == 10 && ActivityOpen (10)) { 
				if (fInfo.pf != null) {
					level = fInfo.pf.receiveServerLevels;
					if (level == null || level.Find(a => a == fInfo.list[i].subType) >0) {
						continue;
					}
					if (UserInstance.UserData.level >= fInfo.list [i].subType) {
						Global.UserInstance.RedPoint.hasFundAward = 1;
					}
				} 
			} else if (fInfo.list [i].type == 11 && ActivityOpen (11)) { 
				level = fInfo.receiveChargeLevels;
				if (level == null || level.Find(a => a == fInfo.list[i].subType) >0) {
					continue;
				}
				// Same rule as the fund check, but compared against the total charged amount; the
				// cost branch below compares against totalCost.
				if (fInfo.totalCharge >= fInfo.list [i].subType) {
					Global.UserInstance.RedPoint.hasTotalChargeAward = 1;
				}	
			} else if (fInfo.list [i].type == 12 && ActivityOpen (12)) { 
				level = fInfo.receiveCostLevels;
				if (level == null || level.Find(a => a == fInfo.list[i].subType) >0) {
					continue;
				}
				if (fInfo.totalCost >= fInfo.list [i].subType) {
					Global.UserInstance.RedPoint.hasTotalCostAward = 1;
				}	
			} 
			else if(fInfo.list[i].type == 23&&ActivityOpen(20))
			{
				Global.UserInstance.RedPoint.hasChargeGet = fInfo.canReceiveChargeFeedback == true ? 1 : 0;
			}
			else if(fInfo.list[i].type == 24&&ActivityOpen(21))
			{
				Global.UserInstance.RedPoint.hasChargeSign = fInfo.canReceiveChargeLogin == true ? 1 : 0;
			}
			else if (fInfo.list [i].type == 13 && ActivityOpen (15)) {
				// The lookup takes the first type 13 entry, which here is the current entry
				// itself. The flag is raised when the stored roleId differs from that entry's
				// subType.
				AwardConfig userConfig = fInfo.list.Find(a => a.type == 13);
				if (fInfo.roleId != userConfig.subType) {
					Global.UserInstance.RedPoint.hasNewRoleAward = 1;
				}
			} else if (fInfo.list [i].type == 14 && ActivityOpen (16)) {
				AwardConfig userConfig = fInfo.list.Find(a => a.type == 14);
				// Heat is claimable when receiveHeat parses to 0 and heatValue has reached the
				// configured subType.
				if (int.Parse(fInfo.receiveHeat) == 0 && userConfig!= null && fInfo.heatValue >= userConfig.subType) {
					Global.UserInstance.RedPoint.hasHotValueAward = 1;
				}
			} else if (fInfo.list [i].type == 15 && ActivityOpen (18)) {
				List<AwardConfig> exchangeConfig = fInfo.list.Where (a => a.type == 15).ToList ();
				Dictionary<int, int> dict = new Dictionary<int, int> ();
				if (!string.IsNullOrEmpty (fInfo.receiveExchange)) {
					// receiveExchange holds "id,count" pairs separated by ';'. For example,
					// "3,1;5,2" becomes {3:1, 5:2}. Dictionary.Add throws if the same id appears
					// twice.
					string[] strs = fInfo.receiveExchange.Split (';');
					for (int j = 0; j < strs.Length; j++) {
						string[] s = strs [j].Split (',');
						dict.Add (int.Parse (s [0]), int.Parse (s [1]));
					}	
				}
			
				bool isHas = false;
				for (int j = 0; j < exchangeConfig.Count; j++) {
					List<Award> award = GoodsAttribute.stringToAwardList (exchangeConfig [j].lootInfo);
					int alreadyId = ActivityCenterView.AlreadyReceivedCount (dict, exchangeConfig, j);
					// The first number in numInfo is the exchange limit. An entry counts only
					// while its received count is below that limit and DataHelper reports every
					// item in its loot list as affordable. Any one such entry is enough to raise
					// the flag.
					int times = int.Parse (exchangeConfig [j].numInfo.Split (',') [0]);
					if (alreadyId < times) {
						bool isEnough = true;
						for (int m = 0; m < award.Count; m++) {
							bool isCost = DataHelper.CheckAwardCostEnough (award [m]);
							if (!isCost)
								isEnough = false;
						}
						if (isEnough)
							isHas = true;
					}
				}
				if (isHas)
					Global.UserInstance.RedPoint.hasExchangeAward = 1;
			} else if (fInfo.list [i].type == 17 && ActivityOpen (17)) {
                // The key ties the seen state to the player and the activity start time, so a new
                // run of the activity starts unseen. An empty value is seeded as "notLook", and
                // the flag stays raised while the value is "notLook".
                string key = UserInstance.UserData.playerId + "_" + 17 + "_" + item.startTime;
                if (PlayerPrefs.GetString(key) == null || PlayerPrefs.GetString(key) == string.Empty)
                {
                    PlayerPrefs.SetString(key, "notLook");
                }
                if (PlayerPrefs.GetString(key) == "notLook")
                {
                    Global.UserInstance.RedPoint.newDropActivity = 1;
                }
			} 
		 }

		// level1 maps VIP 0 to 1. getDate is called before the VIP 0 early return, so vipInfo is
		// read even for players without VIP.
		int level1 = UserInstance.UserData.vipLevel == 0 ? 1 : UserInstance.UserData.vipLevel;
		DateTime serverDate =ActivityCenterView.getDate (fInfo.vipInfo.receiveDailyVipTime); 
		if(UserInstance.UserData.vipLevel == 0)
			return;
		// The daily VIP gift counts as unclaimed when the stored receive date is not today's local
		// date, or the stored level differs from the current VIP level. For example, level 3
		// claimed at level 2 today still gives 1.
		if (serverDate.Date != System.DateTime.Now.Date ||
			fInfo.vipInfo.receiveDailyVipLevel != level1) {
			Global.UserInstance.RedPoint.hasVipDaliyAward = 1;
		}
	}

	/// <summary>
	/// Searches the full activity list rather than the vtype 2 subset, and requires isActive.
	/// Callers must ensure playerExtra.activityList is set.
	/// </summary>
	static bool ActivityOpen(int id)
	{
		var data = UserInstance.instance.playerExtra.activityList.Find (a => a.id == id);
		if (data != null && data.isActive) {
			return true;
		}
		return false;
	}

	//重置红点状态
	public static void ResetRedPointData ()
	{
		// Zeroes the server and activity int flags so that SetRedPointData's merge rule can accept
		// new values. The bool fields, hasFairlyBag and hasPeopleBag keep their values.
		Global.UserInstance.RedPoint.hasFriendApplied = 0;
		Global.UserInstance.RedPoint.hasFriendEnergy = 0;
		Global.UserInstance.RedPoint.hasNewRobRcord = 0;
		Global.UserInstance.RedPoint.hasNewArenaRecord = 0;
		Global.UserInstance.RedPoint.hasNewMail = 0;
		Global.UserInstance.RedPoint.hasTaskAwardReceive = 0;
		Global.UserInstance.RedPoint.hasAchieAwardReceive = 0;
		Global.UserInstance.RedPoint.hasSevenDaysAward = 0;
		Global.UserInstance.RedPoint.hasSignIn = 0;
		Global.UserInstance.RedPoint.hasLevelAward = 0;
		Global.UserInstance.RedPoint.hasFestivalAward = 0;
		Global.UserInstance.RedPoint.hasFirstChargeAward = 0;
		Global.UserInstance.RedPoint.hasFundAward = 0;
		Global.UserInstance.RedPoint.hasTotalChargeAward = 0;
		Global.UserInstance.RedPoint.hasTotalCostAward = 0;
		Global.UserInstance.RedPoint.hasVipDaliyAward = 0;
		Global.UserInstance.RedPoint.hasHotValueAward = 0;
		Global.UserInstance.RedPoint.hasNewRoleAward = 0;
		Global.UserInstance.RedPoint.hasExchangeAward = 0;
		Global.UserInstance.RedPoint.newDropActivity = 0;
		Global.UserInstance.RedPoint.hasInvitationAward = 0;
		Global.UserInstance.RedPoint.hasSOSFriend = 0;
		Global.UserInstance.RedPoint.hasChargeGet = 0;
		Global.UserInstance.RedPoint.hasChargeSign = 0;
	}
}
