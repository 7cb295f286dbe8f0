/*
 * Routes UI clicks to game modules. Most entry points build a controller and call NextModule,
 * which shows the loading indicator and starts a coroutine on the supplied MonoBehaviour; that
 * coroutine waits until the end of the frame before asking UIManager to switch. Several entry
 * points first look up an open level in OpenLevelDefineList and stop with a toast when the
 * player's level is lower. The pet and radar entries switch at once with no wait.
 * FindCurrentSection and TranscriptClick work out which chapter section to open from the player's
 * highest gate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GotoHelper
{
    /// <summary>
    /// The coroutines run on this MonoBehaviour, so they stop if its object is disabled or
    /// destroyed before the frame ends.
    /// </summary>
    MonoBehaviour mb;
    public GotoHelper(MonoBehaviour mb)
    {
        this.mb = mb;
    }

    public void NextModule(BaseController bc)
    {
        UILoading.Show(1);
        mb.StartCoroutine(GoToNextModule(bc));
    }

    public void OnClickRole()
    {
        this.NextModule(new RoleController());

    }

    public void OnClick_Magic()
    {
        this.NextModule(new TenLuckyDrawController());
    }

    public void OnTranscriptClick()
    {
        UILoading.Show(1);
        mb.StartCoroutine(TranscriptClick());
    }

    /// <summary>
    /// 游戏玩法系统
    /// </summary>
    public void OnGameModelClick()
    {
        NextModule(new MapSelectController());
    }

    /// <summary>
    /// 合成系统
    /// </summary>
    public void OnClickCompound(CompoundController cc = null)
    {
        // A missing definition means no restriction. Example: an open level of 12 with the player
        // at 10 shows the toast and opens nothing.
        var temp = XmlSysConfig.OpenLevelDefineList.Find(a => a.ico == "compound");
        if (temp != null && temp.level > UserInstance.UserData.level)
        {
            GlobalManager.instance.msgToastController.Show("未达到开放等级");
            return;
        }
        // Callers may pass a preconfigured controller, such as one preset to a specific item;
        // otherwise a default one is used.
        if (cc == null)
        {
            cc = new CompoundController();
        }
        NextModule(cc);
    }

    public void OnClickCharge()
    {
        NextModule(new ChargeAndVIPController());
    }

    public bool OnClickPet()
    {
        // The pet module opens only when the player owns at least one pet; the bool tells the
        // caller whether it opened.
        if (UserInstance.instance.petData.Count == 0)
        {
            GlobalManager.instance.msgToastController.Show("Open condition not reached");

            return false;
        }
        UIManager.instance.NextMoudle(new PetPreFightController());
        return true;
    }

    public void OnClickRadar()
    {
        OpenLevelDefine ol = XmlSysConfig.OpenLevelDefineList.Find(a => a.ico == "radar");
        if (ol != null && ol.level > UserInstance.UserData.level)
        {
            GlobalManager.instance.msgToastController.Show("未达到开放等级");
            return;
        }
        UIManager.instance.NextMoudleForNewWin(new PetRadarController());
    }

    public void OnClickDollHouse()
    {
        OpenLevelDefine ol = XmlSysConfig.OpenLevelDefineList.Find(a => a.ico == "dollhouse");
        if (ol != null && ol.level > UserInstance.UserData.level)
        {
            GlobalManager.instance.msgToastController.Show("未达到开放等级");
            return;
        }
        UILoading.Show(1);
        // The level check passed, so the dollhouse scene loading starts; it is hosted on mb
        // because MainDollHouse is static.
        mb.StartCoroutine(MainDollHouse());
    }

    public void OnClick_Shop(int type = 1)
    {
        ShopMallController sm = new ShopMallController();
        sm.type = type;
        this.NextModule(sm);
    }

    public void OnClick_Friends()
    {
        this.NextModule(new FriendsController());
    }

    public void OnClick_Pack()
    {
        this.NextModule(new PropsController());
    }

    public void ClickRankList()
    {
        this.NextModule(new RankListController(0));
    }


    public void ClickActivity()
    {
        this.NextModule(new ActivityController());
    }
    public void ClickPVPSearch()
    {
        this.NextModule(new ChallengeController());
    }

    public void OnClick_HouseItem(UpgradeFurnitureController ufc = null)
    {
        var temp = XmlSysConfig.OpenLevelDefineList.Find(a => a.ico == "furniture");
        if (temp != null)
        {
            // Logs both levels whenever the definition exists, before the same open-level check as
            // the other entries.
            Debug.LogError(temp.level + "," + UserInstance.UserData.level);
        }
        if (temp != null && temp.level > UserInstance.UserData.level)
        {
            GlobalManager.instance.msgToastController.Show("未达到开放等级");
            return;
        }
        if(ufc == null)
        {
            ufc = new UpgradeFurnitureController();
        }
        NextModule(ufc);
    }

    /// <summary>
    /// Returns the section to open. 1 is returned when no gate is cleared or the gate has no
    /// definition. A cleared gate with no stars gives its own section. A starred gate gives the
    /// section of gateId+1, or its own section when no next gate exists. Example: gate 105 with 2
    /// stars and gate 106 in section 3 gives 3.
    /// </summary>
    public static int FindCurrentSection()
    {
        if (UserInstance.instance.PlayerCareer.maxGateId == 0)
        {
            return 1;
        }

        GateDefine curGate = ChapterHelper.GetSingleGateDefine(UserInstance.instance.PlayerCareer.maxGateId);

        if (curGate != null)
        {
            int star = ChapterHelper.FindGateStar(curGate.gateId, false);//下一进去开的章节

            if (star == 0)
            {
                return curGate.sectionId;//如果是0证明也没开想让他去开在怪门口
            }

            else
            {
                GateDefine nextcur = ChapterHelper.GetSingleGateDefine(curGate.gateId + 1);

                if (nextcur == null)
                {
                    return curGate.sectionId;//本章节是最后一章，已到末端
                }
                else
                {
                    return nextcur.sectionId;
                }
            }
        }
        return 1;
    }

    IEnumerator TranscriptClick()
    {
        yield return new WaitForEndOfFrame();

        GateDefine curGate = ChapterHelper.GetSingleGateDefine(UserInstance.instance.PlayerCareer.maxGateId);

        // No cleared gate: open the season selector instead of a gate list.
        if (UserInstance.instance.PlayerCareer.maxGateId == 0)
        {
            UIManager.instance.NextMoudle(new TranscriptSeasonController());
            yield break;
        }
        if (curGate != null)
        {
            int star = ChapterHelper.FindGateStar(curGate.gateId, false);//下一进去开的章节

            // The gate selector is preset to the current gate's section and chapter, for normal
            // (non-elite) gates.
            GateSlectController gateController = new GateSlectController();
            gateController.ChapterId = curGate.sectionId;
            gateController.isElite = false;
            gateController.curSeason = curGate.chapterId;

            if (star > 0)
            {
                GateDefine nextcur = ChapterHelper.GetSingleGateDefine(curGate.gateId + 1);

                // Moves forward only when the next gate exists and the player's level meets that
                // gate's level.
                if (nextcur != null && UserInstance.instance.USER_DATA.level >= nextcur.level)
                {
                    star = ChapterHelper.FindGateStar(nextcur.gateId, false);//看是否要开启新的章节了，得进选章节的门口

                    // When the next gate is in another chapter, the season selector is pushed and,
                    // after one frame, the gate selector follows with the new chapter.
                    if (curGate.chapterId != nextcur.chapterId)
                    {
                        gateController.curSeason = nextcur.chapterId;
                        UIManager.instance.NextMoudle(new TranscriptSeasonController());
                        yield return null;
                    }
                    gateController.ChapterId = nextcur.sectionId;
                }
            }
            UIManager.instance.NextMoudle(gateController);
        }

    }

    /// <summary>
    /// 主人的小屋
    /// </summary>
    public static IEnumerator MainDollHouse()
    {
        yield return new WaitForEndOfFrame();
        // Reads the first dollhouse entry; the loading target name is "DollHouse" plus its address
        // id.
        int addressId = UserInstance.instance.playerExtra.dollHouseList[0].addressId;
        UIManager.instance.CrossScenceLoading((llc) =>
        {
            // XMove values are fractions of the current sub-range, so the bar advances to 10%,
            // then 15%, and to 25% after memory is released.
            LoadingManager.instance.XMove(0.1f);
            LoadingManager.instance.XMove(0.15f);
            Global.cacheStrategry.ReleaseMemForIntoDollhouse();
            LoadingManager.instance.XMove(0.25f);

            UIManager.NowTime("CrossScenceLoading start");

            llc.startLoading = (llv) =>
           {
           };

            llc.nextModule = new MainDollHouseController();
            // Leaves completion to the dollhouse module rather than finishing the loading screen
            // automatically.
            llc.autoFinish = false;

        }, "DollHouse" + addressId, 0.4f);
    }

    /// <summary>
    /// Waiting for the end of the frame lets the loading indicator shown by the caller draw before
    /// the module switch.
    /// </summary>
    IEnumerator GoToNextModule(BaseController bc)
    {
        yield return new WaitForEndOfFrame();
        UIManager.instance.NextMoudle(bc);

    }
    IEnumerator GoToNextModuleForWin(BaseController bc)
    {
        yield return new WaitForEndOfFrame();
        UIManager.instance.NextMoudleForNewWin(bc);
    }
}
