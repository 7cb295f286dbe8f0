/*
 * Reports player, currency, item, level and task events to the DC analytics SDK. Init registers
 * the app under Global.publishChannel, and SetPlayerLogin ties later reports to the player id and
 * server name. Later calls read the player's level and coin balances from UserInstance.UserData at
 * the moment they run. Labels come from three lookups: ProduceSourceStr for ProduceSource,
 * GetItemType for item types and GetCostTypeStr for cost types. Item names come from
 * Global.GetItemBaseById, so awards with no ItemBase entry are skipped in item reports.
 */
using System.Collections.Generic;

public class DataEyeController
{
    /// <summary>
    /// Values run consecutively from GMSend = 0 to LevelsRevive = 39, and each one indexes
    /// ProduceSourceStr. None is -1 and lies outside that array, so it throws
    /// IndexOutOfRangeException wherever its label is looked up.
    /// </summary>
    public enum ProduceSource
    {
        GMSend = 0,     //后台发放
        BuyVIPGift,     //VIP礼包购买
        FirstChager,    //首冲奖励
        BuyGold,        //购买金币
        BuyEnergy,      //购买体力
        Mail_Get,       //邮件领取
        Active_Signin,  //每日签到
        Active_Level,   //等级奖励
        Active_7Day,    //7天登陆
        Active_Holiday, //节日礼包
        ShopMall,       //商店购买

        NormalTenLucky, //普通十连抽
        NormalOneLucky, //普通单抽
        AdvancedTenLucky,//高级十连抽
        AdvancedOneLucky,//高级单抽

        TaskGet,        //每日任务获得
        AchievementGet, //成就任务
        LevelsLost,     //副本战斗掉落
        LevelsChest,    //副本宝箱获得
        Arena_Shop,     //竞技场商城购买
        GoldLevels,     //金币副本获得
        ExpLevels,      //经验副本获得
        StarLevels,     //星座副本获得
        FriendGive,     //好友赠送获得
        BuyFashion,     //购买时装
        ChangeName,     //修改名称
        Rob,            //抢夺
        RadarSearch,    //雷达搜索
        Compound,       //合成道具

        UpgradeFurniture,//家私升级
        RoleUpgrade,        //角色升级
        EquipUpgrade,        //装备升级
        SkillUpgrade,        //技能升级
        Henshin,            //激活变身

        SophisticationRefresh,//洗练刷新
        SophisticationBuy,    //洗练购买
        BuySophisticationHole,//购买属性孔

        ChangeLife,         //升阶

        LevelsSweep,        //关卡扫荡
        LevelsRevive,       //副本复活

        None = -1,

    }

    /// <summary>
    /// Holds 40 labels in the same order as ProduceSource. For example,
    /// ProduceSourceStr[(int)ProduceSource.ShopMall] is entry 10, "商店购买". A new enum member needs
    /// its label inserted at the matching position.
    /// </summary>
    private static readonly string[] ProduceSourceStr =new string[]  
    {
        "后台发放",
        "VIP礼包购买",
        "首冲奖励",
        "购买金币",
        "购买体力",
        "邮件领取",
        "每日签到",
        "等级奖励",
        "7天登陆",
        "节日礼包",
        "商店购买",

        "普通十连抽",
        "普通单抽",
        "高级十连抽",
        "高级单抽",

        "每日任务获得",
        "成就任务",
        "副本战斗掉落",
        "副本宝箱获得",
        "竞技场商城购买",
        "金币副本获得",
        "经验副本获得",
        "星座副本获得",
        "好友赠送获得",
        "购买时装",
        "修改名称",
        "抢夺",
        "雷达搜索",
        "合成道具",
        "家私升级",
        "角色升级",
        "装备升级",
        "技能升级",
        "激活变身",
        "洗练刷新",
        "洗练购买",
        "购买属性孔",
        "升阶",
        "关卡扫荡",
        "副本复活"

    };

    private static string[] _itemTypeStr=new string[] 
    {
        "道具",
        "材料",
        "宝石",
        "礼包",
        "家私",
        "碎片",
        "宝箱"
    };
        

    public void Init()
    {
        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID" , Global.publishChannel);
    }

    public void SetPlayerLogin(string serverName,string channel) 
    {
        string playerId = UserInstance.UserData.playerId.ToString();
        DCAccount.login(playerId);
        string serverId=serverName;
        DCAccount.setGameServer(serverId);
    }
    
    public void SetPlayerLogout()
    {
        DCAccount.logout();
    }

    public void SetPlayerInfo()
    {
        // Age is always reported as 15. Gender is the stored sex plus one, cast to DCGender, so a
        // sex of 0 becomes DCGender value 1.
        DCAccount.setAge(15);
        DCAccount.setGender((DCGender)(UserInstance.UserData.sex+1));
        DCAccount.setLevel(UserInstance.UserData.level);
        
        // Both balances are sent as current absolute amounts, labelled by currency name.
        DCCoin.setCoinNum(UserInstance.UserData.diamond,"钻石");
        DCCoin.setCoinNum(UserInstance.UserData.gold,"金币");
    }


