/*
 * Helpers that copy server player data into the client's user state and keep related caches and UI
 * in step. InjectionPlayerToUser maps Player fields onto UserData and computes the server clock
 * offset and the next energy recovery time. It then refreshes any open views and role red points.
 * Other static helpers merge equipment and award lists, check costs, and format model names and
 * snapshots. They also wire item tips and fetch the seven-day awards once, caching them for later
 * callers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DataHelper
{
    private static DataHelper _instance = null;

    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static DataHelper instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataHelper();
            }
            return _instance;
        }
    }        				           

    public void InjectionPlayerToUser(UserData user,Player player)
    {
        // With no user given, a fresh UserData is stored on UserInstance and filled in its place.
        if (user == null)
        {
            UserInstance.UserData = new UserData();
            user = UserInstance.UserData;
        }
        user.id = player.playerId;
        user.head = player.head;
        user.name = player.name;
        user.level = player.level;
        user.exp = player.exp;
        user.energy = player.energy;
        user.gold = player.gold;
        user.diamond = player.diamond;
        user.engeryRecover = player.engeryRecover;
        user.levelMaxExp = player.levelMaxExp;
        // engeryRecover is multiplied by 1000 and added to lastEnergyRecoverTime; for example 300
        // and 1,000,000 give 1,300,000.
        long nextRecoverEnegryTime = player.engeryRecover*1000 + player.lastEnergyRecoverTime;
        user.nextRecoverEnegryTime = nextRecoverEnegryTime; 
        user.itemLockState = player.itemLockState;
        user.servertime = player.serverTime;
        user.arenaScore = player.score;
        user.pvpMatchToken = player.pvpMatchToken;

        user.player = player;

        user.face = player.face;
        user.faceLevel = player.faceLevel;
        user.levelFace = player.levelFace;
        user.levelMaxFace = player.levelMaxFace;
        user.sex = player.sex;
        user.vipLevel = player.vipLevel;

        user.friendShip = player.friendshipMedal;
        user.maxFriendCount = player.friendCountMax;

        // The local timestamp is multiplied by 1000 before subtracting; a server time of 5,000,500
        // with a local timestamp of 5,000 gives an offset of 500.
        UserInstance.instance.Delta_T = UserInstance.UserData.player.serverTime - GameTool.TimeStamp() * 1000;

        // The ToString check also skips Unity objects that were destroyed but whose references are
        // not yet null.
        if (UIMainGameView.Instance != null && UIMainGameView.Instance.ToString() != "null")
        {
            UIMainGameView.Instance.UpdateInfo();
        }
        if (StaticModelView.Instance != null && StaticModelView.Instance.ToString() != "null") {
            StaticModelView.Instance.UpdateInfo();
        }

        if (null != ChargeAndVIPView.Instance) {
            ChargeAndVIPView.Instance.UpdateDesLabel();
        }
        // Red point refresh failures are logged and swallowed, so the data copied above still
        // stands.
        try
        {
            if (UserInstance.instance.RoleRedPoint != null)
            {
                foreach (var rr in UserInstance.instance.RoleRedPoint)
                {
                    rr.UpdateChangelifeRedPoint();
                    rr.UpdateEquipRedPoint();
                    rr.UpdateSkillRedPoint();
                }
            }
        }
        catch (System.Exception e) {
            Debug.LogError(e.Message);
        }
    }
    

    public void InjectionPlayerExtend(PlayerExtend extra)
    {
        Global.UserInstance.extra = extra;
    }

    /// <summary>
    /// Each incoming piece replaces any existing piece with the same type and role, so no duplicate
    /// is kept; new ones are appended.
    /// </summary>
    public static void MergeEquip(List<RoleEquip> list)
    {
        foreach (var aa in list)
        {
            // Copied to a local so the lambda captures this iteration's value.
            RoleEquip a = aa;
            RoleEquip oe = Global.playerExtra.roleEquipList.Find(au => {
                return au.type == a.type && au.roleId == a.roleId;
            });
            if (oe != null) {
                Global.playerExtra.roleEquipList.Remove(oe);
            }
            Global.playerExtra.roleEquipList.Add(a);
        }
    }

    public static void BindOnClickItem(Award a, GameObject go)
    {
        if (go == null || go.ToString()=="null") {
            return;
        }
        UIEventListener listener = UIEventListener.Get(go);
        // An existing click handler is kept; only a missing one is set to the tips handler.
        if (listener.onClick == null && a != null)
        {
            listener.onClick = GlobalManager.instance.commTipsController.ShowTips;
        }
        // Items send "itemId,1". Currencies send the negated type, e.g. type 3 gives "-3,1". A
        // null award sets no parameter.
        if (a == null)
        {
            return;
        }
        if (a.itemId != 0)
        {
            listener.parameter = a.itemId + ",1";
        }
        else {
            listener.parameter = (0 - a.type) + ",1";
        }
    }

    public static int StandardCameraMinus() {
        // Scales the screen to a 960-wide reference and returns how far its height exceeds 540.
        // Example: 1280x960 gives a scale of 1.333, a height of 720 and a result of 180.
        float camHeight = Screen.width / 960f;
        float standHei = Screen.height / camHeight;
        var disMinus = (int)standHei - 540;
        return disMinus;
    }

    /// <summary>
    /// Role 5 gives "M5"; role 5 with suit 2 gives "M5S2".
    /// </summary>
    public static string GarmentModleName(int roleId,int suit) {
        string modleSuffixId = string.Empty;
        if (suit == 0)
        {
            modleSuffixId = "M" + roleId;
        }
        else
        {
            modleSuffixId = "M" + roleId + "S" + suit;
        }
        return modleSuffixId;
    }

    //生成快照
    public static string ShowCurrentPDRSnap() {
        var pdr = UserInstance.instance.playerExtra.playerDefaultRole;
        if (pdr == null || pdr.rIds == null)
        {
            return string.Empty;
        }
        var garment = string.Empty;
        // Each non-zero slot adds index, role id and suit joined by dashes, with no separator
        // between slots. Roles 5 (suit 1) in slot 0 and 7 (suit 0) in slot 2 give "0-5-12-7-0".
        for (int i = 0; i < pdr.rIds.Count; i++) {
            int roleId = pdr.rIds[i];
            if (roleId == 0) {
                continue;
            }
            var mr = UserInstance.MyRole(roleId);
            garment += i +"-" + mr.roleId + "-"+mr.suit; 
        }
        return garment;
    }

    /// <summary>
    /// Holds the seven-day award list, the integer the query returned, and the single callback
    /// waiting for the first result.
    /// </summary>
    public class SevenDayCache {
        //固定七天的可领取奖励
        public List<AwardPack> cache = new List<AwardPack>();
        public bool inited = false;
        public int nouse = 0;
        public Action<List<AwardPack>, int> cacheAction;
    }
    /// <summary>
    /// Shared across calls and replaced each time a fetch starts.
    /// </summary>
    private static SevenDayCache sevenDayCache;

    //先合并，然后MAP进来
    public static List<Award> MergeAward(List<Award> list) {
        // Sums num for awards with matching type and itemId into fresh Award copies, leaving the
        // inputs untouched; two type 3 awards of 10 and 5 become one of 15.
        var newList = new List<Award>();
        foreach (var atemp in list)
        {
            Award a = atemp;
            var ehSame = newList.Find((b)=>{return b != null && a.type == b.type && a.itemId == b.itemId;});
            if (ehSame != null)
            {
                ehSame.num += a.num;
            }
            else {
                var na = new Award();
                na.itemId = a.itemId;
                na.num = a.num;
                na.type = a.type;
                newList.Add(na);
            }
        }
        return newList;
    }

    public static bool CheckAwardCostEnough(Award award) {
        // Type 3 is checked against gold and type 2 against diamonds. Any other type is checked
        // against the held count of itemId, and a missing pack counts as zero.
        if (award.type == 3)
        {
            return award.num <= UserInstance.instance.USER_DATA.gold;
        }
        else if (award.type == 2)
        {
            return award.num <= UserInstance.instance.USER_DATA.diamond;
        }
        else {
            int num = 0;
            var pk = UserInstance.instance.GetPack(award.itemId);
            if (pk != null) {
                num = pk.goodsCount;
            }
            return award.num <= num;
        }
    }

    public static void GetSevenDay(Action<List<AwardPack>, int> action)
    {
        // Once loaded, the cached result is handed back at once.
        if (sevenDayCache != null && sevenDayCache.inited) {
            action(sevenDayCache.cache,sevenDayCache.nouse);
            return;
        }
        // A new fetch replaces the cache, so while fetches overlap only the newest action is
        // called.
        sevenDayCache = new SevenDayCache();
        sevenDayCache.cacheAction = action;
        new ReqSevenDays().Query(SevenDayCallback);
    }

    public static void SevenDayCallback(List<AwardPack> list, int i) {
        sevenDayCache.inited = true;
        sevenDayCache.cache = list;
        sevenDayCache.nouse = i;
        // The waiting action runs at the end of the frame through a coroutine on UIManager, not
        // inside the query callback.
        UIManager.instance.StartCoroutine(ReinvokeSevenDay(sevenDayCache));
    }

    private static System.Collections.IEnumerator ReinvokeSevenDay(SevenDayCache cache) {
        yield return new WaitForEndOfFrame();
        if (cache != null && cache.cacheAction != null)
        {
            cache.cacheAction(cache.cache, cache.nouse);
            // Cleared after one call so the action never runs twice.
            cache.cacheAction = null;
        }
    }
}
