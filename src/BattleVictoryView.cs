/*
 * Shows the victory screen after a battle: stars, item rewards, gold and experience counters, one
 * row per role with head, progress bar and experience, the arena rank change, any pet award, and
 * the buttons that lead on. InitView fills the arena panel and starts LoadPageData. LoadPageData
 * clears the grids and reads BattleInstance.Field.result into br, totalStar, totalGold,
 * totalAppleGold and tmpRoleExp. The row builders then read those fields, so this order must hold.
 * StartCallAnimation then reveals the pieces on DelayExecute timers. NextClick starts the next
 * gate's battle. CloseCurPanel picks a return scene by battle type and then loads "Main".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BattleVictoryView : EasyBaseView<BattleVictoryController>
{

    private readonly float desc_time = 1.5f;
    /// <summary>
    /// Seconds from the start of StartCallAnimation until the item reward panel appears. It is also
    /// the base delay for the pet, buttons and level-up steps when the battle is not PVE.
    /// </summary>
    private readonly float prop_time = 2.3f;
    /// <summary>
    /// Delay before the role rows appear in PVE. It also replaces prop_time as the base delay, so
    /// in PVE the pet, buttons and level-up run at 1.8 + 1 = 2.8 s rather than 2.3 + 1 = 3.3 s.
    /// </summary>
    private readonly float role_time = 1.8f;
    private readonly float bakcGround_time = 0.2f;
    /// <summary>
    /// InitRewadData overwrites this from BattleInstance.instance.IsPVE(), so the true here holds
    /// only until that runs.
    /// </summary>
    private bool isPVE = true;

    /// <summary>
    /// Set only when the battle has no result.
    /// </summary>
    bool goldIncreaseFinish;

    public GameObject stars;
    public UILabel battleInfo;
    public GameObject starPanel;
    public UIButton butNext;
    public UISprite sprite_bg;

    public GameObject obj_victory;
    public GameObject obj_desc;
    /// <summary>
    /// Star objects in display order. StartCallAnimation activates one per earned star, up to the
    /// count of this list.
    /// </summary>
    public List<GameObject> obj_startList;

    /// <summary>
    /// AnmationScaleEnd moves on to the next star only while this list's Count is greater than the
    /// index it is given.
    /// </summary>
    List<GameObject> animation_startList = new List<GameObject>();

    /// <summary>
    /// Taken from br.star in InitRewadData. A friend PK always gets 3.
    /// </summary>
    int totalStar = 1;

    int roleCnt = 0;

    public GameObject starFx;

    public UIGrid propGrid;
    public GameObject propItem;
    public GameObject propRward;

    public GameObject noAward;

    List<GameObject> propRewadList = new List<GameObject>();

    public UIGrid propGoldGrid;
    public GameObject propGoldItem;

    public UIGrid roleHeadGrid;
    public GameObject roleHeadItem;
    public GameObject roleHead;

    public GameObject roleExpAndProc;

    public UIGrid roleProcessGrid;
    public GameObject roleProcessItem;

    public UIGrid roleExpGrid;
    public GameObject roleExpItem;
    /// <summary>
    /// Maps a role id to the experience award for that role. FormatAward fills it from type-6
    /// awards and ShowPVERoleExp reads it. It is rebuilt each time InitRewadData runs. A second
    /// type-6 award for the same itemId makes Dictionary.Add throw.
    /// </summary>
    Dictionary<int, int> tmpRoleExp = new Dictionary<int, int>();

    List<UpdateLabelNumer> propGoldList = new List<UpdateLabelNumer>();
    List<UpdateLabelNumer> roleHeadList = new List<UpdateLabelNumer>();
    List<UpdateLabelNumer> roleProcessList = new List<UpdateLabelNumer>();
    List<UpdateLabelNumer> roleExpList = new List<UpdateLabelNumer>();

    /// <summary>
    /// The scale tween's finish handler reads this field when the tween ends, not when the handler
    /// was added. It therefore sees the index set by the latest SetScaleAnimation call.
    /// </summary>
    int animatio_index = 0;

    public GameObject arenaTopChangeGo;
    public UILabel upRankNum;
    public UILabel arenaReward;
    public UILabel highestRanking;
    public UILabel currRanking;
    public UILabel labels;
    public GameObject hightextAward;

    public List<GameObject> buttons;

    public GameObject headExpBar;
    public GameObject awards;

    /// <summary>
    /// Index into buttons. InitData sets it: 0 by default, 1 when the next elite gate is open, 2
    /// for arena PK, and 4 for back-only fights. BackToNewChapter acts only on 1.
    /// </summary>
    int showButton = 0;

    /// <summary>
    /// Set by NextClick to the current gate id + 1, then read by the help-battle and request
    /// callbacks.
    /// </summary>
    int nextGateId = 1;

    public UISprite sprite_newChapter;

    public UIButton button_next;

    /// <summary>
    /// Starts at br.gold in InitRewadData. FormatAward then adds the num of each type-3 award.
    /// </summary>
    int totalGold;
    /// <summary>
    /// Sum of the num of every type-1 award, added up in FormatAward.
    /// </summary>
    int totalAppleGold;
    /// <summary>
    /// The battle result. It is set once in InitRewadData and read by FormatAward, InitRole and the
    /// exp row.
    /// </summary>
    BattleResult br;

    public GameObject infoPanel;
    public PetHeadIcon headIcon1;
    public PetHeadIcon headIcon2;
    public UILabel price1;
    public UILabel price2;
    public UILabel info;
    public GameObject glod;

    public void Start()
    {
    }

    public override void InitView()
    {
        // Runs before the page data loads, so the arena panel is filled in the same call that
        // builds the view.
        InitUpRankHightest();
        StartCoroutine(LoadPageData());
    }


    public override void InitData()
    {
        // Picks which of the buttons DelayShowButtons will show. A battle type not listed here
        // keeps the current value, which starts at 0.
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_PROP
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_DEF
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_REV
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_CHALLENGE
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_STARPVE)
            showButton = 0;
        else if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_WAR)
            showButton = GetEliteOpenCondition() ? 1 : 0;
        else if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK)
            showButton = 2;
        else if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_FREND_PK
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK_REPLAY
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_MATCH
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_REPLAY)
        {
            // Friend PK, replays and matches hide the reward and experience panels altogether.
            awards.SetActive(false);
            headExpBar.SetActive(false);
            showButton = 4;//只有返回按钮
        }
    }

    private bool GetEliteOpenCondition()
    {
        // Normal mode always allows the next-gate button. Other modes allow it only when the next
        // gate exists and is inside the unlocked range.
        if (BattleInstance.instance.CURR_BATTLE_MODEL == ChapterHelper.ChapterModel.NORMAL)
        {
            return true;
        }
        else
        {
            GateDefine nextGate = ChapterHelper.GetSingleGateDefine(BattleInstance.instance.CURR_BATTLE_GATEID + 1);
            if (nextGate == null) return false;

            // Rounds the normal max gate down to a multiple of 10 with integer division. For
            // example, maxGateId 47 gives 40, so a next gate 40 passes and a next gate 41 fails.
            var maxGate = UserInstance.instance.PlayerCareer.maxGateId / 10 * 10;
            Debug.LogError("BattleInstance.instance.CURR_BATTLE_GATEID  " + BattleInstance.instance.CURR_BATTLE_GATEID);
            Debug.LogError("nextGate " + nextGate.sectionId + "   " + nextGate.sectionMaxGateId + "   " + nextGate.gateId);
            Debug.LogError("maxGate normal:" + UserInstance.instance.PlayerCareer.maxGateId + "  elite: " + maxGate);
            if (nextGate.gateId <= maxGate)
            {
                return true;
            }
        }

        return false;
    }

    IEnumerator LoadPageData()
    {
        // Clears earlier rows so that loading the page again does not stack children in the grids.
        CleanGrid();

        yield return new WaitForEndOfFrame();

        //初始化数据类信息
        yield return StartCoroutine(InitRewadData());

        yield return new WaitForEndOfFrame();

        //全部初始化
        yield return StartCoroutine(FormatAward());

        yield return StartCoroutine(InitRole());

        // Builds three counter rows in a fixed order: gold (sprite "-3"), battle exp (sprite "-7")
        // and totalAppleGold (sprite "-5"). A total of zero or less adds no row.
        yield return StartCoroutine(InitRewardGoldAndExp(totalGold, "-3", new Color(217 / 255f, 216f / 255f, 100f / 255f)));

        yield return StartCoroutine(InitRewardGoldAndExp(br.exp, "-7", new Color(216 / 255f, 216f / 255f, 216f / 255f)));

        yield return StartCoroutine(InitRewardGoldAndExp(totalAppleGold, "-5", Color.white));

        // Not awaited: the animation timers start here while this coroutine ends two frames later.
        StartCoroutine(StartCallAnimation());

        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();
    }

    #region ===================逆天改命===================
    private void InitUpRankHightest()
    {
        Log.b("BattleType:" + BattleInstance.instance.BATTLE_TYPE);
        // Only arena PK battles fill and show the rank-change panel. All other types leave it
        // hidden.
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK)
        {
            headExpBar.SetActive(false);
            ArenaTopChange change = ArenaController.arenaTopChane;

            arenaReward.text = change.awardNum.ToString();
            highestRanking.text = change.oldRank.ToString();
            // Shows the size of the rank change whatever its direction. For example, oldRank 120
            // and nowRank 95 show 25. The bracket codes are NGUI colour tags.
            upRankNum.text = string.Format("[68FFB3]{0}[-][ffffff])[-]", Math.Abs(change.nowRank - change.oldRank));
            currRanking.text = change.nowRank.ToString();

            arenaTopChangeGo.SetActive(true);
            // With an award, the label lists three lines (best rank, rise and reward) and the
            // reward block is shown. Otherwise only the rise line is shown.
            if (ArenaController.arenaTopChane != null && ArenaController.arenaTopChane.awardNum > 0)
            {
                labels.text = "历史最高排名：\n当前提升排名：\n获得奖励：";
                hightextAward.SetActive(true);
            }
            else
            {
                labels.text = "当前提升排名：";
                hightextAward.SetActive(false);
            }
        }
    }

    public void OnClickCloseRnakUp()
    {
        arenaTopChangeGo.SetActive(false);
    }
    #endregion

    IEnumerator StartCallAnimation()
    {
        // All timers below are started in the same frame, so their delays run side by side from
        // now rather than one after another.
        float totalTime = 0f;

        obj_victory.SetActive(true);

        // Shows at most as many stars as there are star objects, even if totalStar is larger.
        for (int i = 0; i < totalStar; ++i)
        {
            if (i < obj_startList.Count)
            {
                obj_startList[i].SetActive(true);
                // Staggers the win sound per star: stars 0, 1 and 2 play at 1.4 s, 1.7 s and 2.0
                // s.
                StartCoroutine(daleyPlaySoundEff(1.4f + i * 0.3f));
            }
        }

        StartCoroutine(DelayExecute(DelayCallPropReward, prop_time));

        totalTime = prop_time;

        if (isPVE)
        {
            StartCoroutine(DelayExecute(DelayCallRoleList, role_time));
            totalTime = role_time;
        }

        StartCoroutine(DelayExecute(DisPlayPet, totalTime + 1));

        StartCoroutine(DelayExecute(DelayShowButtons, totalTime + 1));

        StartCoroutine(DelayExecute(DelayShowTeamLevelUp, totalTime + 1));

        yield return new WaitForEndOfFrame();
    }

    IEnumerator daleyPlaySoundEff(float s)
    {
        yield return new WaitForSeconds(s);

        GameTool.PlaySoundEffect("uiCommon/Winner");
    }


    void DisPlayPet()
    {
        // A null petAward means no pet was won and nothing is shown.
        var petAward = BattleInstance.Field.result.petAward;

        if (petAward != null)
        {
            // No old pet means a first-time pet. It gets the full single-role window, then a guide
            // step, or else the team level-up.
            if (petAward.old == null)
            {
                GetSingleRoleConroller controller = new GetSingleRoleConroller();
                controller.petAward = petAward;
                controller.type = GetSingleType.PET;
                UIManager.instance.NextMoudleForNewWin(controller);
                // While the guide is on step 16,10 nothing more happens after the window opens.
                if (UserInstance.Guider.IsStep(16, 10))
                {
                    return;
                }

                if (!NewbieGuideView.Open()) DelayShowTeamLevelUp();
            }
            else
            {
                // A duplicate pet shows the comparison panel instead.
                ShowPetPanel(petAward);
            }
        }
    }

    void InitProcessData(float curValue, float lastValue, int level)
    {
        GameObject tmpObj = NGUITools.AddChild(roleProcessGrid.gameObject, roleProcessItem);
        tmpObj.SetActive(true);
        UpdateLabelNumer updateObj = tmpObj.GetComponent<UpdateLabelNumer>();
        updateObj.nCurValue_Proc = curValue;
        updateObj.level_Proc = level;
        updateObj.nLastValue_Proc = lastValue;
        // The bar starts empty. StartProcessChange later sets isStart_Proc on each row.
        updateObj.process_bar.value = 0;

        tmpObj.SetActive(true);

        // Inserting at Count appends, so rows keep the order of br.roles, matching the head and
        // exp rows.
        roleProcessList.Insert(roleProcessList.Count, updateObj);
    }

    void InitRewadPropData(Award award)
    {
        // Looks up the award in the item config by id. An unknown id is logged and adds no icon,
        // which can leave propRewadList empty and show noAward.
        var item = XmlSysConfig.ItemList.Find(a => { return a.id == award.itemId; });
        if (item == null)
        {
            Debug.LogError("没有找到道具:" + award.itemId);
            return;
        }
        GameObject tmpObj = NGUITools.AddChild(propGrid.gameObject, propItem);
        tmpObj.name = tmpObj.name + "_" + award.itemId;
        PropItem propItem_ = tmpObj.GetComponent<PropItem>();

        Debug.LogError("award num:" + award.num);
        propItem_.InitTexture(award);

        tmpObj.SetActive(true);

        // Items with ids 3000–3999 or 9000–11999 turn on their "fx" child. For example, id 3500
        // does and id 4000 does not.
        if ((award.itemId >= 3000 && award.itemId < 4000) || (award.itemId >= 9000 && award.itemId < 12000))
        {
            propItem_.transform.FindChild("fx").gameObject.SetActive(true);
        }

        propRewadList.Add(tmpObj);
    }

    void InitRoleExpData(float totalValue)
    {
        GameObject tmpObj = NGUITools.AddChild(roleExpGrid.gameObject, roleExpItem);
        UpdateLabelNumer updateObj = tmpObj.GetComponent<UpdateLabelNumer>();
        updateObj.nTotalCnt_Exp = totalValue;

        tmpObj.SetActive(true);

        roleExpList.Insert(roleExpList.Count, updateObj);
    }

    void InitRoleHeadData(string name, LevelAndExp roleInfo)
    {
        GameObject tmpObj = NGUITools.AddChild(roleHeadGrid.gameObject, roleHeadItem);
        UpdateLabelNumer updateObj = tmpObj.GetComponent<UpdateLabelNumer>();
        // The head texture path is built from the role id passed in as a string.
        updateObj.headIco.mainTextureLater = "Icos/BigHeadIco/" + name;

        updateObj.SetHead(roleInfo.roleId, roleInfo.rebirth);

        updateObj.transform.FindChild("level").GetComponent<UILabel>().text = "Lv." + roleInfo.newLevel;

        // The "upgrade" marker shows only when the role gained at least one level in this battle.
        if (roleInfo.newLevel - roleInfo.oldLevel > 0)
        {
            updateObj.transform.FindChild("upgrade").gameObject.SetActive(true);
        }

        tmpObj.SetActive(true);

        roleHeadList.Insert(roleHeadList.Count, updateObj);
    }

    IEnumerator InitRewardGoldAndExp(int totalCnt, string name, Color color)
    {
        // A zero or negative total builds nothing but still waits one frame, so LoadPageData keeps
        // the same timing.
        if (totalCnt > 0)
        {
            GameObject tmpObj = NGUITools.AddChild(propGoldGrid.gameObject, propGoldItem);
            UpdateLabelNumer updateObj = tmpObj.GetComponent<UpdateLabelNumer>();
            updateObj.sprite_icon.spriteName = name;

            updateObj.label_num.text = totalCnt + "";
            updateObj.nTotalCnt_Exp = totalCnt;
            // The starting count is the square root of the total. For example, a total of 400
            // starts at 20.
            updateObj.nCurCnt_Exp = Mathf.Sqrt(totalCnt);

            updateObj.label_num.color = color;

            tmpObj.SetActive(true);

            propGoldList.Insert(propGoldList.Count, updateObj);

            // Same grid as propGoldGrid. Repositioning after each add lays out the rows built so
            // far.
            propGoldGrid.GetComponent<UIGrid>().Reposition();
        }

        yield return new WaitForEndOfFrame();
    }

    void StartUpdateLabelNum(List<UpdateLabelNumer> objList)
    {
        for (int i = 0; i < objList.Count; ++i)
        {
        }
    }

    void StartProcessChange(List<UpdateLabelNumer> objList)
    {
        // Flags every progress row to start. Nothing else is done here.
        for (int i = 0; i < objList.Count; ++i)
        {
            objList[i].isStart_Proc = true;
        }
    }

    IEnumerator SetScaleAnimation(GameObject obj_animation, int index)
    {
        Log.b("sasfedfas animation_startList" + animation_startList.Count);
        Log.b("SetScaleAnimation" + index);
        // Stored in a field because the finish handler below reads it when the tween completes.
        animatio_index = index;
        TweenScale tweenScale = obj_animation.GetComponent<TweenScale>();
        // Adds a further handler on each call. Finish handlers already on this tween stay
        // attached.
        tweenScale.onFinished.Add(new EventDelegate(() =>
        {
            AnmationScaleEnd(animatio_index);
        }));
        obj_animation.gameObject.SetActive(true);

        tweenScale.PlayForward();

        yield return new WaitForEndOfFrame();
    }

    void AnmationScaleEnd(int index)
    {
        // Plays the next star's scale tween and adds its effect 0.1 s later, and so chains itself
        // through the stars.
        if (animation_startList.Count > index)
        {
            StartCoroutine(SetScaleAnimation(obj_startList[index], index + 1));
            Action act = () => { DelayAddStarFx(obj_startList[index]); };
            StartCoroutine(DelayExecute(act, 0.1f));
        }
    }

    void DelayCallRoleList()
    {
        roleExpAndProc.SetActive(true);
        roleHead.SetActive(true);
        // Waits 0.7 s after the role rows appear before their progress bars start.
        StartCoroutine(DelayExecute(DealyCallChangeNumberMethod, 0.7f));
    }

    void DelayShowButtons()
    {
        // showButton must be a valid index: the back-only case, 4, needs at least five entries in
        // buttons.
        buttons[showButton].gameObject.SetActive(true);
        Debug.LogError("  showButton " + showButton);
        Guider();
        BackToNewChapter(showButton);
    }

    void DelayShowTeamLevelUp()
    {
        // Shows the team level-up only when earlier player data exists, the level has risen and no
        // guide is running.
        if (UserInstance.instance.OldPlayerData != null && UserInstance.instance.OldPlayerData.level < UserInstance.UserData.level && UserInstance.Guider.IsNotInGuide())
        {
            GlobalManager.instance.teamLevelUpController.Show(UserInstance.instance.OldPlayerData, UserInstance.UserData.player);
        }
    }

    private void BackToNewChapter(int index)
    {
        // Runs only for the next-gate button. It swaps that button for a new-chapter one when the
        // last gate of a ten-gate block is cleared.
        if (index == 1)
        {
            int nowMaxGate = UserInstance.instance.PlayerCareer.maxGateId;
            // For example, maxGateId 30 with current gate 30 goes on, while current gate 29, or
            // maxGateId 31, returns here.
            if (BattleInstance.instance.CURR_BATTLE_GATEID != nowMaxGate || nowMaxGate % 10 != 0) return;
            if (ChapterHelper.IsFightCurGate(nowMaxGate + 1)) return;
            GateDefine nowMaxGateDefin = ChapterHelper.GetSingleGateDefine(nowMaxGate);
            if (nowMaxGateDefin == null) return;

            string str = "open achiev greater";
            sprite_newChapter.spriteName = str;
            sprite_newChapter.MakePixelPerfect();
            // MakePixelPerfect sets the sprite to its native size, then both sides are halved.
            sprite_newChapter.width = sprite_newChapter.width / 2;
            sprite_newChapter.height = sprite_newChapter.height / 2;
            // Adds CloseCurPanel to the handlers already on the next button's click.
            button_next.onClick.Add(new EventDelegate(CloseCurPanel));
        }
    }


    private void Guider()
    {
        // These guide steps first show a team level-up popup and open the guide only from its
        // callback, so the guide appears after the popup.
        if (UserInstance.Guider.IsStep(4, 0))
        {
            ShowTeamLevel(() =>
            {
                NewbieGuideView.Open(); //弹出第五小步引导
                NewbieGuideView.Instance.battleVictoryView = this;
            });
        }


        if (UserInstance.Guider.IsStep(5, 7))
        {
            ShowTeamLevel(() =>
            {
                NewbieGuideView.Open(); //弹出第六小步引导
                NewbieGuideView.Instance.battleVictoryView = this;
            });
        }

        if (UserInstance.Guider.IsStep(9, 6))
        {
            NewbieGuideView.Open();//弹出第十小步引导
            NewbieGuideView.Instance.battleVictoryView = this;
        }

        // Steps 14,0, 17,0 and 20,0 end the method once handled, so the saved-flag checks below
        // are skipped.
        if (UserInstance.Guider.IsStep(14, 0))
        {
            ShowTeamLevel(() =>
            {                    
                NewbieGuideView.Open();//打完16关弹出第17关前的引导
                NewbieGuideView.Instance.battleVictoryView = this;
            });
            return;
        }

        //打完16关后的引导不弹，因为要教玩家去阵法，玩家退回时会弹
        else if (UserInstance.Guider.IsStep(16, 0))
        {
            return;
        }

        if (UserInstance.Guider.IsStep(17, 0))
        {
            ShowTeamLevel(() =>
            { 
                NewbieGuideView.Open();//打完17关后弹额外奖励的引导
                NewbieGuideView.Instance.battleVictoryView = this;
            });
            return;
        }

        if (UserInstance.Guider.IsStep(20, 0))
        {
            ShowTeamLevel(() =>
            {                    
                NewbieGuideView.Open();//弹出第21关前的引导
                NewbieGuideView.Instance.battleVictoryView = this;
            });
            return;
        }

        // No saved flag is read while anywhere inside big step 16.
        if (UserInstance.Guider.IsBigStep(16))
        {
            return;
        }

        // A one-time flag saved per player id. It is cleared as soon as it is read, so it acts at
        // most once, and it resets the guide to step 28,6 only after a rob battle.
        var r = PlayerPrefs.GetString(UserInstance.UserData.playerId + "compound");

        if (!string.IsNullOrEmpty(r))
        {
            PlayerPrefs.SetString(UserInstance.UserData.playerId + "compound", string.Empty);
            if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_ROB)
            {
                PlayerGuide tmp = new PlayerGuide();
                tmp.bigStep = 28;
                tmp.smallStep = 6;
                UserInstance.Guider.Init(tmp);
            }
        }

        // The same one-time pattern for arena PK, resetting the guide to step 26,10.
        r = PlayerPrefs.GetString(UserInstance.UserData.playerId + "PVP");
        if (!string.IsNullOrEmpty(r))
        {
            PlayerPrefs.SetString(UserInstance.UserData.playerId + "PVP", string.Empty);
            if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK)
            {
                PlayerGuide tmp = new PlayerGuide();
                tmp.bigStep = 26;
                tmp.smallStep = 10;
                UserInstance.Guider.Init(tmp);
            }
        }
        // Opens whatever guide step is current, including one just set above, and links it back to
        // this view.
        if (NewbieGuideView.Open())
        {
            NewbieGuideView.Instance.battleVictoryView = this;
        }
    }


    public static void ShowTeamLevel(Action callback)
    {
        Player nowPlayer = UserInstance.UserData.player;
        Player oldPlayer = new Player();
        oldPlayer.energy = nowPlayer.energy - 100;
        oldPlayer.level = nowPlayer.level - 1;
        GlobalManager.instance.teamLevelUpController.Show(oldPlayer, nowPlayer, callback);
        
    }

    private void GuideCallBack(List<Award> list)
    {
        Debug.LogError("send GateOneAward");
    }

    void DelayCallPropReward()
    {
        propRward.SetActive(true);
        // Shows the item panel and runs the loop over the gold and exp rows.
        StartUpdateLabelNum(propGoldList);
    }

    void DelayAddStarFx(GameObject parent)
    {
        GameObject fxObj = NGUITools.AddChild(parent, starFx);
        fxObj.SetActive(true);
    }

    void DealyCallChangeNumberMethod()
    {
        // Starts the progress bars and then runs the loop over the exp rows.
        StartProcessChange(roleProcessList);
        StartUpdateLabelNum(roleExpList);
    }


    #region InitReward

    private IEnumerator InitRewadData()
    {
        // A fresh dictionary for each load, so exp awards from a previous page are dropped.
        tmpRoleExp = new Dictionary<int, int>();
        isPVE = BattleInstance.instance.IsPVE();
        BattleField bf = BattleInstance.Field;

        // With no result, the flag is set and the coroutine ends here, leaving br, totalStar and
        // totalGold as they were.
        if (bf.result == null)
        {
            goldIncreaseFinish = true;
            yield break;
        }

        br = bf.result;
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_FREND_PK)
        {
            // Changes the shared result object itself, so anything reading br.star later also sees
            // 3.
            br.star = 3;
        }
        totalStar = br.star;

        Debug.LogError("--------------star:" + br.star);

        SetWinTips(br);

        // Resets the gold total here. FormatAward then adds gold from the award list on top.
        totalGold = br.gold;
    }

    private IEnumerator InitRole()
    {
        RoleExecuteType ret = BattleInstance.instance.BATTLE_TYPE;
        // Arena PK and friend PK have no role experience rows, so only the exp bar is hidden.
        if (ret != RoleExecuteType.PVP_PK && ret != RoleExecuteType.PVP_FREND_PK)
        {
            yield return StartCoroutine(ShowPVERoleExp(br, tmpRoleExp));
        }
        else
        {
            headExpBar.SetActive(false);
        }
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator FormatAward()
    {
        GateDefine gateDefine = ChapterHelper.GetSingleGateDefine(BattleInstance.instance.CURR_BATTLE_GATEID);

        if (gateDefine != null)
        {
            // Reports the cleared gate as "id:name", with a flag that is true when the battle
            // model is above 0.
            GlobalManager.instance.dataEyeController.GateComplete(BattleInstance.instance.CURR_BATTLE_GATEID + ":" + gateDefine.name, BattleInstance.instance.CURR_BATTLE_MODEL > 0 ? true : false);
        }

        // Chooses the reporting source by battle type. Types with no case keep None, and their
        // item and gold awards are not reported below.
        DataEyeController.ProduceSource type = DataEyeController.ProduceSource.None;

        switch (BattleInstance.instance.BATTLE_TYPE)
        {
            case RoleExecuteType.PVE_WAR:
                type = DataEyeController.ProduceSource.LevelsLost;
                break;

            case RoleExecuteType.PVE_PROP:
                type = DataEyeController.ProduceSource.LevelsLost;
                break;

            case RoleExecuteType.PVE_CHALLENGE:
                // Challenge gates 10002 and 10001 are reported as experience and gold stages. Any
                // other challenge gate stays at None, which goes unreported.
                if (BattleInstance.instance.CURR_BATTLE_GATEID == 10002) type = DataEyeController.ProduceSource.ExpLevels;
                if (BattleInstance.instance.CURR_BATTLE_GATEID == 10001) type = DataEyeController.ProduceSource.GoldLevels;
                break;

            case RoleExecuteType.PVE_STARPVE:
                type = DataEyeController.ProduceSource.StarLevels;
                break;

            case RoleExecuteType.PVP_REV:
                type = DataEyeController.ProduceSource.Rob;
                break;

            case RoleExecuteType.PVP_ROB:
                type = DataEyeController.ProduceSource.Rob;
                break;
        }

        // Award types: PROP builds an item icon, 3 adds to gold, 1 adds to totalAppleGold and 6
        // records role exp. Every other type is ignored.
        foreach (Award award in br.list)
        {
            if (award.type == (int)ItemType.PROP)
            {
                InitRewadPropData(award);
                if (type != DataEyeController.ProduceSource.None)
                    GlobalManager.instance.dataEyeController.ItemGet(award, type);
            }
            else if (award.type == 3)
            {
                totalGold += award.num;
                if (type != DataEyeController.ProduceSource.None)
                    GlobalManager.instance.dataEyeController.Gain(award, type);
            }
            else if (award.type == 1)
            {
                totalAppleGold += award.num;
            }
            else if (award.type == 6)
            {
                tmpRoleExp.Add(award.itemId, award.num);
            }
        }

        propGrid.Reposition();
        // Shows the no-reward hint when no item icon was built, except in arena and friend PK.
        if (propRewadList.Count == 0 && BattleInstance.instance.BATTLE_TYPE != RoleExecuteType.PVP_PK && BattleInstance.instance.BATTLE_TYPE != RoleExecuteType.PVP_FREND_PK)
        {
            noAward.SetActive(true);
        }
        Log.b("tmpExp count:" + tmpRoleExp.Count);
        yield return new WaitForEndOfFrame();
    }

    void SetWinTips(BattleResult br)
    {
        // Star-PVE battles show no tip text and no stars at all.
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_STARPVE)
        {
            battleInfo.text = string.Empty;
            stars.SetActive(false);
            return;
        }

        // Challenge gate 10001 reports the round of the last record entry. For example, a last
        // entry at round 7 gives that count. An empty record falls back to 10.
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_CHALLENGE && BattleInstance.instance.CURR_BATTLE_GATEID == 10001)
        {
            var list = BattleInstance.instance.BATTLE_FIELD.record.list;

            if (list.Count > 0)
            {
                var last = BattleInstance.instance.BATTLE_FIELD.record.list[list.Count - 1];
                int round = last.round;
                battleInfo.text = "在 " + round + " 回合内击倒BOSS";
            }
            else
            {
                battleInfo.text = "在 " + 10 + " 回合内击倒BOSS";
            }

        }
        else
        {
            // Zero deaths uses the "noHeroDie" text. Otherwise the count is followed by the
            // "heroWasKilled" text, so 2 deaths gives "2" plus that text.
            battleInfo.text = br.roleDead == 0
                ? LocalizationManager.GetInstance.Get("noHeroDie")
                : (string.Empty + br.roleDead + LocalizationManager.GetInstance.Get("heroWasKilled"));
        }
    }

    private void CleanGrid()
    {
        GameTool.DeleteGridChild(roleExpGrid.gameObject) ;
        GameTool.DeleteGridChild(roleProcessGrid.gameObject) ;
        GameTool.DeleteGridChild(propGoldGrid.gameObject) ;
        GameTool.DeleteGridChild(propGrid.gameObject);
        GameTool.DeleteGridChild(roleHeadGrid.gameObject) ;
    }

    private IEnumerator ShowPVERoleExp(BattleResult br, Dictionary<int, int> tmpExp)
    {
        roleCnt = br.roles.Count;
        Debug.Log("count:" + br.roles.Count);
        // Each role adds one head, one progress row and one exp row, so the three grids stay
        // aligned by index.
        foreach (LevelAndExp roleInfo in br.roles)
        {
            int headId = roleInfo.roleId;
            InitRoleHeadData(headId + "", roleInfo);

            // Multiplying by 1.0f makes this float division. For example, oldExp 30 of 120 gives
            // 0.25, where integer division would give 0. A full-exp of 0 gives an infinite or NaN
            // ratio rather than an exception.
            float curValue = roleInfo.oldExp / (roleInfo.oldFullExp * 1.0f);
            float newValue = roleInfo.newExp / (roleInfo.newFullExp * 1.0f);

            // Number of levels gained, passed to the progress row as level_Proc.
            int level = roleInfo.newLevel - roleInfo.oldLevel;

            InitProcessData(curValue, newValue, level);

            // A role without a type-6 award still gets an exp row showing 0.
            if (tmpExp.ContainsKey(roleInfo.roleId))
            {
                InitRoleExpData(tmpExp[roleInfo.roleId]);
            }
            else
            {
                InitRoleExpData(0);
            }
        }
        yield return new WaitForEndOfFrame();
    }

    #endregion

    public void NextClick()
    {
        Debug.LogError("level " + (BattleInstance.instance.CURR_BATTLE_GATEID + 1));
        // Does nothing when the next gate is missing or locked by player level.
        if (JudgeGateCondition())
        {
            nextGateId = BattleInstance.instance.CURR_BATTLE_GATEID + 1;
            // The static counter rises on every successful next click.
            GateSlectController.addGateId++;
            Debug.LogError("addGateId:" + GateSlectController.addGateId);
            Debug.LogError(" UserInstance.instance.guiderInfo.bigStep =  " + UserInstance.Guider.BigStep);
            // During the help-battle guide, gates 8–10 show the guided helper screen and any other
            // gate starts the fight at once with no helper id.
            if (UserInstance.Guider.IsNewGuideHelpBattle())
            {               
                if (nextGateId >= 8 && nextGateId <= 10)
                {
                    GlobalManager.instance.helpBattleConroller.ShowGuider(nextGateId, HelpBattleCallBack);                    
                }
                else
                {
                    HelpBattleCallBack();
                }
                return;
            }
            // Outside the guide, the helper picker opens and calls HelpBattleCallBack when done.
            GlobalManager.instance.helpBattleConroller.Show(HelpBattleCallBack);             
        }
    }

    /// <summary>
    /// playerid stays 0 when no helper was chosen.
    /// </summary>
    private void HelpBattleCallBack(long playerid = 0)
    {
        Debug.LogError("friendGate " + nextGateId);

        new ReqBattle().StartFight(RequestCallBack, (int)nextGateId, BattleInstance.instance.CURR_BATTLE_MODEL, playerid, 0);
    }

    private bool JudgeGateCondition()
    {
        GateDefine nextGate = ChapterHelper.GetSingleGateDefine(BattleInstance.instance.CURR_BATTLE_GATEID + 1);
        if (nextGate == null) return false;
        // A missing next gate fails with no message, while a level too low shows a toast.
        if (UserInstance.UserData.player.level >= nextGate.level)
        {
            return true;
        }
        else
        {
            GlobalManager._instance.msgToastController.Show("下一关卡未开启");
            return false;
        }
    }

    private void RequestCallBack(BattlePosInfo bp)
    {
        GateDefine gateDefine = ChapterHelper.GetSingleGateDefine((int)nextGateId);

        if (gateDefine != null)
        {
            // Reports the new gate start in the same "id:name" form used for completion.
            GlobalManager.instance.dataEyeController.GateBegin(nextGateId + ":" + gateDefine.name, BattleInstance.instance.CURR_BATTLE_MODEL > 0 ? true : false);
        }

        BattleInstance.PosInfo = bp;

        BattleBeforeLoadingController battleBeforeLoadingController = new BattleBeforeLoadingController();
        battleBeforeLoadingController.battleType = BattleInstance.instance.BATTLE_TYPE;
        // Moves the current gate id to the new gate before the battle loads, so the next victory
        // screen reads the new gate.
        BattleInstance.instance.CURR_BATTLE_GATEID = (int)nextGateId;
        battleBeforeLoadingController.TurnBattle();
    }

    private void RequestCallBack(BattleField bf)
    {
        // Stores the whole field instead of only position info, then goes into the battle the same
        // way as the overload above.
        BattleInstance.Field = bf;
        BattleBeforeLoadingController battleBeforeLoadingController = new BattleBeforeLoadingController();
        battleBeforeLoadingController.battleType = BattleInstance.instance.BATTLE_TYPE;
        BattleInstance.instance.CURR_BATTLE_GATEID = (int)nextGateId;
        battleBeforeLoadingController.TurnBattle();
    }

    public void PlayFightVideo()
    {
        BattleBeforeLoadingController battleBeforeLoadingController = new BattleBeforeLoadingController();
        Debug.LogError("roleExecutType:" + BattleInstance.instance.BATTLE_TYPE.ToString());
        // Arena PK replays as PK replay. Every other type replays as the general replay.
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK)
        {
            battleBeforeLoadingController.battleType = RoleExecuteType.PVP_PK_REPLAY;
        }
        else
        {
            battleBeforeLoadingController.battleType = RoleExecuteType.PVP_REPLAY;
        }
        // Leaves a non-null arena change with its award and current rank set to 0.
        if (ArenaController.arenaTopChane != null)
        {
            ArenaController.arenaTopChane.awardNum = 0;
            ArenaController.arenaTopChane.nowRank = 0;
        }
        else
        {
            ArenaController.arenaTopChane = new ArenaTopChange();
        }

        battleBeforeLoadingController.TurnBattle();
    }

    public void OnClickDataButton()
    {
        CloseCurPanel();
    }

    public void OnClickShareButton()
    {
    }

    void InitClickBgMethod()
    {
    }

    public void CloseCurPanel()
    {
        // Test battles load the "Test" scene directly and skip the return routing below.
        if(BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.TEST)
        {
            ABHleper.LoadLevel("Test");
            return;
        }
        UIManager.NowTime("Click001");
        StartCoroutine(ClickCloseLoad());
    }

    public IEnumerator ClickCloseLoad()
    {
        yield return new WaitForSeconds(0.1f);
        // Chooses the scene to return to by battle type. PVE_HANGING and PVP_DEF choose none, and
        // an unlisted type returns to the main game.
        switch (BattleInstance.instance.BATTLE_TYPE)
        {
            case RoleExecuteType.NONE:
                UIManager.TurnBackScene(typeof(MainGameController).Name);
                break;

            case RoleExecuteType.PVE_WAR:
                UIManager.TurnBackScene(typeof(GateSlectController).Name);
                break;

            case RoleExecuteType.PVP_WAR:
                UIManager.TurnBackScene(typeof(PVPSearchController).Name);
                break;

            case RoleExecuteType.PVE_HANGING:
                break;

            case RoleExecuteType.PVE_PROP:
                UIManager.TurnBackScene(typeof(GateLootController).Name);
                break;

            case RoleExecuteType.PVE_STARPVE:
                UIManager.TurnBackScene(typeof(StarpveController).Name);
                break;

            case RoleExecuteType.PVE_CHALLENGE:
                UIManager.TurnBackScene(typeof(GoldBattleController).Name);
                break;

            case RoleExecuteType.PVP_DEF:
                break;

            case RoleExecuteType.PVP_REV:
                UIManager.TurnBackScene(typeof(EmailController).Name);
                break;

            case RoleExecuteType.PVP_REPLAY:
                UIManager.TurnBackScene(typeof(EmailController).Name);
                break;

            case RoleExecuteType.PVP_PK:
                UIManager.TurnBackScene(typeof(ArenaController).Name);
                break;

            case RoleExecuteType.PVP_PK_REPLAY:
                UIManager.TurnBackScene(typeof(ArenaController).Name);
                break;

            case RoleExecuteType.PVP_FREND_PK:
                UIManager.TurnBackScene(typeof(FriendsController).Name);
                break;

            case RoleExecuteType.PVP_ROB:
                UIManager.TurnBackScene(typeof(RobPlayerController).Name);
                break;

            case RoleExecuteType.PVP_MATCH:
                UIManager.TurnBackScene(typeof(TeamBattleMatchingController).Name);
                break;

            default:
                UIManager.TurnBackScene(typeof(MainGameController).Name);
                break;
        }

        Log.i("BattleInstance.instance.BATTLE_TYPE:" + BattleInstance.instance.BATTLE_TYPE);
        // Shows the loading screen, then waits two frames before the "Main" scene loads.
        UILoading.Show(0);

        StartCoroutine(DelayBackMain());
    }

    IEnumerator DelayBackMain()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ABHleper.LoadLevel("Main");
    }

    IEnumerator DelayExecute(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A null action is skipped, so a delayed step can be empty.
        if (action != null)
        {
            action();
        }
    }

    private void ShowPetPanel(PetAward petAward)
    {
        // Only a duplicate pet has something to compare, so a missing old pet shows nothing.
        if (petAward.old == null)
        {
            return;
        }

        infoPanel.SetActive(true);

        PetRoleData data = new PetRoleData(petAward.old);
        headIcon1.SetHeadItem(data);
        headIcon1.gameObject.SetActive(true);
        Debug.LogError("money:" + petAward.money);

        // A better new pet shows both heads and the price under the first. Otherwise only the old
        // head shows, with the price beside a gold icon loaded from the same "-3" name as the gold
        // row.
        if (petAward.isBetter)
        {
            data = new PetRoleData(petAward.newgot);
            data.isNew = true;
            headIcon2.SetHeadItem(data);
            price1.text = petAward.money.ToString();
            price1.gameObject.SetActive(true);
            headIcon2.gameObject.SetActive(true);
            info.text = "恭喜你获得成长度更高的相同灵宠，成长度低灵宠将被换取成金币！";
        }
        else
        {
            price2.text = petAward.money.ToString();
            price2.gameObject.SetActive(true);
            glod.SetActive(true);
            info.text = "灵宠阵容中已有成长度更高的相同灵宠，新灵宠将被换取成金币！";
            Texture2D texture = GameTool.LoadTextture2DCachedSwitch("Icos/Props/-3");
            glod.GetComponent<UITexture>().mainTexture = texture;
        }

        // The mask only closes the panel after 1 s, so a tap during the reveal does not dismiss
        // it.
        StartCoroutine(DelayExecute(() =>
        {
            GameObject mask = infoPanel.transform.FindChild("mask").gameObject;
            UIEventListener.Get(mask).onClick = ClosePetPanel;
        }, 1f));
    }

    void ClosePetPanel(GameObject go)
    {
        infoPanel.SetActive(false);
    }

}
