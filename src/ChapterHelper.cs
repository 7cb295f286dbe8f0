/*
 * Static lookups over the player's career records, daily gate attempts and XML gate config, used
 * by the chapter and gate screens. The gate queries that scan
 * UserInstance.instance.PlayerCareer.careerInfo for a matching gateId fall back to 0 or a new
 * SectionInfo, so callers never get null from them. Other helpers turn awards into image names,
 * shorten numbers to K/M text, work out how many sweeps energy and daily limits allow, and open
 * the gate select window or reset/VIP dialogs through UIManager and GlobalManager.
 */
using System.Collections.Generic;
using System;
using System.Linq;

public class ChapterHelper
{
    /// <summary>
    /// Gate modes as BattleInstance.CURR_BATTLE_MODEL holds them for a gate battle: a normal gate
    /// is 0, an elite gate 1 (GateSlectView, TranscriptButtonDescription).
    /// </summary>
    public class ChapterModel
    {
        public const int NORMAL = 0;
    }

    /// <summary>
    /// True when any career record exists for gateId, whatever its star count.
    /// </summary>
    public static bool IsFightCurGate(int gateId)
    {
        PlayerCareer career = UserInstance.instance.PlayerCareer;
        List<SectionInfo> itemList = career.careerInfo;
        foreach (var item in itemList)
        {
          if (item.gateId == gateId)
            {
                return true;
            }
        }

       return false;

    }

