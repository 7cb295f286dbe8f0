/*
 * Rob screen listing opponents for one goods id. UpdateCurRobState refreshes the remaining-count
 * text, clears the grid and either fills it from the controller's playerList or shows the no-team
 * container, depending on isOpen and whether the list is empty. OnClickUpdate sends a search, with
 * isRequest blocking overlapping requests, and SearcCallback stores the result in the controller
 * and redraws. Instance is set in InitView and is how RoleDetailItem rows check counts and update
 * this view.
 */
using UnityEngine;
using System.Collections.Generic;

[AppearEffect(AppearType.SHRINK,true)]
public class RobPlayerView : EasyBaseView<RobPlayerController>
{
    #region UI资源
    //蒙版
    public GameObject mask;
    //展示表中的列表
    public GameObject grid;
    //表item
    public GameObject item;
    //vip等级 抢夺次数
    public UILabel vipLabel;
    public UILabel label_robTimes;

    //无队伍
    public GameObject container_noTeam;
    public GameObject noTeam;

    /// <summary>
    /// Static handle set in InitView; RoleDetailItem rows reach the view through it.
    /// </summary>
    public static RobPlayerView Instance;

    private ReqPvpSearch reqSear = new ReqPvpSearch();

    /// <summary>
    /// True between a Search call and its callback; clicks in between are ignored.
    /// </summary>
    public bool isRequest = false;
    #endregion
    void Start()
    {

    }

    public override void InitView()
    {
        Instance = this;
        UpdateCurRobState();
    }

    /// <summary>
    /// 刷新抢夺状态
    /// </summary>
    public void UpdateCurRobState()
    {
        UpdateRobTime();
        GameTool.DeleteGridChild(grid.gameObject);
        // Open with opponents shows the list and hides the container; open with an empty list or
        // closed shows the container.
        if (GetController().isOpen)
        {
            if (GetController().playerList.Count == 0)
            {
                UpdateHasTeamState(true, true);
                return;
            }
            InitScrllViewData();
            UpdateHasTeamState(false, false);
            return;
        }
        UpdateHasTeamState(true, false);
    }
    /// <summary>
    /// 修改次数显示
    /// </summary>
    private void UpdateRobTime()
    {
        string strRobCount = "Snatch Limit";
        // Total is robBuyCount + pvpRevenge + 10; e.g. 2 bought and pvpRevenge 3 give 15, and with
        // robCount 15 the remaining count is 0 and the run-out text is shown.
        VipConst vipConst = XmlSysConfig.VipConst.Find(a => a.vipLevel == UserInstance.UserData.vipLevel);
        //总次数
        int num = UserInstance.instance.DailyInfo.robBuyCount + vipConst.pvpRevenge + 10;
        //剩余次数
        int rob = num - UserInstance.instance.DailyInfo.robCount;
        // Colors use NGUI inline tags: [rrggbb] starts a color and [-] ends it.
        strRobCount = "[2f2117]" + (rob <= 0 ? "The number of snatch has run out." : strRobCount + "[ff3000]" + rob + "[-][2f2117] (vip" + UserInstance.instance.USER_DATA.vipLevel + ")") + "[-]";
        label_robTimes.text = strRobCount;
        vipLabel.text = UserInstance.instance.USER_DATA.vipLevel.ToString();
    }
    /// <summary>
    /// 得到是否足够的抢夺次数
    /// </summary>
    /// <returns></returns>
    public bool GetEnoughTimes()
    {
        VipConst vipConst = XmlSysConfig.VipConst.Find(a => a.vipLevel == UserInstance.UserData.vipLevel);
        // Uses the same total as UpdateRobTime, so with a total of 15 robbing is allowed at
        // robCount 0 through 14.
        return UserInstance.instance.DailyInfo.robCount < UserInstance.instance.DailyInfo.robBuyCount + vipConst.pvpRevenge + 10;
    }
        
    public void UpdateHasTeamState(bool show,bool notTeam)
    {
        container_noTeam.SetActive(show);
    }

    public void InitScrllViewData()
    {
        // Old rows are removed first so repeated refreshes do not stack rows.
        GameTool.DeleteGridChild(grid);
        for (int i = 0; i < GetController().playerList.Count; i++)
        {
            //玩家BaseData
            PvpFightInfo fightInfo = GetController().playerList[i];
            GameObject playerItem = NGUITools.AddChild(grid, item);
            playerItem.SetActive(true);
            RoleDetailItem playerData = playerItem.GetComponent<RoleDetailItem>();
            playerData.label_tLv.text = "Lv" + fightInfo.level.ToString();
            playerData.label_tname.text = fightInfo.name;
            playerData.label_tfight.text = fightInfo.fighting.ToString();
            // pvpStatus 0 shows the rob button; any other status hides it and shows the robbed
            // marker, and status 1 sets the same state again.
            bool hasRob = fightInfo.pvpStatus == 0 ? true : false;
            playerData.button_rob.SetActive(hasRob);
            playerData.hasRob.SetActive(!hasRob);
            playerData.roleID = fightInfo.playerId;
            //战斗信息
            playerData.pvpFightInfo = fightInfo;
            if (fightInfo.pvpStatus == 1)
            {
                playerData.button_rob.SetActive(false);
                playerData.hasRob.SetActive(true);
            }

            #region 五个武将头像
            // Heads fill playerData.roleList slots by index, so the row prefab needs at least as
            // many slots as fightInfo.list has roles; extra slots keep their prefab state.
            List<TinyPlayerRole> roleList = fightInfo.list;
            for (int index = 0; index < roleList.Count; index++)
            {
                TinyPlayerRole role = roleList[index];
                GameObject roleGo = playerData.roleList[index];
                roleGo.SetActive(true);
                RoleDetailItem roleData = roleGo.GetComponent<RoleDetailItem>();
                roleData.Init(role);
            }
            #endregion
        }
    }

    /// <summary>
    /// 点击 背景 回退
    /// </summary>
    /// <param name="go"></param>
    public void ClickBack(GameObject go)
    {
        ClickBack();
        // After going back, the compound screen is redrawn for the saved type and index.
        if (Instance != null)
        {
            CompoundView.Instance.InitCompoundDataByType(GetController().type,GetController().index);
        }
    }

    //点击查找
    public void OnClickUpdate()
    {
        if (isRequest)
        {
            return;
        }
        isRequest = true;
        // Only SearcCallback clears isRequest; if it never runs, further searches stay blocked.
        reqSear.Search(SearcCallback,GetController().goodsId);
    }

    public void SearcCallback(bool isOpen,PvpSearch pvpSearch)
    {
        isRequest = false;
        GetController().playerList = pvpSearch.fightInfo;
        GetController().isOpen = isOpen;
        UpdateCurRobState();
    }
    //点击关闭按钮 回退
    public void OnClickCloseButton()
    {
        ClickBack();
        if (Instance != null)
        {
            CompoundView.Instance.InitCompoundDataByType(GetController().type, GetController().index);
        }
    }

    /// <summary>
    /// 引导点击抢夺
    /// </summary>
    public void GuiderStartRob()
    {
        // Marks the first row as guided so its next rob request goes through the guide fight.
        Transform trans = grid.transform.GetChild(0);
        if (trans == null)
        {
            return;
        }
        RoleDetailItem detailItem = trans.GetComponent<RoleDetailItem>();
        detailItem.isGuider = true;
        detailItem.GuiderRob();

    }
}
