/*
 * Drives a chapter map screen: the controller records whether the screen was reached by going back
 * and whether the gate after the last battle should be opened, and the view reads those flags,
 * loads career progress and builds the gate buttons, stars, boss models, effects and chest for one
 * section on the map panel currently shown. Normal and elite modes each keep their own current
 * section and career maximum gate in view fields. The Normal and Elite adapters read and write
 * those fields, so the rest of the code can work through Mode without checking the flag.
 * SortSection must run before ButtonControl, because ButtonControl reads section[0]. Left and
 * right slide two map panels and step the section by one, while the mode buttons rebuild the map
 * after a cloud effect and a delay.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Linq;

/// <summary>
/// Carries the flags that the view copies in InitView and FristEnter.
/// </summary>
[PrefabAttr("Transcript/Prefab_Chapter")]
public class MapSelectController : EasyBaseController<MapSelect>
{

    /// <summary>
    /// Set to true only by DoinitBack; InitView uses it to choose between FristEnter, which loads
    /// career from the server, and NoteDisplay, which uses local data.
    /// </summary>
    public bool isBack = false;
    /// <summary>
    /// When true, GetCareer moves to the section holding the gate after the last battle and clicks
    /// that gate's button.
    /// </summary>
    public bool isNext = false;
    /// <summary>
    /// Default mode and section that GetCareer copies into the view; nothing in this class changes
    /// them.
    /// </summary>
    public bool common = true;
    public int sectionId = 1;

    /// <summary>
    /// Refreshes the map on each show, except when returning from
    /// TranscriptButtonDescriptionController, which leaves the built map as it is.
    /// </summary>
    public override void DoShow(BaseController subMoudle, object obj)
    {
        base.DoShow(subMoudle, obj);
        // Cleared first, so a "Next" flag stored by an earlier DoinitBack does not open a gate
        // again on this show.
        isNext = false;
        if (subMoudle is TranscriptButtonDescriptionController)
        {
            return;
        }
        view.FristEnter();
    }
    /// <summary>
    /// A null model counts as "no next gate"; otherwise the "Next" bool from the returning module
    /// decides it.
    /// </summary>
    public override void DoinitBack(BaseModel model)
    {
        isBack = true;
        if (model != null)
        {
            isNext = model.GetBool("Next");
        }
        else
        {
            isNext = false;
        }
        base.DoinitBack(model);
    }

}

public class MapSelect : EasyBaseView<MapSelectController>
{


    public UIPanel panel_sprite_course; //玩法一览 面板

    public GameObject gateItem; //关卡条目
    public UIButton leftButton; //左边按钮，往左切换
    public UIButton rightButton;//右边按钮，往右切换
    public UIButton eliteButton;//精英按钮，切换到精英
    public UIButton commonButton;//普通按钮，用于由精英切换到普通

    public GameObject mapObj1;//地图1
    public GameObject mapObj2;//地图2

    public UISprite sprite_circle; //地图上的环
    public GameObject circle_animtion;//转动的特效
    public GameObject panel_circle;//放置环的容器
    public UILabel label_hasGet_Start;
    public GameObject panel_prop;//道具面板
    public UILabel note;//标题
    /// <summary>
    /// Chest claim records per section, copied from the career; BoxState reads them.
    /// </summary>
    private List<SectionBoxInfo> boxInfo;//宝箱信息
    public bool isLastGate = false;

    public bool isBack = false;//是否回退
    public bool isNext = false;
    /// <summary>
    /// Static index of the next way circle that ShowCircel reveals; it is reset by CreateButton and
    /// when a reveal chain ends.
    /// </summary>
    private static int cnt_last_point = 0;
    private bool isFirstBoss = false;
    public UISprite sprite_chests;//宝箱
    public GameObject obj_chests;
    public GameObject obj_chests_map;//地图上宝箱
    public GameObject obj_clound;//云彩
    public GameObject obj_prefab_clound;//云彩
    public GameObject obj_prefab_circle;
    /// <summary>
    /// Star positions for boss gates, indexed by star number, so it needs at least three entries.
    /// </summary>
    public List<Vector3> gateBoosPos;
    public GameObject obj_backGround;
    public GameObject obj_chapter; //章节选择
    public GameObject item_chater; //每个关卡条目
    public GameObject grid_chater;//内容
    /// <summary>
    /// Distinct, ascending chapter and section ids built by SortSection; the lists are appended to
    /// on each call and then de-duplicated.
    /// </summary>
    List<int> chapter = new List<int>();
    List<int> section = new List<int>();
    /// <summary>
    /// Gate buttons of the section on screen; ClearEnterTran destroys them, and GetCareer searches
    /// them by gate id.
    /// </summary>
    List<EnterTranscript> temp = new List<EnterTranscript>();

    public int currentChapterId = 1;
    /// <summary>
    /// Current section per mode; Normal and Elite read and write these through Mode.
    /// </summary>
    public int currentNormalSectionId = 1;
    public int currentEliteSectionId = 1;
    /// <summary>
    /// Highest gate ids from the career per mode; CanRight compares section maxima against them.
    /// </summary>
    public int careerMaxNormalGateId = 1;
    public int careerMaxEliteGateId = 1;
    public bool common = true;
    /// <summary>
    /// Local position given to each boss model's parent in ShowBossModel.
    /// </summary>
    private Vector3 model_pos = new Vector3(-0.54f, 0 , -38.12f);

    /// <summary>
    /// Seconds between revealing successive way circles.
    /// </summary>
    public float circle_time = 0.2f;
    /// <summary>
    /// Seconds between a mode click and the rebuild, leaving time for the cloud effect.
    /// </summary>
    public float delay_time = 2f;

    private bool isVisibleCircle = true;
    public void Start()
    {

    }

    public void OnReturnClick()
    {
        // Only empties the button list; the button objects are not destroyed here.
        ClickBack();
        temp.Clear();
    }

    public void OnLeftButtonClick()
    {
        PlayDailyTweenReverse();
    }

    public void OnRightButtonClick()
    {
        PlayDailyTweenForward();
    }

    /// <summary>
    /// A first entry builds from the career already in UserInstance, while a return requests fresh
    /// career data first.
    /// </summary>
    public override void InitView ()
    {
        isBack = GetController().isBack;
			if (!isBack) {
				NoteDisplay ();
		} else {
			FristEnter();
		}
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
    }
    //玩法一览
    public void OnClickSpriteRoad()
    {
        obj_chapter.SetActive(true);
    }
    public List<GateDefine> chapterList = new List<GateDefine>();
    public List<GateDefine> gateList = new List<GateDefine>();
    //界面章节数据分类
    void ClassfiyChaterContent(int chaterId)
    {
        chapterList.Clear();
        foreach (var chapter in XmlSysConfig.GateDefine)
        {
            if (chaterId == chapter.chapterId)
            {
                chapterList.Add(chapter);
            }
            Debug.Log("  chapterId "+ chapter.chapterId+"   sectionId  "+ chapter.sectionId+ "  chapter.gateId   "+ chapter.gateId+ "   inndrId"+ chapter.innerId);
        }
        
    }
    //每一关的内容分类
    void ClassfiyGateIdContent()
    {
    }
    //章节内数据初始化
    void InitChapterData()
    {
        // Clears the grid, then adds one item per chapterList entry, labelled with a running count
        // that starts at 1.
        GameTool.DeleteGridChild(grid_chater);
        int cnt = 1;
        foreach (var item in chapterList)
        {
            GameObject temp = NGUITools.AddChild(grid_chater, item_chater);
            temp.SetActive(true);
            temp.transform.FindChild("Label_cnt").GetComponent<UILabel>().text = "第" + cnt + "章";
            cnt++;
        }
    }
    /// <summary>
    /// Slides the visible panel from x 0 to -960 while the other comes in from 960 to 0 over 0.3 s,
    /// then advances the section and rebuilds.
    /// </summary>
    private void PlayDailyTweenForward()
    {
        TweenPosition tween_1 = TweenPosition.Begin(mapObj1, 0.3f, new Vector3(0, 0, 0));
        tween_1.from = new Vector3(0, 0, 0);
        tween_1.to = new Vector3(-960, 0, 0);

        TweenPosition tween_2 = TweenPosition.Begin(mapObj2, 0.3f, new Vector3(0, 0, 0));
        tween_2.from = new Vector3(960, 0, 0);
        tween_2.to = new Vector3(0, 0, 0);

        // After the swap, mapObj1 always names the panel now on screen, which CreateButton fills
        // and SetChestsPos uses.
        GameObject tempGo = mapObj1;
        mapObj1 = mapObj2;
        mapObj2 = tempGo;
        // The section id must advance before CreateBtn reads it.
        ButtonControl(1);
        CreateBtn();
    }

    /// <summary>
    /// Mirror of the forward slide: the incoming panel starts at -960 and moves to 0, and the
    /// outgoing one moves from 0 to 960, with the section stepping back by one.
    /// </summary>
    private void PlayDailyTweenReverse()
    {
        mapObj2.GetComponent<Transform>().position = new Vector3(-960, 0, 0);
        TweenPosition tween_1 = TweenPosition.Begin(mapObj2, 0.3f, new Vector3(0, 0, 0));
        tween_1.from = new Vector3(-960, 0, 0);
        tween_1.to = new Vector3(0, 0, 0);

        TweenPosition tween_2 = TweenPosition.Begin(mapObj1, 0.3f, new Vector3(0, 0, 0));
        tween_2.from = new Vector3(0, 0, 0);
        tween_2.to = new Vector3(960, 0, 0);

        GameObject tempGo = mapObj1;
        mapObj1 = mapObj2;
        mapObj2 = tempGo;
        ButtonControl(-1);
        CreateBtn();
    }

    public void FristEnter()
    {
        // The rest of setup happens in GetCareer, which is passed to FindChapterCareer as the
        // callback.
        Debug.LogError("FristEnter");
        isNext = GetController().isNext;
        ReqCareer req_career = new ReqCareer();
        req_career.FindChapterCareer(GetCareer);
    }

    void GetCareer(PlayerCareer pc1, List<GateTry> gateTry)
    {

        // The career is stored before SortSection, which reads it from UserInstance.
        UserInstance.instance.PlayerCareer = pc1;
        UserInstance.instance.DailyInfo.careerTry = gateTry;
        boxInfo = pc1.boxInfo;
        int sid = GetController().sectionId;
        common = GetController().common;
        SortSection();
        // Gate after the last battle; for example, with CURR_BATTLE_GATEID 105 it is 106, and if
        // gate 106's sectionMaxGateId is higher than gate 105's, the next section is shown.
        int tempGateid = BattleInstance.instance.CURR_BATTLE_GATEID;
        tempGateid++;
        if (isNext)
        {
            GateDefine current = ChapterHelper.GetSingleGateDefine(BattleInstance.instance.CURR_BATTLE_GATEID);
            GateDefine next = ChapterHelper.GetSingleGateDefine(tempGateid);
            if (next.sectionMaxGateId > current.sectionMaxGateId)
            {
                sid++;
            }
            Debug.LogError("sectionMaxGateId"+ current.sectionMaxGateId + "sid:"+ sid + "tempgateid:"+tempGateid);
        }
        // Overrides the section that SortSection derived from progress with the controller's
        // section, advanced by one if needed.
        GetMode(common).SetCurrentSectionId(sid);
        careerMaxEliteGateId = pc1.maxEliteGateId;
        careerMaxNormalGateId = pc1.maxGateId;
        // 第一次进入，先计算按钮逻辑并初始化
        ButtonControl(0);
        // 初始化小关卡
        CreateButton(sid);
        // The lookup only finds the gate if it is in the section just built; otherwise nothing is
        // clicked.
        if (isNext == true)
        {
            //防止列表里没有， 直接报空引用异常
            EnterTranscript enterTranscript = temp.Where(a => a.gateDefine.gateId == tempGateid).FirstOrDefault();
            if(enterTranscript!= null)
            {
                enterTranscript.OnTranscriptButtonClick();
            }
            
        }
    }

    //显示笔记
    private void NoteDisplay()
    {
        // Uses the career already held locally, with no request, and opens the normal section that
        // progress has reached.
        SortSection();
        ButtonControl(0);
        CreateButton(this.currentNormalSectionId);
    }

    /// <summary>
    /// 章节 小节排序
    ///  </summary>
    void SortSection()
    {
        //先将章节和小节对应的id写进来
        for (int i = 0; i < XmlSysConfig.GateDefine.Count; i++)
        {
            // Collects the chapter and section id of every gate, including duplicates.
            chapter.Add(XmlSysConfig.GateDefine[i].chapterId);
            section.Add(XmlSysConfig.GateDefine[i].sectionId);
        }
        //再根据属性输出判断选择
        chapter.Sort();
        section.Sort();
        //根据排序后的关系相同的删除
        for (int i = 0; i < chapter.Count - 1; i++)
        {
            //当相同时，删除相同项，并且让后面的项覆盖到当前的位置
            if (chapter[i] == chapter[i + 1])
            {
                // Stepping i back re-checks the same slot after removal; for example, [1,1,2]
                // becomes [1,2] after one removal, and the loop then ends.
                chapter.RemoveAt(i--);
            }
        }
        for (int i = 0; i < section.Count - 1; i++)
        {
            //当相同时，删除相同项
            if (section[i] == section[i + 1])
            {
                section.RemoveAt(i--);
            }
        }

        //从章节里依次拿到小节对应的最大关卡，并获取生涯里通过的最大的GateId
        //使用FindMaxGateIdInSection找出来当前的小节最大的关卡，并判断当到达某个小节的最大关卡时，停止

        PlayerCareer pc = UserInstance.instance.PlayerCareer;
        boxInfo = pc.boxInfo;
        careerMaxEliteGateId = pc.maxEliteGateId;
        careerMaxNormalGateId = pc.maxGateId;

        // Picks the first section, in ascending order, whose highest gate id reaches the career
        // maximum. For example, with section maxima 105, 110 and 115 and a career maximum of 107,
        // it picks section 2. If none reaches it, the last section stays.
        foreach (var item in section)
        {
            int maxGateidinSection = FindMaxGateIdInSection(XmlSysConfig.GateDefine, item);
            currentNormalSectionId = item;
            if (maxGateidinSection >= careerMaxNormalGateId)
            {
                break;
            }
        }
       
        foreach (var item in section)
        {
            int maxGateidinSection = FindMaxGateIdInSection(XmlSysConfig.GateDefine, item);
            currentEliteSectionId = item;
            if (maxGateidinSection >= careerMaxEliteGateId)
            {
                break;
            }
        }
        // Chapter is shown as a fixed 1 here, whatever currentChapterId holds.
        note.text = "普通 " + 1 + "-" + currentNormalSectionId;
    }
    /// <summary>
    /// 创建小节上的按钮
    /// </summary>
    private void CreateBtn()
    {
        this.CreateButton(GetMode().GetCurrentSectionId());
    }

    public Mode GetMode()
    {
        return GetMode(common);
    }

    /// <summary>
    /// Each call returns a new adapter holding only a back reference, so every instance reads and
    /// writes the same view fields.
    /// </summary>
    public Mode GetMode(bool isCommon)
    {
        if (isCommon)
        {
            return new Normal(this);
        }
        else
        {
            return new Elite(this);
        }
    }

    /// <summary>
    /// True while the section's highest gate id is below the mode's career maximum. For example, a
    /// section maximum of 110 with a career maximum of 112 allows right, while 110 against 110 does
    /// not.
    /// </summary>
    public bool CanRight(int sectionId)
    {
        int maxGateidinSection = FindMaxGateIdInSection(XmlSysConfig.GateDefine, sectionId);
        return maxGateidinSection < GetMode(common).GetCareerMaxGateId();
    }

    /// <summary>
    /// 按钮控制
    /// </summary>
    private void ButtonControl(int step)
    {
        leftButton.gameObject.SetActive(true);
        rightButton.gameObject.SetActive(true);

        Mode m = GetMode();
        m.SetCurrentSectionId(m.GetCurrentSectionId() + step);
        int tempSectionId = m.GetCurrentSectionId();

        rightButton.gameObject.SetActive(CanRight(tempSectionId));

        if (tempSectionId <= section[0])
        {
            leftButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes career data in UserInstance without rebuilding the map.
    /// </summary>
    public void UpdateTranscript()
    {
        // 获取章节通关情况
        ReqCareer req_career = new ReqCareer();
        req_career.FindChapterCareer(GetChapterCareer);
    }

    void GetChapterCareer(PlayerCareer pc, List<GateTry> list)
    {
        UserInstance.instance.PlayerCareer = pc;
        UserInstance.instance.DailyInfo.careerTry = list;
    }

    /// <summary>
    /// Destroys every button object from the previous build and empties the list, so buttons do not
    /// pile up on the panels.
    /// </summary>
    void ClearEnterTran()
    {

        foreach (var a in temp)
        {
            Destroy(a.gameObject);
        }
        temp.Clear();
    }

    /// <summary>
    /// Rebuilds one section on mapObj1 in the current mode. For each gate it sets the background,
    /// stars, boss model, visibility from the prefix gate, and the arrow or effect on the next
    /// gate. It then writes the star tally, the elite button state, the background sprite and the
    /// chest.
    /// </summary>
    public void CreateButton(int sectionId)
    {
        int hasGet = 0;
        int totalCount = 0;
        bool isFirstPos = true;
        bool isCanArrow = false;
        bool isWayPointStart = true;
        isVisibleCircle = true;
        cnt_last_point = 0;
        // Reset per build so no state from the previous section carries over.
        strPos = string.Empty;

        foreach (Transform child in panel_circle.transform)
        {
            Destroy(child.gameObject);
        }

        // Unity's Destroy only takes effect at the end of the frame, so detaching makes
        // childCount, which ShowCircel reads, drop to zero at once.
        panel_circle.transform.DetachChildren();//delete childs

        List<UISprite> startList = new List<UISprite>();
        string modeString = common ? "普通" : "精英";
        int maxCareerGateId = GetMode().GetCareerMaxGateId();
        ClearEnterTran();

        note.text = modeString + currentChapterId + "-" + sectionId;

        //找到对应小节包含的所有关卡
        List<GateDefine> sectionGates = XmlSysConfig.GateDefine.Where(a => a.chapterId == currentChapterId && a.sectionId == sectionId).ToList();
        // In normal mode every gate is worth three stars; for example, five gates give 15. In
        // elite mode only boss gates count, through the addition further down.
        if (common)
        {
            totalCount = sectionGates.Count * 3;
        }
        for (int i = 0; i < sectionGates.Count; i++)
        {
            GameObject gateBtn = NGUITools.AddChild(this.mapObj1, gateItem);
            EnterTranscript et = gateBtn.GetComponent<EnterTranscript>();
            et.gateDefine = sectionGates[i];
            et.mapSelect = this;
            temp.Add(et);
            startList.Clear();
            startList.Add(et.sprite_start1);
            startList.Add(et.sprite_start2);
            startList.Add(et.sprite_start3);
            // Adds a model only for doorType other than 0; doorType 0 marks an ordinary gate.
            ShowBossModel(gateBtn, sectionGates[i].doorType);
            if (sectionGates[i].doorType == 0)
            {
                et.sprite_jade.spriteName = "ruyi";
                et.sprite_bottom.spriteName = "normal_gate_bg";
                if(common == false)
                {
                    et.sprite_bottom.gameObject.SetActive(false);
                }
            }
            else
            {
                et.sprite_jade.spriteName = string.Empty;
                et.sprite_bottom.spriteName = "boss_gate_bg";
             
            }
            // If the career has no entry for the gate, FindSectionDefine returns a new
            // SectionInfo.
            SectionInfo sectionInfo = FindSectionDefine(UserInstance.instance.PlayerCareer, sectionGates[i].gateId);
            int star = common? sectionInfo.star : sectionInfo.eliteStar;
            hasGet += star;
            SetStartShowStatus(startList, star, sectionGates[i].doorType, et.sprite_bottom.gameObject);

            // The prefix gate, per mode, must have at least one star for this gate's background to
            // stay visible; a prefix id of 0 skips that check.
            int preGateId = GetMode().GetPrefixGateId(sectionGates[i]);

            SectionInfo info = FindSectionDefine(UserInstance.instance.PlayerCareer, preGateId);
            // In elite mode each boss gate adds three to the total. Only the first unstarred boss
            // keeps its background visible.
            if (!common && sectionGates[i].doorType != 0)
            { //boss门
                totalCount += 3;
                if (star == 0)
                {
                    if (isWayPointStart)
                    {
                        isWayPointStart = false;
                    }
                    else
                    {
                        et.sprite_bottom.gameObject.SetActive(false);
                    }
                }
            }
            if ((common ? info.star : info.eliteStar) == 0 && preGateId != 0)
            {
                et.sprite_bottom.gameObject.SetActive(false);
            }
            // Marks a gate with no stars, or the last gate. Normal mode marks only the first such
            // gate, while elite mode marks each one. In normal mode an ordinary gate gets the
            // small circle animation instead of the arrow, and a boss gets effect 2. In elite
            // mode, type 5 adds no effect and type 3 adds the elite boss effect.
            if (star == 0 || i + 1 == sectionGates.Count)
            {
                if (!isCanArrow || !common)
                {
                    isCanArrow = true;
                    et.obj_arrow.SetActive(true);
                    if (common)
                    {
                        if (sectionGates[i].doorType == 0)
                        {
                            AddSmallBoosToItem(et.obj_small_boss.gameObject);
                            et.obj_arrow.SetActive(false);
                        }
                        else
                        {
                            AddGateEffectByType(et.sprite_bottom.gameObject, 2); // 普通Boss
                        }
                    }
                    else
                    {
                        int type = sectionGates[i].doorType == 0 ? 5 : 3;
                        AddGateEffectByType(et.sprite_bottom.gameObject, type);
                    }
                }
            }
        }

        label_hasGet_Start.text = hasGet + "/" + totalCount;
        eliteButton.gameObject.SetActive(false);
        // The elite button appears only when the highest gate of section 1 in this chapter has a
        // normal star.
        int maxNomalStar = GetCurrentSectionMaxGateNormalStar(1, currentChapterId);
        if (maxNomalStar > 0)
        {
            eliteButton.gameObject.SetActive(true);
        }
        // Background sprite name uses chapter 1 and the section, for example "1-3".
        mapObj1.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "1-" + sectionId;
        SetChestsPos(mapObj1);
        // isFirstPos is true, so SetChestsState always works out the box state here.
        SetChestsState(isFirstPos, sectionId);
    }

    /// <summary>
    /// Adds the circle prefab at scale 100, puts every renderer on layer 5 (Unity's built-in UI
    /// layer), and cross-fades to the "UI_guanka_02" state over 0.2.
    /// </summary>
    void AddSmallBoosToItem(GameObject obj)
    {
        GameObject temp = NGUITools.AddChild(obj, obj_prefab_circle);
        temp.transform.localScale = new Vector3(100, 100, 0);
        Renderer[] renderArr = temp.GetComponentsInChildren<Renderer>();
        foreach (var item in renderArr)
        {
            item.gameObject.layer = 5;
        }
        Animator anim = temp.GetComponent<Animator>();
        Debug.LogError(" anim " + anim);
        anim.CrossFade("UI_guanka_02", 0.2f);
    }

    /// <summary>
    /// Its only effect is to set isVisibleCircle to false when the first gate has no stars in the
    /// current mode.
    /// </summary>
    private void SetWayShowType(List<GateDefine> list, int i, bool isNormal, SectionInfo sectionInfo)
    {
        int curIndex = i + 1;
        string strWay = string.Empty;
        int curStar = common ? sectionInfo.star : sectionInfo.eliteStar;
        if (i == 0 && curStar == 0)
        {
            isVisibleCircle = false;
            return;
        }
        bool isLastPos = false;
        if (curIndex == list.Count)
        {
            isLastPos = true;
        }
    }

    /// <summary>
    /// Way point text in the form "x,y;x,y"; strPos is reset per build, and SetChestsPos reads
    /// strLastPos.
    /// </summary>
    static string strPos = string.Empty;
    static string strLastPos = string.Empty;

    private static void AddPointToWayPoint(List<GateDefine> list, int index)
    {
    }

    /// <summary>
    /// Flattens the pairs and adds one circle per pair, leaving out the last pair when isLastGate
    /// is set. For example, "500,100;520,140;560,180" gives three circles, or two if isLastGate.
    /// Coordinates move by 480 and 270 with y flipped, so "500,100" lands at (20,170).
    /// </summary>
    private void CreateWayPathWithCircl(string strPos, bool isMax, bool isLastGate)
    {

        string[] allPosStr = strPos.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] temp;
        List<string> posList = new List<string>();
        foreach (string item in allPosStr)
        {
            temp = item.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var sub in temp)
            {
                posList.Add(sub);
            }
        }
        int cnt = 0;
        if (isLastGate)
        {
            cnt = 1;
        }
        Debug.LogError(" posList.Count   " + posList.Count + "  isMax " + isMax+" isLas"+ isLastGate);
        for (int i = 0; i < posList.Count / 2 - cnt; i++)
        {
            UISprite circle = sprite_circle;
            GameObject circle01 = NGUITools.AddChild(panel_circle, circle.gameObject);
            if (!isMax)
            {
                circle01.SetActive(true);
            }
            Vector3 tempPos = new Vector3((float.Parse(posList[2 * i], CultureInfo.InvariantCulture) - 480), 270 - float.Parse(posList[2 * i + 1], CultureInfo.InvariantCulture), 0);
            circle01.transform.localPosition = tempPos;
        }
        // When isMax is set, the circles stay as cloned and are revealed one by one by ShowCircel.
        if (isMax)
        {
            Invoke("ShowCircel", circle_time);
        }
    }

    /// <summary>
    /// Shows the child at cnt_last_point, adds the spin effect, and reschedules itself every
    /// circle_time until all children are shown, then resets the index.
    /// </summary>
    private void ShowCircel()
    {
        if (cnt_last_point < panel_circle.transform.childCount)
        {
            GameObject temcircle = panel_circle.transform.GetChild(cnt_last_point).gameObject;
            temcircle.SetActive(true);
            NGUITools.AddChild(temcircle, circle_animtion);
            cnt_last_point++;
            Invoke("ShowCircel", circle_time);
        }
        else
        {
            cnt_last_point = 0;
        }
    }


    /// <summary>
    /// The doorType doubles as the model id, except that 2001 loads "M1"; doorType 3, for example,
    /// loads "GamePrefab/CharactorModel/M3". Renderers go on the UI layer.
    /// </summary>
    private void ShowBossModel(GameObject go, int doorType)
    {
        if (doorType == 0)
        {
            return;
        }
        string modelid = string.Empty + doorType;
        if (doorType == 2001)
        {
            modelid = "1";
        }
        GameObject model = UIManager.instance.Load("GamePrefab/CharactorModel/M" + modelid);
        GameObject pParent = go.GetComponent<EnterTranscript>().obj_model;
        GameObject modelObj = NGUITools.AddChild(pParent, model);
        pParent.transform.localPosition = model_pos;
        Animator ani = modelObj.GetComponent<Animator>();
        Renderer[] renderArr = modelObj.GetComponentsInChildren<Renderer>();
        foreach (var item in renderArr)
        {
            item.gameObject.layer = 5;
        }
    }

    /// <summary>
    /// Turns on all three stars and lights the first cnt of them, so cnt must be between 0 and 3.
    /// Boss gates get 20×20 stars at gateBoosPos and a 65×40 background.
    /// </summary>
    public void SetStartShowStatus(List<UISprite> startList, int cnt, int type, GameObject obj)
    {
        startList[0].gameObject.SetActive(true);
        startList[1].gameObject.SetActive(true);
        startList[2].gameObject.SetActive(true);
        for (int i = 0; i < cnt; i++)
        {
            startList[i].spriteName = "star_02";
            if (type != 0)
            {
                startList[i].GetComponent<UIWidget>().width = 20;
                startList[i].GetComponent<UIWidget>().height = 20;
                startList[i].transform.localPosition = gateBoosPos[i];
            }
        }
        if (type != 0)
        {
            obj.GetComponent<UIWidget>().width = 65;
            obj.GetComponent<UIWidget>().height = 40;
        }
    }

    //评级map 普通切换到精英
    public void EliteOnClick()
    {
        // The flag changes at once, so GetMode returns the new mode even before the delayed
        // rebuild runs.
        common = false;
        AddCloundToObj();
        Invoke("DelayCallInitMethod", this.delay_time);
    }

    //评级map 精英切换到普通
    public void CommonOnClick()
    {
        common = true;
        AddCloundToObj();
        Invoke("DelayCallInitMethod", this.delay_time);
    }

    private void DelayCallInitMethod()
    {
        // Stops any pending circle reveal before CreateButton removes the circles, then rebuilds
        // and recomputes the arrows for the new mode's section.
        CancelInvoke("ShowCircel");
        int sectionId = GetMode().GetCurrentSectionId();
        CreateButton(sectionId);
        ButtonControl(0);
    }
    /// <summary>
    /// 获取小节中的最高难度关卡星级
    /// </summary>
    /// <param name="sectionId"></param>
    /// <returns></returns>
    private int GetCurrentSectionMaxGateNormalStar(int sectionId, int chapterId)
    {
        // Restricts gates to the chapter, finds the section's highest gate, and returns its
        // normal-mode star count from the career.
        List<GateDefine> gateDefines = XmlSysConfig.GateDefine.Where(a => a.chapterId == chapterId).ToList();
        int maxGateidinSection = FindMaxGateIdInSection(gateDefines, sectionId);
        //得到小节中最高难度的关卡
        SectionInfo maxStarinSection = FindSectionDefine(UserInstance.instance.PlayerCareer, maxGateidinSection);
        return maxStarinSection.star;
    }

    /// <summary>
    /// Linear search that returns the first entry matching gateId, or a new SectionInfo, so callers
    /// never receive null.
    /// </summary>
    public SectionInfo FindSectionDefine(PlayerCareer pc, int gateId)
    {
        List<SectionInfo> sectionInfo = pc.careerInfo;
        foreach (var item in sectionInfo)
        {
            if (item.gateId == gateId)
            {
                return item;
            }
        }
        return new SectionInfo();
    }

    /// <summary>
    /// Ignores chapter, so callers that need one filter the list first. For example, gates 101, 102
    /// and 105 in section 1 give 105; a section with no gates gives 0.
    /// </summary>
    public int FindMaxGateIdInSection(List<GateDefine> gateDefines, int sectionId)
    {
        int MaxGateId = 0;
        foreach (GateDefine gateDefine in gateDefines)
        {
            if (gateDefine.sectionId == sectionId && gateDefine.gateId > MaxGateId)
            {
                MaxGateId = gateDefine.gateId;
            }
        }
        return MaxGateId;

    }
    //点击玩法一览按钮
    public void OnClickSpriteCourse()
    {
        // Opens the course screen as a new window through UIManager.
        SpriteRoadController nextController = new SpriteRoadController();
        UIManager.instance.NextMoudleForNewWin(nextController);

    }

    public  void OnClickCloseSpriteCourse()
    {
    }

    public void OnClickButtonProp()
    {
        panel_prop.SetActive(true);
    }

    public void OnClickCloseWithPropPanel()
    {
        panel_prop.SetActive(false);
    }
    /// <summary>
    /// Types 1 to 4 map to effect prefabs, and any other type returns without adding anything.
    /// Types 2 and 3 are scaled to 270, with Y scale 60 and a raise to y 18 for type 2; types 1 and
    /// 4 keep the prefab's scale.
    /// </summary>
    private void AddGateEffectByType(GameObject obj, int type)
    {
        string strGate = string.Empty;
        bool isScale = true;
        switch (type)
        {
            case 1:
                isScale = false;
                strGate = "fb_map_not_boss_burn";
                break;
            case 2:
                strGate = "fb_map_normal_boss_burn";
                break;
            case 3:
                strGate = "fb_map_elite_boss_burn";
                break;
            case 4:
                isScale = false;
                strGate = "fb_map_box_shake";
                break;
            default:
                return;
        }
        GameObject effectGo = ReloadEffectObjByName(strGate);
        if (effectGo != null)
        {
            int scaleY = type == 2 ? 60 : 270;
            GameObject temp = NGUITools.AddChild(obj, effectGo);
            if(isScale)
            {
                temp.transform.localScale = new Vector3(270, scaleY, 270);
                Vector3 attPos = temp.transform.localPosition;
                if(type == 2)
                {
                    attPos.y = 18;
                    temp.transform.localPosition = attPos;
                }
               
            }
           

        }
    }

    private GameObject ReloadEffectObjByName(string name)
    {
        GameObject obj = UIManager.instance.Load("UIPrefab/Transcript/" + name);
        return obj;
    }

    /// <summary>
    /// Replaces the chest on the given panel. Its position is the last "x,y" pair in strLastPos,
    /// converted like the way circles. If there are no pairs, no chest is created.
    /// </summary>
    private void SetChestsPos(GameObject obj)
    {
        Destroy(obj_chests_map.gameObject);
        string[] allPosStr = strLastPos.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] temp;
        List<string> posList = new List<string>();
        foreach (string item in allPosStr)
        {
            temp = item.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var sub in temp)
            {
                posList.Add(sub);
            }
        }
        if (posList.Count > 0)
        {
            obj_chests_map = sprite_chests.gameObject;
            obj_chests_map = NGUITools.AddChild(obj, obj_chests_map);

            float x = float.Parse(posList[posList.Count - 2], CultureInfo.InvariantCulture);
            float y = float.Parse(posList[posList.Count - 1], CultureInfo.InvariantCulture);
            Vector3 tempPos = new Vector3(x - 480, 270 - y, 0);
            obj_chests_map.transform.localPosition = tempPos;
            obj_chests_map.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Returns 1 when there are no records at all. For a matching section, the mode bit (1 normal,
    /// 2 elite) in award decides: set gives 2, clear gives 1. For example, an award of 3 in elite
    /// mode gives 3&amp;2=2, so 2. No matching section gives 0.
    /// </summary>
    private int BoxState(int sectionId)
    {
        if (boxInfo.Count == 0)
        {
            return 1;
        }
        foreach (var item in boxInfo)
        {
            if (item.sectionId == sectionId)
            {
                int temp = common ? 1 : 2;//普通未领取和精英未领取
                return (item.award & temp) != 0 ? 2 : 1;
            }

        }
        return 0;

    }
    /// <summary>
    /// Maps box state 1 to an open chest, 2 to an empty chest that is then removed, and anything
    /// else to a closed chest.
    /// </summary>
    private void SetChestsState(bool isLastGate, int sectionId)
    {
        int state = 0;
        string str = "chest_close";
        if (isLastGate)
        {
            Debug.LogError("success  " + boxInfo.Count);
            state = BoxState(sectionId);
            switch (state)
            {
                case 1://开启
                    str = "chest_open";
                    break;
                case 2:
                    str = "chest_empty";
                    GameTool.DeleteChildFromParent(this.obj_chests_map.gameObject);
                    break;
                default://关闭
                    break;
            }
        }
        if (obj_chests_map != null)
        {
            obj_chests_map.GetComponent<UISprite>().spriteName = str;
        }
    }

    //打开宝箱按钮
    public void OnClickChests()
    {
        // Uses the section that the current mode is on, with a flag of 0 for normal and 1 for
        // elite.
        int currentId = common ? currentNormalSectionId : currentEliteSectionId;
        int nElite = common ? 0 : 1;
        RequestBoxReward(currentId, nElite);
    }

    /// <summary>
    /// Leaves exactly one fresh cloud instance, covering the map while the delayed rebuild runs.
    /// </summary>
    private void AddCloundToObj()
    {
        foreach (Transform child in obj_clound.transform)
        {
            Destroy(child.gameObject);
        }
        GameObject temp = NGUITools.AddChild(obj_clound, obj_prefab_clound);
    }

    private void RequestBoxReward(int sectionId, int nElite)
    {
        ReqCareer req_career = new ReqCareer();
    }

    /// <summary>
    /// When any award arrives, sets the current section's award to the mode bit and empties the
    /// chest.
    /// </summary>
    private void GetBoxReward(List<Award> award)
    {
        Debug.LogError("award count " + award.Count);
        if (award.Count > 0)
        {
            List<SectionBoxInfo> arr = UserInstance.instance.PlayerCareer.boxInfo;
            foreach (var item in arr)
            {
                int sectionId = common ? currentNormalSectionId : currentEliteSectionId;
                int c = common ? 1 : 2;
                if (item.sectionId == sectionId)
                {
                    Debug.LogError(" item.award " + c + "  " + item.award);
                    item.award = c;
                    obj_chests_map.GetComponent<UISprite>().spriteName = "chest_empty";
                    GameTool.DeleteChildFromParent(this.obj_chests_map.gameObject);
                }
            }
        }

    }

    /// <summary>
    /// Per-mode access to the career maximum gate, the current section and a gate's prefix, so the
    /// view code stays mode-agnostic.
    /// </summary>
    public interface Mode
    {
        int GetCareerMaxGateId();

        void SetCareerMaxGateId(int gateId);

        int GetCurrentSectionId();

        void SetCurrentSectionId(int sectionId);

        int GetPrefixGateId(GateDefine gd);
    }

    /// <summary>
    /// Reads and writes the view's normal-mode fields and uses normalPrefix.
    /// </summary>
    public class Normal : Mode
    {
        private MapSelect ms;

        public Normal(MapSelect ms)
        {
            this.ms = ms;
        }

        public int GetCareerMaxGateId()
        {
            return ms.careerMaxNormalGateId;
        }

        public void SetCareerMaxGateId(int gateId)
        {
            ms.careerMaxNormalGateId = gateId;
        }

        public int GetCurrentSectionId()
        {
            return ms.currentNormalSectionId;
        }

        public void SetCurrentSectionId(int sectionId)
        {
            ms.currentNormalSectionId = sectionId;
        }

        public int GetPrefixGateId(GateDefine gd)
        {
            return gd.normalPrefix;
        }
    }

    /// <summary>
    /// Reads and writes the view's elite-mode fields and uses elitePrefix.
    /// </summary>
    public class Elite : Mode
    {
        private MapSelect ms;

        public Elite(MapSelect ms)
        {
            this.ms = ms;
        }

        public int GetCareerMaxGateId()
        {
            return ms.careerMaxEliteGateId;
        }

        public void SetCareerMaxGateId(int gateId)
        {
            ms.careerMaxEliteGateId = gateId;
        }

        public int GetCurrentSectionId()
        {
            return ms.currentEliteSectionId;
        }

        public void SetCurrentSectionId(int sectionId)
        {
            ms.currentEliteSectionId = sectionId;
        }

        public int GetPrefixGateId(GateDefine gd)
        {
            return gd.elitePrefix;
        }
    }
}
