/*
 * Shows the battle-failure screen and sends the player on from it. InitView plays the fail sound,
 * stops the music, sets a hint text, shows the OK button after 2.5 seconds and reports the failed
 * gate to the analytics controller. Closing returns to the screen that matches the battle type,
 * then loads the "Main" level two frames later. Test battles reload "Test" instead. The upgrade
 * buttons go through a loading screen that, when done, loads Main, stacks the main menu and opens
 * the chosen module on top.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class BattleFailView : EasyBaseView<BattleFailController>
{
    public UISprite sprite_bg;
    public GameObject rankObj;
    public UILabel rankNum;
    public GameObject buttonOk;
    public UILabel battleInfo;
    public int[] upgradeEffect = new int[] { 1, 2, 3, 4 };
    void Start()
    {
    }

    public override void InitView()
    {
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName("Fight_Fail", false);

        Singleton.GetInstance().BGMScurce.Stop();

        SetBattleInfo();
        StartCoroutine(DelayExecute(() => buttonOk.SetActive(true), 2.5f));

        GateDefine gd = ChapterHelper.GetSingleGateDefine(BattleInstance.instance.CURR_BATTLE_GATEID);
        if (gd != null)
        {
            // The second argument is true only when CURR_BATTLE_MODEL is above zero.
            GlobalManager.instance.dataEyeController.GateFail(BattleInstance.instance.CURR_BATTLE_GATEID + ":" + gd.name, BattleInstance.instance.CURR_BATTLE_MODEL > 0 ? true : false, "闯关失败");
        }
    }

    private void SetBattleInfo()
    {
        // Challenge gate 10001 gets its own hint. Any other battle whose record holds 35 or more
        // lines gets the round-limit hint. Otherwise the text stays as the prefab set it.
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_CHALLENGE &&
            BattleInstance.instance.CURR_BATTLE_GATEID == 10001)
        {
            battleInfo.text = "To win the cash cow in 10 rounds, upgrade yourself in the following ways!";
            return;
        }
        List<BattleLine> formationList = BattleInstance.instance.BATTLE_FIELD.record.list;
        if (formationList.Count >= 35)
        {
            battleInfo.text = "You won't beat each other in 35 rounds, improve yourself in the following ways!";
            return;
        }
    }

    void InitArena()
    {
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK && ArenaController.arenaTopChane != null)
        {
            ArenaTopChange atc = ArenaController.arenaTopChane;
            // Shows the old arena rank followed by ")". This only applies to arena PK when a rank
            // change is stored.
            rankNum.text = atc.oldRank + ")";
            rankObj.SetActive(true);
        }
    }

    //点击关闭界面
    public void CloseCurPanel()
    {
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.TEST)
        {
            ABHleper.LoadLevel("Test");
            return;
        }

        StartCoroutine(ClickCloseLoad());
    }

    public IEnumerator ClickCloseLoad()
    {
        yield return new WaitForSeconds(0.1f);

        // Replay and revenge battles both go back to mail, and PK and PK replay both go back to
        // the arena. Types not listed go back to the main game.
        switch (BattleInstance.instance.BATTLE_TYPE)
        {
            case RoleExecuteType.PVE_WAR:
                UIManager.TurnBackScene(typeof(GateSlectController).Name);
                break;
            case RoleExecuteType.PVE_CHALLENGE:
                UIManager.TurnBackScene(typeof(GoldBattleController).Name);
                break;
            case RoleExecuteType.PVE_STARPVE:
                UIManager.TurnBackScene(typeof(StarpveController).Name);
                break;
            case RoleExecuteType.PVE_PROP:
                UIManager.TurnBackScene(typeof(GateLootController).Name);
                break;
            case RoleExecuteType.PVP_REV:
                UIManager.TurnBackScene(typeof(EmailController).Name);
                break;
            case RoleExecuteType.PVP_REPLAY:
                UIManager.TurnBackScene(typeof(EmailController).Name);
                break;
            case RoleExecuteType.PVP_PK_REPLAY:
                UIManager.TurnBackScene(typeof(ArenaController).Name);
                break;
            case RoleExecuteType.PVP_MATCH:
                UIManager.TurnBackScene(typeof(TeamBattleMatchingController).Name);
                break;
            case RoleExecuteType.PVP_PK:
                UIManager.TurnBackScene(typeof(ArenaController).Name);
                break;
            case RoleExecuteType.PVP_FREND_PK:
                UIManager.TurnBackScene(typeof(FriendsController).Name);
                break;
            case RoleExecuteType.PVP_ROB:
                UIManager.TurnBackScene(typeof(RobPlayerController).Name);
                break;
            default:
                UIManager.TurnBackScene(typeof(MainGameController).Name);
                break;
        }

        UILoading.Show(0);
        StartCoroutine(DelayBackMain());
    }

    /// <summary>
    /// Lets two frames pass after the return target and loading overlay are set, then loads Main.
    /// </summary>
    IEnumerator DelayBackMain()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ABHleper.LoadLevel("Main");
    }

    void GetReqBattleData(BattleField battleField)
    {
        // Sets the static battle field before the "PVEFight" level loads.
        BattleInstance.Field = battleField;
        BaseModel bm = new BaseModel();
        bm.SetBool("isUpgradeReplay", true);
        ABHleper.LoadLevel("PVEFight");
    }

    public void OnClickUpgradeRole()
    {
        ToMoudleManin(new RoleController());
    }

    public void OnClickArray()
    {
        ToMoudleManin(new PreFightController());
    }

    void ToMoudleManin(BaseController bc)
    {
        LandLoadingController loadingController = new LandLoadingController();
        loadingController.asyncLoadingStart = Loading();
        loadingController.asyncLoading = true;
        loadingController.onComplete = delegate
        {
            ABHleper.LoadLevel("Main");
            // The main game is pushed without showing first, so the chosen module opens on top of
            // it.
            UIManager.instance.ToMoudleNoShow(new MainGameController(), null);
            UIManager.instance.TurnNextMoudle(bc, null);

        };
        UIManager.instance.NextMoudle(loadingController);
    }

    /// <summary>
    /// The loading screen's async start: after one second it starts FinishLoading on UIManager and
    /// calls the loading view's onComplete if one is set.
    /// </summary>
    IEnumerator Loading()
    {
        yield return new WaitForSeconds(1f);
        UIManager.instance.StartCoroutine(LoadingManager.instance.FinishLoading(UIManager.instance));
        if (LoadingManager.instance.llv.onComplete != null)
        {
            LoadingManager.instance.llv.onComplete();
        }
    }

    public void OnClickGetRole()
    {
        ToMoudleManin(new TenLuckyDrawController());
    }

    public void OnClickGetFace()
    {
        GotoHelper.OnClickDollHouse();
    }

    /// <summary>
    /// 延迟执行
    /// </summary>
    private IEnumerator DelayExecute(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A null action is skipped after the wait.
        if (action != null)
            action();
    }

}