    public void SetPlayerLevel()
    {
        DCAccount.setLevel(UserInstance.UserData.level);
    }

    public void SetPlayerTag()
    {
        // Fixed tags: two are added and one is removed on every call, whatever the player has
        // done.
        DCAccount.addTag("任务党", "1");
        DCAccount.addTag("成就党", "2");
        DCAccount.removeTag("升级党", "1");
    }
#region 商店购买

    /// <summary>
    /// 商店购买物品
    /// </summary>
    /// <param name="awardList">物品列表</param>
    /// <param name="cost">花费</param>
    /// <param name="costType">消费类型</param>
    /// <param name="source">购买渠道，比如：神秘商店、普通商店</param>
    public void ItemBuy(List<Award> awardList,int cost,int costType,ProduceSource source)
    {
        // Splits cost with integer division by the full list size, including awards skipped below.
        // For example, a cost of 100 over 3 awards reports 33 each, and the remainder is not
        // reported. An empty list runs no iterations, so the division never sees zero.
        for (int i = 0; i < awardList.Count; i++)
        {
            ItemBase itemTable = Global.GetItemBaseById(awardList[i].itemId);
            if (itemTable != null)
            {
                ItemBuy(itemTable.name, cost/awardList.Count, awardList[i].num, itemTable.itemType, costType, source);
            }
        }


    }
    private void ItemBuy(string name,int cost, int count, int goodType,int costType ,ProduceSource source)
    {
        
        // Turns the three codes into labels; unknown item and cost codes become "未知".
        string itemType = GetItemType(goodType);
        string costTypeStr = GetCostTypeStr(costType);
        string sourceStr = ProduceSourceStr[(int)source];
        DCItem.buy(name, itemType, count, cost, costTypeStr, sourceStr);
    }
#endregion

#region 获得物品

    /// <summary>
    /// 物品产出
    /// </summary>
    /// <param name="awardList">物品列表</param>
    /// <param name="source">产出渠道</param>
    public void ItemGet(List<Award> awardList,ProduceSource source)
    {
        for (int i = 0; i < awardList.Count; i++)
        {
          ItemBase itemTable=  Global.GetItemBaseById(awardList[i].itemId);
          if (itemTable != null)
          {
              ItemGet(itemTable.name, itemTable.itemType, awardList[i].num, source);
          }
        }
    }

    /// <summary>
    /// Single-award form of the list overload, with the same skip when the item id has no ItemBase.
    /// </summary>
    public void ItemGet(Award award,ProduceSource source)
    {
        ItemBase itemTable = Global.GetItemBaseById(award.itemId);
        if (itemTable != null)
        {
            ItemGet(itemTable.name, itemTable.itemType, award.num, source);
        }
    }
    private void ItemGet(string itemName,int goodsType,int count, ProduceSource source)
    {
        string itemType = GetItemType(goodsType);
        string sourceStr = ProduceSourceStr[(int)source];
        DCItem.get(itemName, itemType, count, sourceStr);
    }
#endregion
#region 消耗物品

    /// <summary>
    /// Each award goes through the ItemBase lookup in ItemConsume(Award, …); awards without one are
    /// dropped silently.
    /// </summary>
    public void ItemConsume(List<Award> awardList, ProduceSource source)
    {
        for (int i = 0; i < awardList.Count; i++)
        {
            ItemConsume(awardList[i],source);
        }
    }
    private void ItemConsume(Award award,ProduceSource source)
    {
        ItemBase itemTable = Global.GetItemBaseById(award.itemId);
        if (itemTable != null)
        {
            ItemConsume(itemTable.name, itemTable.itemType, award.num, source);
        }
    }

    /// <summary>
    /// 物品消耗
    /// </summary>
    /// <param name="itemId">物品ID</param>
    /// <param name="count">数目</param>
    /// <param name="source">消耗途径</param>
    public void ItemConsume(int itemId, int count, ProduceSource source)
    {
        ItemBase itemTable = Global.GetItemBaseById(itemId);
        if (itemTable != null)
        {
            ItemConsume(itemTable.name, itemTable.itemType, count, source);
        }
    }
    private void ItemConsume(string itemName, int goodsType, int count, ProduceSource source)
    {
        string itemType = GetItemType(goodsType);
        string sourceStr = ProduceSourceStr[(int)source];
        DCItem.consume(itemName, itemType, count, sourceStr);
    }
#endregion

    /// <summary>
    /// Maps an Award.AwardType value to a currency label; any type not listed reports "未知".
    /// </summary>
    private static string GetCostTypeStr(int type)
    {
        switch (type)
        {
            case (int)Award.AwardType.ATT_RMB:
                return "人民币";

            case (int)Award.AwardType.ATT_Diamond:
                return "钻石";

            case (int)Award.AwardType.ATT_Gold:
                return "金币";

            case (int)Award.AwardType.ATT_APPLE_COIN:
                return "苹果币";

                case (int)Award.AwardType.ATT_SCOREA:
                return "竞技场积分";
        }
        return "未知";
    }

