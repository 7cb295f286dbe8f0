/*
 * Season list screen. InitView opens the newbie guide when one applies. It loads every gate
 * definition, takes the season count from the last gate's chapterId and builds one TranscriptItem
 * per season, with 100 gates per season assumed. A click reads the id the item stored; the
 * furthest gate reached then decides which GateSlectController chapter opens. Back always goes
 * home.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

//第一个界面
public class TranscriptSeasonView : EasyBaseView<TranscriptSeasonController>
{
    public int MaxChapterIndex = 1;
    public int MaxLv;

    public List < GateDefine > gateDefine;

    public int maxSeason;

    public GameObject item;
    public GameObject grid;

    /// <summary>
    /// Static reference, set in InitView, to the most recently initialized instance.
    /// </summary>
    public static TranscriptSeasonView Instance;

    void Start()
    {
    }

    public override void InitView()
    {
        Guider();
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
        Instance = this;
        gateDefine = XmlSysConfig.GateDefine;
        // The gate list must not be empty, since the index would be -1. Its last entry must carry
        // the highest chapterId.
        maxSeason = gateDefine[gateDefine.Count - 1].chapterId;
        InitSeasonData();
    }

    public void Guider()
    {
        var hasGuider = NewbieGuideView.Open();
        if (hasGuider)
        {
            NewbieGuideView.Instance.transView = this;
        }
    }

    /// <summary>
    /// Opens chapter 1 of season 1 in normal mode.
    /// </summary>
    public void GuiderCallBack()
    {
        GateSlectController gateSlect = new GateSlectController();
        gateSlect.ChapterId = 1;
        gateSlect.isElite = false;
        gateSlect.curSeason = 1;

        UIManager.instance.NextMoudle(gateSlect);
    }

    //初始化赛季界面
    public void InitSeasonData()
    {
        // Cleared first so a repeated InitView does not duplicate items.
        GameTool.DeleteGridChild(grid);

        for (int i = 0; i < maxSeason; i++)
        {
            GameObject obj = NGUITools.AddChild(grid, item);
            obj.SetActive(true);

            // Points at the previous season's last gate: season 1 gives -1, clamped to 0; season 2
            // gives 99; season 3 gives 199.
            int index = i*100-1;
            index = index < 0 ? 0 : index;

            TranscriptItem trans = obj.GetComponent<TranscriptItem>();
            trans.Init(gateDefine, index, OnClickItem);
        }
    }

    public void OnClickItem(GameObject go)
    {
        // TranscriptItem.Init sets an int parameter in every branch, so this cast holds.
        int id = (int)UIEventListener.Get(go).parameter;

        if(id<0)
        {
            GlobalManager._instance.msgToastController.Show("This season has not opened, level is not enough, or previous season did not pass");
            return;
        }
        //当前赛季的章节都通关的情况下，不能进入下一个赛季
        // With no gate cleared yet, the first gate stands for the furthest reached, as the guide
        // opens it (GuiderCallBack); gate 0 does not exist.
        GateDefine maxGateDefine = ChapterHelper.GetSingleGateDefine(System.Math.Max(1, UserInstance.instance.PlayerCareer.maxGateId));

        if (maxGateDefine != null) Debug.Log(maxGateDefine.sectionId + " " + maxGateDefine.chapterId + " " + id);

        // The furthest gate's season opens at that gate's sectionId. An earlier season opens
        // chapter 10, and a later season does nothing here.
        if (maxGateDefine != null && maxGateDefine.chapterId == id)
        {
            int star = ChapterHelper.FindGateStar(maxGateDefine.gateId, false);
            GateSlectController gateSlect = new GateSlectController();
            gateSlect.ChapterId = maxGateDefine.sectionId;
            gateSlect.isElite = false;
            gateSlect.curSeason = maxGateDefine.chapterId;

            UIManager.instance.NextMoudle(gateSlect);
        }
        else if (maxGateDefine != null && id < maxGateDefine.chapterId)
        {
            int star = ChapterHelper.FindGateStar(maxGateDefine.gateId, false);
            GateSlectController gateSlect = new GateSlectController();
            gateSlect.ChapterId = 10;//暂时ChapterSeflect现场布置表有问题，直接调到第十章
            gateSlect.isElite = false;
            gateSlect.curSeason = id;

            UIManager.instance.NextMoudle(gateSlect);
        }
    }

    public void OnClickSpriteRoad()
    {
        ChapterSelectController roadWindow = new ChapterSelectController();
        roadWindow.curSeaonID = 1;
        roadWindow.maxLv = MaxLv;
        // ClickBack is the override below, so this path ends at home.
        ClickBack();
    }
    /// <summary>
    /// Back goes home, not to the previous module.
    /// </summary>
    public override void ClickBack()
    {
        ClickHome();
    }
    public void OnClickBack()
    {
        ClickHome();
    }
}
