/*
 * Shows one chapter of gates in normal or elite mode, a detail panel for a single gate, and starts
 * battles, sweeps and chapter-box claims from there. InitView sends a career request, and its
 * callback GetCareer stores the result and lets ReturnBackFromBattle move to another chapter if
 * needed. InitGateData then rebuilds the gate items, stars, box state and red dots. Most state is
 * shared through the controller (ChapterId, curSeason, isElite, gatteId, petId, isGetPetMode,
 * gateDefineData) and through fields such as battleGateId and maxWipeTime. UpdateGateDetailInfo
 * must set battleGateId before the wipe buttons or MakeWar use it. A battle runs through MakeWar,
 * FriendHelpBattle, RequestCallBack and TurnModule.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本选择界面
/// </summary>
public class GateSlectView : EasyBaseView<GateSlectController>
{
    /// <summary>
    /// Set to the current view in InitView; no code here clears it.
    /// </summary>
    public static GateSlectView Instacne;

    public UILabel label_chapter;                       // 显示为第几章
    public UILabel label_GetTitle;                      // 显示为名称
    public UILabel label_GetGetStart;                   // 获得星数
    public UILabel label_LostStrength;                  // 消耗体力值

    /// <summary>
    /// Reset to 0 in InitGateData and added to for pet-gate items there; the chapter box thresholds
    /// of 9, 21 and 30 in OnClickChapterBox and FindCurrentBoxStatus are compared against it.
    /// </summary>
    public int hasGetStarts = 0;                           // 章节获得星星数
    /// <summary>
    /// Three stars per gate, so a 10-gate chapter gives 30.
    /// </summary>
    public int totalStarts = 0;                            // 章节中总共星数
    GateLoot gateLoot;                                      // 关卡奖励物品信息
    List<WeightAward> listAward;							//副本数据
    /// <summary>
    /// Gate id sent to StartFight, to sweeps and to the wipe-count lookup. UpdateCurChapterData
    /// sets it to the chapter's first gate, UpdateGateDetailInfo to the shown gate, and MakeWar to
    /// petGateId in pet mode.
    /// </summary>
    public int battleGateId = 0;							//战斗的关卡Id

    public int lastClickIndex = -1;							// 点击的关卡索引,在gateDefineData中，从0开始
    /// <summary>
    /// In normal mode this is the career's highest cleared gate id. In elite mode it is the list
    /// index returned by CaluElidteMaxGate. RequestCallBack copies it to the controller before a
    /// battle.
    /// </summary>
    public int maxGateId;//玩家通关的副本最大值
    public GameObject button_channelge;                     // 挑战按钮
    public GameObject button_wipeOutMang;                   // 扫荡按钮
    public GameObject top;                                // 顶部组件
    public UISprite sectionBoxSprite;						//章节宝箱
    public Dictionary<int, List<GateDefine>> gateDefineData = new Dictionary<int, List<GateDefine>>();   // 某章关卡数据

    public Color32 color32 = new Color32(104, 67, 58, 255);

    public UILabel wipeTimeTips;

    public GameObject button_elite;
    public GameObject button_normal;

    public UIButton button_role;
    //扫荡
    public bool isBuilding = false;
    /// <summary>
    /// Filled from ChapterHelper.FindMaxWipeTime. A positive value is the number of sweeps left, -2
    /// leads to the energy purchase and -3 to the reset or VIP prompt in JudegTimesAndTimes.
    /// </summary>
    private int maxWipeTime;
    public GameObject obj_sweepTimes;
    public GameObject obj_recoverEn;
    public GameObject obj_reset;

    /// <summary>
    /// Index 0 is the normal tab and index 1 the hard/elite tab, as SetButtonSelectState uses them.
    /// </summary>
    public List<Transform> buttonList = new List<Transform>();//menber:1 普通，2.困难
    public Transform boxButton;
    public Transform chapterButton;
    public Transform topArea;//表示顶部一片区域物体
    public Transform bottomArea;//出战按钮（底部）
    public Transform closedChapterSelect;//章节未开启

    public UITexture textureNextGate;

    public GameObject item_boss;
    public GameObject item_normal;
    public GameObject item_Pet;
    public GameObject obj_chapterBg;
    /// <summary>
    /// Two backgrounds that swap places on chapter turns; the one at local y 0 is the one in view.
    /// </summary>
    public List<Transform> bgTransList;
    public GameObject obj_leftArrow;
    public GameObject obj_rightArrow;
    public UILabel label_gate_detail_seq;
    public Transform list;
    /// <summary>
    /// Index of the background that is in view, or about to be; StartMoveBg sets it and
    /// InitGateData reads it.
    /// </summary>
    int bgIndex = 0;
    Transform gateBgTrans;

    public List<NpcRole> npcRoleList = new List<NpcRole>();

    public bool isGuider = false;

    private List<string> strChapter = new List<string>() { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
    public GameObject objClosedChapter;                          //章节锁定
    public UILabel label_openLv;

    /// <summary>
    /// 宝箱详细信息面板
    /// </summary>
    public GameObject panel_box;
    bool isMove = false;//是否正在移动
    /// <summary>
    /// The right arrow sets this to true and the left arrow to false. StartMoveBg sends the
    /// outgoing background to +200 when it is true and to -200 when it is false.
    /// </summary>
    bool isLeftDir = false;   //方向
    bool isDoubleDropActivityTime = false;
    bool turnFlag = false; //用于判断左箭头 右箭头是否切换章节
    /// <summary>
    /// Level of the chapter's first gate, taken in InitGateData. A player below it sees the chapter
    /// locked, and IntroduceCurChapter does nothing.
    /// </summary>
    int firstGateLv = 0;

    public GameObject panel_detailGate;
    public GameObject grid_enemy;
    public GameObject grid_drop;
    public GameObject item_enemy;
    public GameObject item_drop;
    public GameObject item_petHeadIcon;
    public UILabel label_type;
    public UILabel label_gateName;
    public UILabel label_gateDesc;
    public UILabel lable_getGold;
    public UILabel lable_getTeamExp;
    public UILabel lable_getRoleExp;
    public UILabel label_consumeEner;
    public UILabel label_leaveTime;
    public UILabel label_wipeTen;
    public UILabel label_eliteName;
    public List<UISprite> starList;

    void Start()
    {
    }

    /// <summary>
    /// Runs the setup in order: the double-drop flag, the static instance, gate red-dot data, the
    /// NPC table and the career request. In pet mode it opens the detail panel for the controller's
    /// gatteId with three stars, and it runs the guide last.
    /// </summary>
    public override void InitView()
    {
        // The flag is only ever set to true in this class, so once an active matching activity is
        // found, the double-drop markers on drop items stay on for this view.
        var actity = UserInstance.instance.playerExtra.activityList.Find(a => a.vtype == 2 && a.isActive && a.id == 17);
        if (actity != null && actity.isActive)
        {
            isDoubleDropActivityTime = true;
        }
        this.isGuider = false;
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
         Instacne =this;
        GlobalManager.gateInstance.GetRedDotData();
        // GetEnemyTeamByGateId walks this list and stops at the first larger gateId, so it relies
        // on the list being ordered by gateId.
        this.npcRoleList = XmlSysConfig.NcpRoleList;

        // Returns at once; the gate list is built later, when the response reaches GetCareer.
        this.ReQuestGateData();

        //如返回挑战界面,打开当前关卡信息
        if (this.GetController().isGetPetMode)
        {
            this.OnClickGate(0, GetController().gatteId, true, 3);
        }

        this.button_role.SetRedPoint(false);

        this.Guider();
    }

    public void Guider()
    {
        // At guide step (16,4), only the guide view is linked here. Guide big steps above 9 end
        // the method. For earlier steps the guide opens, and the detail panel is hidden so the
        // guide starts from the gate list.
        if (UserInstance.Guider.IsStep(16, 4))
        {
            NewbieGuideView.Instance.gateView = this;
        }
        if (UserInstance.Guider.BigStep > 9)
        {
            return;
        }
        isGuider = NewbieGuideView.Open();
        if (isGuider)
        {
            NewbieGuideView.Instance.gateView = this;
            if(panel_detailGate.activeSelf)
            {
                panel_detailGate.SetActive(false);
            }
                
        }
    }

    /// <summary>
    /// 介绍当前章节 - 每章
    /// </summary>
    public void IntroduceCurChapter()
    {
        // Elite mode does nothing. A maxGateId of 0 means no gate is cleared yet, and the guide
        // advances.
        if (GetController().isElite)
        {
            return;
        }
        int boxId = UserInstance.instance.PlayerCareer.maxGateId;
        if (boxId == 0)
        {
            if (NewbieGuideView.Instance != null)
            {
                NewbieGuideView.Instance.ExecuteNext();
            }
            return;
        }
        else
        {
            GateDefine nextGateDefine = ChapterHelper.GetSingleGateDefine(boxId);
            if (nextGateDefine != null)
            {
                if (firstGateLv > UserInstance.UserData.level) return;

                // Matches when the last cleared gate ends a block of ten, the view is on the
                // section after it, and the next gate is not yet fought. For example, boxId 20 in
                // section 2 with ChapterId 3 writes "ChapterShow-<playerId>-3" once; the key check
                // returns on later visits.
                if ((boxId) % 10 == 0 && GetController().ChapterId == nextGateDefine.sectionId + 1 && !ChapterHelper.IsFightCurGate(boxId + 1))
                {
                    string key = "ChapterShow-" + UserInstance.instance.USER_DATA.player.playerId + "-" + GetController().ChapterId;
                    if (PlayerPrefs.HasKey(key)) return;
                    PlayerPrefs.SetInt(key, 1);
                }
            }
        }
    }

    /// <summary>
    /// Used by the guide to open a normal-mode gate's detail panel. The index passed is gateId - 1
    /// and the stars are the normal stars.
    /// </summary>
    public void GuiderCallBack(int gateId)
    {
        this.GetController().gatteId = gateId;

        int star = ChapterHelper.FindGateStar(this.GetController().gatteId, false);
        this.panel_detailGate.SetActive(true);
        this.UpdateGateDetailInfo(gateId - 1, this.GetController().gatteId, star);

        this.SetChannelgeButtonState(true);
    }

    public IEnumerator GuiderBackToHomde()
    {
        // Waits one frame end before going home, so the current frame finishes first.
        yield return new WaitForEndOfFrame();
        this.ClickHome();
    }

    public void ReQuestGateData()
    {
        ReqCareer req = new ReqCareer();
        req.FindChapterCareer(this.GetCareer);
    }

    private void GetCareer(PlayerCareer pc1, List<GateTry> gateTry)
    {
        // The career and try data are stored first, because ReturnBackFromBattle and the star and
        // wipe lookups read them from UserInstance.
        UserInstance.instance.PlayerCareer = pc1;
        UserInstance.instance.DailyInfo.careerTry = gateTry;
        this.ReturnBackFromBattle();
        // Reloads gate data after ReturnBackFromBattle, which may have changed ChapterId and
        // curSeason.
        GetCurGateDataByChapter(GetController().ChapterId);
        maxGateId = GetController().isElite ? this.CaluElidteMaxGate() : UserInstance.instance.PlayerCareer.maxGateId;//曾通关值
        InitGateData();
    }

    /// <summary>
    /// 返回挑战界面
    /// </summary>
    private void ReturnBackFromBattle()
    {
        if (this.GetController().isBack)
        {
            this.isGuider = false;
            if (NewbieGuideView.Instance != null)
            {
                this.isGuider = true;
            }
            this.GetController().isBack = false;
            this.maxGateId = GetController().isElite ? this.CaluElidteMaxGate() : UserInstance.instance.PlayerCareer.maxGateId;
            int gateId = GetController().gatteId;
            // addGateId is a static offset that is added once and then reset to 0, so a later
            // return does not apply it again.
            int backGateId = gateId + GateSlectController.addGateId;
            Debug.LogError("backGateId:" + backGateId);
            GateSlectController.addGateId = 0;

            GateDefine gateDefine = ChapterHelper.GetSingleGateDefine(gateId);
            GateDefine backGateDefine = ChapterHelper.GetSingleGateDefine(backGateId);
			// If the target gate has no definition, the chapter and season stay as they are.
			if (backGateDefine == null)
			{
				return;
			}
            // The controller's maxGateId was saved from this value in RequestCallBack before the
            // battle. If they are still equal, nothing new was cleared, and the view only moves to
            // the target gate's chapter when that differs.
            if (GetController().maxGateId == maxGateId)//没通关
            {
                if (backGateDefine.sectionId != gateDefine.sectionId)  //章节不同
                {
                    GetController().ChapterId = backGateDefine.sectionId;
                    GetController().curSeason = backGateDefine.chapterId;
                }
            }
            else//从通关界面进入
            {
                // Meant for a chapter that is fully cleared. For example, ChapterId 2 with 10
                // gates needs maxGateId of 20 or more. The view then moves one gate past the
                // target, but only if the fought gate has at least one star and the next gate
                // exists.
                if (UserInstance.instance.PlayerCareer.maxGateId >= GetController().ChapterId * GetController().gateDefineData.Count)//此章表示已进到第二章通关界面
                {
                    backGateId += 1;
                    backGateDefine = ChapterHelper.GetSingleGateDefine(backGateId);
                    //关卡等级
                    int starNum = ChapterHelper.FindGateStar(gateId, GetController().isElite);
                    if (starNum > 0 && backGateDefine != null)
                    {
                        GetController().ChapterId = backGateDefine.sectionId;
                        GetController().curSeason = backGateDefine.chapterId;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitGateData()
    {
        // Rebuilds the whole chapter: it reloads the gate list, resets the star count, recomputes
        // maxGateId and destroys old items before creating new ones.
        GetCurGateDataByChapter(GetController().ChapterId);
        hasGetStarts = 0;
        totalStarts = GetController().gateDefineData.Count * 3;
        maxGateId = GetController().isElite ? this.CaluElidteMaxGate() : UserInstance.instance.PlayerCareer.maxGateId;
        this.DeleteItem();

        this.gateBgTrans = bgTransList[bgIndex];

        int index = 0;
        foreach (var item in GetController().gateDefineData)
        {
            if (index == 0)
            {
                firstGateLv = item.level;
            }
            // doorType 0 uses the normal prefab; any other value uses the boss prefab.
            GameObject go = item.doorType == 0 ? this.item_normal : this.item_boss;

            //如果是精英副本,将不会有宠物
            PlaceInfo petInfo = this.GetPetPlaceInfoByGateId(item.gateId);
            if (petInfo != null && UserInstance.instance.USER_DATA.level >= 5 && !GetController().isElite)
            {
                go = this.item_Pet;
            }

            GameObject obj = GameObject.Instantiate(go);
            obj.SetActive(true);
            obj.transform.parent = list;
            Vector3 pos = Vector3.one;
            pos.x = 0f;
            // Items stack downward 50 units apart from y 250; for example, index 3 sits at y 100.
            pos.y = 250 - 50 * index;
            obj.transform.localPosition = pos;
            obj.transform.localScale = Vector3.one * 0.4f;

            //如果是宠物关卡并且角色等级满足开放条件
            if (petInfo != null && UserInstance.instance.USER_DATA.level >= 5 && !GetController().isElite)
            {
                GatePetItem gatePetItem = obj.GetComponent<GatePetItem>();
                long refreshTime = UserInstance.instance.playerExtra.petPlace.refreshTime;
                var curPetConfig = XmlSysConfig.PetConfig.Find(a => a.id == petInfo.petId);
                gatePetItem.Init(refreshTime, curPetConfig);
                UIEventListener.Get(obj).onClick = this.OnClickPetItem;
                UIEventListener.Get(obj).parameter = petInfo;
                int star = ChapterHelper.FindGateStar(item.gateId, GetController().isElite);
                this.hasGetStarts += star;
            }
            else
            {
                ChaterOrGateItem chaterItem = obj.GetComponent<ChaterOrGateItem>();
                chaterItem.maxGateId = this.maxGateId;
                chaterItem.GateId = item.gateId;
                chaterItem.index = index;
                chaterItem.selectGate = this;
                chaterItem.isElite = GetController().isElite;
                if (GetController().isElite)
                {
                    chaterItem.InitElite(item);
                }
                else
                {
                    chaterItem.InitNormal(item);
                    // In normal mode this preselects the gate right after the highest cleared one,
                    // when the definition of that cleared gate has sectionMaxGateId no larger than
                    // it. For example, with maxGateId 19, the item with gateId 20 becomes the
                    // controller's gatteId.
                    GateDefine def = ChapterHelper.GetSingleGateDefine(maxGateId);
                    if (def != null)
                    {
                        int tmp = maxGateId + 1;
                        if (def.sectionMaxGateId <= tmp && tmp == item.gateId)
                        {
                            GetController().gatteId = item.gateId;
                        }
                    }
                }
            }

            index++;
        }

        // firstGateLv holds the level of the first gate in the loop. The chapter shows as locked
        // when the player is below that level.
        if (firstGateLv > UserInstance.UserData.level)
        {
            // Lock text and cover show when the player's level is below the first gate's level.
            label_openLv.text = "Level " + firstGateLv + " open";
            objClosedChapter.SetActive(true);
        }
        else
        {
            objClosedChapter.SetActive(false);
        }

        // Takes the first entry, so the chapter's gate list is expected to be non-empty here.
        GateDefine firstGateDefine = GetController().gateDefineData[0];
        this.UpdateBoxRedDot(firstGateDefine);
        bool hasRedDotInSection = GlobalManager.gateInstance.GetRedDotExceptBySection(firstGateDefine.chapterId, firstGateDefine.sectionId);
        GlobalManager.gateInstance.SetTransformRedDotState(chapterButton, hasRedDotInSection);

        this.UpdateCurChapterData();
        //详细信息放在此处
        this.IntroduceCurChapter();

        // The red dot is computed for the mode not being shown and placed on the active tab by
        // UpdateButtonsRedPoint.
        bool hasRedDot = GlobalManager.gateInstance.GetRedDotCurException(firstGateDefine.chapterId, firstGateDefine.sectionId, !GetController().isElite);
        this.UpdateButtonsRedPoint(hasRedDot);
    }

    private void OnClickPetItem(GameObject go)
    {
        // The PlaceInfo was attached as the click parameter in InitGateData.
        PlaceInfo data = UIEventListener.Get(go).parameter as PlaceInfo;

        new ReqPet().QueryGateInfo(this.CallBackQueryGateInfo, data.gateId);
    }

    // 通过查找的返回请求来得到关卡和宠物的id
    private void CallBackQueryGateInfo(PlaceInfo info)
    {
        // A null reply means the pet is no longer on that gate. Pet mode is cleared and the list
        // is rebuilt so the pet item disappears.
        if (info == null)
        {
            GlobalManager.instance.msgToastController.Show("该关卡灵宠已逃跑！");
            this.GetController().isGetPetMode = false;
            this.InitGateData();
            return;
        }
       
        int gateId = info.gateId;
        int petId = info.petId;
        Debug.LogError(gateId);
        int star = ChapterHelper.FindGateStar(gateId, false);
       
        GateDefine gateDefie = ChapterHelper.GetSingleGateDefine(gateId);
        // Switches the controller to the pet gate's chapter, season and normal mode before the
        // detail panel opens.
        this.GetController().ChapterId = gateDefie.sectionId;
        this.GetController().isElite = false;
        this.GetController().isGetPetMode = true;
        this.GetController().curSeason = gateDefie.chapterId;
        this.GetController().petId = petId;
        //存储临时数据
        this.GetController().gateDefineData.Add(gateDefie);
         
        this.OnClickGate(this.GetController().gateDefineData.Count - 1, gateId, true, star);

        this.GetController().gateDefineData.Remove(gateDefie);
        this.GetController().isGetPetMode = false;
    }

    private void UpdateBoxRedDot(GateDefine gate = null)
    {
        GlobalManager.gateInstance.SetTransformRedDotState(boxButton, false);
    }

    private void UpdateButtonsRedPoint(bool state)
    {
        // Both tabs are cleared first, and only the tab chosen by isElite gets the given state.
        UIButton commonBtn = button_elite.GetComponent<UIButton>();
        UIButton hardBtn = button_normal.GetComponent<UIButton>();
        commonBtn.SetRedPoint(false);
        hardBtn.SetRedPoint(false);
        UIButton curButton = GetController().isElite ? hardBtn : commonBtn;
        curButton.SetRedPoint(state);
    }

    private void SetRoleBtnRedPoint(bool reload)
    {
        UserInstance.instance.ReloadRedPoint(reload);

        // The first entry with isShowPoint turns the point on and stops the loop. Otherwise each
        // entry sets it off, and an empty list leaves it unchanged.
        foreach (var item in UserInstance.instance.RoleRedPoint)
        {
            if (item.isShowPoint)
            {
                this.button_role.SetRedPoint(true);
                break;
            }
            else
            {
                this.button_role.SetRedPoint(false);
            }
        }
    }

    /// <summary>
    /// 更新当前章数据
    /// </summary>
    private void UpdateCurChapterData()//显示某章信息
    {
        // Chapter-level data comes from the first gate: the loot, the section name and the section
        // number.
        GateDefine gateDefine = GetController().gateDefineData[0];
        this.battleGateId = gateDefine.gateId;
        this.FindCurrentBoxStatus();
        this.battleGateId = gateDefine.gateId;
        this.gateLoot = GetController().isElite ? gateDefine.elite : gateDefine.normal;
        this.listAward = GetController().isElite ? gateDefine.elite.itemList : gateDefine.normal.itemList;
        this.label_GetTitle.text = gateDefine.sectionName;
        this.label_chapter.text = "Chapter "+ gateDefine.sectionId + "";
        // The left arrow is hidden on section 1, and the right arrow when sectionId equals the
        // number of gates in the list.
        this.obj_leftArrow.SetActive(gateDefine.sectionId != 1);
        this.obj_rightArrow.SetActive(gateDefine.sectionId != GetController().gateDefineData.Count);


        this.SetButtonSelectState();

        // After an arrow turn, SetChapterBgPosBefore has already loaded the incoming background,
        // so background 0 is loaded only on other rebuilds; the flag then resets.
        if (!turnFlag)
        {
            this.LoadChapterBg(bgTransList[0]);
        }

        turnFlag = false;
    }

    private void SetButtonSelectState()
    {
        // While elite is locked, the normal tab always looks selected at full scale and the hard
        // tab looks unselected at 0.9 scale.
        if (!this.EliteLockResult())
        {
            this.buttonList[1].GetComponent<UISprite>().spriteName = "hard_unselected";
            this.buttonList[1].GetComponent<UIButton>().normalSprite = string.Empty;
            this.buttonList[1].transform.localScale = Vector3.one * 0.9f;
            this.buttonList[0].GetComponent<UISprite>().spriteName = "normal_selected";
            this.buttonList[0].GetComponent<UIButton>().normalSprite = string.Empty;
            this.buttonList[0].transform.localScale = Vector3.one;
            return;
        }

        // index is the active tab and reverseIndex the other. The active tab gets the selected
        // sprite at scale 1, and the other gets the unselected sprite at 0.9.
        int index = GetController().isElite ? 1 : 0;
        int reverseIndex = index == 0 ? 1 : 0;

        this.buttonList[index].GetComponent<UISprite>().spriteName = string.Empty;
        this.buttonList[index].GetComponent<UIButton>().normalSprite = string.Empty;
        this.buttonList[index].GetComponent<UISprite>().spriteName = index == 0 ? "normal_selected" : "hard_selected";
        this.buttonList[index].transform.localScale = Vector3.one;
        this.buttonList[reverseIndex].GetComponent<UISprite>().spriteName = string.Empty;
        this.buttonList[reverseIndex].GetComponent<UIButton>().normalSprite = string.Empty;
        this.buttonList[reverseIndex].GetComponent<UISprite>().spriteName = index == 0 ? "hard_unselected" : "normal_unselected";
        this.buttonList[reverseIndex].transform.localScale = Vector3.one * 0.9f;
    }

    /// <summary>
    /// 精英页面显示的精英最大关卡值
    /// </summary>
    /// <returns></returns>
    private int CaluElidteMaxGate()
    {
        int i = 0;
        foreach (var item in GetController().gateDefineData)
        {
            // The first gate that is open in elite mode, because normal progress reaches its
            // sectionMaxGateId, and has zero stars in the current mode sets the returned index.
            // For example, if the first four gates have stars, 4 is returned. If no gate matches,
            // the last index is returned.
            bool state = UserInstance.instance.PlayerCareer.maxGateId >= item.sectionMaxGateId && ChapterHelper.FindGateStar(item.gateId, GetController().isElite) == 0 ? true : false;

            if (state)
            {
                return i;
            }
            i++;
        }

        return GetController().gateDefineData.Count - 1;
    }

    /// <summary>
    /// 普通页面显示的普通最大关卡值
    /// </summary>
    /// <returns></returns>
    private int GetNormaMaxGateId()
    {
        // Returns a list index for the current chapter. For example, with maxGateId 23 and 10
        // gates per chapter, chapter 2 gives 9 because 23 / 10 = 2, and chapter 3 gives 23 % 10 =
        // 3. A maxGateId of 0 gives 0.
        int gateId = UserInstance.instance.PlayerCareer.maxGateId;
        int gateCount = GetController().gateDefineData.Count;
        if (gateId == 0) return 0;
        if (gateId / gateCount >= GetController().ChapterId)
        {
            return gateCount - 1;
        }
        else
        {
            return gateId % gateCount;
        }
    }


    /// <summary>
    /// 根据章节id 重新获取gateDefine数据
    /// </summary>
    /// <param name="chapterId"></param>
    private void GetCurGateDataByChapter(int chapterId)
    {
        // The result depends on both curSeason and the chapter, so both must be set before this
        // call.
        GetController().gateDefineData = ChapterHelper.GetSingleSectionDefine(GetController().curSeason, chapterId);
    }

    bool EliteLockResult()
    {
        // Elite opens once normal progress reaches ChapterId times the gate count; for example,
        // chapter 3 with 10 gates needs maxGateId of at least 30.
        return !(UserInstance.instance.PlayerCareer.maxGateId < GetController().ChapterId * GetController().gateDefineData.Count) ? true : false;
    }

    private void DeleteItem()
    {
        // Unity's Destroy takes effect after the current frame, so childCount stays the same
        // during the loop and every child is visited.
        for (int i = 0; i < bgTransList.Count; i++)
        {
            Transform tran = bgTransList[i];
            for (int index = 0; index < tran.childCount; index++)
            {
                UnityEngine.Object.Destroy(tran.GetChild(index).gameObject);

            }
        }

        for (int index = 0; index < list.childCount; index++)
        {
            UnityEngine.Object.Destroy(list.GetChild(index).gameObject);
        }

        Resources.UnloadUnusedAssets();
    }

    private void StartMoveBg()//底图移动
    {
        // The background sitting at y 0 is the outgoing one, and the other moves into view.
        int orginIndex = (int)bgTransList[0].transform.localPosition.y == 0 ? 0 : 1;
        int destIndex = orginIndex == 0 ? 1 : 0;

        this.bgIndex = destIndex;
        float y=  isLeftDir ? 200f : -200f;
        // Both tweens last 1 second, matching the Invoke that clears isMove, so arrows are ignored
        // until the move ends.
        bgTransList[orginIndex].DOLocalMoveY(y, 1.0f);
        bgTransList[destIndex].DOLocalMoveY(0, 1.0f);
        // Rebuilds the data at the start of the move, with the ChapterId the arrow handler already
        // changed.
        this.GetRightShowData();
        // Invoke finds the method by its name string, so renaming SetMoveState or StartMoveBg
        // breaks these delayed calls without any compile error.
        base.Invoke("SetMoveState", 1.0f);
    }

    /// <summary>
    /// 获得展示的数据
    /// </summary>
    private void GetRightShowData()
    {
        if (GetController().isElite)
        {
            // If elite is locked in the chapter just reached, the view falls back to normal mode
            // before rebuilding.
            if (!EliteLockResult())
            {
                GetController().isElite = false;
            }
        }
        this.InitGateData();
    }

    /// <summary>
    /// 设置移动状态
    /// </summary>
    private void SetMoveState()
    {
        this.isMove = false;
    }

    private void SetChapterBgPosBefore(bool isLeft)
    {
        Log.b("ISLEFT:" + isLeft);
        Vector3 orgin = bgTransList[0 ].localPosition;
        Vector3 dest = bgTransList[ 1].localPosition;
        float pos = isLeft ? -200f : 200f;
        Transform curJoinTrans = null;
        Transform orginTrans = null;
        // The background not at y 0 is placed at 200 for the left arrow or -200 for the right one,
        // ready to slide in. turnFlag stops UpdateCurChapterData from reloading background 0.
        if (orgin.y == 0)
        {
            dest.y = pos;
            bgTransList[1].localPosition = dest;
            curJoinTrans = bgTransList[1];
            orginTrans = bgTransList[0];
            

        }
        else
        {
            orgin.y = pos;
            bgTransList[0 ].localPosition = orgin;
            curJoinTrans = bgTransList[0];
            orginTrans = bgTransList[1];
        }

        turnFlag = true;
        LoadChapterBg(curJoinTrans);
    }

    private void LoadChapterBg(Transform next)
    {
        // Backgrounds are numbered across seasons with ten per season; for example, season 2,
        // chapter 3 loads "GateBackground/13".
        string url = "GateBackground/" + (GetController().ChapterId + (GetController().curSeason - 1) * 10);
       
        UITexture tex = next.GetComponent<UITexture>();
        tex.mainTextureLater = url;
    }

    /// <summary>
    /// 精英关卡按钮
    /// </summary>
    public void OnClickEliteButton()//
    {
        if (GetController().isElite)
        {
            return;
        }

        // A locked elite mode only shows a toast, and the mode does not change.
        if (!this.EliteLockResult())
        {
            GlobalManager._instance.msgToastController.Show("Haven't pass normal dungeon!");
            return;
        }

        // isElite is still false at this point, so this takes the career value; InitGateData
        // recomputes it after the switch.
        this.maxGateId = GetController().isElite ? this.CaluElidteMaxGate() : UserInstance.instance.PlayerCareer.maxGateId;
        GetController().isElite = true;
        this.InitGateData();
    }
    /// <summary>
    /// 普通关卡-按钮
    /// </summary>
    public void OnClickNoraml()
    {
        if (!GetController().isElite)
        {
            return;
        }

        GetController().isElite = false;
        this.maxGateId = GetController().isElite ? this.CaluElidteMaxGate() : UserInstance.instance.PlayerCareer.maxGateId;
        this.InitGateData();
    }

    public void OnClickLeftArrow()
    {
     
        if (this.isMove)
        {
            return;
        }

        // No bounds check is made here; the arrows' visibility in UpdateCurChapterData limits the
        // chapter range.
        GetController().ChapterId -= 1;
        this.isMove = true;
        isLeftDir = false;
        this.SetChapterBgPosBefore(false);//地图切换
        base.Invoke("StartMoveBg", 0.2f);//章节切换 
    }

    public void OnClickRightArrow()
    {
        if (this.isMove)
        {
            return;
        }

        GetController().ChapterId += 1;
        this.isMove = true;
        this.isLeftDir = true;
        this.SetChapterBgPosBefore(true);
        base.Invoke("StartMoveBg", 0.2f);
    }

    /// <summary>
    /// 章节宝箱
    /// </summary>
    public void OnClickChapterBox()
    {
        string gateFlag = "BoxGuider_" + UserInstance.instance.USER_DATA.player.playerId;

        // The first box click for each player starts guide step (35,3) once, and the PlayerPrefs
        // flag stops it from starting again.
        if (!PlayerPrefs.HasKey(gateFlag))//章节宝箱引导
        {
            PlayerPrefs.SetInt(gateFlag, 1);
            PlayerGuide guideData = new PlayerGuide();
            guideData.bigStep = 35;
            guideData.smallStep = 3;
            UserInstance.Guider.Init(guideData);
            NewbieGuideView.Open();
        }

        int receiveType = ChapterBoxView.FindReceiveStatus(GetController().curSeason, this.GetController().ChapterId, GetController().isElite);

        // Each box stage needs a star total: stage 0 needs 9, stage 1 needs 21 and stage 2 needs
        // 30. Reaching it claims the box from the server; otherwise the box panel opens. For
        // example, stage 1 with 18 stars opens the panel.
        if((receiveType == 0  && this.hasGetStarts >= 9) || (receiveType == 1 && this.hasGetStarts >= 21) || (receiveType == 2 && this.hasGetStarts >= 30))
        {
            ReqCareer reqCareer = new ReqCareer();
            reqCareer.ReceiveSectionBox(this.ReceiveBoxAward, GetController().curSeason, GetController().ChapterId, GetController().isElite ? 1 : 0);
        }
        else
        {
            ChapterBoxView chapterBoxView = this.panel_box.transform.GetComponent<ChapterBoxView>();
            chapterBoxView.DoShow(GetController().curSeason, this.hasGetStarts, GetController().ChapterId, GetController().isElite);
            panel_box.SetActive(true);
        }
    }

    public void OnClickCloseGateDetailButton()
    {
        // Pet mode and pet id are cleared when the panel closes, so a later battle is not sent as
        // a pet battle.
        panel_detailGate.SetActive(false);
        GetController().isGetPetMode = false;
        GetController().petId = 0;
    }

    private void UpdateGateDetailInfo(int index, int gateId, int cntStar)
    {
        // Gate ids encode the season in hundreds and the chapter in tens, and a last digit of 0
        // means gate 10. For example, 123 shows "2-3-3" and 120 shows "2-2-10".
        int season = (gateId - 1) / 100 + 1;
        int chapter = (gateId - 1) % 100 / 10 + 1;
        int gate = gateId % 10;
        if (gate == 0)
        {
            gate = 10;
        }

        label_gate_detail_seq.text = season + "-" + chapter + "-" + gate;

        // The gate must have a definition, because its fields are read with no null check.
        GateDefine gateDefine = ChapterHelper.GetSingleGateDefine(gateId);
		battleGateId = gateDefine.gateId;
        int gateIdx = gateId > 100 ? gateId % 100 : gateId % 10;
        gateIdx = gateIdx == 0 ? 10 : gateIdx;
        label_type.text = GetController().isElite ? "Elite" : "Normal";
        gateLoot = GetController().isElite ? gateDefine.elite : gateDefine.normal;
        this.listAward = GetController().isElite ? gateDefine.elite.itemList : gateDefine.normal.itemList;
        label_gateName.text = gateDefine.name;
        this.FindCurrentBoxStatus();

        // Turns the literal backslash-n sequences in the description into real line breaks.
        label_gateDesc.text = gateDefine.description.Replace("\\n", "\n");//副本描述
        lable_getGold.text = gateLoot.gold.ToString();
        lable_getTeamExp.text = gateLoot.exp.ToString();
        this.lable_getRoleExp.text = gateLoot.roleExp.ToString();
        // The energy cost comes from the global config for the current mode, not from the gate.
        label_consumeEner.text = GetController().isElite ? Global.gameWorldConfig.vitElite + "" : Global.gameWorldConfig.vitNormal + "";
        this.GetEnemyTeamByGateId(gateId);

        GameTool.DeleteGridChild(grid_drop);
        for (int i = 0; i < listAward.Count; i++)
        {
            // One drop item per award. Pressing its icon shows a tip with the parameter
            // "itemId,1", and the double marker follows the activity flag.
            GameObject obj = NGUITools.AddChild(grid_drop, item_drop);
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            PropItem prop = obj.GetComponent<PropItem>();
            prop.InitTexture(listAward[i]);
            prop.icon.spriteName = string.Empty;
            GameObject obj_double = prop.transform.FindChild("SpriteDouble").gameObject;
            obj_double.SetActive(this.isDoubleDropActivityTime);
            UIEventListener.Get(prop.icon.gameObject).onPress = GlobalManager._instance.commTipsController.Show;
            UIEventListener.Get(prop.icon.gameObject).parameter = listAward[i].itemId + ",1";
        }

        PlaceInfo petPos = this.GetPetPlaceInfoByGateId(gateId);
        // Pet mode needs a pet on the gate, player level 5 and normal mode. It sets the
        // controller's pet mode and pet id, which FriendHelpBattle sends.
        bool result = petPos != null && UserInstance.instance.USER_DATA.level >= 5 ? true :false;
        this.goNormalMode.SetActive(!result || GetController().isElite);
        this.goPetMode.SetActive(result && !GetController().isElite);

        //更新灵宠出现机率
        if (result && !GetController().isElite)
        {
            GetController().isGetPetMode = true;
            GetController().petId = petPos.petId;

            int data = GetController().petId;
            long timeStamp = UserInstance.instance.playerExtra.petPlace.refreshTime;
            if (NewbieGuideView.Instance != null)
            {
                // During the guide, the pet item starts with a refresh time of 0.
                timeStamp = 0;
            }

            var curPetConfig = XmlSysConfig.PetConfig.Find(a => a.id == data);
            goPetMode.GetComponent<GatePetItem>().Init(timeStamp, curPetConfig);

            UIEventListener.Get(this.goPetMode).onPress = GlobalManager._instance.commTipsController.Show;
            UIEventListener.Get(this.goPetMode).parameter = data + ",2";
        }

        string bigStarName = "star_01";
        string smallStarName = "star_02"; 

        // The first cntStar slots get the big star; for example, 2 stars give star_01, star_01,
        // star_02.
        for (int starIndex = 0; starIndex < 3; starIndex ++)
        {
            string spriteName = starIndex < cntStar ? bigStarName : smallStarName;
            this.starList[starIndex].spriteName = spriteName;
        }

        // Runs last because it reads the battleGateId set above.
        this.SetWipeButtonState();
    }

    private PlaceInfo GetPetPlaceInfoByGateId(int gateId)
    {
        PlaceInfo result = null;
        //如果是引导第一阶段
        if (UserInstance.Guider.IsStep(16, 4))
        {
            if (gateId == GetController().petGateId)
            {
                result = GetController().placeInfo;
            }
        }
        else
        {
            result = UserInstance.instance.playerExtra.petPlace.petInfoList.Find(a => a.gateId == gateId);
        }

        return result;
    }

    private void SetWipeButtonState()
    {
        // Negative counts show as 0 on the labels. The remaining-count label shows only in elite
        // mode.
        this.maxWipeTime = ChapterHelper.FindMaxWipeTime(this.battleGateId, GetController().isElite);
        label_leaveTime.gameObject.SetActive(GetController().isElite);
        int time = this.maxWipeTime > 0 ? this.maxWipeTime : 0;
        label_leaveTime.text = " " + time.ToString();
        label_wipeTen.text = string.Empty + time;

        bool state = this.maxWipeTime > 0 ? true : false;

        this.obj_sweepTimes.SetActive(state);
        this.obj_recoverEn.SetActive(!state);
        this.obj_reset.SetActive(!state);

        // With no sweeps left, a count of -2 shows the recover-energy object and any other value
        // shows the reset object.
        if (this.maxWipeTime <= 0)
        {
            state = this.maxWipeTime == -2 ? true : false;
            this.obj_recoverEn.SetActive(state);
            this.obj_reset.SetActive(!state);
        }
    }

    private bool GetTenEnergyData()
    {
        // Returns whether energy covers one battle in the current mode.
        int tmp = GetController().isElite ? Global.gameWorldConfig.vitElite : Global.gameWorldConfig.vitNormal;

        if (UserInstance.UserData.energy < tmp)
        {
            return false;
        }

        return true;
    }

    private void GetEnemyTeamByGateId(int gateId)
    {
        Debug.Log("GetEnemyTeamByGateId "+ gateId);
        int model = GetController().isElite ? 1 : 0;
        Dictionary<int, NpcRole> getNpcRole = new Dictionary<int, NpcRole>();
        foreach (var item in npcRoleList)
        {
            // The early break depends on npcRoleList being sorted by gateId. Each modelId is kept
            // once, using the first role found for the mode.
            if (item.gateId > gateId)
            {
                break;
            }

            if (model != item.mode)
            {
                continue;
            }

            if (item.gateId == gateId)
            {
                if (getNpcRole.ContainsKey(item.modelId))
                    continue;
                getNpcRole.Add(item.modelId, item);
            }
        }

        GameTool.DeleteGridChild(grid_enemy);

        //限制显示一列怪物
        int limitCount = getNpcRole.Count - 6;

        foreach (var item in getNpcRole)
        {
            if (limitCount > 0)
            {
                limitCount--;
            }
            else
            {
                GameObject obj = NGUITools.AddChild(grid_enemy, item_enemy);
                obj.SetActive(true);
                obj.transform.localScale = Vector3.one;
            
                GateItem itemEnemy = obj.GetComponent<GateItem>();
                itemEnemy.Init(item.Value);
                UIEventListener.Get(obj).onPress = GlobalManager.instance.commTipsController.Show;
                UIEventListener.Get(obj).parameter = item.Value.modelId + ",0";
            }
        }
    }

    public void OnClickGate(int index, int gateId, bool state, int cntStar)
    {
        // The panel is shown before it is filled, and state shows or hides both the challenge and
        // the sweep button.
        panel_detailGate.SetActive(true);
        this.UpdateGateDetailInfo(index, gateId, cntStar);
        this.SetChannelgeButtonState(state);
    }

    private void SetChannelgeButtonState(bool state)
    {
        button_channelge.SetActive(state);
        button_wipeOutMang.SetActive(state);
    }

    public void OnClickWorldDropButton()
    {
        // The world drop grid is cleared and refilled from the global config on each open.
        panel_worldDrop.SetActive(true);
        GameTool.DeleteGridChild(grid_worldDrop);
        List<Award> list = Global.gameWorldConfig.worldLootAward;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(grid_worldDrop, item_drop);
            obj.SetActive(true);
            obj.transform.localScale = Vector3.one;
            PropItem prop = obj.GetComponent<PropItem>();
            prop.InitTexture(list[i]);
            prop.icon.spriteName = string.Empty;
        }
    }

    public void OnClickCloseWorldDropButton()
    {
        panel_worldDrop.SetActive(false);
    }

    public GameObject goNormalMode;
    public GameObject goPetMode;
    public GameObject panel_worldDrop;
    public GameObject grid_worldDrop;
    private int curIndex = -1;
    private bool isSelcteItem = false;

    private void ScrollViewDrag()
    {
        this.isSelcteItem = false;
    }

    private void FindCurrentBoxStatus()
    {
        // The target is 9 stars at stage 0, 21 at stage 1 and 30 at stage 2. Reaching it shows
        // box_full, and stage 3 shows box_opend whatever the stars. For example, 22 stars at stage
        // 1 show "22/21" and box_full.
        int curChatper = GetController().ChapterId;
        bool curElite = GetController().isElite;
        int receiveType = ChapterBoxView.FindReceiveStatus(GetController().curSeason, curChatper, curElite);

        int totalNum = 9;
        if (receiveType >= 1)
        {
            totalNum = 21;
        }

        if (receiveType >= 2)
        {
            totalNum = 30;
        }

        label_GetGetStart.text = string.Empty + this.hasGetStarts + "/" + totalNum;
        this.UpdateBoxRedDot();
        string outPutSpriteName = "box_closed";
        if (this.hasGetStarts >= totalNum)
        {
            outPutSpriteName = "box_full";
        }

        if (receiveType == 3)
        {
            outPutSpriteName = "box_opend";
        }

        this.sectionBoxSprite.spriteName = outPutSpriteName;
        this.sectionBoxSprite.GetComponent<UIButton>().normalSprite = string.Empty;
    }

    public void OnClickBack()
    {
        this.ClickBack();
    }

    public void MakeWar()
    {
        //灵宠关卡站
        if (GetController().isGetPetMode)
        {
            this.battleGateId = GetController().petGateId;
        }

        // Elite battles stop when the count is -2 or -3, after opening the buy or reset prompt.
        if (GetController().isElite && !this.JudegTimesAndTimes())
        {
            return;
        }
        //引导战斗
        if (isGuider && battleGateId <= 2)
        {
            FriendHelpBattle(0);
            return;
        }

        if (isGuider && UserInstance.Guider.IsNewGuideHelpBattle() && battleGateId >= 3 && battleGateId <= 10)
        {
            GlobalManager.instance.helpBattleConroller.ShowGuider(battleGateId, FriendHelpBattle);
            return;
        }

        GlobalManager.instance.helpBattleConroller.Show(FriendHelpBattle);
    }

    /// <summary>
    /// 好友助战进入战斗
    /// </summary>
    /// <param name="id"></param>
    public void FriendHelpBattle(long id = 0)
    {
        ReqBattle reqBattle = new ReqBattle();
        Debug.Log("id is " + id + "  gateId is " + this.battleGateId + "   " + GetController().petId);
        // Sends the gate, mode (1 elite, 0 normal), helper id and pet id; the reply arrives in
        // RequestCallBack.
        reqBattle.StartFight(RequestCallBack, this.battleGateId, GetController().isElite ? 1 : 0, id, GetController().petId);

        GateDefine tmpGateDf = ChapterHelper.GetSingleGateDefine(this.battleGateId);
        if (tmpGateDf != null)
        {
            GlobalManager.instance.dataEyeController.GateBegin(battleGateId + ":" + tmpGateDf.name, GetController().isElite);
        }
    }

    public void FristPetBattle()
    {
        ReqGuide reqGuide = new ReqGuide();
        // The guide's first pet battle goes through ReqGuide with the default context and no
        // helper.
        reqGuide.SetContext(StrictContext.GetDefault());
        reqGuide.FirstPetBattle(RequestCallBack, battleGateId, GetController().isElite ? 1 : 0, 0, GetController().petId);
    }

    public void FristBattle()
    {
        Debug.LogError("~~~~~~~~~~~~~FristBattle");
        // Replays battle data saved under "gate1Pdi" by RequestCallBack when creatBattleData is
        // set, with no server request.
        BattlePosInfo bdi = DbUtil.Load<BattlePosInfo>("gate1Pdi");
        RequestCallBack(bdi);
    }

    FxsLoader loader;//btl

    /// <summary>
    /// 更新战斗信息
    /// </summary>
    /// <param name="bp"></param>
    private void RequestCallBack(BattlePosInfo bp)
    {
        string json = LitJson.JsonMapper.ToJson(bp);
        Debug.Log(json);

        // Pet state is cleared and the fought gate is stored. maxGateId is saved so
        // ReturnBackFromBattle can tell afterwards whether a new gate was cleared.
        GetController().petId = 0;
        GetController().gatteId = this.battleGateId;
        GetController().isGetPetMode = false;

        if (Global.creatBattleData)
        {
            DbUtil.Save<BattlePosInfo>(bp, "gate1Pdi", string.Empty);
        }

        GetController().maxGateId = this.maxGateId;
        BattleInstance.instance.CURR_BATTLE_GATEID = this.battleGateId;
        BattleInstance.instance.CURR_BATTLE_MODEL = GetController().isElite ? 1 : 0;
        BattleInstance.PosInfo = bp;
        StartCoroutine(TurnModule());
    }

    IEnumerator TurnModule()
    {
        // Waits frame by frame until the loader's common cache is finished; a null loader does not
        // wait.
        while (loader != null && !loader.CacheCommonFinish)
        {
            yield return new WaitForEndOfFrame();
        }

        new BattleBeforeLoadingController() { battleType = RoleExecuteType.PVE_WAR }.TurnBattle();

        yield return null;
    }

    public void ReceiveBoxAward(List<SectionBoxInfo> boxInfo, List<Award> list)
    {
        // The new box info must be stored before FindCurrentBoxStatus, because the receive stage
        // it reads comes from that data.
        UserInstance.instance.PlayerCareer.boxInfo = boxInfo;
        this.FindCurrentBoxStatus();
        GlobalManager.instance.messageItemController.Show(list);
        this.UpdateBoxRedDot();
        GlobalManager.instance.dataEyeController.ItemGet(list, DataEyeController.ProduceSource.LevelsChest);
        GlobalManager.instance.dataEyeController.Gain(list, DataEyeController.ProduceSource.LevelsChest);
    }

    public void DoWipe(int gateId, int round, System.Action clickClose)
    {
        // isBuilding blocks repeat requests. It is cleared after 2 seconds by DelayClickButton, or
        // earlier by WipeRet.
        if (!this.isBuilding)
        {
            this.isBuilding = true;
            GlobalManager._instance.sweepController.Req(clickClose, gateId, this.GetController().isElite, round);
            base.Invoke("DelayClickButton", 2.0f);
        }
    }
    public void DelayClickButton()
    {
        this.isBuilding = false;
    }

    public void WipeAll()
    {
        // Sweeps all remaining times in one request, after the -2 and -3 checks pass.
        if (this.JudegTimesAndTimes())
        {
            this.DoWipe(battleGateId, maxWipeTime, WipeRet);
        }
    }

    public void Wipe()
    {
        if (this.JudegTimesAndTimes())
        {
            this.DoWipe(battleGateId, 1, WipeRet);
        }
    }

    public void WipeRet()
    {
        // Reloads the count after a sweep, releases the guard and refreshes the buttons.
        this.maxWipeTime = ChapterHelper.FindMaxWipeTime(battleGateId, GetController().isElite);
        this.isBuilding = false;
        this.SetWipeButtonState();
    }

    public void OnClickEliteButtonTips(GameObject go)
    {
        GlobalManager.instance.messageController.Show("Haven't pass normal dungeon!");
    }

    public override void ClickBack()
    {
        // Goes back normally when the controller allows it. With no chapter selection view it goes
        // home, and it goes to the task screen when the chapter view came from a task. Otherwise
        // it goes back and refreshes the chapter view.
        if (GetController().canTurnBack)
        {
            base.ClickBack();
            return;
        }

        if (ChapterSelectView.Instance == null)
        {
            ClickHome();
            return;        
        }

        if (ChapterSelectView.Instance.GetController().navFromTask)
        {
            UIManager.instance.ToMoudle(new TaskAchievementController(), null);
            return;
        }
        base.ClickBack();
        ChapterSelectView.Instance.UpdatData();
    }

    // 切到上赛季
    public void OnClickSeaon()
    {
        TranscriptSeasonController controller = new TranscriptSeasonController();
        UIManager.instance.ToNextMudelRemoveBefore(controller);
    }

    public void OnClickRoleButton()
    {
        GotoHelper.OnClickRole();
    }

    public void OnClickPrifightButton()
    {
        PreFightController b = new PreFightController();
        b.isDefalutBack = false;
        UIManager.instance.NextMoudle(b);
    }

    public void ResetEliteTime(int gateId)
    {
        Log.b("gateId:" + gateId);
        new ReqCareer().ResetGate(ResetGateCallBack, gateId);
    }

    private void ResetGateCallBack(List<GateTry> list)
    {
        // An empty reply changes nothing. Otherwise the try data is replaced and the sweep count
        // is reloaded before the buttons are updated.
        if (list.Count > 0)
        {
            UserInstance.instance.playerExtra.dailyInfo.careerTry = list;
            this.maxWipeTime = ChapterHelper.FindMaxWipeTime(battleGateId, GetController().isElite);
            this.SetWipeButtonState();
            GlobalManager._instance.msgToastController.Show("If the reset is successful, you can continue to challenge");
        }
    }

    private bool JudegTimesAndTimes()
    {
        // -3 opens the reset-or-VIP prompt, whose callback resets the gate. -2 opens the energy
        // purchase and refreshes the buttons afterwards. Any other value lets the caller go on.
        if (this.maxWipeTime == -3)
        {
            ChapterHelper.ResetEliteTimesOrUpgradeVip(battleGateId, () => ResetEliteTime(battleGateId));
            return false;
        }

        if (this.maxWipeTime == -2)
        {
            GlobalManager.instance.buyGoldEnergyController.BuyEnergy(SetWipeButtonState);
            return false;
        }
        return true;
    }

    public void OnClickPetItemHead()
    {
        // Makes the gate currently shown the pet gate and reopens its panel with three stars, so
        // MakeWar then fights it in pet mode.
        GetController().isGetPetMode = true;
        GetController().petGateId = GetController().gatteId;
        Debug.LogError("gatteid:" + GetController().gatteId);
        this.OnClickGate(0, this.GetController().gatteId, true,3);
    }
}