	public static int FindNormalGateStar(int gateId)
	{
		PlayerCareer career = UserInstance.instance.PlayerCareer;
		List<SectionInfo> itemList = career.careerInfo;
		foreach (var item in itemList)
		{
			if (item.gateId == gateId)
			{
				return item.star;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the matching career record or, when none exists, a freshly built SectionInfo rather
	/// than null, so FindGateStar can read its fields without a null check.
	/// </summary>
	public static SectionInfo FindSectionInfo(int gateId)
	{
		PlayerCareer career = UserInstance.instance.PlayerCareer;
		List<SectionInfo> itemList = career.careerInfo;
		foreach (var item in itemList)
		{
			if (item.gateId == gateId)
			{
				return item;
			}
		}
		return new SectionInfo();
	}
    public static int FindGateStar(int gateId,bool isElite = false)
    {
        SectionInfo  section = FindSectionInfo(gateId);
		return isElite ? section.eliteStar : section.star;
    }

    /// <summary>
    /// Attempts already used today on gateId, read from the daily careerTry list; 0 when the gate
    /// has no entry yet.
    /// </summary>
    public static int FindGateTryTime(int gateId)
    {
		List<GateTry> itemList = UserInstance.instance.playerExtra.dailyInfo.careerTry;
		var itemSection = itemList.Find(a => a.gateId == gateId);
		if (itemSection== null)
        {
            return 0;
        }
        return itemSection.tryTime;
    }

    /// <summary>
    /// Sweeps to offer: energy divided by the per-run cost, limited by the elite daily allowance
    /// and then by 10. -2 means not enough energy for one run; -3 means no elite attempts left.
    /// Example: elite, energy 130, cost 12, eliteDaily 3, one try used gives 130/12 = 10, timeLeft
    /// 2, result 2.
    /// </summary>
    public static int FindMaxWipeTime(int gateId,bool isElite)
    {
        int useVit = isElite ? Global.gameWorldConfig.vitElite : Global.gameWorldConfig.vitNormal;
        int curVit = UserInstance.instance.USER_DATA.energy;
        // Integer division, so energy 11 at cost 12 gives 0 and takes the -2 branch.
        int wipeTime = (int)(curVit / useVit);

        if (wipeTime < 1)
        {
            return -2;
        }

        if (isElite)
        {
            int tryTime = FindGateTryTime(gateId);
            int timeLeft = Global.gameWorldConfig.eliteDaily - tryTime;
            if (timeLeft <= 0)
            {
                return -3;
            }

            if (wipeTime > timeLeft)
            {
                wipeTime = timeLeft;
            }
        }

        if (wipeTime > 10)
        {
            wipeTime = 10;
        }

        return wipeTime;
    }

    public static string PackToImg(Pack pack)
    {
        Award award = new Award();
        award.itemId = pack.goodsId;
        award.type = 0;
        return AwardToImg(award);

    }

    /// <summary>
    /// Maps an award to an image name. Types other than 0, 8, 9 and 11 return the negated type,
    /// e.g. type 3 gives "-3". Type 8 replaces the last digit of itemId with 9 (12345 gives
    /// "12349"). Type 11 returns the pet's modelId when PetConfig has the id, otherwise it falls
    /// through to the item rules.
    /// </summary>
    public static string AwardToImg(Award award)
    {
        if(award.type!=0 && award.type != 9 && award.type!=8 && award.type != 11)
        {
            return (0 - award.type).ToString();
        }
   
        if (award.type == 8)
        {
            string path = (award.itemId / 10 * 10 + 9).ToString();
            return path;
        }
        else if (award.type == 11)
        {
            PetConfig petConf = XmlSysConfig.PetConfig.Find(a => a.id == award.itemId);
            if (petConf != null)
            {
                return petConf.modelId.ToString();
            }
        }

        // Items of itemType 4 drop their last digit and append 0, so id 12345 gives "12340"; any
        // other id, including one missing from the item table, is used as is.
        ItemBase itemBase= Global.GetItemBaseById(award.itemId);
        if (itemBase != null && itemBase.itemType == 4)
        {
            string path = (itemBase.id / 10).ToString();
            path += "0";
            return path;
        }


        return award.itemId.ToString();
    }

    public static string IdToImg(int id)
    {
        Award award = new Award();
        award.itemId = id;
        award.type = 0;
        return AwardToImg(award);
    }

    /// <summary>
    /// Shortens a count for display. Below 1000 the number is printed. Below a million it shows
    /// thousands with one decimal, dropping a zero decimal: 1500 gives realNum 15, so 1.5K; 2000
    /// gives 20, then 2, so 2K. From a million up it truncates to whole millions: 2,500,000 gives
    /// 2M.
    /// </summary>
    public static string GetStringContentByNum(int num)
    {
        string strShow = string.Empty;
        int realNum = 1;
        if (num < 1000)
        {
            return strShow + num;
        }
        else if (num < 1000000)
        {
            strShow =string.Empty;
            realNum = num * 10 / 1000;
            if (realNum % 10 == 0)
            {
                realNum /= 10;
                strShow = realNum.ToString();
            }
            else
            {
                strShow = (realNum * 0.1f).ToString();
            }
            return strShow + "K";
        }
        else
        {
            realNum = num / 1000000;
            return realNum + "M";
        }
    }

    /// <summary>
    /// One sprite for all four states keeps the button looking the same whatever its state.
    /// </summary>
    public static void ChangeButtonSprite(UIButton button, string sprite)
    {
        button.normalSprite = sprite;
        button.hoverSprite = sprite;
        button.disabledSprite = sprite;
        button.pressedSprite = sprite;
    }

    /// <summary>
    /// Returns one past the last section whose first gate's sectionMaxGateId the player has
    /// reached, starting at 1. Example: sections 1 to 3 end at gates 10, 20 and 30, and maxGateId
    /// is 20. Then i=1 gives 2, i=2 gives 3, and i=3 keeps 3.
    /// </summary>
    public static int GetMaxChapter(Dictionary<int, List<GateDefine>> gateDefineData)
    {
        int maxSectionId = UserInstance.instance.PlayerCareer.maxGateId;
        int index = 1;
        for (int i = 1; i <= gateDefineData.Count; i++)
		{
			if (gateDefineData.ContainsKey(i))
			{
				// Only the first GateDefine of each section is consulted; an absent key is skipped
				// without resetting index.
				index = gateDefineData[i][0].sectionMaxGateId <= maxSectionId ? i + 1 : index;
			}
		}			
        Log.b("MaxChapterIndex: " + index);
        return index;
    }

    //Gate
    public static GateDefine GetSingleGateDefine(int gateId)
    {
        GateDefine gateDefine = null;
        // TryGetValue leaves gateDefine null on a miss, so an unknown gateId yields null.
        XmlSysConfig.SingleGateDefine.TryGetValue(gateId, out  gateDefine);
        return gateDefine;
    }

    //章节内所有关卡信息
    public static List<GateDefine> GetSingleSectionDefine(int chapterId, int sectionId)
    {
        // Sections are keyed ten per chapter: chapter 2, section 3 gives key 13.
        int sid = (chapterId - 1) * 10 + sectionId;
		Log.err("SID IS " + sid);
        List<GateDefine> gateDefine = new List<GateDefine>();
        XmlSysConfig.StructGateDefine.TryGetValue(sid, out  gateDefine);
        // TryGetValue writes null into gateDefine when the key is missing, replacing the list
        // created above.
        if (gateDefine == null)
        {
            return new List<GateDefine>();
        }
        // A new list with the same elements lets callers add or remove entries without changing
        // the configured list.
        return new List<GateDefine>(gateDefine);
    }

    /// <summary>
    /// Scales each base stat for the rebirth and level pair by the role's rate in RoleConfig; an
    /// empty RoleBase is returned when no row matches.
    /// </summary>
    public static RoleBase ShowRoleBase(int rebirth, int level, RoleConfig rc)
    {
        RoleBase roleBase = XmlSysConfig.RoleBaseList.Find(a => a.rebirth == rebirth && a.level == level);
        RoleBase showRoleBase = new RoleBase();
        if (roleBase == null)
        {
            return new RoleBase();
        }
        Log.b(rc);
        showRoleBase.attack = calRateValue(roleBase.attack, rc.attackRate);
        showRoleBase.defence = calRateValue(roleBase.defence, rc.defenceRate);
        showRoleBase.speed = calRateValue(roleBase.speed, rc.speedRate);
        showRoleBase.maxhp = calRateValue(roleBase.maxhp, rc.maxHpRate);
        showRoleBase.hit = calRateValue(roleBase.hit, rc.hitRate);
        showRoleBase.hitRes = calRateValue(roleBase.hitRes, rc.hitResRate);
        showRoleBase.crit = calRateValue(roleBase.crit, rc.critRate);
        showRoleBase.critRes = calRateValue(roleBase.critRes, rc.critResRate);
        return showRoleBase;
    }

    public static int ShowRoleCardId(int roleId)
    {
        // Card id is 3000 plus ten times roleId, e.g. roleId 5 gives 3050.
        int ShowRoleCardId = 3000 + roleId * 10; 
        return ShowRoleCardId;
    }

    /// <summary>
    /// rate is in ten-thousandths: base 500 at rate 12000 gives 500/10000*12000 = 600, and the
    /// float result is truncated toward zero.
    /// </summary>
    static int calRateValue(int baseValue, int rate)
    {
        return (int)((float)baseValue / 10000 * rate);
    }

    /// <summary>
    /// Gates more than one past maxGateId show a locked toast and return false. Otherwise true is
    /// returned, even when no GateDefine matches and no window opens.
    /// </summary>
    public static bool GotoFB(int gateId,bool isElite)
    {
        int lastGate = UserInstance.instance.PlayerCareer.maxGateId;

        if (gateId > lastGate + 1)
        {
            GlobalManager.instance.msgToastController.Show("该关卡尚未解锁");
            return false;
        }

        GateDefine defineTemp = XmlSysConfig.GateDefine.Find(a => a.gateId == gateId);
        if (defineTemp != null)
        {
            int starCnt = FindGateStar(defineTemp.gateId, false);
            GateSlectController gateUI = new GateSlectController();
            // The gate's sectionId goes into ChapterId and its chapterId into curSeason, the same
            // mapping ChapterSelectView uses.
            gateUI.ChapterId = defineTemp.sectionId;
            gateUI.isElite = isElite;
            gateUI.curSeason = defineTemp.chapterId;
            gateUI.canTurnBack = true;
            UIManager.instance.NextMoudle(gateUI);
        }
        return true;
    }



	public static int GetEliteCopyResetTimes(int gateId)
	{
		var shopInfoList = UserInstance.instance.playerExtra.dailyInfo.careerTry;
		var shoplistFind = shopInfoList.Where(a => a.gateId == gateId).FirstOrDefault();
		if (shoplistFind == null)
		{
			return 0;
		}
		else
		{
			return shoplistFind.eliteResetCount;
		}
	}

    /// <summary>
    /// Compares resets used against resetElitePve for the player's VIP level. While resets remain,
    /// the price is read under RESET_PVE-n with n = used + 1 (one used gives RESET_PVE-2), and a
    /// confirm dialog runs callback. Once they are used up, the dialog offers to open the
    /// charge/VIP window instead.
    /// </summary>
    public static void ResetEliteTimesOrUpgradeVip(int gateId,System.Action callback)
    {
        var vipFind = XmlSysConfig.GetXmlListByName<VipConst>().Find(a => a.vipLevel == UserInstance.UserData.vipLevel);
        int maxTimes = vipFind.resetElitePve;
        int hasResetTimes = GetEliteCopyResetTimes(gateId);
        UnityEngine.Debug.LogError("可重置次数 " + maxTimes+","+hasResetTimes);

        if (hasResetTimes < maxTimes)
        {
            string keyStr = "RESET_PVE-" + (hasResetTimes + 1);

            int cost = GameTool.GetFuncMallDataByKey(keyStr);
            string content = "The number of challenges has reached the limit of today, whether it costs "+ cost  +" Dragon to Reset,It can be reset "+(maxTimes-hasResetTimes) +" times today";

            GlobalManager.instance.messageController.Show("次数不足",content, "重置", "取消", callback);
        }
        else
        {
            GlobalManager.instance.messageController.Show("次数不足", "Insufficient resets today, increase VIP to get more resets", "vip", "取消", () =>
            {
                UIManager.instance.NextMoudle(new ChargeAndVIPController());
            });
        }

    }



}
