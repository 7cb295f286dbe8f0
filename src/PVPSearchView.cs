/*
 * PVP opponent-search screen. InitView lists every type-4 item as a search tool. If the controller
 * passed a propId, it selects that tool and searches; otherwise it asks the server for the
 * previous search result. Both paths end in AddSearch. AddSearch sets the war and clear-cooldown
 * buttons from the returned waitTime, shows the cooldown, and rebuilds the opponent list tracked
 * in searchTargets. Each PVPSearchItem shows one opponent and greys out those with pvpStatus 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[PrefabAttr("PVPSearch/Prefab_PVPSearch")]
public class PVPSearchController : EasyBaseController<PVPSearchView>
{
    /// <summary>
    /// -1 means no tool was preselected, so InitView queries the last search instead.
    /// </summary>
    public int propId = -1;
}
public class PVPSearchItem : MonoBehaviour
{
    public UILabel labLevel;
    public UILabel labName;
    public UILabel labPower;
    public UISprite bg;
    public UISprite yun;
    public PvpFightInfo pvpFightInfo;

    public void Init(PvpFightInfo pvpFightInfo)
    {
        this.pvpFightInfo = pvpFightInfo;
        labLevel.text = pvpFightInfo.level.ToString();
        labName.text = pvpFightInfo.name;
        labPower.text = pvpFightInfo.fighting.ToString();
        UIToggle toggle = this.gameObject.GetComponent<UIToggle>();
        // An opponent with pvpStatus 1 is greyed, unchecked and has its toggle disabled, so it
        // cannot be picked.
        if (pvpFightInfo.pvpStatus == 1)
        {
            toggle.value = false;
            toggle.activeSprite.color = Color.grey;
            bg.color = Color.grey;
            yun.color = Color.grey;
            toggle.enabled = false;
        }
    }
}
public class PVPSearchView : EasyBaseView<PVPSearchController>
{
    public GameObject propItem;
    public GameObject searchTargetItem;

    public UILabel labCDTime;
    public UILabel labClearCDGemNum;

    public PVPPropItem currProp;//当前搜索工具
    public UIGrid propGrid;//道具显示列表
    public UIGrid searchTargetGrid;//搜索查看列表
    public UILabel searchCost;//搜索花费
    public UILabel searchPropName;//搜索道具名
    public UIButton butMakeWar;
    public UIButton butClearCD;

    /// <summary>
    /// Null until ClearSearchItem first runs; it holds the opponent items shown for the current
    /// result.
    /// </summary>
    List<PVPSearchItem> searchTargets;//实例化搜索列表
    /// <summary>
    /// True only while the automatic query's reply is handled, so an empty result there shows no
    /// message.
    /// </summary>
    bool isAutoSearch;
    PvpSearch pvpSearch;
    PVPSearchItem pvpSearchItem;
    ReqPvpSearch reqPvpSearch = new ReqPvpSearch();

    public override void InitView()
    {
        AddProps();//添加道具显示列表
        // Cost grows with player level; for example, level 12 costs 12*10+50 = 170.
        searchCost.text = (UserInstance.UserData.level * 10 + 50).ToString();//搜索费用
        TimeSpan ts = new System.TimeSpan(0,0,0);//倒计时
        labCDTime.text = "出战冷却时间：" + ts.Hours + "时" + ts.Minutes + "分";
        searchPropName.text = "当前搜索的道具名：";//搜索道具名
        // A preselected tool is chosen and searched at once; the server query is skipped.
        if (GetController().propId >= 0)
        {
            ChooseProp(GetController().propId);
            Search();
        }
        else
        {
            reqPvpSearch.Query(AutoSelectProp);
        }
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
    }
    /// <summary>
    /// 自动搜索
    /// </summary>
    private void AutoSelectProp(bool isOpen, PvpSearch pvpSearch)
    {
        // A null reply selects no tool. AddSearch then disables both buttons without a message,
        // because isAutoSearch is true.
        if (pvpSearch != null)
        {
            int goodsId = pvpSearch.goodsId;
            ChooseProp(goodsId);
        }
        isAutoSearch = true;
        AddSearch(false, pvpSearch);
    }

    /// <summary>
    /// Matches grid children by item id and reuses the entry's OnClick to keep a single selection.
    /// If no id matches, the current tool and the label stay unchanged.
    /// </summary>
    private void ChooseProp(int id)
    {
        foreach (Transform tf in propGrid.transform)
        {
            if (tf.GetComponent<PVPPropItem>().ib.id == id)
            {
                tf.GetComponent<PVPPropItem>().OnClick();
                searchPropName.text = "当前搜索的道具名：" + currProp.ib.name;
                break;
            }
        }
    }

    /// <summary>
    /// 显示获取到的道具列表
    /// </summary>
    void AddProps()
    {
        List<ItemBase> items = XmlSysConfig.ItemList;
        foreach (ItemBase ib in items)
        {
            // Only items with itemType 4 become search tools.
            if (ib.itemType == 4)//道具onley
            {
                GameObject item = NGUITools.AddChild(propGrid.gameObject, propItem);
                item.SetActive(true);
                PVPPropItem pi = item.GetComponent<PVPPropItem>();
                pi.Init(ib, this);
            }
        }
        propGrid.Reposition();
    }
    /// <summary>
    /// 显示搜索到的对手
    /// </summary>
    void AddSearch(bool isOpen, PvpSearch pvpSearch)
    {
        // An empty or missing result disables both buttons. The message appears only for a search
        // the player started, and the auto flag is reset either way.
        if (pvpSearch == null || pvpSearch.fightInfo == null || pvpSearch.fightInfo.Count <= 0)
        {
            if (!isAutoSearch)
            {
                GlobalManager.instance.messageController.Show("没有搜索到对手");
            }
            butClearCD.isEnabled = false;
            butMakeWar.isEnabled = false;
            isAutoSearch = false;
            return;
        }
        // waitTime is in milliseconds, and war is allowed only once it reaches zero.
        if (pvpSearch.waitTime <= 0) 
        {
            butMakeWar.isEnabled = true;
        }
        else
        {
            butMakeWar.isEnabled = false;
        }
        isAutoSearch = false;
        Debug.Log("waitTime:" + pvpSearch.waitTime);
        searchCost.text = (UserInstance.UserData.level * 10 + 50).ToString();//搜索费用
        // waitTime is cast to int before the division by 1000. For example, 5400000 ms is 5400 s,
        // shown as 1 hour 30 minutes; the hour part appears only when above zero.
        TimeSpan ts = new System.TimeSpan(0, 0, (int)pvpSearch.waitTime / 1000);//倒计时
        Debug.Log("TotalSeconds:" + ts.TotalSeconds);
        string cdStr = "出战冷却时间：";
        if (ts.Hours > 0)
        {
            cdStr = cdStr + ts.Hours + "时";
        }
        labCDTime.text = cdStr + ts.Minutes + "分";
        // A remaining time between 0 and 60 s would show 0 minutes, so it is shown as 1 minute
        // instead; 30000 ms, for example, displays 1 minute.
        if (ts.TotalSeconds < 60 && ts.TotalSeconds > 0)
        {
            labCDTime.text = "出战冷却时间：1 分";
        }
        // Clearing the cooldown is offered only while time remains.
        if (ts.TotalSeconds <= 0)
        {
            butClearCD.isEnabled = false;
        }
        else
        {
            butClearCD.isEnabled = true;
        }
        //pvpFightInfo.pvpStatus == 1 是否是被打状态
        ClearSearchItem();
        foreach (PvpFightInfo pfi in pvpSearch.fightInfo)
        {
            GameObject item = NGUITools.AddChild(searchTargetGrid.gameObject, searchTargetItem);
            item.SetActive(true);
            PVPSearchItem pi = item.GetComponent<PVPSearchItem>();
            pi.Init(pfi);
            Debug.Log("pfi:" + pfi.name);
            searchTargets.Add(pi);
        }
        searchTargetGrid.Reposition();
    }
    /// <summary>
    /// Starts a fresh list and destroys the old item objects. Destroy is deferred to the end of the
    /// frame, so DetachChildren removes them from the grid at once. Without it, the next Reposition
    /// would still lay out the old items.
    /// </summary>
    void ClearSearchItem()
    {
        searchTargets = new List<PVPSearchItem>();
        searchTargets.Clear();
        foreach (Transform tf in searchTargetGrid.transform)
        {
            Destroy(tf.gameObject);
        }
        searchTargetGrid.transform.DetachChildren();
    }
    /// <summary>
    /// 搜索
    /// </summary>
    public void Search()
    {
        if (currProp == null)
        {
            GlobalManager.instance.messageController.Show("请选择一个道具~！");
            return;
        }
        searchPropName.text = "当前搜索的道具名：" + currProp.ib.name;//搜索道具名
        ClearSearchItem();
        reqPvpSearch.Search(AddSearch, currProp.ib.id);
    }
    /// <summary>
    /// 出战
    /// </summary>
    public void War()
    {
        if (searchTargets != null && searchTargets.Count >= 0)
        {
            foreach (PVPSearchItem pi in searchTargets)
            {
                if (pi.GetComponent<UIToggle>().value)
                {
                    pvpSearchItem = pi;
                    ReqBattle _rb = new ReqBattle();
                    return;
                }
            }
        }
        GlobalManager.instance.messageController.Show("请选择一个对手！！少年~");
    }
    private void GetBattleField(bool v, BattleField bf)
    {
        if (v)
        {
            BattleInstance.Field = bf;
            BattleInstance.instance.PVP_FIGHT_INFO = pvpSearchItem.pvpFightInfo;
            new BattleBeforeLoadingController()
            {
                battleType = RoleExecuteType.PVP_WAR
            }.TurnBattle();
        }
        else
        {
            GlobalManager.instance.messageController.Show("对手很忙");
        }
    }
    /// <summary>
    /// 设置防守队伍
    /// </summary>
    public void SetDefSquad()
    {
        ChooseRoleController crc = new ChooseRoleController();
        crc.executeType = RoleExecuteType.PVP_DEF;
        UIManager.instance.NextMoudle(crc);
    }
    /// <summary>
    /// 清CD
    /// </summary>
    public void ClearCD()
    {
        ReqBattle _rb = new ReqBattle();
        Debug.Log("清除cd");
    }
}
