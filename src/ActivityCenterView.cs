/*
 * Builds the activity-centre window: a column of tabs, one per active activity control, where each
 * tab swaps in a content panel and fills it from server data. InitView filters and sorts the
 * controls, builds the tabs and their red dots, then requests the full activity snapshot.
 * CallBackGetFullActivityData stores that snapshot in _activityInfo and opens the first tab. Every
 * tab click, and every later OnEnable, goes through ShowPanel, which sends an activity id to its
 * own fill routine. Claim and buy handlers send a request whose callback patches _activityInfo,
 * redraws the panel and syncs the matching global red-point flag and tab dot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ActivityCenterView : EasyBaseView<ActivityCenterController>
{
    #region 公共数据导入

    /// <summary>
    /// Set to the view instance each time InitView runs, so other code can reach the live view.
    /// </summary>
    public static ActivityCenterView Ins;
    public GameObject tabGrid;
    public GameObject tabItem;
    /// <summary>
    /// Activity id to the tab button built for it in SetTab; the red-dot code in every section
    /// reads tabs from here by id.
    /// </summary>
    private SafeDict<int, GameObject> _goTabList;
    /// <summary>
    /// Activity id to content panel, filled by SetPanelData. Ids 20 and 21 share Panel_ChargeGet,
    /// and ids 22 and 23 share panel_DiamondGet, so each pair is told apart by a mode field rather
    /// than by panel.
    /// </summary>
    private SafeDict<int, GameObject> _goPanelDict;
    /// <summary>
    /// Holds the activity id of the open tab, not its position in the tab list, so OnEnable can
    /// pass it straight back to ShowPanel.
    /// </summary>
    private int _currentTabIndex;

    /// <summary>
    /// Only controls with vtype 2 that are active; after InitView this list is in display order,
    /// red-dot tabs first and then by vorder.
    /// </summary>
    private List<ActivityControl> _activityControl;
    private SafeDict<int, string> _tabIconNameDict;
    /// <summary>
    /// Ids of tabs whose global red-point flag is 1, rebuilt by GetHasRedpointTab and read only by
    /// SortTabRankByRedPoint.
    /// </summary>
    private List<int> _hasRedpointTab = new List<int>();

    #endregion

    #region 开服基金

    public GameObject openFundsPanel;
    public GameObject openFundsGrid;
    public GameObject openFundsItem;
    public GameObject openFundsBuyBtn;
    public GameObject openFundsTabSelfGet;
    public GameObject openFundsTabserverGet;
    public GameObject selfLabel;
    public GameObject serverLabel;
    public UILabel lbBuyCount;
    public UILabel lbDescribe;
    /// <summary>
    /// Shared snapshot of all activity state; claim callbacks patch single fields of it in place
    /// instead of fetching it again.
    /// </summary>
    private FullActivityInfo _activityInfo = new FullActivityInfo();
    private List<AwardPack> _selfFundPackList = new List<AwardPack>();
    private List<AwardPack> _serverFundPackList = new List<AwardPack>();
    private GameObject _currentTab;
    /// <summary>
    /// Number of self-fund packs that are reached but not yet received; reset in GetOpenFundsData
    /// and counted up in GetFundData.
    /// </summary>
    private int _selAwardGetCount;
    /// <summary>
    /// Same count as _selAwardGetCount, for the server-wide fund packs.
    /// </summary>
    private int _serverAwardGetCount;
    /// <summary>
    /// Sum of award amounts in self-fund packs already received, shown with its remainder from
    /// 10000 in lbDescribe.
    /// </summary>
    private int _getGemCount;
    #endregion

    #region 充值有礼

    public GameObject chargeAwardPanel;
    public GameObject chargeAwardGrid;
    public GameObject chargeAwardItem;
    public UILabel chargeAwardTime;
    private List<AwardPack> chargeAwardPackList = new List<AwardPack>();

    #endregion

    #region 消费返利

    public GameObject spendAwardPanel;
    public UIGrid spendAwardGrid;
    public GameObject spendAwardItem;
    public UILabel spendAwardTime;
    private List<AwardPack> spendAwardPackList = new List<AwardPack>();

    #endregion

    #region 充值精品

    public GameObject chargeShowPanel;
    public GameObject chargeShowGrid;
    public GameObject chargeShowItem;
    private List<Mall> chargeShowMallList = new List<Mall>();

    #endregion

    #region 精英登场

    public GameObject newRoleShowPanel;
    public UILabel RTitleLabel;
    public UILabel RFightingLabel;
    public UILabel RPhaseLabel;
    public UILabel RClassLabel;
    public UILabel RStarLabel;
    public UISprite RStar;
    public UISprite RClass;
    public UILabel RIntroduceLabel;
    public UILabel RSpecialLabel;
    public UILabel RRoleNameLabel;
    public UISprite RElementIcon;
    public UISprite RClassIcon;
    public GameObject GotoMouldBtnRight;
    public UILabel GotoMouldTextRight;
    public Transform RoleShowPos;
    public RoleConfig roleConfig;
    public Camera showCamera;
    public GameObject henshinModelPos;
    GameObject _frontModelObj;
    GameObject _backModelObj;

    #endregion

    #region 欢乐热度

    public GameObject gameHotPanel;
    public UILabel HTimeLabel;
    public UILabel HTotalHotLabel;
    public UILabel HCountDownTimeLabel;
    public UILabel HDiscLabel;
    public GameObject ChanelBaidu;
    public GameObject ChanelWeibo;
    public GameObject ChanelWeChat;
    public GameObject ChanelQzone;
    public GameObject OfficialTieba;
    public UILabel OfficialQGroud;
    public UILabel CustomerServiceQQ;
    public ActivityItem HotAwardItem;

    #endregion

    #region VIP专享

    public GameObject vipAwardPanel;
    public ActivityItem vipItemTop;
    public ActivityItem vipItemBottom;
    Vip _vipInfo;
    AwardPack _vipCurrentAward;
    AwardPack _vipNextAward;

    #endregion

    #region 掉落翻倍

    public GameObject dropItemDoublePanel;
    public UILabel dropActivityTime;
    public GameObject dropBtnToFB;
    private bool hadLookDropActivity = true;
    #endregion

    #region 兑换特权

    public GameObject exchangeItemPanel;
    public UILabel ExchangeTimeLabel;
    public List<PropItem> FundsAwardItems;
    public GameObject GotoTransBtn;
    public UILabel ExchangeDescription;
    public GameObject exchangeGrid;
    public GameObject exchangeitemPrefab;
    private List<string> _countList = new List<string>();
    private List<Award> _resultAwards = new List<Award>();

    #endregion

    #region 充值回馈
    public GameObject Panel_ChargeGet;
    public List<AwardPack> awardList_chargeGet = null;
    public UIGrid grid_chargeGet;
    public GameObject item_chargeGet;
    public UILabel label_chagetTime;
    public UILabel label_descChargeGet;
    /// <summary>
    /// Mode flag for the shared charge panel: true while tab 20 is open, false while tab 21 is
    /// open; GetAwardCallBack uses it to redraw the right mode.
    /// </summary>
    private bool tmpType = false;
    public UIScrollView scrollview_ChargeGet;

    public List<AwardPack> awardList_sign = null;

    #endregion

    #region 钻石折扣

    public GameObject panel_DiamondGet;
    public UIGrid grid_diamond;
    public GameObject item_diamond;
    public UILabel label_vip;
    public UILabel label_afterPrice;
    public UILabel label_beforePrice;
    public UILabel label_buyTimes;
    public UILabel label_diaomnTimes;
    public UILabel label_descDiamond;
    public List<Award> awardList_01 = null;
    public ActivityInfo activityInfo_01;
    /// <summary>
    /// Mode flag for the shared diamond panel: false for tab 22 (pool 1), true for tab 23 (pool 2);
    /// it picks the pool, the draw type and the price source.
    /// </summary>
    bool isRepeate = false;

    public List<Award> awardList_02 = null;
    public ActivityInfo activityInfo_02;

    #endregion

    #region

    public GameObject InvitationPanel;
    public GameObject InputInvitation;
    public GameObject MyInvitationInfo;
    public GameObject BtnConfirm;
    public GameObject BtnInvitationed;
    public GameObject BtnInvitationRankList;
    public GameObject InvitationedPanel;
    public GameObject InvitationRankListPanel;
    public GameObject InvitationAwardsGrid;
    public GameObject InvitationAwardItem;
    public List<GameObject> RankListItems;
    public GameObject InvitationedGrid;
    public GameObject InvitationedItem;
    public UILabel InvitationDescLabel;

    /// <summary>
    /// Filled by CallBackAwardList and rendered only when InitInvitationPanel runs.
    /// </summary>
    private List<AwardPack> _invitationAwardPacks = null;
    private PlayerInviteInfo _ownerInfo;
    /// <summary>
    /// Own invite code from CallBackMyCode, substituted into the description label.
    /// </summary>
    private string _myCode;

    #endregion

    /// <summary>
    /// Runs the tab setup in a fixed order. The controls must be sorted by vorder before the
    /// red-dot sort so that red-dot tabs bubble to the front of an already ordered list. Tabs must
    /// exist before SetTabRedPoint looks them up by id. The panel and icon tables must be filled
    /// before SetTab, which skips ids with no icon and links only ids that have a panel.
    /// </summary>
    public override void InitView()
    {
        Ins = this;
        _activityControl =
            UserInstance.instance.playerExtra.activityList.Where(a => a.vtype == 2 && a.isActive).ToList();
        if (_activityControl == null)
        {
            Debug.LogError("_activityControl == null");
            return;
        }

        SetPanelData();
        SetTabNameAndIconNameData();
        SortTabRankByOrder();
        GetHasRedpointTab();
        SortTabRankByRedPoint();
        SetTab();
        SetTabRedPoint();
        // The first panel is not drawn here; it is drawn when this snapshot arrives.
        new ReqActivity().QueryFullActivity(CallBackGetFullActivityData);
    }

    /// <summary>
    /// Stores the snapshot both here and on playerExtra, the copy that OnEnable reloads later. It
    /// then opens the first tab in the sorted list, so at least one active control must exist.
    /// </summary>
    void CallBackGetFullActivityData(FullActivityInfo info)
    {
        if (info == null)
        {
            Debug.LogError("FullActivityInfo is null");
            return;
        }
        _activityInfo = info;
        UserInstance.instance.playerExtra.fullActivityInfo = _activityInfo;
        int startTabIndex = _activityControl[0].id;             //获取第一次加载的标签页的Id数据
        _currentTabIndex = startTabIndex;

        Debug.Log("id is " + startTabIndex + "   name is "+ _activityControl[0].name) ;
        ShowPanel(startTabIndex);
    }

    #region 公共方法

    /// <summary>
    /// Registers each content panel under its activity id, skipping panels not assigned in the
    /// scene. SafeDict.Add is called once per id, so a second call on the same instance would add
    /// the same keys again.
    /// </summary>
    void SetPanelData()
    {
        if (_goPanelDict == null)
        {
            _goPanelDict = new SafeDict<int, GameObject>();
        }
        if (openFundsPanel != null) // 9:开服基金
        {
            _goPanelDict.Add(9, openFundsPanel);
        }
        if (chargeAwardPanel != null) // 11:充值有礼
        {
            _goPanelDict.Add(11, chargeAwardPanel);
        }
        if (newRoleShowPanel != null) // 15:精英登场
        {
            _goPanelDict.Add(15, newRoleShowPanel);
        }
        if (gameHotPanel != null) // 16:欢乐热度
        {
            _goPanelDict.Add(16, gameHotPanel);
        }
        if (vipAwardPanel != null) // 14:VIP专享
        {
            _goPanelDict.Add(14, vipAwardPanel);
        }
        if (exchangeItemPanel != null) // 18:兑换特权
        {
            _goPanelDict.Add(18, exchangeItemPanel);
        }
        if (chargeShowPanel != null)     // 13:充值福利
        {
            _goPanelDict.Add(13, chargeShowPanel);
        }
        if (dropItemDoublePanel != null) // 17:掉落翻倍
        {
            _goPanelDict.Add(17, dropItemDoublePanel);
        }
        if (InvitationPanel != null) //19:邀请奖励
        {
            _goPanelDict.Add(19, InvitationPanel);
        }
        if (spendAwardPanel != null) // 12: 消费返利
        {
            _goPanelDict.Add(12, spendAwardPanel);
        }
        if (Panel_ChargeGet != null) //20:充值回馈
        {
            _goPanelDict.Add(20, Panel_ChargeGet);
        }
        // Tab 21 deliberately reuses the panel of tab 20; InitChargeData switches text and list by
        // mode.
        if (Panel_ChargeGet != null) //21:天天有礼
        {
            _goPanelDict.Add(21, Panel_ChargeGet);
        }
        if (panel_DiamondGet != null) //23:人间模式
        {
            _goPanelDict.Add(23, panel_DiamondGet);
        }
        // Tab 22 reuses the panel of tab 23; isRepeate decides which pool and prices are shown.
        if (panel_DiamondGet != null) //22:仙境模式
        {
            _goPanelDict.Add(22, panel_DiamondGet);
        }
    }

    /// <summary>
    /// Sprite names for each tab icon. An id missing from this table gets no tab at all in SetTab,
    /// so a new activity needs an entry here as well as a panel.
    /// </summary>
    void SetTabNameAndIconNameData()
    {
        if (_tabIconNameDict == null)
        {
            _tabIconNameDict = new SafeDict<int, string>();
        }
        _tabIconNameDict.Add(9, "基金");
        _tabIconNameDict.Add(11, "recharge2_icon");
        _tabIconNameDict.Add(12, "consume_icon");
        _tabIconNameDict.Add(20, "recharge2_icon");
        _tabIconNameDict.Add(21, "recharge2_icon");
        _tabIconNameDict.Add(13, "充值福利");
        _tabIconNameDict.Add(15, "role_icon");
        _tabIconNameDict.Add(16, "heat_icon");
        _tabIconNameDict.Add(14, "vip");
        _tabIconNameDict.Add(17, "double_icon");
        _tabIconNameDict.Add(18, "exchange_icon");
        _tabIconNameDict.Add(19, "邀请奖励");
        _tabIconNameDict.Add(22, "recharge3_icon");
        _tabIconNameDict.Add(23, "recharge3_icon");
    }

    private bool _initViewFirst = true;
    /// <summary>
    /// Unity calls OnEnable when the view first activates, before the snapshot exists, so the first
    /// call is skipped and InitView handles the first load. Later re-enables reload the cached
    /// snapshot from playerExtra and redraw whichever tab was open.
    /// </summary>
    void OnEnable()
    {
        if (_initViewFirst)
        {
            _initViewFirst = false;
            return;
        }
        _activityInfo = UserInstance.instance.playerExtra.fullActivityInfo;
        Debug.Log("_currentTabIndex :" + _currentTabIndex);
        ShowPanel(_currentTabIndex);
    }

    /// <summary>
    /// Replaces the list with a copy ordered by ascending vorder; an empty or missing list is
    /// logged and left as it is.
    /// </summary>
    void SortTabRankByOrder()
    {
        if (_activityControl == null || _activityControl.Count <= 0)
        {
            Debug.LogError("null");
            return;
        }
        int maxIndex = _activityControl.Count - 1;
        _activityControl =
            (_activityControl.OrderBy(a => a.vorder)).ToList();
    }

    /// <summary>
    /// Bubbles every red-dot tab toward the front: for each i, j walks down from the last index and
    /// swaps item j with j-1 whenever item j has a red dot. Example with ids [9, 11, 12] and a dot
    /// only on 12: at i=0, j=2 swaps to [9, 12, 11] and j=1 swaps to [12, 9, 11]; at i=1, 11 has no
    /// dot, so the result is [12, 9, 11].
    /// </summary>
    void SortTabRankByRedPoint()
    {
        if (_activityControl == null || _activityControl.Count <= 0)
        {
            Debug.LogError("null");
            return;
        }
        int tmpIndex = _activityControl.Count - 1;            
        for (int i = 0; i < tmpIndex; i++)
        {
            for (int j = tmpIndex; j > i; j--)
            {
                // List.Find returns 0 when no element matches, so comparing with 0 works as a
                // membership test for positive ids.
                if (_hasRedpointTab.Find(a => a == _activityControl[j].id) > 0)
                {
                    ActivityControl temp = _activityControl[j];
                    _activityControl[j] = _activityControl[j - 1];
                    _activityControl[j - 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Builds one tab per control in list order, so the sort order becomes the on-screen order.
    /// Each tab holds its activity id as its click parameter, which OnClickTab reads back.
    /// </summary>
    void SetTab()
    {
        if (_goTabList == null)
        {
            _goTabList = new SafeDict<int, GameObject>();
        }
        for (var i = 0; i < _activityControl.Count; i++)
        {
            string iconName;
            if (!_tabIconNameDict.TryGetValue(_activityControl[i].id, out iconName))
            {
                continue;
            }
            GameObject tab = NGUITools.AddChild(tabGrid, tabItem);
            tab.transform.FindChild("TabName_Label").GetComponent<UILabel>().text = _activityControl[i].name;
            tab.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = iconName;
            UIEventListener.Get(tab).onClick = OnClickTab;
            UIEventListener.Get(tab).parameter = _activityControl[i].id;

            UIToggledObjects tog = tab.GetComponent<UIToggledObjects>();
            // UIToggledObjects shows the tab's Front highlight and its content panel when the tab
            // is toggled on; tabs with no registered panel get neither.
            if (tog != null && _goPanelDict.ContainsKey(_activityControl[i].id) && _goPanelDict[_activityControl[i].id] != null)
            {
                tog.activate.Add(tab.transform.FindChild("Front").gameObject);
                tog.activate.Add(_goPanelDict[_activityControl[i].id]);
            }
            tab.SetActive(true);
            _goTabList.Add(_activityControl[i].id, tab);
        }
        // Repositions the grid only after every tab is added, so the layout covers the final tab
        // count.
        tabGrid.GetComponent<UIGrid>().Reposition();
        tabGrid.GetComponent<UIGrid>().enabled = true;
    }

    /// <summary>
    /// 产生有小红点动态的标签ID的集合
    /// </summary>
    void GetHasRedpointTab()
    {
        // Clears the list before refilling it, so repeated calls do not leave duplicate ids
        // behind.
        if (_hasRedpointTab == null)
        {
            _hasRedpointTab = new List<int>();
        }
        else
        {
            _hasRedpointTab.Clear();
        }

        if (Global.UserInstance.RedPoint.hasFundAward == 1)
        {
            _hasRedpointTab.Add(9);
        }
        if (Global.UserInstance.RedPoint.hasTotalChargeAward == 1)
        {
            _hasRedpointTab.Add(11);
        }
        if (Global.UserInstance.RedPoint.hasTotalCostAward == 1)
        {
            _hasRedpointTab.Add(12);
        }
        if (Global.UserInstance.RedPoint.hasVipDaliyAward == 1)
        {
            _hasRedpointTab.Add(14);
        }
        if (Global.UserInstance.RedPoint.newDropActivity == 1)
        {
            _hasRedpointTab.Add(17);
        }
        if (Global.UserInstance.RedPoint.hasNewRoleAward == 1)
        {
            _hasRedpointTab.Add(15);
        }
        if (Global.UserInstance.RedPoint.hasHotValueAward == 1)
        {
            _hasRedpointTab.Add(16);
        }
        if (Global.UserInstance.RedPoint.hasExchangeAward == 1)
        {
            _hasRedpointTab.Add(18);
        }
        if (Global.UserInstance.RedPoint.hasInvitationAward == 1)
        {
            _hasRedpointTab.Add(19);
        }
        if (Global.UserInstance.RedPoint.hasFairlyBag == 1)
        {
            _hasRedpointTab.Add(22);
        }
        if (Global.UserInstance.RedPoint.hasPeopleBag == 1)
        {
            _hasRedpointTab.Add(23);
        }
        if (Global.UserInstance.RedPoint.hasChargeSign == 1)
        {
            _hasRedpointTab.Add(21);
        }
        if (Global.UserInstance.RedPoint.hasChargeGet == 1)
        {
            _hasRedpointTab.Add(20);
        }
    }

    /// <summary>
    /// Turns dots on only, for tabs whose global flag is 1; it never switches a dot off. Flags 22
    /// and 23 are not read here, although GetHasRedpointTab uses them for sorting.
    /// </summary>
    void SetTabRedPoint()
    {
        List<GameObject> list = new List<GameObject>();
        if (Global.UserInstance.RedPoint.hasFundAward == 1)
        {
            GameObject tabbtn = _goTabList[9];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasTotalChargeAward == 1)
        {
            GameObject tabbtn = _goTabList[11];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasTotalCostAward == 1)
        {
            GameObject tabbtn = _goTabList[12];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasVipDaliyAward == 1)
        {
            GameObject tabbtn = _goTabList[14];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.newDropActivity == 1)
        {
            GameObject tabbtn = _goTabList[17];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasNewRoleAward == 1)
        {
            GameObject tabbtn = _goTabList[15];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasHotValueAward == 1)
        {
            GameObject tabbtn = _goTabList[16];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasExchangeAward == 1)
        {
            GameObject tabbtn = _goTabList[18];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasInvitationAward == 1)
        {
            GameObject tabbtn = _goTabList[19];

            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }

        if (Global.UserInstance.RedPoint.hasChargeGet == 1)
        {
            GameObject tabbtn = _goTabList[20];
            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        if (Global.UserInstance.RedPoint.hasChargeSign == 1)
        {
            GameObject tabbtn = _goTabList[21];
            if (tabbtn != null)
            {
                list.Add(tabbtn);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            list[i].GetComponent<UIButton>().SetRedPoint(true);  
        }
    }

    /// <summary>
    /// Reads back the activity id stored as the tab's parameter in SetTab, remembers it for
    /// OnEnable, and draws that panel.
    /// </summary>
    void OnClickTab(GameObject go)
    {
        int type = (int)UIEventListener.Get(go).parameter;
        _currentTabIndex = type;
        ShowPanel(type);
    }

    /// <summary>
    /// Dispatches an activity id to the routine that fills its panel. Ids with no case, such as an
    /// unknown activity, draw nothing.
    /// </summary>
    void ShowPanel(int id)
    {
        // Once the drop-double activity has been seen (flag 0), its tab dot is cleared on every
        // panel switch.
        if (Global.UserInstance.RedPoint.newDropActivity == 0)
        {
            RefleshDropActivityRedPoint();
        }
        switch (id)
        {
            case 9:
                GetOpenFundsData();
                break;
            case 11:
                ShowChargeAwardPanel();
                break;
            case 12:
                ShowSpendPanel();
                break;
            case 14:
                InitVipAwardPanel(_activityInfo);
                break;
            case 15:
                InitRoleShowData(_activityInfo);
                break;
            case 16:
                InitGameHotPanel(_activityInfo);
                break;
            case 18:
                GetExchangeData(_activityInfo);
                break;
            case 13:
                InitChargeShowPanel();
                break;
            case 17:
                InitDropItemDoublePanel();
                break;
            case 19:
                GetInvitationData();
                break;
            case 20:
                ShowChargePanel();
                break;
            case 21:
                InitChargeSign();
                break;
            case 22:
                InitDaimonGetNonRepeat();
                break;
            case 23:
                InitDaimonGetRepeat();
                break;
        }
    }

    #endregion

    #region 开服基金

    /// <summary>
    /// Both fund lists are rebuilt in one pass, and the counters are zeroed first because
    /// GetFundData only ever adds to them. The panel always opens on the self-fund list.
    /// </summary>
    void GetOpenFundsData()
    {
        _getGemCount = 0;
        _selAwardGetCount = 0;
        _serverAwardGetCount = 0;
        _selfFundPackList = GetFundData(_activityInfo, 9);
        _serverFundPackList = GetFundData(_activityInfo, 10);
        ShowOpenFundsPanel(_activityInfo, _selfFundPackList);
    }

    /// <summary>
    /// Builds one pack per award config of the given type: 9 is the self fund and 10 the server
    /// fund. Status 0 means not reached, 1 reached but not received, 2 received. Packs stay at 0
    /// until the fund is bought, whatever the level.
    /// </summary>
    List<AwardPack> GetFundData(FullActivityInfo info, int awardConfType)
    {
        List<AwardPack> awardPackList = new List<AwardPack>();
        List<AwardConfig> awardList = info.list.Where(a => a.type == awardConfType).ToList();
        for (int i = 0; i < awardList.Count; i++)
        {
            AwardPack awardPack = new AwardPack();
            List<Award> awards = GoodsAttribute.stringToAwardList(awardList[i].lootInfo);
            // Picks the received-levels list that matches the fund type; with no pf record nothing
            // counts as received.
            List<int> receiveLevels = info.pf != null
                ? (awardConfType == 9 ? info.pf.receiveSelfLevels : info.pf.receiveServerLevels)
                : null;

            awardPack.awards = awards;
            awardPack.id = awardList[i].subType;
            awardPack.status = 0;
            if (info.baughtFund)
            {
                if (receiveLevels != null
                    && info.pf != null
                    && receiveLevels.Find(a => a == awardList[i].subType) > 0)
                {
                    awardPack.status = 2;
                    if(awardConfType == 9)
                    { 
                        for (int j = 0; j < awards.Count; j++)
                        {
                            _getGemCount += awards[j].num;
                        }
                    }
                }
                else
                {
                    // Self-fund tiers are reached by player level, server-fund tiers by the
                    // server-wide number of fund buyers. For example, with subType 30 and level
                    // 35, the pack becomes status 1.
                    int reached = awardConfType == 9 ? UserInstance.UserData.level : info.serverBaughtFundCount;
                    awardPack.status = reached >= awardList[i].subType ? 1 : 0;
                }
                if (awardPack.status == 1)
                {
                    // The ternary only exists to bump the counter for the matching fund type; the
                    // value stored in t is not used.
                    int t = awardConfType == 9 ? _selAwardGetCount++ : _serverAwardGetCount++;
                }
            }
            awardPackList.Add(awardPack);
        }

        return awardPackList;
    }

    /// <summary>
    /// Draws the self-fund view and syncs three dots from the counters: the self sub-tab, the
    /// server sub-tab, and the fund tab together with its global flag, which is set if either list
    /// has a claimable pack.
    /// </summary>
    void ShowOpenFundsPanel(FullActivityInfo info, List<AwardPack> awardPackList)
    {
        _currentTab = openFundsTabSelfGet;
        lbBuyCount.text = GetBuyCountStr(info.serverBaughtFundCount);
        // Shows the received gem sum and its remainder from 10000 through a localised template.
        lbDescribe.text = LocalizationManager.GetInstance.Get("activity:fund:remain",_getGemCount,10000-_getGemCount);
        UIEventListener.Get(openFundsTabSelfGet).onClick = OnClickTopTab;
        UIEventListener.Get(openFundsTabserverGet).onClick = OnClickTopTab;

        openFundsTabSelfGet.GetComponent<UIButton>().SetRedPoint(_selAwardGetCount > 0);
        openFundsTabserverGet.GetComponent<UIButton>().SetRedPoint(_serverAwardGetCount > 0);
        GameObject fund = _goTabList[9];
        if (fund != null)
        {
            fund.GetComponent<UIButton>().SetRedPoint(_selAwardGetCount > 0 || _serverAwardGetCount > 0);
        }
        Global.UserInstance.RedPoint.hasFundAward = (_selAwardGetCount > 0 || _serverAwardGetCount > 0) ? 1 : 0;
        SetBuyBtnStatus(info.baughtFund);

        string title = LocalizationManager.GetInstance.Get("activity:fund:limitLevel");
        ShowPanelAwardList(awardPackList, title, OnClickSelfFundGetAward);
    }

    /// <summary>
    /// Zero-pads a count to five digits. For example 42: 42/10 is 4, which is above 0, so it
    /// returns "000"+"42" = "00042". Counts of 10000 or more are returned unpadded.
    /// </summary>
    static string GetBuyCountStr(int count)
    {
        if (count / 10000 > 0)
        {
            return count.ToString();
        }
        if (count / 1000 > 0)
        {
            return "0" + count;
        }
        if (count / 100 > 0)
        {
            return "00" + count;
        }
        if (count / 10 > 0)
        {
            return "000" + count;
        }
        return "0000" + count;
    }

    /// <summary>
    /// Clears the shared fund grid and refills it in three passes, so claimable packs (1) come
    /// first, then unreached ones (0), then received ones (2). An empty or null list returns early
    /// and leaves the old items in place.
    /// </summary>
    void ShowPanelAwardList(IList<AwardPack> list,string title,UIEventListener.VoidDelegate onclickEvent)
    {
        if (list == null || list.Count <= 0)
        {
            return;
        }
        GameTool.DeleteGridChild(openFundsGrid);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].status == 1)
            {
                CreatOpenFundsAwardItem(list[i], title, onclickEvent);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].status == 0)
            {
                CreatOpenFundsAwardItem(list[i], title, onclickEvent);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].status == 2)
            {
                CreatOpenFundsAwardItem(list[i], title, onclickEvent);
            }
        }
        UIGrid grid = openFundsGrid.GetComponent<UIGrid>();
        if (grid == null)
        {
            return;
        }
        grid.Reposition();
        // The scroll view is expected on the grid's parent; its position is reset so the list
        // starts from the top after a refill.
        UIScrollView sv = grid.transform.parent.GetComponent<UIScrollView>();
        if (sv != null)
        {
            sv.ResetPosition();
        }
    }

    void CreatOpenFundsAwardItem(AwardPack awardPack,string title,UIEventListener.VoidDelegate onclickEvent)
    {
        if (openFundsGrid == null || openFundsItem == null)
        {
            return;
        }
        // Puts the pack's tier number in place of the |tag| token in the localised title, so each
        // row shows its own level or buyer count.
        title = title.Replace("|tag|", awardPack.id.ToString());
        GameObject goItem = NGUITools.AddChild(openFundsGrid, openFundsItem);
        ActivityItem item = goItem.GetComponent<ActivityItem>();
        if (item != null)
        {
            item.InitItem(title, string.Empty, string.Empty, awardPack, onclickEvent);
        }
        goItem.SetActive(true);
    }

    /// <summary>
    /// The buy click handler is attached only when the fund has not been bought; the sprites switch
    /// between a bought and a buy-now look in both cases.
    /// </summary>
    void SetBuyBtnStatus(bool status)
    {
        if (!status)
        {
            UIEventListener.Get(openFundsBuyBtn).onClick = OnClickBuyFundsBtn;
        }
        openFundsBuyBtn.GetComponent<UISprite>().spriteName = status ? "button_01" : "button_2";
        openFundsBuyBtn.GetComponent<UIButton>().normalSprite = status ? "button_01" : "button_2";
        openFundsBuyBtn.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = status ? "have to buy" : "buy now";
    }

    void OnClickBuyFundsBtn(GameObject go)
    {
        new ReqActivity().BuyFund(CallBackBuyFunds);
    }

    void OnClickSelfFundGetAward(GameObject go)
    {
        var order = (int)UIEventListener.Get(go).parameter;
        new ReqActivity().ReceiveSelfFund(CallBackGetSelfFund, order);
    }

    void OnClickSeverFundGetAward(GameObject go)
    {
        var id = (int)UIEventListener.Get(go).parameter;
        new ReqActivity().ReceiveServerFund(CallBackGetServerFund, id);
    }

    /// <summary>
    /// Switches between the self and server fund lists. SetTopTabStatus must run before _currentTab
    /// is updated, because it compares against and restyles the previous tab.
    /// </summary>
    void OnClickTopTab(GameObject go)
    {
        SetTopTabStatus(go);
        string title = (go == openFundsTabSelfGet)
            ? LocalizationManager.GetInstance.Get("activity:fund:limitLevel")
            : LocalizationManager.GetInstance.Get("activity:fund:limitBuyer");
        var list = (go == openFundsTabSelfGet)
            ? _selfFundPackList
            : _serverFundPackList;
        var fun = (go == openFundsTabSelfGet)
            ? (UIEventListener.VoidDelegate) OnClickSelfFundGetAward
            : OnClickSeverFundGetAward;
        ShowPanelAwardList(list, title, fun);
        _currentTab = go;
    }

    /// <summary>
    /// Restyles tabs on a switch: the new tab grows to height 33 and the previous one shrinks to
    /// 28, and their label colours are swapped. Clicking the tab that is already current does
    /// nothing.
    /// </summary>
    void SetTopTabStatus(GameObject go)
    {
        if (_currentTab == go)
        {
            return;
        }
        go.GetComponent<UISprite>().height = 33;
        _currentTab.GetComponent<UISprite>().height = 28;
        UILabel preLabel = go.transform.FindChild("Label").GetComponent<UILabel>();
        UILabel newLabel = _currentTab.transform.FindChild("Label").GetComponent<UILabel>();
        Color tmp = preLabel.color;
        preLabel.color = newLabel.color;
        newLabel.color = tmp;
    }

    /// <summary>
    /// The server returns a fresh snapshot after buying; the self tab is restyled and the whole
    /// fund panel is redrawn from it, which also resets _currentTab to the self tab.
    /// </summary>
    void CallBackBuyFunds(FullActivityInfo info)
    {
        _activityInfo = info;
        GlobalManager.instance.msgToastController.Show("成功购买基金");
        SetTopTabStatus(openFundsTabSelfGet);
        GetOpenFundsData();
    }

    /// <summary>
    /// Only the fund record is replaced; GetOpenFundsData then rebuilds both lists and all fund
    /// dots.
    /// </summary>
    void CallBackGetSelfFund(PlayerFund playerFund, List<Award> list)
    {
        _activityInfo.pf = playerFund;
        GetOpenFundsData();
        GlobalManager.instance.messageItemController.Show(list);
    }

    /// <summary>
    /// Rebuilds only the server list and redraws it under the buyer title.
    /// </summary>
    void CallBackGetServerFund(PlayerFund playerFund, List<Award> list)
    {
        _activityInfo.pf = playerFund;
        _serverFundPackList = GetFundData(_activityInfo, 10);
        string title = LocalizationManager.GetInstance.Get("activity:fund:limitBuyer");
        ShowPanelAwardList(_serverFundPackList, title, OnClickSeverFundGetAward);
        GlobalManager.instance.messageItemController.Show(list);
    }

    #endregion

    #region 充值有礼

    /// <summary>
    /// The name passed to SetTimeByName must match the control's trimmed name exactly, or the label
    /// shows the epoch date.
    /// </summary>
    void ShowChargeAwardPanel()
    {
        chargeAwardPackList = GetChargeAwardPackList(_activityInfo, 11);
        InitChargeAwardPanel();
        chargeAwardTime.text = SetTimeByName("充值有礼");
    }

    /// <summary>
    /// Builds charge-reward tiers: subType is the total charge needed. A tier is 1 when reached and
    /// not in receiveChargeLevels, 2 when reached and received, and otherwise 0. The tab dot and
    /// global flag follow whether any tier is claimable.
    /// </summary>
    List<AwardPack> GetChargeAwardPackList(FullActivityInfo info,int awardConfType)
    {
        bool canGet = false;    //判断是否有可以领取的奖品
        List<AwardPack> chargeAwardPackList = new List<AwardPack>();
        List<AwardConfig> tmpChargeAwardList = info.list.Where(a => a.type == awardConfType).ToList();
        for (int i = 0; i < tmpChargeAwardList.Count; i++)
        {
            AwardConfig config = tmpChargeAwardList[i];
            List<int> receiveLevelsList = info.receiveChargeLevels;
            List<Award> awards = GoodsAttribute.stringToAwardList(config.lootInfo);
            AwardPack awardPack = new AwardPack();
            awardPack.awards = awards;
            awardPack.id = config.subType;
            awardPack.status = 0;
            if (info.totalCharge >= config.subType)
            {
                // An empty received list skips the lookup; Find returning 0 means not received.
                if (receiveLevelsList.Count > 0 && receiveLevelsList.Find(a => a == config.subType) > 0)
                {
                    awardPack.status = 2;
                }
                else
                {
                    awardPack.status = 1;
                    canGet = true;
                }
            }
            chargeAwardPackList.Add(awardPack);
        }
        Global.UserInstance.RedPoint.hasTotalChargeAward = canGet ? 1 : 0;
        GameObject tabbtn = _goTabList[11];
        if (tabbtn != null)
        {
            tabbtn.GetComponent<UIButton>().SetRedPoint(canGet);
        }

        // Received tiers are pushed toward the end before the list is shown.
        return SedimentationAwardPack(chargeAwardPackList);
    }

    /// <summary>
    /// Status 0 rows get a button that goes to the charge screen; rows with status 1 or 2 get the
    /// claim handler, which passes the row's id as the tier.
    /// </summary>
    void InitChargeAwardPanel()
    {
        if (chargeAwardPackList == null)
        {
            return;
        }
        GameTool.DeleteGridChild(chargeAwardGrid);
        for (int i = 0; i < chargeAwardPackList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(chargeAwardGrid, chargeAwardItem);
            go.SetActive(true);
            AwardPack pack = chargeAwardPackList[i];

            string name = LocalizationManager.GetInstance.Get("activity:fund:limitDiamond", pack.id);
            ActivityItem item = go.GetComponent<ActivityItem>();
            if (item)
            {
                item.progressText.text = LocalizationManager.GetInstance.Get("activity:fund:diamondProgress",
                    _activityInfo.totalCharge,
                    pack.id);
                if (pack.status == 0)
                {
                    item.InitItemWithName(name, "累计充值", pack, OnClickGotoCharge);
                }
                else
                {
                    item.InitItem(name, string.Empty, string.Empty, pack, OnClickChargeAwardItem);
                }
            }     
        }
        chargeAwardGrid.GetComponent<UIGrid>().Reposition();
    }

    void OnClickGotoCharge(GameObject go)
    {
        ChargeAndVIPController ctr = new ChargeAndVIPController();
        ctr.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
        UIManager.instance.NextMoudle(ctr);
    }

    /// <summary>
    /// The item's parameter is the tier's subType; after the claim, only receiveChargeLevels is
    /// updated locally before the panel is rebuilt.
    /// </summary>
    void OnClickChargeAwardItem(GameObject go)
    {
        int id = (int)UIEventListener.Get(go).parameter;
        new ReqActivity().ReceiveTotalChargeBounus(ReceiveChargeCallback, id);
    }

    void ReceiveChargeCallback(PlayerActivity player, List<Award> list)
    {
        GlobalManager.instance.messageItemController.Show(list);
        _activityInfo.receiveChargeLevels = player.receiveChargeLevels;
        ShowChargeAwardPanel();
    }

    /// <summary>
    /// Moves each received pack (2) forward in place by swapping it with the first later pack that
    /// is not 2. Example [2, 1, 0]: i=0 swaps with index 1 to give [1, 2, 0]; i=1 swaps with index
    /// 2 to give [1, 0, 2]. The input list itself is reordered and returned.
    /// </summary>
    List<AwardPack> SedimentationAwardPack(List<AwardPack> list)
    {
        AwardPack tmp = new AwardPack();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].status == 2)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (list[j].status != 2)
                    {
                        tmp = list[j];
                        list[j] = list[i];
                        list[i] = tmp;
                        break;
                    }
                }
            }
        }
        return list;
    }

    #endregion

    #region 消费返利

    void ShowSpendPanel()
    {
        spendAwardPackList = GetSpendList(_activityInfo, 12);
        InitSpendAwardPanel();
        spendAwardTime.text = SetTimeByName("消费返利");
    }

    /// <summary>
    /// Same tier logic as the charge rewards, but driven by totalCost and receiveCostLevels; it
    /// syncs the spend tab dot and its global flag.
    /// </summary>
    public List<AwardPack> GetSpendList(FullActivityInfo info, int awardConfigType)
    {
        bool canGet = false;    //判断是否有可以领取的奖品
        List<AwardPack> packs = new List<AwardPack>();
        List<AwardConfig> list = info.list.Where(a => a.type == awardConfigType).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            AwardConfig ac = (AwardConfig)list[i];
            List<int> receiveLevelsList = info.receiveCostLevels;

            AwardPack awardPack = new AwardPack();
            List<Award> awards = GoodsAttribute.stringToAwardList(ac.lootInfo);
            awardPack.awards = awards;
            awardPack.id = ac.subType;
            awardPack.status = 0;
            if (info.totalCost >= ac.subType)
            {
                if (receiveLevelsList.Count > 0 && receiveLevelsList.Find(a => a == ac.subType) > 0)
                {
                    awardPack.status = 2;
                }
                else
                {
                    awardPack.status = 1;
                    canGet = true;
                }
            }
            packs.Add(awardPack);
        }
        Global.UserInstance.RedPoint.hasTotalCostAward = canGet ? 1 : 0;
        GameObject tabbtn = _goTabList[12];
        if (tabbtn != null)
        {
            tabbtn.GetComponent<UIButton>().SetRedPoint(canGet);
        }

        return SedimentationAwardPack(packs);
    }

    void OnClickEventCackBack(GameObject go)
    {
        int step = (int)UIEventListener.Get(go).parameter;
        new ReqActivity().ReceiveTotalCostBounus(GetSpendDataCallBack, step);
    }

    /// <summary>
    /// Copies only the returned received-cost levels into the snapshot, then rebuilds the spend
    /// list and its dot.
    /// </summary>
    void GetSpendDataCallBack(PlayerActivity player, List<Award> list)
    {
        GlobalManager.instance.messageItemController.Show(list);
        _activityInfo.receiveCostLevels = player.receiveCostLevels;
        ShowSpendPanel();
    }

    public void OnClickGotoSpend(GameObject go)
    {
        UIManager.instance.NextMoudle(new TenLuckyDrawController());
    }

    public void InitSpendAwardPanel()
    {
        if (spendAwardPackList == null)
        {
            return;
        }
        GameTool.DeleteGridChild(spendAwardGrid.gameObject);
        for (int i = 0; i < spendAwardPackList.Count; i++)
        {
            GameObject itemObj = NGUITools.AddChild(spendAwardGrid.gameObject, spendAwardItem);
            itemObj.SetActive(true);
            ActivityItem item = itemObj.transform.GetComponent<ActivityItem>();
            // The row title is built inline with colour markup around the diamond threshold, which
            // is the pack id.
            string name = "[956A44]累计消费[-][FF0000]" + spendAwardPackList[i].id + "钻石[-][956A44]即可领取[-]";
            if (item != null)
            {
                item.progressText.text = "进度:" + _activityInfo.totalCost + "/" + spendAwardPackList[i].id;
                if (spendAwardPackList[i].status == 0)
                {
                    item.InitItemWithName(name, "累计消费", spendAwardPackList[i], OnClickGotoSpend);
                }
                else
                {
                    item.InitItem(name, string.Empty, string.Empty, spendAwardPackList[i], OnClickEventCackBack);
                }
            }
            
        }
        // spendAwardGrid is already a UIGrid, so it is repositioned directly after the refill.
        spendAwardGrid.Reposition();
    }

    #endregion

    #region 充值精品

    /// <summary>
    /// This tab draws from the mall list fetched on each open rather than from the activity
    /// snapshot.
    /// </summary>
    void InitChargeShowPanel()
    {
        new ReqOrder().QueryOrderMall(CallBackMallData);
    }

    void CallBackMallData(List<Mall> mall, Vip vip)
    {
        chargeShowMallList = mall;
        InitChargeShowGrid();
    }

    /// <summary>
    /// Shows only the card products with mall ids 1, 2, 51, 52 and 53. For each one it compares the
    /// expiry day-of-year with tomorrow's: a later expiry hides the buy button and shows a status
    /// label, otherwise the button shows.
    /// </summary>
    void InitChargeShowGrid()
    {
        GameTool.DeleteGridChild(chargeShowGrid);
        for (int i = 0; i < chargeShowMallList.Count; i++)
        {
            Mall mall = chargeShowMallList[i];
            if (mall.mallId == 1 || mall.mallId == 2 || mall.mallId == 51 || mall.mallId == 52 || mall.mallId == 53)
            {
                GameObject go = NGUITools.AddChild(chargeShowGrid, chargeShowItem);
                go.SetActive(true);
                UILabel title = go.transform.FindChild("LabelName").GetComponent<UILabel>();
                title.text = mall.name;

                UITexture icon = go.transform.FindChild("SpriteCard").GetComponent<UITexture>();
                icon.mainTextureLateCache = "Icos/Charge/" + mall.mallId;

                UILabel des = go.transform.FindChild("LabelDesc").GetComponent<UILabel>();
                des.text = mall.giftContent;

                GameObject btnGo = go.transform.FindChild("BtnGo1").gameObject;
                UIEventListener.Get(btnGo).onClick = OnClickToCharge;

                UILabel doneLabel = go.transform.FindChild("LabelDate1").GetComponent<UILabel>();
                DateTime now = DateTime.Now;
                // dd is tomorrow's day of year. For example, today as day 100 gives dd 101, and an
                // expiry on day 130 shows "Remaining: 29 day".
                int dd = now.DayOfYear + 1;

                if (mall.mallId == 1)
                {
                    if (_activityInfo != null)
                    {
                        DateTime time = getDate(_activityInfo.vipInfo.monthCard);
                        int dayOfYear = time.DayOfYear;
                        if (dayOfYear > dd)
                        {
                            btnGo.SetActive(false);
                            doneLabel.gameObject.SetActive(true);
                            doneLabel.text = "[96724C]Remaining:[-][FF0000]" + (dayOfYear - dd) + " day[-]";
                        }
                        else
                        {
                            btnGo.SetActive(true);
                            doneLabel.gameObject.SetActive(false);
                        }
                    }
                }
                else if (mall.mallId == 2)
                {
                    if (_activityInfo != null)
                    {
                        // Unlike the other cards, this one shows a fixed received text instead of
                        // a day count while it is active.
                        DateTime time = getDate(_activityInfo.vipInfo.extremeCard);
                        int dayOfYear = time.DayOfYear;
                        if (dayOfYear > dd)
                        {
                            btnGo.SetActive(false);
                            doneLabel.gameObject.SetActive(true);
                            doneLabel.text = "[96724C]已领取[-]";
                        }
                        else
                        {
                            btnGo.SetActive(true);
                            doneLabel.gameObject.SetActive(false);
                        }
                    }
                }

                else if (mall.mallId == 51)
                {
                    if (_activityInfo != null)
                    {
                        DateTime time = getDate(_activityInfo.vipInfo.redCard);
                        int dayOfYear = time.DayOfYear;
                        if (dayOfYear > dd)
                        {
                            btnGo.SetActive(false);
                            doneLabel.gameObject.SetActive(true);
                            doneLabel.text = "[96724C]Remaining:[-][FF0000]" + (dayOfYear - dd) + " day[-]";
                        }
                        else
                        {
                            btnGo.SetActive(true);
                            doneLabel.gameObject.SetActive(false);
                        }
                    }
                }
                else if (mall.mallId == 52)
                {
                    if (_activityInfo != null)
                    {
                        DateTime time = getDate(_activityInfo.vipInfo.greenCard);
                        int dayOfYear = time.DayOfYear;
                        if (dayOfYear > dd)
                        {
                            btnGo.SetActive(false);
                            doneLabel.gameObject.SetActive(true);
                            doneLabel.text = "[96724C]Remaining:[-][FF0000]" + (dayOfYear - dd) + " day[-]";
                        }
                        else
                        {
                            btnGo.SetActive(true);
                            doneLabel.gameObject.SetActive(false);
                        }
                    }
                }
                else if (mall.mallId == 53)
                {
                    if (_activityInfo != null)
                    {
                        DateTime time = getDate(_activityInfo.vipInfo.blueCard);
                        int dayOfYear = time.DayOfYear;
                        if (dayOfYear > dd)
                        {
                            btnGo.SetActive(false);
                            doneLabel.gameObject.SetActive(true);
                            doneLabel.text = "[96724C]Remaining:[-][FF0000]" + (dayOfYear - dd) + " day[-]";
                        }
                        else
                        {
                            btnGo.SetActive(true);
                            doneLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        chargeShowGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Opens the charge page as a new window, unlike OnClickGotoCharge, which uses NextMoudle.
    /// </summary>
    void OnClickToCharge(GameObject go)
    {
        ChargeAndVIPController ctr = new ChargeAndVIPController();
        ctr.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
        UIManager.instance.NextMoudleForNewWin(ctr);
    }

    #endregion

    #region 精英登场

    /// <summary>
    /// The first config of type 13 names the featured role in subType. If the player's stored
    /// roleId differs, the server is asked to update it first and the callback draws the panel;
    /// otherwise the panel is drawn at once.
    /// </summary>
    void InitRoleShowData(FullActivityInfo info)
    {
        AwardConfig awconf = info.list.Find(a => a.type == 13);
        if ( awconf == null)
        {
            return;
        }
        if (info.roleId != awconf.subType)
        {
            new ReqActivity().UpdateSubType(CallBackUpdateSubType);
            return;
        }
        roleConfig = XmlSysConfig.RoleList.Find(a => a.id == awconf.subType);
        InitRoleShowPanel();
    }

    /// <summary>
    /// Adopts the role returned by the server, clears the role tab's dot and global flag, then
    /// draws.
    /// </summary>
    void CallBackUpdateSubType(PlayerActivity pa)
    {
        _activityInfo.roleId = pa.roleId;
        roleConfig = XmlSysConfig.RoleList.Find(a => a.id == pa.roleId);
        Global.UserInstance.RedPoint.hasNewRoleAward = 0;
        GameObject tabbtn = _goTabList[15];
        if (tabbtn != null)
        {
            tabbtn.GetComponent<UIButton>().SetRedPoint(false);
        }
        InitRoleShowPanel();
    }

    /// <summary>
    /// Fills the role card from roleConfig, which must be set before this runs. Quality is shifted
    /// down by one for both the name colour and the phase text.
    /// </summary>
    void InitRoleShowPanel()
    {
        RTitleLabel.text = "本期超强角色" + roleConfig.name + "震撼登场";
        RRoleNameLabel.text = roleConfig.name;
        RRoleNameLabel.color = RoleNameRebirthColor.GetColorByQuality(roleConfig.quality - 1);
        RFightingLabel.text = "0";
        RPhaseLabel.text = GetPhaseStrByPhase(roleConfig.quality - 1);
        RClassLabel.text = LocalizationManager.GetInstance.Get("role:class:" + roleConfig.roleClass);
        string spriteName = "class_" + roleConfig.roleClass;
        // The same class sprite is used for both the small icon and the class badge.
        RClassIcon.spriteName = RClass.spriteName = spriteName;
        RStarLabel.text = LocalizationManager.GetInstance.Get("zodiac:" + roleConfig.starId);
        RStar.spriteName = "star_" + roleConfig.starId;
        RElementIcon.spriteName = "element_" + roleConfig.element;
        RIntroduceLabel.text = roleConfig.description;
        RSpecialLabel.text = roleConfig.attribute;
        GotoMouldTextRight.text = "契约";
        UIEventListener.Get(GotoMouldBtnRight).onClick = OnClickGotoModuleRight;
        ShowModel();
    }

    /// <summary>
    /// Maps a zero-based quality to a colour word; quality 1 in config becomes 0 here and shows the
    /// first colour. Values outside 0 to 5 give an empty string.
    /// </summary>
    static string GetPhaseStrByPhase(int quality)
    {
        switch (quality)
        {
            case 0:
                return "白色";
            case 1:
                return "绿色";
            case 2:
                return "蓝色";
            case 3:
                return "紫色";
            case 4:
                return "橙色";
            case 5:
                return "金色";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps class codes 1 to 4 to role-type words; any other code gives an empty string.
    /// </summary>
    static string GetClassStrByClass(int _class)
    {
        switch (_class)
        {
            case 1:
                return "攻击";
            case 2:
                return "防守";
            case 4:
                return "治疗";
            case 3:
                return "辅助";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Opens the arena only if the player level reaches the enterLimit of the challenge define
    /// whose module is "Pk"; otherwise it shows a toast with the required level.
    /// </summary>
    static void OnClickGotoModuleLeft(GameObject go)
    {
        List<ChallengeDefine> list = XmlSysConfig.ChallengeDefineList;
        ChallengeDefine define = list.Find(a => a.module == "Pk");
        if (UserInstance.UserData.level < define.enterLimit)
        {
            GlobalManager.instance.msgToastController.Show("该功能" + define.enterLimit + "级开放");
            return;
        }
        UIManager.instance.NextMoudle(new ArenaController());
    }

    static void OnClickGotoModuleRight(GameObject go)
    {
        UIManager.instance.NextMoudle(new TenLuckyDrawController());
    }

    /// <summary>
    /// Without a show camera, no model is created.
    /// </summary>
    void ShowModel()
    {
        if (showCamera == null)
        {
            return;
        }
        GameTool.SetCarmera(showCamera, 1, 960, 540);
        showCamera.enabled = true;
        PlayAnim();
    }


    /// <summary>
    /// Builds the two model halves for the transform animation: the front starts visible in
    /// HENSHIN_SHIFT1, and the back starts hidden. Both get a ModelAnimationControl holding this
    /// view, so their animation can call ChangeModelShow, and modelType tells the halves apart.
    /// </summary>
    void PlayAnim()
    {
        if (roleConfig == null)
        {
            return;
        }
        // Old models are destroyed only when both halves exist, so opening the tab again does not
        // stack models.
        if (_frontModelObj != null && _backModelObj != null)
        {
            GameObject.Destroy(_frontModelObj);
            GameObject.Destroy(_backModelObj);
        }

        // Loads the prefab named after the role id, and falls back to M2 (and M2R for the back
        // half) when that prefab is missing.
        GameObject frontModelPre = GameTool.LoadCharaterByPath("M" + roleConfig.id) ?? GameTool.LoadCharaterByPath("M2");
        _frontModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, frontModelPre);
        _frontModelObj.transform.localPosition = Vector3.zero;
        _frontModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        _frontModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl modelAnimaCnol = _frontModelObj.GetComponent<ModelAnimationControl>();
        modelAnimaCnol.animationStatus = AnimationStatus.HENSHIN_SHIFT1;
        modelAnimaCnol.activityCenterView = this;
        modelAnimaCnol.modelType = 0;
        modelAnimaCnol.isShift = false;

        GameObject backModelPre = GameTool.LoadCharaterByPath("M" + roleConfig.id + "R") ?? GameTool.LoadCharaterByPath("M2R");
        _backModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, backModelPre);
        _backModelObj.transform.localPosition = Vector3.zero;
        _backModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        _backModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl backModelCnol = _backModelObj.GetComponent<ModelAnimationControl>();
        backModelCnol.activityCenterView = this;
        backModelCnol.modelType = 1;

        _frontModelObj.SetActive(true);
        _backModelObj.SetActive(false);
        RoleShowPos.gameObject.SetActive(true);
    }

    /// <summary>
    /// Forwards a show switch for the current front and back model pair to HenshinShow.
    /// </summary>
    public void ChangeModelShow(int index, AnimationStatus aniStatus)
    {
        HenshinShow.ChangeModelShow(_frontModelObj, _backModelObj, index, aniStatus);
    }

    #endregion

    #region 欢乐热度

    /// <summary>
    /// The first config of type 14 holds the heat target in subType and the award in lootInfo. The
    /// panel shows heat against that target, starts the countdown and the activity time, and wires
    /// the claim button.
    /// </summary>
    void InitGameHotPanel(FullActivityInfo info)
    {
        AwardConfig awconf = info.list.Find(a => a.type == 14);
        if (awconf == null)
        {
            Debug.LogError("awconf == null");
            return;
        }
        HTotalHotLabel.text = info.heatValue + "/" + awconf.subType;
        ShowCountdown();
        SetActivityTitleTime(HTimeLabel, 16);
        HotAwardItem.InitItem(string.Empty, string.Empty, string.Empty, GetHotAwardPack(info, awconf), OnClickGetGameHotAward);
        SetChanelAndOfficialInfo();
    }

    /// <summary>
    /// Status 2 once receiveHeat is non-zero; otherwise 1 if the heat reaches the target and 0 if
    /// not. int.Parse throws if receiveHeat is not a number.
    /// </summary>
    static AwardPack GetHotAwardPack(FullActivityInfo info, AwardConfig conf)
    {
        AwardPack pack = new AwardPack();
        List<Award> awards = GoodsAttribute.stringToAwardList(conf.lootInfo);
        pack.awards = awards;
        pack.id = conf.id;
        pack.status = 0;
        if (int.Parse(info.receiveHeat) == 0)
        {
            if (info.heatValue >= conf.subType)
            {
                pack.status = 1;
            }
        }
        else
        {
            pack.status = 2;
        }
        return pack;
    }

    /// <summary>
    /// Counts down to the next 12:00 local time, reusing an existing TimerCountDown on the label or
    /// adding one.
    /// </summary>
    private void ShowCountdown()
    {
        if (HCountDownTimeLabel == null)
        {
            return;
        }
        TimerCountDown timer = HCountDownTimeLabel.gameObject.GetComponent<TimerCountDown>();
        if (timer == null)
        {
            timer = HCountDownTimeLabel.gameObject.AddComponent<TimerCountDown>();
        }
        // Example: at 15:00 the noon target has passed, so it moves to 12:00 tomorrow, which is 21
        // hours or 75600 seconds away.
        DateTime now = DateTime.Today;
        now = now.AddHours(12);
        if (DateTime.Now > now)
        {
            now = now.AddDays(1);
        }
        timer.totalSeconds = (int)(now - DateTime.Now).TotalSeconds;

        timer.OnChange = (ts, t) =>
        {
            HCountDownTimeLabel.text = ts.ToString();
        };
        // When the countdown ends the whole panel is rebuilt, and the rebuild starts a new
        // countdown to the following noon.
        timer.OnOver = () =>
        {
            InitGameHotPanel(_activityInfo);
        };
    }

    /// <summary>
    /// The control's description has three parts separated by '='. The first two hold one or two
    /// numbers separated by '|', and the third is free text for HDiscLabel. A second number is
    /// shown only if it parses above 0; for example "111|0=222|333=text" shows 111 alone and then
    /// 222 and 333.
    /// </summary>
    void SetChanelAndOfficialInfo()
    {
        ActivityControl ac = _activityControl.Find(a => a.id == 16);
        if (ac != null)
        {
            string[] teamId = ac.description.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            string[] qqTeam = teamId[0].Split(new char[] { '|' });
            string[] csTeam = teamId[1].Split(new char[] { '|' });

            string discString = teamId[2];
            HDiscLabel.text = discString;

            OfficialQGroud.text = "官方QQ群：" + qqTeam[0] + "   " + (qqTeam.Length > 1 && long.Parse(qqTeam[1]) > 0 ? qqTeam[1] : string.Empty);
            CustomerServiceQQ.text = "官方QQ客服：" + csTeam[0] + "   " + (csTeam.Length > 1 && long.Parse(csTeam[1]) > 0 ? csTeam[1] : string.Empty);

        }

        // Two of the channel buttons open the same web page, passed as the click parameter and
        // read back in OnClickChanel.
        UIEventListener.Get(ChanelBaidu).onClick = OnClickChanel;
        UIEventListener.Get(ChanelBaidu ).parameter = "http://tieba.baidu.com/f?kw=%E5%8F%B6%E7%BD%97%E4%B8%BD%E6%89%8B%E6%B8%B8&fr=wwwt";
        UIEventListener.Get(OfficialTieba).onClick = OnClickChanel;
        UIEventListener.Get(OfficialTieba).parameter = "http://tieba.baidu.com/f?kw=%E5%8F%B6%E7%BD%97%E4%B8%BD%E6%89%8B%E6%B8%B8&fr=wwwt";
    }

    void OnClickGetGameHotAward(GameObject go)
    {
        new ReqActivity().ReceiveHeat(CallbackReceiveHeat);
    }

    /// <summary>
    /// Redraws from the returned info rather than the cached snapshot, after copying its
    /// receiveHeat into the cache and clearing the heat dot.
    /// </summary>
    void CallbackReceiveHeat(FullActivityInfo fa, List<Award> list)
    {
        _activityInfo.receiveHeat = fa.receiveHeat;
        GlobalManager.instance.messageItemController.Show(list);
        Global.UserInstance.RedPoint.hasHotValueAward = 0;
        GameObject tabbtn = _goTabList[16];
        if (tabbtn != null)
        {
            tabbtn.GetComponent<UIButton>().SetRedPoint(false);
        }
        InitGameHotPanel(fa);
    }

    static void OnClickChanel(GameObject go)
    {
        string url = (string)UIEventListener.Get(go).parameter;
        PlayUrl(url);
    }

    static void PlayUrl(string url)
    {
        Application.OpenURL(url);
    }

    #endregion

    #region VIP专享

    void InitVipAwardPanel(FullActivityInfo info)
    {
        _vipInfo = info.vipInfo;
        GetVipAwardData();
        ShowVipAwardPanelInfo();
    }

    /// <summary>
    /// Builds the current-level daily pack and the next-level preview. VIP 0 is shown as level 1
    /// with status 0. Otherwise status is 2 if today's receipt was for this level, and 1 if not.
    /// Level 15 has no next level, so the preview is null.
    /// </summary>
    void GetVipAwardData()
    {
        int topVipLevel = UserInstance.UserData.vipLevel;
        if (topVipLevel == 0)
        {
            topVipLevel = 1;
        }

        DateTime date = getDate(_vipInfo.receiveDailyVipTime);
        VipConst topConf = XmlSysConfig.VipConst.Find(a => a.vipLevel == topVipLevel);
        // Level 15 is treated as the last level that can have a next-level preview.
        VipConst bottomConf = topVipLevel == 15 ? null : XmlSysConfig.VipConst.Find(a => a.vipLevel == topVipLevel + 1);
        
        int topStatus;
        if (UserInstance.UserData.vipLevel == 0)
        {
            topStatus = 0;
        }
        else if (date.Date == DateTime.Now.Date && _vipInfo.receiveDailyVipLevel == topConf.vipLevel)
        {
            topStatus = 2;
        }
        else
        {
            topStatus = 1;
        }
        _vipCurrentAward = new AwardPack()
        {
            id = topConf.vipLevel,
            awards = GoodsAttribute.stringToAwardList(topConf.vipDailyBonusInfo),
            status = topStatus
        };
        // The VIP tab dot and global flag are on only when today's pack can be claimed.
        Global.UserInstance.RedPoint.hasVipDaliyAward = _vipCurrentAward.status == 1 ? 1 : 0;
        GameObject tabbtn = _goTabList[14];
        if (tabbtn != null)
        {
            tabbtn.GetComponent<UIButton>().SetRedPoint(Global.UserInstance.RedPoint.hasVipDaliyAward == 1);
        }

        if (bottomConf == null)
        {
            _vipNextAward = null;
            return;
        }

        // The preview always uses status 1, so its button shows as active; its click goes to the
        // charge page, not to a claim.
        _vipNextAward = new AwardPack()
        {
            id = bottomConf.vipLevel,
            awards = GoodsAttribute.stringToAwardList(bottomConf.vipDailyBonusInfo),
            status = 1,
        };
    }

    /// <summary>
    /// For VIP 0 the claim button is hidden and a charge button is wired instead; the lower item is
    /// hidden when there is no next level.
    /// </summary>
    void ShowVipAwardPanelInfo()
    {
        string nameStr = "VIP" + _vipCurrentAward.id + " daily reward";
        vipItemTop.InitItem(nameStr, string.Empty, string.Empty, _vipCurrentAward, OnClickTopVipAwardItem);
        if (UserInstance.UserData.vipLevel == 0)
        {
            vipItemTop.objBtn.gameObject.SetActive(false);
            // 充值按钮
            GameObject btnCharge = vipItemTop.transform.FindChild("BtnCharge").gameObject;
            UIEventListener.Get(btnCharge).onClick = OnClickBottomAwardItem;
            btnCharge.SetActive(true);
        }
        if (_vipNextAward == null)
        {
            vipItemBottom.gameObject.SetActive(false);
            return;
        }
        nameStr = "VIP" + _vipNextAward.id + " daily reward";
        vipItemBottom.InitItem(nameStr, string.Empty, string.Empty, _vipNextAward, OnClickBottomAwardItem);
        vipItemBottom.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads time as milliseconds since 1970. Appending "0000" multiplies it by 10000 to give
    /// 100-nanosecond ticks, so 1000 ms becomes 10,000,000 ticks, one second. The 1970 epoch is
    /// shifted to local time before the span is added.
    /// </summary>
    public static DateTime getDate(long time)
    {
        System.DateTime startTime1 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long ticks = long.Parse(time + "0000");
        System.TimeSpan toNow = new System.TimeSpan(ticks);
        DateTime dt_2 = startTime1.Add(toNow);
        return dt_2;
    }

    void OnClickTopVipAwardItem(GameObject go)
    {
        new ReqActivity().ReceiveDailyVip(CallBackGetAward);
    }

    static void OnClickBottomAwardItem(GameObject go)
    {
        ChargeAndVIPController ctr = new ChargeAndVIPController();
        ctr.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
        UIManager.instance.NextMoudle(ctr);
    }

    /// <summary>
    /// An empty award list is only logged; the VIP state is still refreshed from the returned
    /// record.
    /// </summary>
    void CallBackGetAward(Vip vip, List<Award> list)
    {
        if (list == null || list.Count == 0)
        {
            Debug.LogError("null or count zero");
        }
        _activityInfo.vipInfo = vip;
        _vipInfo = vip;
        GetVipAwardData();
        ShowVipAwardPanelInfo();
        GlobalManager.instance.messageItemController.Show(list);
    }
    #endregion

    #region 掉落翻倍

    /// <summary>
    /// Shows the activity time and wires the go-to-battle button. On the first view while the
    /// new-activity flag is set, it clears the flag and stores a PlayerPrefs marker keyed by player
    /// id, activity id 17 and the activity start time.
    /// </summary>
    void InitDropItemDoublePanel()
    {
        dropActivityTime.text = SetTimeByName("掉落翻倍");
        UIEventListener.Get(dropBtnToFB).onClick = OnDropBtnFB;
        UIEventListener.Get(dropBtnToFB).parameter = "掉落翻倍";
        if (Global.UserInstance.RedPoint.newDropActivity == 1)
        {
            if (_activityControl == null)
            {
                return;
            }
            ActivityControl ac = _activityControl.Find(a => a.id == 17);
            string key = UserInstance.UserData.playerId + "_" + 17 + "_" + ac.startTime;
            Global.UserInstance.RedPoint.newDropActivity = 0;
            PlayerPrefs.SetString(key, "hadLook");
        }
    }

    /// <summary>
    /// 因为重复造轮子导致新人引导的问题，引导强制刷新红点的方法，此处decorator
    /// </summary>
    private void RefleshDropActivityRedPoint()
    {
        if (dropItemDoublePanel == null)
        {
            return;
        }
        GameObject tabbtn = _goTabList[17];
        if (tabbtn != null)
        {
            tabbtn.GetComponent<UIButton>().SetRedPoint(false);
        }
    }

    void OnDropBtnFB(GameObject go)
    {
        // Targets the gate right after the highest one reached; if no define exists for it,
        // nothing opens.
        int gateId = UserInstance.instance.PlayerCareer.maxGateId + 1;
        int star = ChapterHelper.FindGateStar(gateId, false);
        GateDefine g = ChapterHelper.GetSingleGateDefine(gateId);
        if (g != null)
        {
            GateSlectController gate = new GateSlectController();
            gate.ChapterId = g.sectionId;
            gate.isElite = false;
            gate.isGetPetMode = true;
            gate.curSeason = g.chapterId;
            gate.gateDefineData.Add(g);
            gate.gatteId = gateId;
            gate.petGateId = gateId;
            UIManager.instance.NextMoudle(gate);
        }
    }
    #endregion

    #region 兑换特权

    /// <summary>
    /// Draws the exchange tab: the material counts from the type-7 config, the exchange rows from
    /// the type-15 configs, and the time and description from control 18. GetAwardPack must run
    /// before UpdateExchangePanel because it fills _countList and _resultAwards.
    /// </summary>
    void GetExchangeData(FullActivityInfo info)
    {
        List<Award> fundsAwardList = GetLootAward(info);
        List<AwardPack> awardPacks = GetAwardPack(info);
        SetActivityTitleTime(ExchangeTimeLabel, 18);
        ActivityControl ac = _activityControl.Find(a => a.id == 18);
        ExchangeDescription.text = ac != null ? ac.description : ExchangeDescription.text;
        SetFundsAward(fundsAwardList);
        UpdateExchangePanel(awardPacks);
    }

    /// <summary>
    /// Uses the last config of type 7 in the list and overwrites each award's num with the player's
    /// stock of that item (0 if none). With no type-7 config it returns an empty list.
    /// </summary>
    static List<Award> GetLootAward(FullActivityInfo info)
    {
        List<Award> lootList = new List<Award>();
        List<AwardConfig> awardList = info.list;
        for (int i = 0; i < awardList.Count; i++)
        {
            if (awardList[i].type == 7)
            {
                lootList = awardList[i] != null ? GoodsAttribute.stringToAwardList(awardList[i].lootInfo) : null;
            }
        }
        if (lootList == null)
        {
            return null;
        }
        for (int i = 0; i < lootList.Count; i++)
        {
            int itemId = lootList[i].itemId;
            Pack pack = Global.playerExtra.packList.Find(a => a.goodsId == itemId);
            lootList[i].num = pack != null ? pack.goodsCount : 0;
        }
        return lootList;
    }

    /// <summary>
    /// Builds one exchange row per type-15 config. A row is 1 while its uses are left and every
    /// award in the pack passes CheckAwardCostEnough, and 0 otherwise. This fills _countList and
    /// _resultAwards by the same index as the returned packs, so the three lists must stay in step.
    /// </summary>
    List<AwardPack> GetAwardPack(FullActivityInfo info)
    {
        List<AwardConfig> awardList = info.list.Where(a => a.type == 15).ToList();
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (!string.IsNullOrEmpty(info.receiveExchange))
        {
            // receiveExchange is a list of "subType,count" pairs separated by ';'. Dictionary.Add
            // throws if a subType appears twice.
            string[] containers = info.receiveExchange.Split(new char[] { ';' });
            for (int i = 0; i < containers.Length; i++)
            {
                string[] records = containers[i].Split(new char[] { ',' });
                dic.Add(int.Parse(records[0]), int.Parse(records[1]));
            }
        }
        bool hasCanReceive = false;

        _countList.Clear();
        _resultAwards.Clear();
        List<AwardPack> awardPackList = new List<AwardPack>();
        for (int i = 0; i < awardList.Count; i++)
        {
            AwardPack pack = new AwardPack();
            List<Award> awards = GoodsAttribute.stringToAwardList(awardList[i].lootInfo);
            pack.awards = awards;
            pack.id = awardList[i].subType;
            pack.status = 0;
            // The first comma field of numInfo is the total number of exchanges allowed.
            int num = int.Parse(awardList[i].numInfo.Split(new char[] { ',' })[0]);
            int alread = AlreadyReceivedCount(dic, awardList, i);
            if (alread < num)
            {
                pack.status = 1;
                for (int j = 0; j < awards.Count; j++)
                {
                    bool enough = DataHelper.CheckAwardCostEnough(awards[j]);
                    if (!enough)
                    {
                        pack.status = 0;
                    }
                }
            }
            if (pack.status == 1)
            {
                hasCanReceive = true;
            }
            // Shows remaining over total; for example, a limit of 5 with 2 used gives "3/5".
            _countList.Add((num - alread) + "/" + num);
            // Takes the first award of randomLootInfo as the reward shown on the row.
            _resultAwards.Add(GoodsAttribute.stringToAwardList(awardList[i].randomLootInfo)[0]);
            awardPackList.Add(pack);
        }
        // The exchange dot is only cleared here, never set, when no row is claimable.
        if (!hasCanReceive)
        {
            GameObject tabbtn = _goTabList[18];
            if (tabbtn != null)
            {
                tabbtn.GetComponent<UIButton>().SetRedPoint(false);
            }
            Global.UserInstance.RedPoint.hasExchangeAward = 0;
        }
        return awardPackList;
    }

    /// <summary>
    /// Looks up the used count for config i by its subType, or 0 when it has no record.
    /// </summary>
    public static int AlreadyReceivedCount(Dictionary<int, int> receiveExchange, List<AwardConfig> confList, int i)
    {
        return receiveExchange.ContainsKey(confList[i].subType) ? receiveExchange[confList[i].subType] : 0;
    }

    void SetFundsAward(List<Award> list)
    {
        if (list == null)
        {
            return;
        }
        // Fills only as many slots as both the list and FundsAwardItems allow; extra awards or
        // slots are left as they were.
        for (int i = 0; i < list.Count && i < FundsAwardItems.Count; i++)
        {
            FundsAwardItems[i].InitTexture(list[i]);
            FundsAwardItems[i].gameObject.SetActive(true);
        }
        UIEventListener.Get(GotoTransBtn).onClick = OnClickGotoTransBtn;
    }

    /// <summary>
    /// Relies on _countList and _resultAwards from the last GetAwardPack call, with the same index
    /// as list.
    /// </summary>
    void UpdateExchangePanel(IList<AwardPack> list)
    {
        GameTool.DeleteGridChild(exchangeGrid);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = NGUITools.AddChild(exchangeGrid, exchangeitemPrefab);
            ActivityItem actItem = item.GetComponent<ActivityItem>();
            actItem.InitExchangeItem(_countList[i], list[i], _resultAwards[i], OnClickExchangeItemBtn);
            item.SetActive(true);
        }
    }

    void OnClickGotoTransBtn(GameObject go)
    {
        GotoHelper.OnTranscriptClick();
    }

    void OnClickExchangeItemBtn(GameObject go)
    {
        int step = (int)UIEventListener.Get(go).parameter;
        new ReqActivity().ReceiveExchange(CallbackOnClickEchange, step);
    }

    /// <summary>
    /// Copies only the new receiveExchange string, then rebuilds the whole tab, which also updates
    /// the stock counts.
    /// </summary>
    void CallbackOnClickEchange(PlayerActivity pl, List<Award> list)
    {
        GlobalManager.instance.messageItemController.Show(list);
        _activityInfo.receiveExchange = pl.receiveExchange;
        GetExchangeData(_activityInfo);
    }

    #endregion
    

    #region 充值回馈

    /// <summary>
    /// Sets the mode to 20 and fetches the list from the server only the first time; later opens
    /// redraw the cached list.
    /// </summary>
    void ShowChargePanel()
    {
        tmpType = true;
        if (awardList_chargeGet == null)
        {
            new ReqActivity().GetChargeFeedback(GetActivityInfoCallBack);
        }
        else
        {
            InitChargeData(awardList_chargeGet, true);
            label_chagetTime.text = SetTimeByName("充值回馈");

        }
    }

    /// <summary>
    /// The server list replaces the cache outright.
    /// </summary>
    void GetActivityInfoCallBack(List<AwardPack> _awardList)
    {
        if (awardList_chargeGet == null)
        {
            awardList_chargeGet = new List<AwardPack>();
        }
        awardList_chargeGet = _awardList;

        InitChargeData(awardList_chargeGet, true);
    }

    /// <summary>
    /// Draws either mode into the shared panel: 20 when isCharge is true and 21 otherwise. The ids
    /// are sorted ascending into a copy, so the cached list keeps its order. The description comes
    /// from the matching control, and that tab's dot and global flag follow whether any pack has
    /// status 1.
    /// </summary>
    private void InitChargeData(List<AwardPack> list, bool isCharge)
    {
        list = list.OrderBy(a => a.id).ToList();
        Panel_ChargeGet.SetActive(true);
        int type = isCharge ? 20 : 21;
        ActivityControl ac = _activityControl.Find(a => a.id == type);
        label_descChargeGet.text = ac.description;

        bool hasAward = false;
        GameTool.DeleteGridChild(grid_chargeGet.gameObject);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = NGUITools.AddChild(grid_chargeGet.gameObject, item_chargeGet);
            item.SetActive(true);
            ActivityItem activityScript = item.transform.GetComponent<ActivityItem>();
            if (activityScript != null)
            {
                if (list[i].status == 1)
                {
                    hasAward = true;
                }
                // Items call GetAwardCallBack after a claim, passing the received awards and the
                // updated list.
                activityScript.InitItemWithName(list[i], GetAwardCallBack, isCharge);
            }
        }
        scrollview_ChargeGet.ResetPosition();
        GameObject tabbtn = _goTabList[type];
        if (tabbtn != null)
        {
            tabbtn.GetComponent<UIButton>().SetRedPoint(hasAward);
        }
        if (isCharge)
        {
            Global.UserInstance.RedPoint.hasChargeGet = hasAward ? 1 : 0;
        }
        else
        {
            Global.UserInstance.RedPoint.hasChargeSign = hasAward ? 1 : 0;
        }
    }

    /// <summary>
    /// Shared claim callback for both modes. A non-null list replaces awardList_chargeGet, and the
    /// redraw uses tmpType to pick the mode.
    /// </summary>
    public void GetAwardCallBack(List<Award> awardList, List<AwardPack> awardPack)
    {
        if (awardPack != null)
        {
            awardList_chargeGet = awardPack;
        }
        if (awardList != null)
        {
            GlobalManager.instance.messageItemController.Show(awardList);
        }
        InitChargeData(awardPack, tmpType);

    }

    /// <summary>
    /// 天天有礼
    /// </summary>
    private void InitChargeSign()
    {
        // Sets the mode to 21 and fetches the sign list only the first time; later opens reuse
        // awardList_sign.
        tmpType = false;
        if (awardList_sign == null)
        {
            new ReqActivity().GetChargeLogin(GetChargeSignCallBack);
        }
        else
        {
            InitChargeData(awardList_sign, false);
            label_chagetTime.text = SetTimeByName("天天有礼");
        }
    }

    void GetChargeSignCallBack(List<AwardPack> _awardList)
    {
        if (awardList_sign == null)
        {
            awardList_sign = new List<AwardPack>();
        }
        awardList_sign = _awardList;
        InitChargeData(awardList_sign, false);
    }

    #endregion

    #region 钻石折扣
    //========================钻石折扣==============

    private void InitDaimonGetNonRepeat()
    {
        // Switches the shared diamond panel to pool 1. The description and time come from control
        // 22 and the time label name.
        isRepeate = false;
        ActivityControl ac = _activityControl.Find(a => a.id == 22);
        label_descDiamond.text = ac.description;
        label_diaomnTimes.text = SetTimeByName("仙境礼包");

        // Storing an empty list here marks the first request as sent, so a second open before the
        // reply does not send another.
        if (awardList_01==null)
        {
            awardList_01 = new List<Award>();
            new ReqActivity().GetActivityDraw(GetAwardList_01, 1);
        }
        else
        {
            InitDiamondData(awardList_01);
        }
    }

    /// <summary>
    /// Adopts the server pool and pads it with placeholders before drawing.
    /// </summary>
    void GetAwardList_01(ActivityInfo activityInfo)
    {
        activityInfo_01 = activityInfo;
        
        awardList_01 = activityInfo.pool;



        // Adds four placeholder awards (itemId -500). Inserting twice at 5 and twice at 9 puts
        // them at indices 5, 6, 9 and 10, the slots InitDiamondData skips. The pool needs at least
        // 7 awards, or Insert(9) throws.
        awardList_01.Insert(5, new Award { itemId = -500 });
        awardList_01.Insert(5, new Award { itemId = -500 });
        awardList_01.Insert(9, new Award { itemId = -500 });
        awardList_01.Insert(9, new Award { itemId = -500 });

        InitDiamondData(awardList_01);
    }

    /// <summary>
    /// Creates one grid child per entry. The four placeholder slots are still created but never
    /// activated or filled, and the others are filled by DiamondItem and named by item id. Price
    /// labels are refreshed from the current mode.
    /// </summary>
    private void InitDiamondData(List<Award> list)
    {
        GameTool.DeleteGridChild(grid_diamond.gameObject);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = NGUITools.AddChild(grid_diamond.gameObject, item_diamond);
            if (i==5||i==6||i==9||i==10)
            {
                continue;
            }
            item.SetActive(true);
            DiamondItem activityScript = item.GetComponent<DiamondItem>();
            activityScript.InitData(list[i]);
            item.name = list[i].itemId+"";
        }
        panel_DiamondGet.SetActive(true);
        SetPriceDesc(isRepeate);
    }

    /// <summary>
    /// Draws from the pool of the current mode: type 2 for repeat mode and type 1 otherwise. A
    /// reply without an award changes nothing.
    /// </summary>
    public void OnClickDiamondButton()
    {
        if (isRepeate)
        {
            // Repeat mode only refreshes price, VIP price and count, then redraws the same pool.
            new ReqActivity().Draw(drawInfo => 
            {
                if (drawInfo!=null&&drawInfo.award!=null)
                {
                    GetAward(drawInfo);
                    activityInfo_02.price = drawInfo.price;
                    activityInfo_02.vipPrice = drawInfo.vipPrice;
                    activityInfo_02.count = drawInfo.count;
                    InitDiamondData(awardList_02);
                }
            }
            , 2);
        }
        else
        {
            new ReqActivity().Draw(drawInfo =>
            {
                if (drawInfo != null && drawInfo.award != null)
                {
                    GetAward(drawInfo);
                    // When the server says no further draw is possible, the pool is fetched again
                    // instead of being patched.
                    if (!drawInfo.canDraw)
                    {
                        new ReqActivity().GetActivityDraw(GetAwardList_01, 1);
                    }
                    else
                    {
                        // Marks the drawn award by flipping the sign of num on the first entry
                        // with the same item id and type; DiamondItem.InitData receives that value
                        // on redraw.
                        int index = awardList_01.FindIndex(c => c.itemId == drawInfo.award.itemId&&c.type==drawInfo.award.type);
                        if (index>=0)
                        {
                            awardList_01[index].num*=-1;
                        }
                        activityInfo_01.price = drawInfo.price;
                        activityInfo_01.vipPrice = drawInfo.vipPrice;
                        activityInfo_01.count = drawInfo.count;
                        InitDiamondData(awardList_01);
                    }
                }
            }
            , 1);
        }
    }

    /// <summary>
    /// Award type 11 opens the single-pet screen and type 8 the single-role screen, both as new
    /// windows; any other type shows the normal award popup.
    /// </summary>
    static void GetAward(ActivityInfo activityInfo)
    {
        Debug.Log("id " + activityInfo.award.itemId + "   type is : " + activityInfo.award.type);
        switch (activityInfo.award.type)
        {
            case 11:
                GetSingleRoleConroller GSRC = new GetSingleRoleConroller();
                GSRC.petId = activityInfo.award.itemId;
                GSRC.type = GetSingleType.PET;
                UIManager.instance.NextMoudleForNewWin(GSRC);
                break;
            case 8:
                GetSingleRoleConroller GSRC2 = new GetSingleRoleConroller();
                GSRC2.RoleId = activityInfo.award.itemId;
                GSRC2.type = GetSingleType.GOTROLE;
                UIManager.instance.NextMoudleForNewWin(GSRC2);
                break;
            default:
                GlobalManager.instance.messageItemController.Show(new List<Award>() { activityInfo.award });
                break;
        }
    }

    /// <summary>
    /// Reads prices and the count from activityInfo_02 in repeat mode and from activityInfo_01
    /// otherwise, so the matching info must already be loaded. VIP 0 is shown as VIP1.
    /// </summary>
    void SetPriceDesc(bool isRepeat)
    {
        string priceStr = "折扣价" + (isRepeat ? activityInfo_02.vipPrice + "" : activityInfo_01.vipPrice + "");
        label_afterPrice.text = priceStr;
        priceStr = isRepeat ? activityInfo_02.price + "" : activityInfo_01.price + "";
        label_beforePrice.text = priceStr;
        label_buyTimes.text = (isRepeat ? "购买" + activityInfo_02.count + "次" : "第" + activityInfo_01.count + "次购买");
        label_vip.text = UserInstance.UserData.vipLevel == 0 ? "VIP" + 1 : "VIP" + UserInstance.UserData.vipLevel + "";
    }

    /// <summary>
    /// Switches the shared diamond panel to pool 2, with the same fetch-once caching as the pool 1
    /// path.
    /// </summary>
    void InitDaimonGetRepeat()
    {
        isRepeate = true;
        ActivityControl ac = _activityControl.Find(a => a.id == 23);
        label_descDiamond.text = ac.description;
        label_diaomnTimes.text = SetTimeByName("人间礼包");

        if (awardList_02 == null) 
        {
            awardList_02 = new List<Award>();
            new ReqActivity().GetActivityDraw(GetAwardList_02, 2);
        }
        else
        {
            InitDiamondData(awardList_02);
        }
    }

    void GetAwardList_02(ActivityInfo activityInfo)
    {
        activityInfo_02 = activityInfo;

        awardList_02 = activityInfo.pool;

        // An empty pool shows a toast and stops before padding, leaving the cache as an empty
        // list, so later opens draw nothing until a new fetch.
        if (activityInfo.pool.Count==0)
        {
            GlobalManager.instance.msgToastController.Show("奖励池获取异常:0");

            return;
        }

        awardList_02.Insert(5, new Award { itemId = -500 });
        awardList_02.Insert(5, new Award { itemId = -500 });
        awardList_02.Insert(9, new Award { itemId = -500 });
        awardList_02.Insert(9, new Award { itemId = -500 });

        InitDiamondData(awardList_02);
    }


    #endregion

    #region 邀请码

    /// <summary>
    /// Sends three requests. Only the bind reply builds the panel, and it uses whatever award list
    /// and code are stored at that moment.
    /// </summary>
    void GetInvitationData()
    {
        ReqInvitationCode req = new ReqInvitationCode();
        req.GetAwardList(CallBackAwardList);
        req.GetInviteCode(CallBackMyCode);
        req.GetBind(CallBacOwnerInfo);
    }

    void CallBackAwardList(List<AwardPack> awardPacks)
    {
        _invitationAwardPacks = awardPacks;
    }

    void CallBackMyCode(PlayerInviteInfo myInfo)
    {
        _myCode = myInfo.inviteCode;
    }

    void CallBacOwnerInfo(PlayerInviteInfo ownerInfo)
    {
        _ownerInfo = ownerInfo;
        InitInvitationPanel();
    }

    void InitInvitationPanel()
    {
        // Replace works on the label's current text, so once the [code] token is gone, later calls
        // leave it unchanged.
        InvitationDescLabel.text = InvitationDescLabel.text.Replace("[code]", "[ff0000]" + _myCode + "[-]");
        UILabel BindAwardConditionLabel = InputInvitation.transform.FindChild("Label").GetComponent<UILabel>();
        if (BindAwardConditionLabel != null)
        {
            // The word Level in the bind condition text is replaced with 40, the same level used
            // in the award row titles.
            BindAwardConditionLabel.text = BindAwardConditionLabel.text.Replace("Level", (40).ToString());
        }
        UIEventListener.Get(BtnConfirm).onClick = OnClickBtnConfirm;
        UIEventListener.Get(BtnInvitationed).onClick =
            a => { new ReqInvitationCode().GetInvitedFriend(ShowInvitationedPanel); };
        UIEventListener.Get(BtnInvitationRankList).onClick =
            a => { new ReqInvitationCode().GetRankList(ShowInvitationRankPanel, 5); };

        UpdateInvitationPanel();
        UpdateInvitationAwards(_invitationAwardPacks);
    }

    /// <summary>
    /// 玩家已绑定邀请码，更新邀请码界面信息
    /// </summary>
    void UpdateInvitationPanel()
    {
        // An invitePlayerId of 0 means no inviter is bound, so the input box stays visible.
        if (_ownerInfo.invitePlayerId == 0)
        {
            return;
        }
        MyInvitationInfo.SetActive(true);
        InputInvitation.SetActive(false);
        Transform namelb = MyInvitationInfo.transform.FindChild("Name_Label");
        Transform idlb = MyInvitationInfo.transform.FindChild("Id_Label");
        if (namelb != null)
        {
            namelb.GetComponent<UILabel>().text = _ownerInfo.name;
        }
        if (idlb != null)
        {
            idlb.GetComponent<UILabel>().text = _ownerInfo.invitePlayerCode;
        }
    }

    /// <summary>
    /// Rebuilds the invitation award rows and sets the global flag from whether any row is
    /// claimable. The tab dot is only cleared here, never set, and a null list leaves everything as
    /// it was.
    /// </summary>
    void UpdateInvitationAwards(List<AwardPack> awardPacks)
    {
        if (awardPacks == null)
        {
            return;
        }
        
        GameTool.DeletChild(InvitationAwardsGrid.transform);
        
        bool hasCanReceive = false;
        for (int i = 0; i < awardPacks.Count; i++)
        {
            GameObject go = NGUITools.AddChild(InvitationAwardsGrid, InvitationAwardItem);
            ActivityItem item = go.GetComponent<ActivityItem>();
            if (item != null)
            {
                string name = "Already invited " + awardPacks[i].id + "people reached Lv"
                              + 40;
                item.InitItem(name, string.Empty, string.Empty, awardPacks[i],OnclickInvitationItem);
            }
            go.SetActive(true);
            if (awardPacks[i].status == 1)
            {
                hasCanReceive = true;
            }
        }
        InvitationAwardsGrid.GetComponent<UIGrid>().Reposition();

        Global.UserInstance.RedPoint.hasInvitationAward = hasCanReceive ? 1 : 0;
        if (!hasCanReceive)
        {
            GameObject tabbtn = _goTabList[19];
            if (tabbtn != null)
            {
                tabbtn.GetComponent<UIButton>().SetRedPoint(false);
            }
        }
    }

    /// <summary>
    /// Reads the typed code from the UIInput under Input_Label; an empty value sends nothing.
    /// </summary>
    void OnClickBtnConfirm(GameObject go)
    {
        string text = string.Empty;
        Transform inputLb = InputInvitation.transform.FindChild("Input_Label");
        if (inputLb != null)
        {
            UIInput input = inputLb.GetComponent<UIInput>();
            if (input != null)
            {
                text = input.value;
            }
        }
        if (text != string.Empty)
        {
            new ReqInvitationCode().Bind(CalBackBind, text);
        }
    }

    /// <summary>
    /// A successful bind reloads all three invitation requests, so the panel switches to the bound
    /// view.
    /// </summary>
    void CalBackBind(bool b)
    {
        if (b)
        {
            GetInvitationData();
        }
    }

    void OnclickInvitationItem(GameObject go)
    {
        var awardPackId = (int)UIEventListener.Get(go).parameter;

        new ReqInvitationCode().ReceiveAward(CallBackReceiveIntivationAward, awardPackId);
    }

    void CallBackReceiveIntivationAward(List<Award> list)
    {
        if (list == null)
        {
            return;
        }
        GlobalManager.instance.messageItemController.Show(list);
        // After a claim, only the award list is fetched again, and its rows and dot are redrawn.
        new ReqInvitationCode().GetAwardList(UpdateInvitationAwards);
    }

    /// <summary>
    /// Rows are built only while the grid is empty, so later opens show the rows from the first
    /// fetch even if new data arrives.
    /// </summary>
    void ShowInvitationedPanel(List<PlayerInviteInfo> datas)
    {
        SetBtnClose(InvitationedPanel);

        if (InvitationedGrid.transform.childCount == 0)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                GameObject go = NGUITools.AddChild(InvitationedGrid, InvitationedItem);
                UILabel name = go.transform.FindChild("Name_Label").GetComponent<UILabel>();
                UILabel level = go.transform.FindChild("Level_Label").GetComponent<UILabel>();
                if (name != null)
                {
                    name.text = datas[i].name;
                }
                if (level != null)
                {
                    level.text = datas[i].level.ToString();
                }
                go.SetActive(true);
            }
        }
        
        UIScrollView sv = InvitationedGrid.transform.parent.GetComponent<UIScrollView>();
        sv.ResetPosition();

        InvitationedPanel.SetActive(true);
    }

    void ShowInvitationRankPanel(List<PlayerInviteInfo> rankDatas)
    {
        SetBtnClose(InvitationRankListPanel);

        // Fills at most as many fixed rows as RankListItems holds; rank numbers start at 1.
        for (int i = 0; i < RankListItems.Count && i < rankDatas.Count; i++)
        {
            UILabel rankLb = RankListItems[i].transform.FindChild("Rank_Label").GetComponent<UILabel>();
            UILabel nameLb = RankListItems[i].transform.FindChild("Name_Label").GetComponent<UILabel>();
            UILabel countLb = RankListItems[i].transform.FindChild("Count_Label").GetComponent<UILabel>();
            if (rankLb != null)
            {
                rankLb.text = (i + 1).ToString();
            }
            if (nameLb != null)
            {
                nameLb.text = rankDatas[i].name;
            }
            if (countLb != null)
            {
                countLb.text = rankDatas[i].inviteSum.ToString();
            }
            RankListItems[i].SetActive(true);
        }

        InvitationRankListPanel.SetActive(true);
    }

    /// <summary>
    /// Wires the close button only if it has no handler yet, so repeated opens do not stack
    /// handlers.
    /// </summary>
    static void SetBtnClose(GameObject go)
    {
        GameObject btnClose = go.transform.FindChild("BtnClose").gameObject;
        if (UIEventListener.Get(btnClose).onClick == null)
        {
            UIEventListener.Get(btnClose).onClick = a => { go.SetActive(false); };
        }
    }
    #endregion

    #region 活动时间相关方法

    /// <summary>
    /// Finds the first control whose trimmed name equals activityName by ordinal comparison. With
    /// no match, start and end stay 0 and the text shows the 1970 epoch; with no controls at all it
    /// returns null.
    /// </summary>
    string SetTimeByName(string activityName)
    {
        if (_activityControl.Count <= 0)
        {
            return null;
        }
        long startTime = 0;
        long endTime = 0;
        foreach (var s in _activityControl)
        {
            if (string.Compare(s.name.Trim(), activityName, StringComparison.Ordinal) != 0)
            {
                continue;
            }
            startTime = s.startTime;
            endTime = s.endTime;
            break;
        }
        return SetActivityTime(startTime, endTime);
    }

    /// <summary>
    /// Converts two millisecond timestamps the same way as getDate and formats them as one range;
    /// the start includes the year, and the end shows only month, day and time.
    /// </summary>
    static string SetActivityTime(long startTime, long endTime)
    {
        System.DateTime startTime1 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long startTicks = long.Parse(startTime + "0000");
        System.TimeSpan toNow = new System.TimeSpan(startTicks);
        startTime1 = startTime1.Add(toNow);
        DateTime sTime = startTime1;

        System.DateTime endTime1 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long endTicks = long.Parse(endTime + "0000");
        System.TimeSpan toNow2 = new System.TimeSpan(endTicks);
        endTime1 = endTime1.Add(toNow2);
        DateTime eTime = endTime1;
        return "活动时间：" + sTime.ToString("yyyy年MM月dd日HH:mm") + "-" + eTime.ToString("MM月dd日HH:mm");
    }

    /// <summary>
    /// Finds the control by id rather than by name; if none matches, the label keeps its current
    /// text.
    /// </summary>
    private void SetActivityTitleTime(UILabel titleTimeLabel, int activityCtrlType)
    {
        ActivityControl ac = _activityControl.Find(a => a.id == activityCtrlType);
        titleTimeLabel.text = ac != null ? SetActivityTime(ac.startTime, ac.endTime) : titleTimeLabel.text;
    }
    #endregion
}