    /// <summary>
    /// Maps ItemBase.itemType codes 1 to 5 to labels; any other code, including 0, reports "未知".
    /// </summary>
    private static string GetItemType(int goodType)
    {
        switch (goodType)
        {
            case 1:
                return "道具";

            case 2:
                return "宝石";

            case 3:
                return "材料";

            case 4:
                return "碎片";
            case 5:
                return "宝箱";
        }

        return "未知";
    }

    /// <summary>
    /// Static, so it needs no instance. It reports a successful payment for name and cost in CNY
    /// through the publish channel.
    /// </summary>
    public static void PayRecord(string name, int cost)
    {
        DCVirtualCurrency.paymentSuccess("unknown",name, cost, "CNY", Global.publishChannel);
    }



    public void Gain(List<Award> list, ProduceSource source)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Gain(list[i], source);
        }
    }

    public void Gain(Award award, ProduceSource source)
    {
        // Switching on the negated type with negated labels selects the same cases as switching on
        // award.type. Quest, achievement and chest awards are ignored, diamonds and gold go to the
        // coin reports, and every other type does nothing.
        switch (-award.type)
        {
            case -(int)Award.AwardType.ATT_DailyQuest:
            case -(int)Award.AwardType.ATT_AchievetMent:
            case -(int)Award.AwardType.ATT_Chest:
                break;
            case -(int)Award.AwardType.ATT_Diamond:
                DiamondGain(source, award.num);
                break;
            case -(int)Award.AwardType.ATT_Gold:
                GoldGain(source, award.num);
                break;
        }
    }


    #region 钻石
    /// <summary>
    /// 付款用
    /// </summary>
    public void DiamondLost(ProduceSource source, int count)
    {
        // The balance sent is whatever UserData.diamond holds at the call, so whether it is the
        // amount before or after the spend depends on when the caller updates it.
        string sourceStr = ProduceSourceStr[(int)source];
        DCCoin.lost(sourceStr, "钻石", count, UserInstance.UserData.diamond);
    }
    /// <summary>
    /// 需要SDK充值的为，虚拟币产出
    /// 和道具购买不一样
    /// 如果是SDK用DC_SDK，用DC的话参考ioschina的
    /// </summary>
    public void DiamondGain(ProduceSource source, int count)
    {
        string sourceStr = ProduceSourceStr[(int)source];
        DCCoin.gain(sourceStr, "钻石", count, UserInstance.UserData.diamond);
    }

    #endregion
    #region 金币

    /// <summary>
    /// Same as the diamond pair, but for gold and UserData.gold.
    /// </summary>
    public void GoldLost(ProduceSource source, int count)
    {
        string sourceStr = ProduceSourceStr[(int)source];
        DCCoin.lost(sourceStr, "金币", count, UserInstance.UserData.gold);
    }

    public void GoldGain(ProduceSource source, int count)
    {
        string sourceStr = ProduceSourceStr[(int)source];
        DCCoin.gain(sourceStr, "金币", count, UserInstance.UserData.gold);
    }

    #endregion
    #region 副本

    public void GateBegin(string gateName, bool isElite)
    {

        // Level reports are skipped entirely when the publish channel is "43". Otherwise the name
        // gets a suffix; for example, elite gate "1-2" becomes "1-2-精英".
        if (LoginHelper.publishChannel == "43")
        {
            return;
        }
        DCLevels.begin(gateName + (isElite ? "-精英" : "-普通"));
    }

    public void GateComplete(string gateName, bool isElite)
    {
        if (LoginHelper.publishChannel == "43")
        {
            return;
        }
        DCLevels.complete(gateName + (isElite ? "-精英" : "-普通"));
    }

    public void GateFail(string gateName,bool isElite, string reason)
    {
        if (LoginHelper.publishChannel == "43")
        {
            return;
        }
        DCLevels.fail(gateName + (isElite ? "-精英" : "-普通" ), reason);
    }

    #endregion
    #region 任务

    /// <summary>
    /// Empty entries are skipped. Any other entry must parse as an int, or int.Parse throws
    /// FormatException and the remaining entries are not reported.
    /// </summary>
    public void TaskComplete(List<string> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if(list[i]==string.Empty)
            {
                continue;
            }
            int id=int.Parse( list[i]);
            TaskComplete(id);
        }
    }
    /// <summary>
    /// Nothing is sent while the task definitions are not loaded. An unknown id still sends the
    /// event, with an empty name: "每日任务：".
    /// </summary>
    public void TaskComplete(int id)
    {
        string taskName = string.Empty;

        List<DailyQuestDefine> taskList = XmlSysConfig.TaskDefineList;
        if (taskList == null)
        {
            return;
        }
        DailyQuestDefine task = taskList.Find((a) => { return a.id == id; });
        if (task != null)
        {
            taskName = task.name;
        }
        DCEvent.onEvent("每日任务：" + taskName);
    }
    #endregion
}
