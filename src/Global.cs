/*
 * Holds process-wide static state for the client: build and debug flags, server addresses, cached
 * configuration and battle data, strategy objects, and UI helpers. Several members read through
 * UserInstance.instance, so Global.playerExtra and UserInstance.instance.playerExtra return the
 * same object. The sound flags persist in PlayerPrefs, and setting them, like setting the new-mail
 * flag to true, broadcasts through GlobalManager.instance.eventController. The lookup helpers
 * search lists such as XmlSysConfig's and return null or -1 when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using System.Xml.Serialization;

public class Global
{
    /// <summary>
    /// 默认资源发布版本为r0
    /// </summary>
    public const string DEFAULT_RES_VERSION = "r0";

    public const string terminalVersion = "2.0.2";

    public static DollHouse CURR_DOLL_HOUSE = null;

    /**
    * 玩家邮件列表
    */
    public static List<Mail> mailList;

    public static int CURR_GATEID = 0;
    public static int CURR_MODEL = 0;
    public static GameWorldConfig gameWorldConfig = null;
    public static List<BattleEndData> BATTLE_END_DATA = null;

    public static bool creatBattleData = false;

    public static DateTime RECORDTIME;

	public static List<TalkMessage> charMessageList = new List<TalkMessage>();

	public static List<Mall> mallSellInfo; 	//   兑换商店二级标签物品

	public static SysConfig SYS_CONFIG = null;


    /// <summary>
    /// 临时数据缓存
    /// </summary>
    public static List<TempRole> g_tempRole = null;
    /// <summary>
    /// 是否使用LJ的SDK
    /// </summary>
    public static bool UserLJ_SDK = false;
    public static int MainThreadId = 1;
    /// <summary>
    /// Toast调试开关
    /// </summary>
    public static bool debugToast = false;
    /// <summary>
    /// Debug模式，为false时关闭Log输出
    /// </summary>
    public static bool debugMode = false;
    /// <summary>
    /// 是否是调试版本
    /// </summary>
    public static bool isDebugEdition = false;
    /// <summary>
    /// 开发者模式，用于开发者调试
    /// </summary>
    public static bool isDevelopeMode = false;
    /// <summary>
    /// 资源文件是否外部读取
    /// </summary>
    public static bool resOutside = true;
    /// <summary>
    /// 登陆动画播放开关
    /// </summary>
    public static int loginStartMsgId = 0;
    /// <summary>
    /// 显示Debug调试信息
    /// </summary>
    public static int showDebugInfo = 0;
    /// <summary>
    /// 网路IP忽略模式
    /// </summary>
    public static bool ignoreOp = true;
    public static int payMode = 1;

    /// <summary>
    /// 是否有新邮件
    /// </summary>
    private static bool _isNewMail = false;

    private static bool _isNewMission = false;

    private static bool isHaveNewAchievement = false;

    public static List<int> newAchievementList = new List<int>();

    public static Texture2D GameEndCapture = null;
    public static string DeviceId = "STDIOSYY";
    public static string terminal = "STD";
    public static string publishChannel = "0000";
    public static string hostUrl = "http://203.0.113.10:8080/";
    public static string customType = "wds";
    /// <summary>
    /// Both values are concatenated once during static initialisation, which relies on hostUrl
    /// being declared above them, so changing hostUrl later does not update them.
    /// </summary>
    public static string loginUrl = Global.hostUrl + "account.do";
    public static string downloadUrl = Global.hostUrl + "download/";
    public static int DiamondUsedInGame = 0; //玩家在游戏中消耗的钻石数量，用于充值后的BI统计
    public static int headCurrFloor = -1;
    public static float headCurrX = -99999f;
    public static CacheStrategy cacheStrategry = new AndroidCacheStrategy();

    public static ConnectionStrategy connectionStrategy = new IOSConnectionStrategy();

    public static LoginStrategy loginStrategy = new LoginStrategy();


    /// <summary>
    /// 游戏名称
    /// </summary>
    public static string GameName = "冰与火之歌";
    public static string resVersion = DEFAULT_RES_VERSION;
    public static ResDict fxs = new ResDict();

    public static float soundVolume = 1.0f;

    public static List<Mail> MailData = new List<Mail>();


    public static UserInstance UserInstance
    {
        get { return global::UserInstance.instance; }
    }

    /// <summary>
    /// 战斗场景特效
    /// </summary>
    public static ResDict BATTLE_FXS
    {
        // This property and BATTLE_MODEL both return the same fxs dictionary, so battle effects
        // and battle models share one resource set.
        get { return fxs; }
    }
    /// <summary>
    /// 战斗中模型资源
    /// </summary>
    public static ResDict BATTLE_MODEL
    {
        get { return fxs; }
    }


    /// <summary>
    /// 玩家附加信息
    /// </summary>
    public static PlayerExtra playerExtra
    {
        get { return global::UserInstance.instance.playerExtra; }
    }
    /// <summary>
    /// 游戏背景声音开关
    /// </summary>
    public static bool sound
    {
        get
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so the first read stores the setting
            // as on and marks it initialised. After that, the stored 0 or 1 decides.
            int first = PlayerPrefs.GetInt("soundFirstTime");
            if (first == 0)
            {
                PlayerPrefs.SetInt("sysSound", 1);
                PlayerPrefs.SetInt("soundFirstTime", 1);
            }
            int value = PlayerPrefs.GetInt("sysSound");
            return value == 0 ? false : true;
        }
        set
        {
            // Persists the flag and broadcasts a sound change, even when the value is unchanged.
            PlayerPrefs.SetInt("sysSound", value ? 1 : 0);

            GlobalManager.instance.eventController.sendSoundChangeEvent();
        }
    }

    /// <summary>
    /// 游戏特效音的开关
    /// </summary>
    public static bool soundEV
    {
        get
        {
            // Same first-read default as sound but with its own keys, so the two switches start
            // and change independently.
            int first = PlayerPrefs.GetInt("soundEVFirstTime");
            if (first == 0)
            {
                PlayerPrefs.SetInt("sysEVSound", 1);
                PlayerPrefs.SetInt("soundEVFirstTime", 1);
            }
            int value = PlayerPrefs.GetInt("sysEVSound");
            return value == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt("sysEVSound", value ? 1 : 0);
            GlobalManager.instance.eventController.sendSoundChangeEvent();
        }
    }
    /// <summary>
    /// 是否有新邮件
    /// </summary>
    public static bool isNewMail
    {
        get { return _isNewMail; }
        set
        {
            _isNewMail = value;
            // Only setting true broadcasts the new-mail push; clearing it is silent.
            if (_isNewMail)
            {
                GlobalManager.instance.eventController.sendPushNewMail();
            }
        }
    }

    /// <summary>
    /// 是否有新成就
    /// </summary>
    public static bool IsHaveNewAchievement
    {
        get
        {
            return isHaveNewAchievement;
        }
        set
        {
            isHaveNewAchievement = value;
        }
    }

    /// <summary>
    /// 是否有新任务可以领取
    /// </summary>
    public static bool isNewMission
    {
        get { return _isNewMission; }
        set { _isNewMission = value; }
    }

    public static ItemBase GetItemBaseById(int id)
    {
        // Returns the first configured item with this id, or null.
        ItemBase item = XmlSysConfig.ItemList.Where(a => a.id == id).FirstOrDefault();
        return item;
    }

    public static DollHouseItem GetHouseItmeBaseById(int id)
    {
        // Searches the player's own houseItemList rather than configuration, so it finds only
        // items the player holds.
        DollHouseItem item = global::UserInstance.instance.playerExtra.houseItemList.Where(a => a.itemId == id).FirstOrDefault();
        return item;
    }

    public static HouseItem GetHouseItem(int itemId)
    {
        HouseItem item = XmlSysConfig.houseItem.Where(a => a.id == itemId).FirstOrDefault();
        return item;
    }

    /// <summary>
    /// 设置娃娃屋物品图片
    /// </summary>
    /// <param name="go"></param>
    /// <param name="id"></param>
    public static void SetFurnitureTexture(GameObject go, int id)
    {
        // Ids below 900 and a null object are ignored, as is an id with no HouseItem. The texture
        // arrives through a callback, so the object is activated only once loading finishes.
        if (id < 900 || go == null) return;
        HouseItem houseItem = GetHouseItem(id);
        if (houseItem == null) return;
        string url = "Res/DollHouse/Texture/Model/" + houseItem.texture;
        DbUtil.LoadResourceTexture(url, t =>
        {
            go.GetComponent<Renderer>().material.mainTexture = t;
            go.SetActive(true);
        });
    }

    /// <summary>
    /// 获取融合配置类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns> 
    /// 1:普通融合
    /// 2：装备碎片融合
    /// 3：时装碎片融合
    /// 4：装备融合
    /// 5：时装融合
    /// 6：娃娃装饰品碎片融合
    /// 7：娃娃装饰品融合
    /// </returns>
    public static int GetCombineTypeById(int id)
    {
        // Only the first combine entry whose first output item matches counts, and entries with no
        // outputs are skipped. A category below 2 is reported as -1, the same as no match; for
        // example, category 4 returns 4 and category 1 returns -1.
        foreach (var item in XmlSysConfig.combineList)
        {
            if (item.toInfo.Count > 0 && item.toInfo[0].itemId == id)
            {
                return item.category >= 2 ? item.category : -1;
            }
        }
        return -1;
    }


    /// <summary>
    /// 根据配置表中的类型获取图片id(*-1)
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetIconIdByType(int type, int id)
    {
        // Type 0 passes the id through; any other type returns its negation and ignores the id,
        // e.g. type 3 with id 50 returns -3.
        switch (type)
        {
            case 0:
                return id;
            default:
                return -type;
        }
    }

    public static bool IsDefalutFurniture(int id)
    {
        HouseItem item = GetHouseItem(id);
        if (item == null) return false;
        // The texture name must match one of six fixed names exactly; an id with no HouseItem
        // returns false.
        if (item.texture.Equals("default floor_101") || item.texture.Equals("default floor_201") || item.texture.Equals("default floor_301") ||
            item.texture.Equals("default wall_101") || item.texture.Equals("default wall_201") || item.texture.Equals("default wall_301"))
            return true;
        return false;
    }

    public enum propType
    {
        /// <summary>
        /// 表示角色碎片
        /// </summary>
        TYPE_ITEM = 0,
        /// <summary>
        /// 付费钻石
        /// </summary>
        TYPE_DIAMOND = 2,
        /// <summary>
        /// 金币
        /// </summary>
        TYPE_GOLD = 3,
        /// <summary>
        /// 体力
        /// </summary>
        TYPE_PLAYER_ENERGY = 4,
        /// <summary>
        /// 练兵券
        /// </summary>
        TYPE_SCORE = 5,
        /// <summary>
        /// 角色经验
        /// </summary>
        TYPE_ROLE_EXP = 6,
        /// <summary>
        /// 玩家经验
        /// </summary>
        TYPE_PLAYER_EXP = 7
    }
}
