/*
 * Builds and runs a tabbed rewards window with five activity panels, keyed by activity id 1 to 5:
 * daily sign-in, level rewards, seven-day login, rank rewards and holiday gifts. InitView maps ids
 * to panels, binds each active activity from the player's list to the next free tab button, and
 * starts a two-second poll that turns tab red points on from the global RedPoint flags. Clicking a
 * tab passes its activity id to GotoPanelByIndex, which queries the server for that panel only on
 * the first visit and rebuilds its grid in the response callback. Claim callbacks lower a
 * per-panel claimable count, clear the flag and the tab red point when the count reaches zero,
 * show the awards, then query the panel again. The seven-day panel also picks a role from its
 * packs and shows a front and a back model for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// The generic argument ties the view to ActivityController; InitView reads its
/// isShowSevenDaysFirst through GetController() to choose the opening panel.
/// </summary>
public class ActivityView : EasyBaseView<ActivityController>
{

    // 所有tab节点
    public List<GameObject> goTabList;
    public UILabel NoticeLabel;

    /// <summary>
    /// Keyed by activity id, not by tab position. SetTabButton fills it from each tab's UIButton,
    /// and it is used to turn each tab's red point on or off.
    /// </summary>
    private Dictionary<int, UIButton> _redPointBtnDict = new Dictionary<int, UIButton>();
    /// <summary>
    /// Per-panel loaded flags, each set at the end of its Show callback. GotoPanelByIndex sends a
    /// query only while the flag is false, so later tab clicks reuse the built list, while claim
    /// callbacks query again directly.
    /// </summary>
    private bool _isGetSignInData;
    private bool _isGetLevelData;
    private bool _isGetSevenData;
    private bool _isGetRankData;
    private bool _isGetHolidayData;

    /// <summary>
    /// Maps activity id to panel root and is filled by SetPanelDict. SetTab reads it for each
    /// panel's time label, and SetTabButton adds the panel to the tab's toggled objects.
    /// </summary>
    private Dictionary<int, GameObject> _goPanelDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// Sign-in item instances in creation order, so entry i is day i+1. SetTodaySignIn and
    /// SetBeforeSignIn reach items by position through it.
    /// </summary>
    private List<GameObject> _signInItemList = new List<GameObject>();
    // 0.签到
    public GameObject SingInPanel;
    public GameObject SingInItem;
    public GameObject SingInGrid;
    public UILabel SingInTitle;
    /// <summary>
    /// Sign-in items that can be claimed now. ReqSignInData resets it; it rises once for today's
    /// unsigned item and once per day in the server's index list, and CallBackSingIn lowers it.
    /// </summary>
    private int _canSigninCount;

    // 1.等级奖励
    public GameObject LevelAwardsPanel;
    public GameObject LevelItem;
    public GameObject LevelGrid;
    /// <summary>
    /// Claimable level packs. ReqLevelPanelData resets it, CreateLevelItem raises it for each
    /// status-1 pack, and each successful claim lowers it.
    /// </summary>
    private int _levelCanGetCount;

    // 2.七日登陆
    public GameObject SevenDaysPanel;
    public GameObject sevenDaysItem;
    public GameObject sevenDaysGrid;
    public GameObject sevenDaysModelPos;
    public GameObject sevenDaysModelUI;
    /// <summary>
    /// Claimable seven-day packs. ReqSevenDaysData resets it, ShowSevenDaysPanel raises it for each
    /// status-1 pack, and each successful claim lowers it.
    /// </summary>
    private int _sevenDaysCanGetCount;

    /// <summary>
    /// Number of set bits in sevenDays.status. GetDay computes it before each seven-day query, and
    /// GetRoleId uses it as the pack index where the role search starts.
    /// </summary>
    private int _getDay;
    /// <summary>
    /// Value stored on the last clicked seven-day button; it is sent as the claim.
    /// </summary>
    private int _getIndex;
    public UISprite roleType;
    public UISprite starIcon;
    public UISprite classIcon;
    public UILabel roleName;
    /// <summary>
    /// Models created by PlayAnim under henshinModelPos and rebuilt on each PlayAnim call that gets
    /// past its null check.
    /// </summary>
    private GameObject frontModelObj;
    private GameObject backModelObj;
    public Camera showCamera;
    public GameObject henshinModelPos;
    /// <summary>
    /// Set from XmlSysConfig.RoleList in ShowSevenDaysPanel. PlayAnim does nothing while it is
    /// null, and SetModelUI and CheckHasThisRole read it.
    /// </summary>
    public RoleConfig roleConfig;

    //3.战力榜
    public GameObject RankPanel;
    public GameObject rankItem;
    public UIGrid rankGrid;

    //4.节日
    public GameObject HolidayPanel;
    /// <summary>
    /// Fixed holiday items placed in the scene. ShowHolidayPanel fills entry i from award pack i
    /// instead of creating rows.
    /// </summary>
    public List<ActivityItem> HolidayList;

    /// <summary>
    /// Claimable holiday packs. ReqHolidayPanelData resets it, ShowHolidayPanel raises it for each
    /// status-1 pack, and each successful claim lowers it.
    /// </summary>
    private int holidayCanGetCount;

    /// <summary>
    /// Awards from the last seven-day claim, kept so ShowMessageItem can show them after the role
    /// and pet checks.
    /// </summary>
    private List<Award> _callBackAwardList = new List<Award>();

    /// <summary>
    /// A missing or empty activity list shows the notice and returns, so no tabs, no red point
    /// polling and no queries are set up. Panels are mapped before SetTab because SetTab reads the
    /// panel dictionary.
    /// </summary>
    public override void InitView()
    {
        List<ActivityControl> playerActivityList = UserInstance.instance.playerExtra.activityList;
        if (playerActivityList == null || playerActivityList.Count <= 0)
        {
            NoticeLabel.text = LocalizationManager.GetInstance.Get("welfare:notice:disabled");
            NoticeLabel.gameObject.SetActive(true);
            return;
        }
        NoticeLabel.gameObject.SetActive(false);
        SetPanelDict();

        // 1.创建tab与panel并绑定
        SetTab(UserInstance.instance.playerExtra.activityList, goTabList, _goPanelDict);

        // 2.检查红点标记
        InvokeRepeating("UpdateRedPointInfo", 0, 2);

        // 3.签到请求数据
        if (GetController().isShowSevenDaysFirst)
        {
            // 3 is the seven-day activity id, not a tab position. The query starts here, and the
            // tab toggle is switched one frame later by DelayShowSevenDaysPanel.
            GotoPanelByIndex(3);
            StartCoroutine(DelayShowSevenDaysPanel());
        }
        else
        {
            // On the default path the sign-in data is loaded at once, so that panel has content
            // before any tab is clicked.
            ReqSignInData();
            // When guide step 28 is active and the guide view opens, the guide gets a reference to
            // this view.
            if (UserInstance.Guider.IsBigStep(28) && NewbieGuideView.Open())
            {
                NewbieGuideView.Instance.activityView = this;
            }
        }
    }

    /// <summary>
    /// Waits until the end of the frame before turning the third tab button on, so the toggle is
    /// set after InitView has finished its setup.
    /// </summary>
    private IEnumerator DelayShowSevenDaysPanel()
    {
        yield return new WaitForEndOfFrame();
        goTabList[2].GetComponent<UIToggle>().Set(true);
    }

    /// <summary>
    /// 创建tab按钮和panel，将tab按钮与panel绑定
    /// </summary>
    /// <param name="list"></param>
    /// <param name="tabBtns"></param>
    /// <param name="panelDict"></param>
    private void SetTab(IList<ActivityControl> list, IList<GameObject> tabBtns, IDictionary<int, GameObject> panelDict)
    {
        // A null or empty input of any kind leaves every tab as it was.
        if (list == null || list.Count <= 0 || tabBtns == null || panelDict == null) { return; }
        // 策划验证顺序据list展示
        for (int index = 0, j = 0; index < list.Count && j < tabBtns.Count; index++)
        {
            // index walks the activities and j walks the tab buttons, and j only moves on when a
            // tab is filled. Inactive activities, and ids with no head icon (anything outside 1 to
            // 5), use no tab. Example: activities [1 inactive, 2, 9, 3] put id 2 on tab 0 and id 3
            // on tab 1.
            if (list[index].isActive)
            {
                string tabHeadIcon = GetTabHeadIconByActivityId(list[index].id);
                if (tabHeadIcon == null) { continue; }
                SetTabButton(tabBtns[j], list[index].id, list[index].name, tabHeadIcon);

                // The panel lookup is by activity id, so each active id from 1 to 5 must already
                // be in the dictionary from SetPanelDict.
                SetPanelActivityTime(panelDict[list[index].id], list[index].startTime, list[index].endTime);
                j++;
            }
        }
    }

    /// <summary>
    /// Sets the title and head icon for ids 1 to 5 and leaves both ref arguments untouched for any
    /// other id.
    /// </summary>
    private void GetTabTitleAndHeadIconByActivityId(int id, ref string title, ref string headIcon)
    {
        switch (id)
        {
            case 1:
                title = "Sign in";
                headIcon = "注册";
                break;
            case 2:
                title = "Level of reward";
                headIcon = "level-reward";
                break;
            case 3:
                title = "7day_login";
                headIcon = "签到";
                break;
            case 4:
                title = "impact of reward";
                headIcon = "img_rank";
                break;
            case 5:
                title = "holiday";
                headIcon = "img_holiday";
                break;
        }
    }

    /// <summary>
    /// Returns null for ids outside 1 to 5, which SetTab treats as a reason to skip the activity.
    /// </summary>
    private static string GetTabHeadIconByActivityId(int id)
    {
        switch (id)
        {
            case 1:
                return "注册";
            case 2:
                return "level-reward";
            case 3:
                return "签到";
            case 4:
                return "img_rank";
            case 5:
                return "img_holiday";
        }
        return null;
    }

    /// <summary>
    /// 创建tab按钮，然后将活动id,活动名和活动头像传进去，改变tab的元素显示
    /// </summary>
    /// <param name="go"></param>
    /// <param name="id"></param>
    /// <param name="title"></param>
    /// <param name="headIcon"></param>
    private void SetTabButton(GameObject go, int id, string title, string headIcon)
    {
        // A negative id or a missing button object leaves the tab unset and inactive.
        if (go == null || id < 0) { return; }
        UILabel titleTextLabel = go.transform.FindChild("TabName_Label").GetComponent<UILabel>();
        UISprite titleIcon = go.transform.FindChild("HeadIcon").GetComponent<UISprite>();
        if (titleTextLabel != null) { titleTextLabel.text = title; }
        if (titleIcon != null) { titleIcon.spriteName = headIcon; }
        // The activity id becomes the click parameter, which TabOnClick passes to
        // GotoPanelByIndex.
        UIEventListener.Get(go).onClick = TabOnClick;
        UIEventListener.Get(go).parameter = id;

        UIButton tempBtn = go.GetComponent<UIButton>();
        if (tempBtn != null)
        {
            if (_redPointBtnDict == null) { _redPointBtnDict = new Dictionary<int, UIButton>(); }
            // Only the first button registered for an id is kept for red points.
            if (!_redPointBtnDict.ContainsKey(id))
            {
                _redPointBtnDict.Add(id, tempBtn);
            }
        }

        // Adding the panel to the toggle's activate list makes the panel show and hide together
        // with this tab.
        UIToggledObjects temp = go.GetComponent<UIToggledObjects>();
        if (temp != null && _goPanelDict.ContainsKey(id) && _goPanelDict[id] != null)
        {
            temp.activate.Add(_goPanelDict[id]);
        }

        go.SetActive(true);
    }

    private static void SetPanelActivityTime(GameObject panel, long startTime, long endTime)
    {
        // Zero or negative times leave the label as authored. The start time uses the format with
        // the year and the end time the one without, joined by a hyphen.
        if (panel == null || startTime <= 0 || endTime <= 0) { return; }
        var panelTimeTrans = panel.transform.FindChild("Time_Label");
        if (panelTimeTrans == null) { return; }
        UILabel panelTimeLabel = panelTimeTrans.GetComponent<UILabel>();
        if (panelTimeLabel != null) { panelTimeLabel.text = getTime(startTime, true) + "-" + getTime(endTime, false); }
    }

    /// <summary>
    /// 左侧tab点击事件
    /// </summary>
    /// <param name="go"></param>
    private void TabOnClick(GameObject go)
    {
        // The parameter holds the activity id set by SetTabButton, so the value passed on is an id
        // from 1 to 5.
        int index = (int)UIEventListener.Get(go).parameter;
        GotoPanelByIndex(index);
    }

    /// <summary>
    /// Takes an activity id. Each case queries only on the first visit, per the loaded flags, and
    /// then resets its scroll view. The seven-day case also replays the model through PlayAnim,
    /// which does nothing until roleConfig is loaded. Unknown ids have no effect.
    /// </summary>
    private void GotoPanelByIndex(int index)
    {
        switch (index)
        {
            case 1:
                if (_isGetSignInData == false) { ReqSignInData(); }
                ScrollViewResetPosition(SingInGrid);
                break;
            case 2:
                if (_isGetLevelData == false) { ReqLevelPanelData(); }
                ScrollViewResetPosition(LevelGrid);
                break;
            case 3:
                if (_isGetSevenData == false) { ReqSevenDaysData(); }
                PlayAnim();
                ScrollViewResetPosition(sevenDaysGrid);
                break;
            case 4:
                if (_isGetRankData == false) { ReqRankPanelData(); }
                break;
            case 5:
                if (_isGetHolidayData == false) { ReqHolidayPanelData(); }
                break;
        }
    }

    /// <summary>
    /// The grid's direct parent is expected to hold the UIScrollView. Resetting moves the list back
    /// to its start.
    /// </summary>
    private static void ScrollViewResetPosition(GameObject grid)
    {
        if (grid == null) { return; }
        var scrollView = grid.transform.parent.GetComponent<UIScrollView>();
        if (scrollView != null) { scrollView.ResetPosition(); }
    }

    /// <summary>
    /// 将activityID号与panel对应起来
    /// </summary>
    private void SetPanelDict()
    {
        // All five panels must be assigned. Otherwise the error is logged and nothing is added.
        if (SingInPanel == null || LevelAwardsPanel == null || SevenDaysPanel == null || RankPanel == null || HolidayPanel == null)
        {
            Debug.LogError("have panel is null! please check it!");
            return;
        }
        if (_goPanelDict == null) { _goPanelDict = new Dictionary<int, GameObject>(); }
        // Dictionary.Add throws on a key that is already present, so a second call on the same
        // dictionary would throw. InitView is its only caller here.
        _goPanelDict.Add(1, SingInPanel);
        _goPanelDict.Add(2, LevelAwardsPanel);
        _goPanelDict.Add(3, SevenDaysPanel);
        _goPanelDict.Add(4, RankPanel);
        _goPanelDict.Add(5, HolidayPanel);
    }

    //签到 获取数据
    private void ReqSignInData()
    {
        // The counter and the item list are reset before each query because ShowSignInPanel counts
        // and collects them again from scratch.
        _canSigninCount = 0;
        if (_signInItemList != null && _signInItemList.Count > 0)
        {
            _signInItemList.Clear();
        }
        new ReqSignIn().QuerySignIn(ShowSignInPanel);
    }
    /// <summary>
    /// count is the number of days already signed and is also the index of today's item; today
    /// tells whether today is already signed; index lists the 1-based days the server marks as
    /// claimable.
    /// </summary>
    private void ShowSignInPanel(SignInConfig singinConfig, bool today, int count, List<int> index)
    {
        if (singinConfig == null || index == null)
        {
            Debug.LogError("Unable to get data from the server!");
            return;
        }
        if (SingInTitle == null || SingInGrid == null || SingInItem == null)
        {
            Debug.LogError("Have object is null!");
            return;
        }
        // 标题中天数
        SingInTitle.text = LocalizationManager.GetInstance.Get(
            "welfare:checkinDays", count);

        // 清空物品列表
        GameTool.DeleteGridChild (SingInGrid);

        // 创建签到列表
        var awards = singinConfig.award;
        if (awards != null)
        {
            // Item i stands for day i+1. InitSignInItem gets the item's position and the signed
            // count. Items without ActivityItem are left in the grid but not tracked.
            for (int i = 0; i < awards.Count; i++)
            {
                // 添加新签到物品
                GameObject go = NGUITools.AddChild(SingInGrid, SingInItem);
                ActivityItem ai = go.GetComponent<ActivityItem>();
                if (ai == null) { continue; }
                ai.InitSignInItem(awards[i], i, count);
                _signInItemList.Add(go);
                go.SetActive(true);
            }
            UIGrid grid = SingInGrid.GetComponent<UIGrid>();
            if (grid != null) { grid.Reposition(); }
            // Both calls must follow item creation because they reach items by position in
            // _signInItemList.
            SetTodaySignIn (today, count);
            SetBeforeSignIn(awards, count, index);
        }
        _isGetSignInData = true;
        // With more than 15 signed days, the scroll bar is moved to 0.75 once the frame ends.
        if (count > 15) { StartCoroutine(DelaySetScrollBarVale()); }
    }

    private IEnumerator DelaySetScrollBarVale()
    {
        yield return new WaitForEndOfFrame();
        // Reads the UIScrollBar from the grid's parent object.
        SingInGrid.transform.parent.GetComponent<UIScrollBar>().value = 0.75f;
    }

    // 设置今天是否签到， 点击底图事件， 注册点击节点
    private void SetTodaySignIn(bool today, int count)
    {
        // A count at or past the number of items means there is no item for today.
        if (_signInItemList == null || _signInItemList.Count <= 0 || count >= _signInItemList.Count) { return; }
        UIButton btn = _signInItemList[count].GetComponent<UIButton>();
        if (btn == null) { return; }
        // today being true means today is already signed, so the item keeps its default handlers.
        if (today) { return; }

        // 底图去除长按事件
        UIEventListener.Get(btn.gameObject).onPress -= GlobalManager._instance.goodsDetailsController.ShowDetails;

        UIEventListener.Get(btn.gameObject).onClick = OnClicSingInItem;
        // Example: count 4 targets item index 4 and sends day 5 to the server when clicked.
        UIEventListener.Get(btn.gameObject).parameter = count + 1;
        _canSigninCount++;
        Global.UserInstance.RedPoint.hasSignIn = 1;
        btn.SetRedPoint(true);
    }

    //被动设置之前的
    private void SetBeforeSignIn(IList<SignInAward> awards, int count, IList<int> index)
    {
        // For each day before today whose award needs a higher VIP level than the player has, a
        // click shows an upgrade prompt, with the required level as the parameter.
        if (awards == null || awards.Count <= 0 || index == null) { return; }

        // 设置VIP可领取
        for (int i = 0; i < count; i++)
        {
            // 底图去除长按事件
            if (awards[i].vipLevel > 0 && UserInstance.UserData.vipLevel < awards[i].vipLevel)
            {
                UIButton btn = _signInItemList[i].GetComponent<UIButton>();
                if (btn == null) { continue; }
                btn.enabled = true;
                // 底图增加点击按钮
                UIEventListener.Get(btn.gameObject).onClick = OnClickSingInVipItem;
                UIEventListener.Get(btn.gameObject).parameter = awards[i].vipLevel;

                UIEventListener.Get(btn.gameObject).onPress -= GlobalManager._instance.goodsDetailsController.ShowDetails;
            }
        }

        // 设置今天可领取
        for (int i = 0; i < index.Count; i++)
        {
            // Entries in index are 1-based day numbers, so day 3 maps to item 2. Each listed day
            // counts as claimable and sets the global sign-in flag.
            GameObject item = _signInItemList[index[i] - 1];
            ActivityItem ai = item.GetComponent<ActivityItem>();
            if (ai != null)
            {
                ai.SetSignInItem(index[i], OnClicSingInItem);
            }
            UIEventListener.Get(item).onPress -= GlobalManager._instance.goodsDetailsController.ShowDetails;
            UIButton btn = _signInItemList[index[i] - 1].GetComponent<UIButton>();
            if (btn != null)
            {
                btn.SetRedPoint(true);
            }
            Global.UserInstance.RedPoint.hasSignIn = 1;
            _canSigninCount++;
        }
    }

    // 点击签到
    private void OnClicSingInItem(GameObject go)
    {
        // The parameter is the day number stored on the item. The red point is cleared on the
        // click, before the server answers.
        int index = (int)UIEventListener.Get(go).parameter;
        new ReqSignIn().SignIn(CallBackSingIn, index);
        UIButton btn = go.GetComponent<UIButton>();
        if (btn != null) { btn.SetRedPoint(false); }
    }

    //点击vip可领取
    private static void OnClickSingInVipItem(GameObject go)
    {
        // The parameter is the required VIP level. Confirming the message opens the charge and VIP
        // module.
        int index = (int)UIEventListener.Get(go).parameter;
        GlobalManager.instance.messageController.Show("Tips", "The attendance award has been received and upgraded to VIP" + index + ",It can be doubled.", () =>
        {
            UIManager.instance.NextMoudle(new ChargeAndVIPController());
        }, null);
    }

    //点击签到回调
    private void CallBackSingIn(Award award)
    {
        // A null award is treated as a failed claim and changes nothing.
        if (award == null) return;

        // When the last claimable day is taken, the global flag and the sign-in tab's red point
        // (key 1) are cleared.
        _canSigninCount--;
        if (_canSigninCount <= 0)
        {
            Global.UserInstance.RedPoint.hasSignIn = 0;
            if (_redPointBtnDict.ContainsKey(1))
                _redPointBtnDict[1].SetRedPoint(false);
        }

        List<Award> awards = new List<Award>();
        awards.Add(award);
        // ReqSignInData is the popup's callback, so the list is rebuilt from fresh server state
        // afterwards.
        GlobalManager.instance.messageItemController.Show(awards, ReqSignInData);

        GlobalManager.instance.dataEyeController.ItemGet(award, DataEyeController.ProduceSource.Active_Signin);
        GlobalManager.instance.dataEyeController.Gain(award, DataEyeController.ProduceSource.Active_Signin);
    }



    // 等级奖励界面
    // 获取数据
    private void ReqLevelPanelData()
    {
        // Reset so that the next ShowLevelPanel counts from zero.
        _levelCanGetCount = 0;
        new ReqLevelAwards().Query(ShowLevelPanel);
    }

    /// <summary>
    /// Builds rows in three passes by status: 1 first, then 0, then 2, keeping server order within
    /// each status. Example: statuses [2,0,1,1] give rows in the order third, fourth, second,
    /// first. Packs with any other status get no row.
    /// </summary>
    private void ShowLevelPanel(List<AwardPack> awardPackList)
    {
        if (awardPackList == null || awardPackList.Count <= 0) { return; }
        if (LevelGrid == null || LevelItem == null) { return; }

        GameTool.DeleteGridChild (LevelGrid);

        // 排序可领取活动包在最上面，包id越小越靠前
        for (int i = 0; i < awardPackList.Count; i++)
        {
            if (awardPackList[i].status == 1)
            {
                CreateLevelItem(awardPackList[i]);
            }
        }
        //再生成未开启的等级奖励跳转到升级界面
        for (int i = 0; i < awardPackList.Count; i++)
        {
            if (awardPackList[i].status == 0)
            {
                CreateLevelItem(awardPackList[i]);
            }
        }
        //最后生成未开启的等级奖励弹窗预览
        for (int i = 0; i < awardPackList.Count; i++)
        {
            if (awardPackList[i].status == 2)
            {
                CreateLevelItem(awardPackList[i]);
            }
        }

        UIGrid grid = LevelGrid.GetComponent<UIGrid>();
        if (grid != null) { grid.Reposition(); }
        _isGetLevelData = true;
    }

    private void CreateLevelItem(AwardPack awardPack)
    {
        GameObject go = NGUITools.AddChild(LevelGrid, LevelItem);
        string levelname = LocalizationManager.GetInstance.Get("welfare:level:package", awardPack.id);
        string canget = LocalizationManager.GetInstance.Get("welfare:level:receivable");
        string receive = LocalizationManager.GetInstance.Get("welfare:level:receive", awardPack.id);
        ActivityItem ai = go.GetComponent<ActivityItem>();
        if (ai != null) { ai.InitItem(levelname, canget, receive, awardPack, OnClickLevelGetAward); }
        go.SetActive(true);

        // Only status-1 packs count as claimable and set the global level flag.
        if (awardPack.status != 1) { return; }
        _levelCanGetCount++;
        Global.UserInstance.RedPoint.hasLevelAward = 1;
    }

    // 点击等级奖励领取
    private void OnClickLevelGetAward(GameObject go)
    {
        // The value stored on the clicked button is sent as the claim.
        int index = (int)UIEventListener.Get(go).parameter;
        new ReqLevelAwards().ReceiveAward(CallBackLevelGetAward, index);
    }

    // 点击等级奖励得到回调
    private void CallBackLevelGetAward(List<Award> list)
    {
        // A null or empty list is treated as a failed claim.
        if (list == null || list.Count <= 0) { return; }
        _levelCanGetCount--;
        if (_levelCanGetCount <= 0)
        {
            Global.UserInstance.RedPoint.hasLevelAward = 0;
            // Key 2 is the level-reward tab. The popup's callback queries the level list again.
            _redPointBtnDict[2].SetRedPoint(false);
        }
        GlobalManager.instance.messageItemController.Show(list, ReqLevelPanelData);

        GlobalManager.instance.dataEyeController.ItemGet(list, DataEyeController.ProduceSource.Active_Level);
        GlobalManager.instance.dataEyeController.Gain(list, DataEyeController.ProduceSource.Active_Level);
    }


    //七日登陆
    private void ReqSevenDaysData()
    {
        // GetDay counts the set bits of the stored status. The status is read before the query, so
        // the role shown is based on whatever the last claim callback saved.
        int status = UserInstance.instance.playerExtra.sevenDays.status;
        // 计算该领第几个随从
        _getDay = GetDay(status);

        _sevenDaysCanGetCount = 0;
        ReqSevenDays rq = new ReqSevenDays();
        rq.Query(ShowSevenDaysPanel);
    }

    private void ShowSevenDaysPanel(List<AwardPack> awardPackList, int index)
    {
        // Missing data or a missing template leaves the panel unchanged and its loaded flag false.
        if (awardPackList == null || awardPackList.Count <= 0) { return; }

        if (sevenDaysGrid == null || sevenDaysItem == null) { return; }

        // 检测是否有随从
        int roleId = GetRoleId(awardPackList, _getDay);
        // A result of -1 ends the method before the rows are rebuilt, so the grid keeps its
        // previous contents and no model is shown.
        if (roleId == -1) { return; }

        // 排序可领取活动包在最上面，包id越小越靠前
        SortAwardPackList(awardPackList);

        // 删除七日登陆节点下所有子物体，然后重新生成列表
        GameTool.DeleteGridChild (sevenDaysGrid);

        // After sorting, status-1 packs come first, then status 2, then status 0.
        for (int i = 0; i < awardPackList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(sevenDaysGrid, sevenDaysItem);
            string sevenDaysName = LocalizationManager.GetInstance.Get("welfare:day", awardPackList[i].id);
            string canget = LocalizationManager.GetInstance.Get("welfare:7-days:receivable");
            string unget = LocalizationManager.GetInstance.Get("welfare:7-days:unreceivable");
            ActivityItem ai = go.GetComponent<ActivityItem>();
            if (ai != null) { ai.InitItem(sevenDaysName, canget, unget, awardPackList[i], OnClickSevenDaysGetAward); }
            go.SetActive(true);

            // Only status-1 packs raise the claimable count and the global seven-day flag.
            if (awardPackList[i].status != 1) { continue; }
            _sevenDaysCanGetCount++;
            Global.UserInstance.RedPoint.hasSevenDaysAward = 1;
        }

        _isGetSevenData = true;

        // The role is looked up only after the rows are built. A missing config logs an error and
        // skips the model UI.
        roleConfig = XmlSysConfig.RoleList.Find(a => a.id == roleId);
        if (roleConfig == null)
        {
            Debug.LogError("Unable get role data");
            return;
        }

        // 显示右下角UI和模型
        SetModelUI();
        ShowModel();
    }

    // 根据当前可领取的天数取出要领奖的随从，显示随从时使用
    private static int GetRoleId(IList<AwardPack> awardPackList, int getday)
    {
        // A value of 7 is clamped to 6, the last index of a seven-entry list. The search first
        // walks forward from getday for a pack that holds a role item, then backward from getday
        // to 0. Example: getday 2 with a role only in pack 5 finds it going forward; with a role
        // only in pack 0, the backward pass finds it.
        if (getday == 7) { getday--; }

        // 等于=是表示已经领完了最后一个随从，这是由于之前设计可以领取7个随从
        for (int i = getday; i < awardPackList.Count; i++)
        {
            int tempRoleId = GetRoleIdByAwards(awardPackList[i].awards);
            if (tempRoleId > 0) { return tempRoleId; }
        }
        for (int i = getday; i >= 0; i--)
        {
            int tempRoleId = GetRoleIdByAwards(awardPackList[i].awards);
            if (tempRoleId > 0) { return tempRoleId; }
        }
        return -1;
    }

    // 点击七日奖励按钮
    private void OnClickSevenDaysGetAward(GameObject go)
    {
        // Stored so the claimed pack is known after the server responds.
        _getIndex = (int)UIEventListener.Get(go).parameter;
        new ReqSevenDays().ReceiveAward(CallBackSevenDaysGetAward, _getIndex);
    }

    // 点击得到奖励后的服务器回调
    private void CallBackSevenDaysGetAward(List<Award> list, SevenDays sd)
    {
        // Stored first, even when the list is empty, so the next ReqSevenDaysData counts days from
        // the server's new status.
        UserInstance.instance.playerExtra.sevenDays = sd;

        if (list != null && list.Count > 0)
        {
            _callBackAwardList = list;
            _sevenDaysCanGetCount--;
            if (_sevenDaysCanGetCount <= 0)
            {
                Global.UserInstance.RedPoint.hasSevenDaysAward = 0;
                _redPointBtnDict[3].SetRedPoint(false);
            }

            // Only the first special award is acted on. A role item opens the single-role window,
            // and an award of type 11 hides the model and opens the same window in pet mode. Both
            // query the panel again on close and return before the tracking calls below. Otherwise
            // the stored list is shown in the item popup.
            for (int i = 0; i < list.Count; i++)
            {
                if (IsRoleItem(list[i].itemId))
                {
                    ShowGetRole(list[i].itemId, ReqSevenDaysData);
                    return;
                }
                if (list[i].type == 11)
                {
                    sevenDaysModelPos.SetActive(false);
                    ShowGetPet(list[i].itemId, ReqSevenDaysData);
                    return;
                }
            }
            ShowMessageItem();
        }

        GlobalManager.instance.dataEyeController.ItemGet(list, DataEyeController.ProduceSource.Active_7Day);
        GlobalManager.instance.dataEyeController.Gain(list, DataEyeController.ProduceSource.Active_7Day);
    }

    // 从奖励中解析随从id
    private static int GetRoleIdByAwards(IList<Award> list)
    {
        // Example: item 3125 gives role id (3125 - 3000) / 10 = 12. Returns -1 when no award is a
        // role item.
        if (list == null || list.Count <= 0) { return -1; }
        for (int i = 0; i < list.Count; i++)
        {
            if (IsRoleItem(list[i].itemId))
            {
                return ((list[i].itemId - 3000) / 10);
            }
        }
        return -1;
    }

    //7日登录领到物品是随从
    private static bool IsRoleItem(int itemId)
    {
        // Item ids from 3000 to 5000 inclusive count as roles.
        if (itemId < 3000 || itemId > 5000) { return false; }
        return true;
    }

    /// <summary>
    /// Needs roleConfig to be set. Returns true when the player's fighters already include that
    /// role id.
    /// </summary>
    private bool CheckHasThisRole()
    {
        // 检测是否已有此随从
        PlayerRole tempRole = UserInstance.instance.playerExtra.fighters.Find(
             a => a.roleId == roleConfig.id);
        return (tempRole != null);
    }

    /// <summary>
    /// Counts set bits: each pass clears the lowest 1 bit. Example: 11 (binary 1011) becomes 1010,
    /// then 1000, then 0, giving 3. An input of 0 gives 0.
    /// </summary>
    private static int GetDay(int i)
    {
        int count = 0;
        while (i != 0)
        {
            count++;
            // 把i的二进制表示中最低位的1变为0 
            i &= (i - 1);
        }
        return count;
    }

    private void ShowGetRole(int roleId, Action callBack)
    {
        // Hides the model area before opening the role window. The callback refreshes the panel
        // when the window is done.
        if (sevenDaysModelPos == null) { return; }
        sevenDaysModelPos.SetActive(false);
        GetSingleRoleConroller singleRole = new GetSingleRoleConroller();
        singleRole.RoleId = roleId;
        singleRole.callBack = callBack;
        UIManager.instance.NextMoudleForNewWin(singleRole);
    }

    private void ShowGetPet(int petId, Action callback) 
    {
        // Opens the same window in PET mode. The caller has already hidden the model area.
        GetSingleRoleConroller singlePet = new GetSingleRoleConroller();
        singlePet.petId = petId;
        singlePet.type = GetSingleType.PET;
        singlePet.callBack = callback;
        UIManager.instance.NextMoudleForNewWin(singlePet);
    }

    private void ShowMessageItem()
    {
        // The model area is hidden while the popup is open and shown again once the panel query
        // has been sent.
        if (_callBackAwardList == null || _callBackAwardList.Count <= 0) { return; }
        if (sevenDaysModelPos == null) { return; }
        sevenDaysModelPos.SetActive(false);
        GlobalManager.instance.messageItemController.Show(_callBackAwardList, delegate()
        {
            ReqSevenDaysData();
            sevenDaysModelPos.SetActive(true);
        });
    }

    private void SetModelUI()
    {
        // Needs roleConfig. Example: isMaster true and sex 1 give the sprite human_male; any sex
        // other than 1 gives female.
        if (roleType == null || starIcon == null ||classIcon == null || roleName == null || sevenDaysModelUI == null)
        {
            return;
        }
        int sex = roleConfig.sex;
        string isSoldier = roleConfig.isMaster ? "human" : "fairy";
        string isSex = sex == 1 ? "male" : "female";
        roleType.spriteName = isSoldier + "_" + isSex;
        starIcon.spriteName = "element_" + roleConfig.element;
        classIcon.spriteName = "class_" + roleConfig.roleClass;
        roleName.text = roleConfig.name;

        // ShowColor splits this integer into red, green and blue bytes for the name label.
        int temp = 16777215;
        roleName.color = ShowColor(temp);
        sevenDaysModelUI.SetActive(true);
    }

    private void ShowModel()
    {
        // Model display and PlayAnim run only when a camera is assigned.
        if (showCamera != null)
        {
            GameTool.SetCarmera(showCamera, 1,960,540);
            showCamera.enabled = true;
            PlayAnim();
        }
    }

    public void PlayAnim()
    {
        // Returns until ShowSevenDaysPanel has set roleConfig.
        if (roleConfig == null)
        {
            return;
        }
        // Old models are destroyed only when both exist.
        if (frontModelObj != null && backModelObj != null)
        {
            Destroy(frontModelObj);
            Destroy(backModelObj);
        }

        //加载
        GameObject tempModelLoder = GameTool.LoadCharaterByPath("M" + roleConfig.id);

        //如果不存在，加载默认人形
        if (tempModelLoder == null)
        {
            // The resource name is M plus the role id, and role 2's model is used when that fails
            // to load. The back model uses the same name with R appended.
            tempModelLoder = GameTool.LoadCharaterByPath("M" + 2);
        }
        frontModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, tempModelLoder);

        frontModelObj.transform.localPosition = Vector3.zero;
        frontModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

        frontModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl fronttemp = frontModelObj.GetComponent<ModelAnimationControl>();

        // The front model starts in the HENSHIN_SHIFT1 state with isShift false.
        fronttemp.animationStatus = AnimationStatus.HENSHIN_SHIFT1;
        fronttemp.activityView = this;
        fronttemp.modelType = 0;//0表示前，1表示后
        fronttemp.isShift = false;

        //加载模型
        GameObject tempModelLoder4 = GameTool.LoadCharaterByPath("M" + roleConfig.id + "R");

        //如果不存在，加载默认人形
        if (tempModelLoder4 == null)
        {
            tempModelLoder4 = GameTool.LoadCharaterByPath("M" + 2 + "R");
        }
        backModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, tempModelLoder4);
        backModelObj.transform.localPosition = Vector3.zero;
        backModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        backModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl backTemp = backModelObj.GetComponent<ModelAnimationControl>();
        backTemp.activityView = this;
        backTemp.modelType = 1;
        // Only the front model starts visible; switching between the two goes through
        // ChangeModelShow.
        frontModelObj.SetActive(true);
        backModelObj.SetActive(false);
        sevenDaysModelPos.SetActive(true);
    }

    public void ChangeModelShow(int index, AnimationStatus aniStatus)
    {
        // Passes both current models to HenshinShow along with the requested index and state.
        HenshinShow.ChangeModelShow(frontModelObj, backModelObj, index, aniStatus);
    }

    //战力榜
    private void ReqRankPanelData()
    {
        ReqHighRankAwards rq = new ReqHighRankAwards();
        rq.Query(ShowRankPanel);
    }
    private void ShowRankPanel(List<AwardPack> awardPackList)
    {
        // Missing data or a missing grid or template logs an error and leaves the list as it was.
        if (awardPackList == null || awardPackList.Count <= 0 || rankGrid == null || rankItem == null)
        {
            Debug.LogError("data or gameobject error");
            return;
        }
        // 删除节点下所有子物体，然后重新生成列表
        GameTool.DeleteGridChild (rankGrid.gameObject);

        for (int i = 0; i < awardPackList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(rankGrid.gameObject, rankItem);
            string titleRank = GetTitleStrById(awardPackList[i].id);
            // Rows whose id yields no title are added to the grid but not activated here.
            if (titleRank != null)
            {
                ActivityItem rankitem = go.GetComponent<ActivityItem>();
                if (rankitem != null)
                {
                    rankitem.InitRankItem(awardPackList[i].awards, titleRank);
                }
                go.SetActive(true);
            }
        }
        rankGrid.Reposition();
        // The grid is repositioned once, after all rows are added.
        _isGetRankData = true;
    }

    private string GetTitleStrById(int id)
    {
        // The id is split into decimal fields: id / 10000 picks the board name, (id / 100) % 100
        // is a sub-index and id % 100 is the rank. Example: 20315 gives board 2, sub-index 3 and
        // rank 15, so the result is board 2's name followed by 3-15. Ids that are not positive, or
        // whose board digit is outside 1 to 7, give null.
        if (id > 0)
        {
            string rankNameTemp1 = GetRankNameByIndex(id / 10000);
            if (rankNameTemp1 != string.Empty)
            {
                int index = (id / 100) % 100;
                int rank = id % 100;
                return rankNameTemp1 + index + "-" + rank;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Unknown indexes return string.Empty, which GetTitleStrById turns into null.
    /// </summary>
    private string GetRankNameByIndex(int index)
    {
        switch (index)
        {
            case 1:
                return  "战力榜";
            case 2:
                return  "竞技榜";
            case 3:
                return  "队伍榜";
            case 4:
                return  "颜值榜";
            case 5:
                return  "角色榜";
            case 6:
                return "钻石榜";
            case 7:
                return "副本榜";
        }
        return string.Empty;
    }

    //节日
    private void ReqHolidayPanelData()
    {
        // Reset so that the next ShowHolidayPanel counts from zero.
        holidayCanGetCount = 0;
        ReqFestivalGift rq = new ReqFestivalGift();
        rq.Query(ShowHolidayPanel);
    }
    private void ShowHolidayPanel(List<AwardPack> awardPackList)
    {
        if (awardPackList == null || awardPackList.Count <= 0)
        {
            Debug.LogError("Get data is null!");
            return;
        }
        if (HolidayList == null || HolidayList.Count <= 0)
        {
            Debug.LogError("holiday item gameObject is null");
            return;
        }
        // Packs map to HolidayList by position, so the list needs at least as many items as there
        // are packs. A pack with no matching Festival config leaves its slot untouched.
        for (int i = 0; i < awardPackList.Count; i++)
        {
            Festival festival = XmlSysConfig.GetXmlListByName<Festival>().Find(a => a.id == awardPackList[i].id);
            if (festival == null || awardPackList[i] == null) { continue; }
            HolidayList[i].InitHolidayItem(festival, awardPackList[i], OnClickHolidayGetAward);
            if (awardPackList[i].status == 1)
            {
                holidayCanGetCount++;
                Global.UserInstance.RedPoint.hasFestivalAward = 1;
            }
        }
        _isGetHolidayData = true;
    }

    // 点击节日奖励按钮
    private void OnClickHolidayGetAward(GameObject go)
    {
        int index = (int)UIEventListener.Get(go).parameter;
        new ReqFestivalGift().ReceiveAward(CallBackGetHolidayAward, index);
    }

    // 节日
    private void CallBackGetHolidayAward(List<Award> list)
    {
        // A successful claim lowers the count. When it reaches zero, the global flag and the
        // holiday tab's red point (key 5) are cleared, and the list is queried again when the
        // popup closes.
        if (list != null && list.Count > 0)
        {
            holidayCanGetCount--;
            if (holidayCanGetCount <= 0)
            {
                Global.UserInstance.RedPoint.hasFestivalAward = 0;
                _redPointBtnDict[5].SetRedPoint(false);
            }
            GlobalManager.instance.messageItemController.Show(list, delegate()
            {
                ReqHolidayPanelData();
            });
        }

        GlobalManager.instance.dataEyeController.ItemGet(list, DataEyeController.ProduceSource.Active_Holiday);
        GlobalManager.instance.dataEyeController.Gain(list, DataEyeController.ProduceSource.Active_Holiday);
    }


    //红点
    private void UpdateRedPointInfo()
    {
        // Only turns red points on. The claim callbacks clear them when their counts reach zero.
        // Tabs missing from the dictionary are skipped.
        if (Global.UserInstance.RedPoint.hasFestivalAward == 1 && _redPointBtnDict.ContainsKey(5))
        {
            _redPointBtnDict[5].SetRedPoint(true);
        }
        if (Global.UserInstance.RedPoint.hasSignIn == 1 && _redPointBtnDict.ContainsKey(1))
        {
            _redPointBtnDict[1].SetRedPoint(true);
        }
        if (Global.UserInstance.RedPoint.hasSevenDaysAward == 1)
        {
            if (_redPointBtnDict.ContainsKey(3))
            {
                _redPointBtnDict[3].SetRedPoint(true);
            }
        }
        if (Global.UserInstance.RedPoint.hasLevelAward == 1 && _redPointBtnDict.ContainsKey(2))
        {
            _redPointBtnDict[2].SetRedPoint(true);
        }
    }

    public void OnClickTabLevelAward()
    {
        // Acts as if the level tab were clicked: the toggle is set and the parameter forced to
        // activity id 2 before TabOnClick runs.
        GameObject obj = _redPointBtnDict[2].gameObject;
        obj.GetComponent<UIToggle>().Set(true);
        UIEventListener.Get(obj).parameter = 2;
        TabOnClick(obj);
    }

    public void OnClickGetLevelAward()
    {
        // Claims level pack 10 directly and uses the same callback as a normal level claim.
        new ReqLevelAwards().ReceiveAward(CallBackLevelGetAward, 10);
    }

    public void OnClickCloseActivityPanel()
    {
        ClickBack();
    }

    //活动面板进入时间和结束时间
    public static string getTime(long _time, bool hasYear)
    {
        // 毫秒时间戳
        long _t = _time;
        // TimeZone为c#的方法
        var start = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending four zeros multiplies the millisecond value by 10,000, which turns it into
        // 100-nanosecond ticks. Example: 1500 ms becomes 15000000 ticks, 1.5 seconds after the
        // epoch converted to local time.
        long lTime = long.Parse(_t + "0000");
        System.TimeSpan toNow = new System.TimeSpan(lTime);

        DateTime dtResult = start.Add(toNow);

        // The two localized format keys differ by whether the year is included.
        string dataFormat = hasYear ? "date:format:3" : "date:format:4";
        return dtResult.ToString(LocalizationManager.GetInstance.Get(dataFormat));
    }

    /// <summary>
    /// 等级奖励和节日有已领取也需要排序列表
    /// </summary>
    /// <param name="awardPackList"></param>
    private void SortAwardPackList(List<AwardPack> awardPackList)
    {
        //冒泡排序，0未开启在前
        int length = awardPackList.Count - 1;
        // Bubble sort by ascending status. Status 0 is raised to 3 for the sort so that unopened
        // packs sink to the end. Swaps happen only on a strictly smaller status, so equal statuses
        // keep server order. Example: statuses [0,1,2] end as [1,2,0]. The AwardPack objects
        // themselves are changed during the sort.
        for (int i = 0; i < length; i++)
        {
            for (int j = length; j > i; j--)
            {
                if (awardPackList[j].status == 0)
                {
                    awardPackList[j].status = 3;
                }
                if (awardPackList[j - 1].status == 0)
                {
                    awardPackList[j - 1].status = 3;
                }
                if (awardPackList[j].status < awardPackList[j - 1].status)
                {
                    AwardPack obj_add = awardPackList[j];
                    awardPackList[j] = awardPackList[j - 1];
                    awardPackList[j - 1] = obj_add;
                }
            }
        }
        // After sorting, each pack holding 3 is set back to 0.
        for (int i = 0; i < length + 1; i++)
        {
            if (awardPackList[i].status == 3)
            {
                awardPackList[i].status = 0;
            }
        }
    }

    //int 转颜色
    private static Color ShowColor(int value)
    {
        Color c;
        // Example: 66051 = 1*65536 + 2*256 + 3 gives r 1, g 2 and b 3. Each channel is then
        // divided by 256, so 255 maps to about 0.996.
        int b = value % 256;
        int g = (value / 256) % 256;
        int r = (value / 256) / 256;
        c = new Color(r / 256f, g / 256f, b / 256f);
        return c;
    }
}
