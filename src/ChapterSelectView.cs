/*
 * Builds the section list for the chosen season and routes taps into the gate select window.
 * InitView loads the season's table from XmlSysConfig.ChapterGateDefine into both controller and
 * view. InitChapterData then creates one tile per section and locks tiles the player cannot enter
 * yet. It may jump straight to the current section and updates the three season buttons. Season
 * buttons change curSeaonID and rebuild through the same path; Instance lets the newbie guide
 * reach this view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterSelectView : EasyBaseView<ChapterSelectController>
{
    public static ChapterSelectView Instance;

    public GameObject item_chater;
    public GameObject grid_chater;
    public UIScrollView scrollView;

    int curIndex = 0;

    public bool isSelcteItem = true;
    public int totalChapter;

    public UIScrollBar scrollBar;

    public List<UIButton> buttonList;

    public Dictionary<int, List<GateDefine>> gateDefineData = new Dictionary<int, List<GateDefine>>();

    List<string> strChapter = new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public override void InitView()
    {
        Instance = this;
        GlobalManager.gateInstance.GetRedDotData();
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
        UpdateCurChapterData();

        GameTool.ChangeButtonSelectState(buttonList, 0);

        Guider();
    }



    /// <summary>
    /// The guide opens only while BigStep is 9 or below, and it receives this view so it can call
    /// GuiderCallBack.
    /// </summary>
    public void Guider()
    {
        if (UserInstance.Guider.BigStep > 9)
        {
            return;
        }

        bool open = NewbieGuideView.Open();
        if (open)
        {
            NewbieGuideView.Instance.chapterView = this;
        }

    }

    /// <summary>
    /// Opens section 1 of the current season as a normal, non-elite gate list.
    /// </summary>
    public void GuiderCallBack()
    {

        int itemIndex = 1;
        GateSlectController GateSlectUIController = new GateSlectController();
        GateSlectUIController.ChapterId = itemIndex;
        GateSlectUIController.gateDefineData = gateDefineData[itemIndex];
        GateSlectUIController.isElite = false;
        GateSlectUIController.curSeason = GetController().curSeaonID;
        isSelcteItem = false;
        UIManager.instance.NextMoudleForNewWin(GateSlectUIController);
    }


    void UpdateCurChapterData()
    {
        GetController().gateDefineData = XmlSysConfig.ChapterGateDefine[GetController().curSeaonID];
        gateDefineData = GetController().gateDefineData;
        StartCoroutine(InitChapterData());
    }

    /// <summary>
    /// Waits for the end of the frame, clears the grid and sets its x to 181, then builds tiles for
    /// keys 1..Count in order. tmpSeason ends as the last built tile's chapterId, and
    /// SetThreeButtonRedDot stores it as curSeaonID.
    /// </summary>
    public IEnumerator InitChapterData()
    {
        yield return new WaitForEndOfFrame();
        curIndex = 0;
        GetController().maxChapter = ChapterHelper.GetMaxChapter(GetController().gateDefineData);
        GameTool.DeleteGridChild(grid_chater);
        Vector3 tmpPos = grid_chater.transform.localPosition;
        tmpPos.x = 181;
        grid_chater.transform.localPosition = tmpPos;
        int tmpSeason = 1;
        string strImg = string.Empty;
        for (int i = 0; i < gateDefineData.Count; i++)
        {
            if (gateDefineData.ContainsKey(i + 1))
            {
                GateDefine tmpGate = gateDefineData[i + 1][0];
                GateDefine gate = ChapterHelper.GetSingleGateDefine(tmpGate.gateId);
                if (gate != null)
                {
                    totalChapter++;
                    tmpSeason = gate.chapterId;
                    GameObject subItem = NGUITools.AddChild(grid_chater, item_chater);
                    subItem.SetActive(true);
                    ChaterOrGateItem objScritp = subItem.GetComponent<ChaterOrGateItem>();

                    objScritp.label_lv.text = string.Empty;
                    objScritp.label_chapterName.text = "Chapter " + strChapter[i] + string.Empty;
                    objScritp.obj_spriteLock.SetActive(false);
                    objScritp.item_gateDefine = tmpGate;

                    //设置背景图片

                    strImg = "chatper" + gate.chapterId + "_" + string.Format("{0:00}", gate.sectionId);
                    objScritp.sprite_chapterIcon.spriteName = strImg;
                    // Starts as the section key; the lock check below may overwrite it with -1,
                    // which ChaterOrGateItem treats as locked.
                    objScritp.ChapterId = i + 1;
                    objScritp.selectChapter = this;
                    bool state = GlobalManager.gateInstance.GetCurChapterRedDotState(gate.chapterId, gate.sectionId, false);
                    if (!state)
                    {
                        state = GlobalManager.gateInstance.GetCurChapterRedDotState(gate.chapterId, gate.sectionId, true);
                    }
                    GlobalManager.gateInstance.SetTransformRedDotState(subItem.transform, state);

                    // A player with no cleared gates always gets the first tile of chapter 1
                    // unlocked, skipping the lock test.
                    if (UserInstance.instance.PlayerCareer.maxGateId == 0 && i == 0 && gate.chapterId == 1)
                    {
                        continue;
                    }

                    // Locked when the gate before this section's first gate is not cleared, or the
                    // player's level is below the gate's. For example, first gate 21 needs
                    // maxGateId of at least 20.
                    if (UserInstance.instance.PlayerCareer.maxGateId < gate.gateId - 1 ||
                        UserInstance.instance.USER_DATA.level < gate.level)
                    {
                        objScritp.ChapterId = -1;
                        objScritp.obj_spriteLock.SetActive(true);
                        string desc = UserInstance.instance.USER_DATA.level < gate.level ?
                            "Lv " + gate.level + " open" : string.Empty;
                        objScritp.label_lv.text = desc;
                        // Zeroing the red channel tints locked icons.
                        Color color = objScritp.sprite_chapterIcon.color;
                        color.r = 0;
                        objScritp.sprite_chapterIcon.color = color;
                    }
                    else
                    {
                        curIndex++;
                    }
                }
            }
        }

        // Opens the section holding the next gate, ten gates per section: maxGateId 23 gives
        // section 3. The flags are cleared so later rebuilds do not reopen it.
        if (GetController().isAutoSelectGate)
        {
            if (GetController().isElite)
            {
                IntoGateUIBySectionId(UserInstance.instance.PlayerCareer.maxEliteGateId / 10 + 1, GetController().isElite);
                GetController().isElite = false;
            }
            else
            {
                IntoGateUIBySectionId(UserInstance.instance.PlayerCareer.maxGateId / 10 + 1, false);
            }
            GetController().isAutoSelectGate = false;
        }
        SetThreeButtonRedDot(tmpSeason);
    }

    /// <summary>
    /// index must be 1 to 3 because it selects buttonList[index - 1]. The other two season buttons
    /// get their red-dot state and the current one is turned off.
    /// </summary>
    void SetThreeButtonRedDot(int index)
    {
        GetController().curSeaonID = index;
        bool state = false;
        if (index != 1)
        {
            state = GlobalManager.gateInstance.GetRedDotExceptBySection(1, -1);
            GlobalManager.gateInstance.SetTransformRedDotState(buttonList[0].transform, state);
        }

        if (index != 2)
        {
            state = GlobalManager.gateInstance.GetRedDotExceptBySection(2, -1);
            GlobalManager.gateInstance.SetTransformRedDotState(buttonList[1].transform, state);
        }

        if (index != 3)
        {
            state = GlobalManager.gateInstance.GetRedDotExceptBySection(3, -1);
            GlobalManager.gateInstance.SetTransformRedDotState(buttonList[2].transform, state);
        }
        GlobalManager.gateInstance.SetTransformRedDotState(buttonList[index - 1].transform, false);

        GameTool.ChangeButtonSelectState(buttonList, GetController().curSeaonID - 1);

    }

    /// <summary>
    /// sectionId must be a key of gateDefineData, the current season's table; isSelcteItem is
    /// cleared before the new window opens.
    /// </summary>
    public void IntoGateUIBySectionId(int sectionId, bool isElite = false)
    {
        GateSlectController GateSlectUIController = new GateSlectController();
        GateSlectUIController.ChapterId = sectionId;
        GateSlectUIController.gateDefineData = gateDefineData[sectionId];
        GateSlectUIController.isElite = isElite;
        GateSlectUIController.curSeason = GetController().curSeaonID;
        isSelcteItem = false;
        UIManager.instance.NextMoudleForNewWin(GateSlectUIController);
    }

    public void ClickSeasonSelect()
    {
        TranscriptSeasonController seasonController = new TranscriptSeasonController();
        UIManager.instance.NextMoudle(seasonController);
    }

    public void OnClickBack()
    {
        ClickBack();
    }

    public void OnClickSeasonOneButton()
    {
        GetController().curSeaonID = 1;
        UpdatData();
    }

    public void OnClickSeasonTwoButton()
    {
        GetController().curSeaonID = 2;
        UpdatData();
    }

    public void OnClickSeasonThreeButton()
    {
        GetController().curSeaonID = 3;
        UpdatData();
    }

    /// <summary>
    /// Reloads the table for curSeaonID and highlights the matching season button.
    /// </summary>
    public void UpdatData()
    {
        UpdateCurChapterData();
        StartCoroutine(InitChapterData());

        GameTool.ChangeButtonSelectState(buttonList, GetController().curSeaonID - 1);
    }

    /// <summary>
    /// With no season view open, this window's layer is removed and the season window opens in its
    /// place; otherwise the normal back behaviour applies.
    /// </summary>
    public override void ClickBack()
    {
        if (TranscriptSeasonView.Instance == null)
        {

            List<Type> curLayer = new List<Type>();
            curLayer.Add(typeof(ChapterSelectController));
            UIManager.instance.ToNextModleAndRemoeModleByCnt(curLayer, null);

            UIManager.instance.NextMoudle(new TranscriptSeasonController());
            return;
        }
        base.ClickBack();
    }
}
