/*
 * Drives the battle screen's UI: head HP bars, per-team head grids, the attribute panel, pause and
 * speed controls, the revive prompt, guide arrows and a summon picker built from BattlePetItem
 * slots. InitView fills everything from the live battle, BattleInstance and user data in a fixed
 * order. During a battle, OpenSummon either answers its callback at once or shows the picker. The
 * picker then closes through ChooseSummon, reached by a slot click, by CloseSummon or by a
 * 5-second timer through OutTime. The static ins and isShowButton fields let other code reach the
 * view or queue a button-visibility request before a view exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using DG.Tweening;

/// <summary>
/// One slot in the summon picker; a null PetInfo turns it into a blank filler slot that can never
/// be chosen.
/// </summary>
public class BattlePetItem : MonoBehaviour
{
    public UITexture headIcon;     //人物头像ICON
    public UISprite frame;          //宝可梦边框
    public UISprite bg;             //宝可梦背景
    public UISprite levelBg;       //宝可梦等级背景
    public UISprite element;       //宝可梦属性
    public GameObject isBoss;     //是否Boss
    public GameObject isUsed;     //是否在使用中
    public UILabel level;          //宝可梦等级
    public UILabel name;         //宝可梦的名字
    public UILabel detailInfo;  //宝可梦的详细力量
    public UILabel fight;  //宝可梦的战力
    public GameObject emptyBg; //空白背景
    public GameObject selectedBg;
    public BattleView bv;
    public int petId;

    private BattleView.PetInfo pi;

    /// <summary>
    /// Only the array's length is read here: it caps the quality index in SetFrameAndBg at 5.
    /// </summary>
    private static int[] levelBgColor = new int[] {13231596 ,2812049 ,4237054 ,16605694, 16753737 ,16703771};

    /// <summary>
    /// The getter treats a blank filler slot as used, so Click_Choose ignores it and IsNotUseSummon
    /// never counts it; the setter only touches the in-use marker.
    /// </summary>
    public bool IsUsed 
    {
        get { return isUsed.gameObject.activeSelf || emptyBg.gameObject.activeSelf; }
        set { isUsed.SetActive(value); }
    }

    /// <summary>
    /// With a null pi only the empty background is shown and petId keeps its default. Otherwise the
    /// labels are filled, and the fight value is growth times the player's faceLevel, e.g. growth
    /// 12 and faceLevel 3 give "36".
    /// </summary>
    public void Init(BattleView.PetInfo pi, BattleView bv)
    {
        this.pi = pi;
        this.bv = bv;

        if (pi == null)
        {
            emptyBg.SetActive(true);
            return;
        }

        petId = pi.petConfig.id;
        SetHeadIcon(pi.petConfig.modelId);
        SetFrameAndBg(pi.playerPet.quality);

        name.text = pi.petConfig.name;
        detailInfo.text = pi.petConfig.description;
        level.text = pi.playerPet.growth.ToString();
        fight.text = (pi.playerPet.growth * UserInstance.UserData.faceLevel).ToString();
        // Any non-zero isBoss value shows the boss marker.
        isBoss.gameObject.SetActive(pi.petConfig.isBoss == 0 ? false : true);  //是否是boss
        element.spriteName = "element_" + pi.petConfig.element;  //属性图片
    }

    /// <summary>
    /// Fires at most once per slot, because the marker set afterwards makes IsUsed true. Appending
    /// the digit 0 renames slot "1" to "10", which raises the key GridSort reads on the grid's next
    /// Reposition. ChooseSummon runs before the marker is set.
    /// </summary>
    public void Click_Choose()
    {
        if (!IsUsed)
        {
            gameObject.name += 0;
            bv.ChooseSummon(pi.petConfig.id);
            isUsed.SetActive(true);
        }
    }

    //*******************  设置宝可梦头像  **************************
    private void SetHeadIcon(int petRoleId)
    {
        string path = "Icos/BigHeadIco/";
        path += petRoleId;
        if (headIcon != null)
        {
            headIcon.mainTextureLater = path;
        }
    }

    //******************* 设置宝可梦边框和背景  **************************
    private void SetFrameAndBg(int rebirth)
    {
        // Qualities above 5 are clamped, e.g. 7 becomes 5 and yields "sheadframe_06"; quality 0
        // yields the "_01" sprites.
        if (rebirth > (levelBgColor.Length-1))
        {
            rebirth = (levelBgColor.Length - 1);
        }

        frame.spriteName = "sheadframe_0" + (rebirth + 1);
        bg.spriteName = "headframe_bg_0" + (rebirth + 1);
        levelBg.spriteName = PetHeadIcon.GetBgColorName(rebirth);
    }

    /// <summary>
    /// Press callback: the highlight follows the press state and is only toggled when it differs.
    /// </summary>
    private void OnPress(bool flag)
    {
        if (selectedBg.active != flag)
        {
            selectedBg.SetActive(flag);
        }
    }
}

/// <summary>
/// Battle screen controller view; most members act on scene objects wired in the inspector.
/// </summary>
public class BattleView : EasyBaseView<BattleController>
{
    /// <summary>
    /// Set by whichever of Start or InitView runs first and cleared in OnDestroy, so static callers
    /// such as ButtonShow reach the current view.
    /// </summary>
    public static BattleView ins;     //战斗界面自己

    public Live live;
    //======人物，boss====
    public GameObject headItemObj;   //左右方向头像实例 BattleHeadItem
    public UIGrid commonLeftGrid;   //程序执行过程中战斗左方头像grid,普通战斗
    public UIGrid commonRightGrid; //程序执行过程中战斗右方头像grid ,普通战斗
    public UIGrid bossLeftGrid;    //程序执行过程中战斗左Boss头像grid UICenterOnChild菜可以运转
    public GameObject showOrHide;  //隐藏UI
    public UISwitch showUI;  //隐藏UI
    public UISwitch pasue;  //暂停
    public GameObject skipBtn;  //跳过
    public GameObject pasuePanel;  //暂停UI
    public UISwitch showHp;  //显示血条UI
    public GameObject clickContinue;

    public GameObject redArrow;

    public GameObject blueArrow;

    public GameObject greenArrow;
    public GameObject topGo;


    /// <summary>
    /// All toggled together by SetButtonEnable and SetButtonShow; element 3 is re-enabled while the
    /// summon picker is open.
    /// </summary>
    public List<BoxCollider> allButtonList;  //外部按钮的队列

    public List<BattleHeadItem> leftHeadItemList;  //左边人物队列，由于顺序不能改变，所以list表达
    public List<BattleHeadItem> rightHeadItemList;  //右边人物队列，由于顺序不能改变，所以list表达

    // 需要经常更新的组件
    public UILabel label_Speed;
    public UISprite addSpeed;
    public UIImgNum round;
    public UISprite currWave;
    /// <summary>
    /// 点击屏幕换下一个
    /// </summary>
    public GameObject fullClick;
	/// <summary>
	/// 四大元素显示界面
	/// </summary>
	public GameObject fourElementsShowPanel;

    //====Revive面板=====
    public GameObject revivePanel;

    public GameObject beginBattle; //开始战斗提示图标
    public GameObject bossAppear; //boss出现提示图标

    public Action onNext;
    public GameObject nextButton;
    public Transform btns;


    /// <summary>
    /// Stored by OpenRevive and invoked by the revive panel buttons.
    /// </summary>
    private Action reviveGoOn;
    private Action reviveGiveUp;

    private int lastIndex;
    //===属性界面new
    public HeadHpBar ourHeadHp;
    public HeadHpBar enemyHeadHp;
    public UIGrid myGrid;
    public UIGrid enemyGrid;
    public GameObject myAttrItem;
    public GameObject enemyAttrItem;
    public UILabel myfight;
    public UILabel myface;
    public UILabel mybonus;
    public UILabel mydefense;
    public UILabel enemyfight;
    public UILabel enemyface;
    public UILabel enemybonus;
    public UILabel enemydefense;
    public GameObject battleAttrPanle;

    //===Summon===
    public GameObject summonPanel;
    public UILabel summonTime;
    public UIGrid summonGrid;
    public GameObject summonItem;

    /// <summary>
    /// Counts blood-bar toggles so that, in the debug edition, more than 15 toggles jump the speed
    /// to 10.
    /// </summary>
    private int count;
    private Action<int> summonAction;
    /// <summary>
    /// Speed saved when the summon picker opens; ChooseSummon restores it truncated to an integer.
    /// </summary>
    private float tempSpeed;
    //当前锁定速度
    private float currSpeed = 1f;
    //最大倍速速度
    private float maxSpeed = 2f;

    /// <summary>
    /// Every picker slot, blank fillers included.
    /// </summary>
    private List<BattlePetItem> petItems = new List<BattlePetItem>();

    /// <summary>
    /// Auto-summon state: petId holds the saved ids, index the next one to use, and isAutoOnStage
    /// stays true while ids remain.
    /// </summary>
    private bool isAutoOnStage;
    private int index;
    private List<int> petId;
    private TimerCountDown summonCDTimer;

    //是否显示按钮
    private static bool isShowButton = true;
    /// <summary>
    /// Applies at once when a view exists, otherwise defers the request to Start.
    /// </summary>
    public static void ButtonShow(bool flag)
    {
        if (ins != null)
        {
            ins.SetButtonShow(flag);
        }
        else
        {
            isShowButton = flag;
        }
    }
    public float CurrSpeed
    {
        get
        {
            return this.currSpeed;
        }
    }
    //====引导独有====
    public GameObject guiderGo;
    private List<GameObject> guiderList = new List<GameObject>();
    /// <summary>
    /// When no hide request is pending, the buttons are left as placed.
    /// </summary>
    private void Start()
    {
        if (ins == null)
        {
            ins = this;
        }

        //隐藏所有按钮
        if (isShowButton)
        {
            return;
        }
        SetButtonShow(isShowButton);
        isShowButton = true;
    }
    /// <summary>
    /// live must be fetched first, because the head HP, summon and attribute steps read it. All
    /// buttons start disabled, and SetShowSpeed only updates the speed icon without changing
    /// timeScale.
    /// </summary>
    public override void InitView()
    {
        live = GetController().live;
        if (ins == null)
        {
            ins = this;
        }
        InitHeadHps();
        CreatePetDate();
        InitBattleAttr();
        SetButtonEnable(false);
        InitButtons();
        UpdateData(0);
        SetShowSpeed(UserInstance.instance.battleSpeed);
        GameTool.GravityTop(topGo, 2);
        GameTool.GravityBottom(showOrHide, 2);
    }

    private Dictionary<string, BattleTempTinyRole> rolePosDic = new Dictionary<string, BattleTempTinyRole>();

    /// <summary>
    /// Our bar is built from the first left position info and the enemy bar from the live battle's
    /// right position info.
    /// </summary>
    public void InitHeadHps()
    {
        if (BattleInstance.PosInfo.left[0] != null)
        {
            InitHeadHp(BattleInstance.PosInfo.left[0].attackers, ourHeadHp);
        }
        if (live.GetRightPosInfo() != null)
        {
            InitHeadHp(live.GetRightPosInfo().attackers, enemyHeadHp);
        }
    }

    /// <summary>
    /// In replays and friend PK the skip button appears and the pause switch is hidden. Its value
    /// is forced to true, the running state in OnClickPasue.
    /// </summary>
    public void InitButtons()
    {
        Debug.LogError("type:" + BattleInstance.instance.BATTLE_TYPE.ToString());
        if (BattleInstance.instance.IsRePlay() || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_FREND_PK)
        {
            skipBtn.SetActive(true);
            pasue.gameObject.SetActive(false);
            pasue.value = true;
        }
    }

    /// <summary>
    /// Rebuilds both bars from the battle field's attacker snapshots rather than from position
    /// info.
    /// </summary>
    public void InitHeadHpsWithBF()
    {
        if (BattleInstance.Field != null)
        {
            InitHeadHp(BattleInstance.Field.left.attackerSnap, ourHeadHp);
            InitHeadHp(BattleInstance.Field.right.attackerSnap, enemyHeadHp);
        }
    }

    /// <summary>
    /// Prefers the attacker whose roleClass is 2, otherwise the first attacker. The bar only
    /// changes when the live battle can map that attacker to a character.
    /// </summary>
    private void InitHeadHp(List<Attacker> attackList, HeadHpBar headHpBar)
    {
        Attacker A = attackList.Find(a => a.roleInfo.roleClass == 2);
        if (A == null && attackList != null && attackList.Count > 0)
        {
            A = attackList[0];
        }
        if (A != null)
        {
            Charactor c = live.GetChara(A);
            if (c != null)
            {
                headHpBar.ChangeChara(c);
            }
        }
    }

    //====外部调用方法
    public void SetButtonEnable(bool flag)
    {
        foreach (BoxCollider b in allButtonList)
        {
            b.enabled = flag;
        }
    }
    /// <summary>
    /// Shows or hides the buttons' objects.
    /// </summary>
    public void SetButtonShow(bool flag)
    {
        foreach (BoxCollider b in allButtonList)
        {
            b.gameObject.SetActive(flag);
        }
    }
    /// <summary>
    /// A terminal field gets the boss layout with only the left team. Otherwise both teams get
    /// ordinary grids.
    /// </summary>
    public void InitHead()
    {
        if (BattleInstance.Field.terminal)
        {
            //此处为boss战
            AddBossHead(live.teams[0], ref leftHeadItemList);

        }
        else
        {
            AddCommonHead(live.teams[0], ref leftHeadItemList, commonLeftGrid.gameObject, true);
            AddCommonHead(live.teams[1], ref rightHeadItemList, commonRightGrid.gameObject, false);
        }
    }

    //==UI的界面效果===

    //包含颤动效果和血条前面的头像颤抖效果
    public void ShakeHead(Charactor c)
    {
        GameObject go = null;
        if (c.isLeft)
        {
            go = ourHeadHp.headIco.gameObject;
        }
        else
        {
            go = enemyHeadHp.headIco.gameObject;
        }

        if (go != null)
        {
            go.transform.DOKill(true);
            Vector3 v3 = go.transform.position;
            go.transform.DOShakePosition(1, 5, 10).OnComplete(delegate()
            {
                go.transform.position = v3;
            });
        }
    }


    //在Team形成后创建表示人物的头像
    private void AddCommonHead(Team team, ref List<BattleHeadItem> headList, GameObject uiGrid, bool isLeft)
    {
        if (team == null)
        {
            Debug.Log("队伍为空");
            return;
        }
        if (isLeft && headList != null && headList.Count > 0)
        {
            return;
        }
        GameTool.DeleteGridChild(uiGrid);
        headList = new List<BattleHeadItem>();
        foreach (Charactor chara in team.charactors)
        {
            GameObject headItem = NGUITools.AddChild(uiGrid, headItemObj);
            headItem.SetActive(true);
            BattleHeadItem BHItem = headItem.GetComponent<BattleHeadItem>();
            BHItem.Init(chara);
            headList.Add(BHItem);
        }
        uiGrid.GetComponent<UIGrid>().Reposition();
    }

    // boss头像以中心不动型
    private void AddBossHead(Team team, ref List<BattleHeadItem> headList)
    {
        if (headList == null || headList.Count <= 0)
        {
            headList = new List<BattleHeadItem>();
            foreach (Charactor chara in team.charactors)
            {
                GameObject headItem = NGUITools.AddChild(bossLeftGrid.gameObject, headItemObj);
                BattleHeadItem BHItem = headItem.GetComponent<BattleHeadItem>();
                BHItem.Init(chara);
                headList.Add(BHItem);
            }

        }
        else
        {
            for (int i = 0; i < headList.Count; i++)
            {
                headList[i].transform.parent = bossLeftGrid.transform;
                headList[i].ChangeBuffPos();
            }
        }
        bossLeftGrid.Reposition();
        if (rightHeadItemList != null && rightHeadItemList.Count > 0)
        {
            GameTool.DeleteGridChild(commonRightGrid.gameObject);
            rightHeadItemList.Clear();
        }
    }
    //=========
    public void OnClick_Htred()
    {

    }
    public void OnClick_HtredClose()
    {

    }

    public void OnClick_FoureElementsShowPanel()
    {

    }
    public void OnClick_FoureElementsShowPanelClose()
    {
        fourElementsShowPanel.SetActive(false);
    }

    //=========
    public void OnClick_CloseRevive()
    {
        if (reviveGiveUp != null)
            reviveGiveUp();
        revivePanel.SetActive(false);
    }

    public void OpenRevive(Action goon, Action giveup)
    {
        reviveGoOn = goon;
        reviveGiveUp = giveup;
        revivePanel.SetActive(true);
    }

    /// <summary>
    /// Unlike the close button, this leaves the panel open; the callback decides what happens next.
    /// </summary>
    public void OnClick_ReviveGoOn()
    {
        if (reviveGoOn != null)
        {
            reviveGoOn();
        }
    }
    /// <summary>
    /// Asks for confirmation before leaving; Exit runs only on confirm.
    /// </summary>
    public void OnClick_Exit()
    {
        GlobalManager.instance.messageController.Show("Tips", "是否退出"
            , Exit, null);
    }

    //隐藏一小块ui
    public void OnClick_ShowUI()
    {

        showOrHide.SetActive(showUI.value);
    }

    //显示血条
    public void OnClick_ShowHp()
    {
        ScenceInit.instance.hpBarPanel.SetActive(showHp.value);
        count++;
        if (count > 15 && Global.isDebugEdition)
        {
            count = 0;
            SetSpeed(10);
        }
    }

    //暂停按钮
    public void OnClick_Pasue()
    {
        OnClickPasue(pasue.value);
    }

    /// <summary>
    /// b true means running: timeScale returns to currSpeed, the pause panel hides and the buttons
    /// are enabled. b false stops time, disables the buttons and marks live as over. The pause
    /// switch's collider is re-enabled afterwards, so it stays clickable even when
    /// SetButtonEnable(false) has just switched it off.
    /// </summary>
    private void OnClickPasue(bool b)
    {
        Time.timeScale = b ? currSpeed : 0;
        pasuePanel.gameObject.SetActive(!b);
        SetButtonEnable(b);
        pasue.GetComponent<BoxCollider>().enabled = true;
        if (live != null)
        {
            live.isOver = !b;
        }
        ClickEffect.effectEnable = b;
    }

    /// <summary>
    /// Resumes only if time is fully stopped; a slowed or sped-up timeScale is left alone.
    /// </summary>
    public void ClearPasue()
    {
        if (Time.timeScale == 0)
        {
            OnClickPasue(true);
        }
    }

    /// <summary>
    /// Clicking the pause overlay toggles the pause switch, which resumes through OnClick_Pasue.
    /// </summary>
    public void OnClick_PasuePanel()
    {
        pasue.OnClick();
    }
    //=========
    public void BeginBattle()
    {
        beginBattle.SetActive(false);
        beginBattle.SetActive(true);

        StartCoroutine(daleyPlaySoundEff(0.5f));
        StartCoroutine(HideGameObject(5f, beginBattle));
    }

    IEnumerator HideGameObject(float s, GameObject go)
    {
        yield return new WaitForSeconds(s);
        go.SetActive(false);
    }
    IEnumerator daleyPlaySoundEff(float s)
    {
        yield return new WaitForSeconds(s);
        GameTool.PlaySoundEffect("uiCommon/BeginBattle");
    }

    /// <summary>
    /// Only schedules the boss prompt to hide after 3 s; showing it is done elsewhere.
    /// </summary>
    public void BossAppear()
    {
        StartCoroutine(HideGameObject(3f, bossAppear));
    }
    /// <summary>
    /// Sets a return scene for PVE war, PVP war and prop battles. Every battle type then loads the
    /// "Main" level.
    /// </summary>
    private static void Exit()
    {
        switch (BattleInstance.instance.BATTLE_TYPE)
        {

            case RoleExecuteType.NONE:
                break;
            case RoleExecuteType.PVE_WAR:
                UIManager.TurnBackScene(typeof(MapSelectController).Name);
                break;
            //游戏加载的时候进入的是小游戏，退出的时候应该跳转到PVP界面
            case RoleExecuteType.PVP_WAR:
                UIManager.TurnBackScene(typeof(PVPSearchController).Name);
                break;
            case RoleExecuteType.PVE_HANGING:
                break;
            case RoleExecuteType.PVE_PROP:
                UIManager.TurnBackScene(typeof(GateLootController).Name);
                break;
            //这是PVP
            case RoleExecuteType.PVP_DEF:
                break;
            case RoleExecuteType.PVP_REV:
                break;
            case RoleExecuteType.PVP_REPLAY:
                break;
        }
        ABHleper.LoadLevel("Main");
    }

    //===外部调用 
    public void SetNext(bool v, Action onclick = null)
    {
        nextButton.SetActive(v);
        this.onNext = onclick;
    }

    ///=======按钮方法=========    
    //改变倍速
    public void OnClick_ChangSpeed()
    {
        if (pasue.value)
        {
            currSpeed += 0.5f;
            if (currSpeed >= maxSpeed && UserInstance.UserData.vipLevel < 3)
            {
                currSpeed = 1;
                GlobalManager.instance.msgToastController.Show("VIP3 can speed up x3");
            }
            else if (currSpeed > maxSpeed)
            {
                currSpeed = 1;
            }
            SetSpeed(currSpeed);
        }
    }
    //每关 用此方法设置运行时的速度
    private void SetSpeed(float speed)
    {
        AudioPlay.GetInstance().ChangeAudioSpeed(speed);
        UserInstance.instance.battleSpeed = speed;
        currSpeed = speed;
        string spriteName = "button_x" + (1 + (currSpeed - 1) * 2);
        addSpeed.spriteName = spriteName;
        UIButton btn = addSpeed.GetComponent<UIButton>();
        btn.normalSprite = spriteName;
        Time.timeScale = currSpeed;
    }

    /// <summary>
    /// Unlike SetSpeed, the value is not saved and the audio is only reset when the speed is
    /// exactly 1.
    /// </summary>
    public void ReSetSpeed(float f)
    {
        currSpeed = f;
        if (currSpeed == 1)
        {
            AudioPlay.GetInstance().ResetAudioSpeed();
        }
        string spriteName = "button_x" + (1 + (currSpeed - 1) * 2);
        addSpeed.spriteName = spriteName;
        UIButton btn = addSpeed.GetComponent<UIButton>();
        btn.normalSprite = spriteName;
        Time.timeScale = f;
    }

    /// <summary>
    /// Clamps to the range 1 to 2 for the icon only; e.g. a saved 10 shows "button_x3", and
    /// timeScale and currSpeed are untouched.
    /// </summary>
    public void SetShowSpeed(float f)
    {
        float f2 = f;
        f2 = Math.Min(f2, maxSpeed);
        f2 = Math.Max(1, f2);
        string spriteName = "button_x" + (1 + (f2 - 1) * 2);
        addSpeed.spriteName = spriteName;
    }

    //暂时不做更换方法
    public void OnClick_ChangView()
    {
    }

    //二次点击同样使用Next按钮
    public void OnClick_Next()
    {
        if (onNext != null)
        {
            onNext();
            onNext = null;
        }
    }
    /// <summary>
    /// Keeps the callback for later clicks and hides the full-screen click area.
    /// </summary>
    public void OnClickNext(GameObject go)
    {
        if (onNext != null)
        {
            onNext();
        }
        fullClick.SetActive(false);
    }

    public void UpdateData(int roundNum)
    {
        round.Num = roundNum;
    }

    /// <summary>
    /// Enemy figures appear only in PVP; bonus and defense both come from tmpEffect / 100, e.g.
    /// 2500 shows "25%". Without user data or a default role the method returns before our labels
    /// and both attribute grids are filled.
    /// </summary>
    public void InitBattleAttr()
    {
        TeamPosInfo enemy = live.GetRightPosInfo();
        if (BattleInstance.instance.IsPVP() && enemy != null)
        {
            enemyfight.text = enemy.fighting + "";
            enemyface.text = enemy.faceLevel + "";
            enemybonus.text = (enemy.tmpEffect / 100.0f) + "%";
            enemydefense.text = (enemy.tmpEffect / 100.0f) + "%";
        }
        else
        {
            enemyfight.text = "?";
            enemyface.text = "无";
            enemybonus.text = "无";
            enemydefense.text = "无";
        }
        if (UserInstance.UserData == null || UserInstance.instance.playerExtra == null || UserInstance.instance.playerExtra.playerDefaultRole == null)
        {
            return;
        }
        myfight.text = PlayerRoleInfo.FindAllFighting(UserInstance.instance.playerExtra.playerDefaultRole) + "";
        myface.text = UserInstance.UserData.faceLevel + "";
        // Our bonus comes from the face config whose lv matches faceLevel, and falls back to "0%"
        // when there is none.
        FaceConst fc = XmlSysConfig.faceConst.Find(a => a.lv == UserInstance.UserData.faceLevel);
        if (fc != null)
        {
            mybonus.text = (fc.missionBonusMulti / 100.0f) + "%";
            mydefense.text = (fc.missionBonusMulti / 100.0f) + "%";
        }
        else
        {
            mybonus.text = 0 + "%";
            mydefense.text = 0 + "%";
        }
        if (BattleInstance.PosInfo.left[0] != null)
        {
            AddAttr(myGrid, myAttrItem, BattleInstance.PosInfo.left[0].attackers);
        }
        if (live.GetRightPosInfo() != null)
        {
            AddAttr(enemyGrid, enemyAttrItem, live.GetRightPosInfo().attackers);
        }
    }

    /// <summary>
    /// Clears the grid, then clones the template once per attacker. The clone's "name" child gets a
    /// rebirth-coloured name, and its "icon" child is cloned into its "Grid" child and shows the
    /// element sprite.
    /// </summary>
    public void AddAttr(UIGrid grid, GameObject item, List<Attacker> list)
    {
        GameTool.DeleteGridChild(grid.gameObject);

        //每次打完就更新
        foreach (Attacker attr in list)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, item);
            UILabel nameL = go.transform.FindChild("name").GetComponent<UILabel>();

            RoleNameRebirthColor.SetBrightColor(nameL, attr.roleInfo.rebirth, attr.roleInfo.name);
            go.SetActive(true);
            GameObject grid1 = go.transform.FindChild("Grid").gameObject;
            GameObject icon = go.transform.FindChild("icon").gameObject;
            GameObject a = NGUITools.AddChild(grid1, icon);
            a.SetActive(true);
            UISprite sprite = a.GetComponent<UISprite>();
            sprite.spriteName = "element_" + attr.roleInfo.element;
        }


        grid.Reposition();
    }


    /// <summary>
    /// Maps elements 1 to 4 to single letters; any other value gives an empty string.
    /// </summary>
    public string GetElementStr(int element)
    {
        switch (element)
        {
            case 1: return "d";
            case 2: return "s";
            case 3: return "h";
            case 4: return "f";
            default: return string.Empty;
        }
    }



    //打开战斗属性框
    public void OnClick_OpenAttr()
    {
        battleAttrPanle.SetActive(true);
    }
    //关闭战斗属性框
    public void OnClick_CloseAttr()
    {
        battleAttrPanle.SetActive(false);
    }
    //==召唤界面==
    public void OnClick_Skip()
    {
        if (live != null)
        {
            live.SkipBattle();
        }
    }

    /// <summary>
    /// Always marks live as connected first. Replays and PVP match, or a picker with no unused
    /// slot, answer 0 at once. Outside guide step 16/20 the saved auto list is used: "12;0;35;"
    /// makes the first two calls answer 12 and 35. The third finds the list spent, so with a saved
    /// string it answers 0. Only a player with no saved string gets the 5-second timer. The panel
    /// path keeps button 3 active, saves the speed and runs time at 1.
    /// </summary>
    public void OpenSummon(Action<int> action)
    {
        live.isConnectionBack = true;
        //此处重播和PVP统一，不需要召唤界面
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK_REPLAY
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_REPLAY
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_MATCH)
        {
            action(0);
            return;
        }

        if (!IsNotUseSummon())
        {
            action(0);
            return;
        }

        if (UserInstance.instance.LocalPlayerGuideMirror.radar == 20)
        {
            UserInstance.instance.guiderCurrent = null;
            UserInstance.CheckSubGuide(16);
        }
        //添加引导环节
        if (!UserInstance.Guider.IsStep(16, 20))
        {
            //检查有没有保存上次出战的宝可梦
            if (index == 0)
            {
                GetPetOnStageIndex();
            }
            if (petId == null || index >= petId.Count)
            {
                isAutoOnStage = false;
            }

            if (isAutoOnStage)
            {
                if (action != null)
                {
                    action(petId[index]);
                }
                index++;
                return;
            }

            string str = PlayerPrefs.GetString(UserInstance.UserData.playerId + "PetAutoOnStage");
            if (!isAutoOnStage && !string.IsNullOrEmpty(str))
            {
                action(0);
                return;
            }
            SummonAddCDTimer();
        }

        SetButtonEnable(false);
        allButtonList[3].enabled = true;
        summonGrid.Reposition();
        summonAction = action;
        tempSpeed = currSpeed;
        Time.timeScale = 1f;
        summonPanel.SetActive(true);
    }

    /// <summary>
    /// Splits the saved string on ';'. Empty entries and ids of 0 or less are skipped, and auto
    /// mode is switched on only if an id remains.
    /// </summary>
    private void GetPetOnStageIndex()
    {
        string str = PlayerPrefs.GetString(UserInstance.UserData.playerId + "PetAutoOnStage");
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        if (petId == null)
        {
            petId = new List<int>();
        }
        string[] strs = str.Split(new char[] { ';' });
        for (int i = 0; i < strs.Length; i++)
        {
            if (string.IsNullOrEmpty(strs[i]))
            {
                continue;
            }
            int id = int.Parse(strs[i]);

            if (id > 0)
            {
                petId.Add(id);
            }
        }
        if (petId.Count > 0)
        {
            isAutoOnStage = true;
        }
    }

    /// <summary>
    /// Returns true as soon as one slot is still selectable; an empty slot list gives false.
    /// </summary>
    private bool IsNotUseSummon()
    {
        foreach (BattlePetItem pI in petItems)
        {
            if (!pI.IsUsed)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds a new 5-second countdown to the summon panel, and its expiry picks a pet through
    /// OutTime. The label takes the timer text from index 6 onward, e.g. a form like "00:00:04"
    /// shows "4s..".
    /// </summary>
    void SummonAddCDTimer()
    {
        summonCDTimer = summonPanel.AddComponent<TimerCountDown>();
        summonCDTimer.totalSeconds = 5;
        summonCDTimer.OnChange = (ts, total) =>
        {
            int t = Int32.Parse(ts.ToString().Substring(6));
            summonTime.text = t + "s..";
        };
        summonCDTimer.OnOver = OutTime;
    }

    /// <summary>
    /// Star PVE with helper pets lists the helpers; otherwise the default role's pet ids are
    /// matched to owned pets and configs, and pairs missing either are dropped. One to three real
    /// slots are padded with blanks to four. The grid then sorts by numeric object name.
    /// </summary>
    private void CreatePetDate()
    {
        if (UserInstance.instance.playerExtra == null || UserInstance.instance.playerExtra.playerDefaultRole == null)
        {
            return;
        }

        List<PetInfo> list = new List<PetInfo>();
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_STARPVE &&
             StarCardView.HelpPlayerPet != null && StarCardView.HelpPlayerPet.Count > 0)
        {
            if (StarCardView.HelpPlayerPet != null)
            {
                var t = StarCardView.HelpPlayerPet;
                foreach (PlayerPet pp in t)
                {
                    var helpPet = pp;
                    PetConfig pc = XmlSysConfig.PetConfig.Find(a => a.id == helpPet.petId);
                    if (helpPet != null && pc != null)
                    {
                        list.Add(new PetInfo(pc, helpPet));
                    }
                }
            }
        }
        else
        {
            foreach (int id in UserInstance.instance.playerExtra.playerDefaultRole.pIds)
            {
                PlayerPet pp = UserInstance.instance.playerExtra.petList.Find(a => a.petId == id);
                PetConfig pc = XmlSysConfig.PetConfig.Find(a => a.id == id);
                if (pp != null && pc != null)
                {
                    list.Add(new PetInfo(pc, pp));
                }
            }
        }

        GameTool.DeleteGridChild(summonGrid.gameObject);
        for (int i = 0; i < list.Count; i++)
        {
            var t = list[i];
            if (t != null)
            {
                AddPetItem(i, t);
            }
        }

        if (petItems.Count > 0 && petItems.Count < 4)
        {
            int k = 4 - petItems.Count;
            for (int i = 0; i < k; i++)
            {
                // Blank names come out as 99991, 100001 and 100011, so they sort after real slots
                // named 1, 2, 3.
                AddPetItem((i + 9999) * 10, null);
            }
        }
        summonGrid.sorting = UIGrid.Sorting.Custom;
        summonGrid.onCustomSort = GridSort;
        summonGrid.Reposition();
    }



    /// <summary>
    /// Both names must parse as integers; slots sort ascending by that number.
    /// </summary>
    private static int GridSort(Transform a, Transform b)
    {
        return Int32.Parse(a.name).CompareTo(Int32.Parse(b.name));
    }

    /// <summary>
    /// The name set after Init is the sort key, i + 1.
    /// </summary>
    private void AddPetItem(int i, PetInfo pi)
    {
        GameObject petItem = NGUITools.AddChild(summonGrid.gameObject, summonItem);
        BattlePetItem bpI = petItem.GetComponent<BattlePetItem>();
        bpI.Init(pi, this);
        petItems.Add(bpI);
        bpI.gameObject.name = (i + 1) + "";
        petItem.SetActive(true);
    }



    /// <summary>
    /// 选择出场的宝可梦
    /// </summary>
    /// <param name="summonId"></param>
    public void ChooseSummon(int summonId = 0)
    {
        if (summonCDTimer != null)
        {
            summonCDTimer.OnChange = null;
            summonCDTimer.OnOver = null;
            Destroy(summonCDTimer);
            summonCDTimer = null;
        }

        //响应宝可梦出场的action
        if (summonAction != null)
        {

            Debug.LogError("ChooseSummon:" + summonId);
            summonAction(summonId);
        }

        ReSetSpeed((int)tempSpeed);
        summonPanel.SetActive(false);
        summonAction = null;
        SetButtonEnable(false);
    }

    public void CloseSummon()
    {
        ChooseSummon();
    }
    /// <summary>
    /// 时间到选择第一个用于出场的宝可梦
    /// </summary>
    public void OutTime()
    {
        List<Transform> petItems = summonGrid.GetChildList();
        if (petItems != null && petItems.Count > 0 && petItems[0] != null)
        {
            BattlePetItem bpi = petItems[0].GetComponent<BattlePetItem>();
            if (bpi != null)
            {
                bpi.Click_Choose();
            }
            else
            {
                GlobalManager.instance.msgToastController.Show("自动选择出错");
                CloseSummon();
            }
        }
    }
    //=====引导界面======
    public void GuiderFristAttack()
    {
        AddGuiderGo(new Vector3(-414f, 134f, 800f), redArrow);
    }
    public void GuiderAttackInfo()
    {
        AddGuiderGo(new Vector3(-414f, 134f, 800f), redArrow);
        AddGuiderGo(new Vector3(418f, 134f, 800f), blueArrow);
    }
    /// <summary>
    /// Targets the left character with id 19. Its arrow is flipped vertically and placed 35 units
    /// above that character's HP bar inside the HP bar panel.
    /// </summary>
    public void GuiderShift()
    {
        Charactor c = ScenceInit.instance.l.GetChara(19, true);
        if (c != null)
        {
            GameObject go = NGUITools.AddChild(ScenceInit.instance.hpBarPanel.gameObject, greenArrow);
            go.transform.localScale = new Vector3(1, -1, 1);
            Vector3 v3 = c.hpBarState.transform.localPosition;
            v3.y += 35;
            go.transform.localPosition = v3;
            go.transform.DOLocalMoveY(v3.y + 10, 0.4f).SetLoops(9999999,LoopType.Yoyo);
            guiderList.Add(go);
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Every arrow is recorded in guiderList so ClearGuidreGOs can remove it.
    /// </summary>
    private void AddGuiderGo(Vector3 v3, GameObject prefab)
    {
        GameObject go = NGUITools.AddChild(gameObject, prefab);
        guiderList.Add(go);
        go.SetActive(true);
        go.transform.localPosition = v3;
        go.transform.DOLocalMoveY(v3.y + 10, 0.4f).SetLoops(9999999, LoopType.Yoyo);
    }


    /// <summary>
    /// Destroys every tracked arrow and empties the list.
    /// </summary>
    public void ClearGuidreGOs()
    {
        foreach (GameObject go in guiderList)
        {
            Destroy(go);
        }
        guiderList.Clear();
    }


    public void ShowTop(bool flag)
    {
        if (topGo != null)
        {
            topGo.SetActive(flag);
        }
    }

    /// <summary>
    /// Asks the live battle to reconnect and hides the prompt.
    /// </summary>
    public void ClickContinue()
    {
        if (live != null)
        {
            live.Reconnection();
        }
        clickContinue.SetActive(false);
    }

    /// <summary>
    /// Resets both statics so the next battle view starts with no instance and no pending hide
    /// request.
    /// </summary>
    void OnDestroy()
    {
        ins = null;
        isShowButton = true;
    }

    /// <summary>
    /// Pairs a pet's static config with the player's owned record; the picker slot reads both.
    /// </summary>
    public class PetInfo
    {
        public PetConfig petConfig;
        public PlayerPet playerPet;
        public PetInfo() { }
        public PetInfo(PetConfig pc, PlayerPet pp)
        {
            this.petConfig = pc;
            this.playerPet = pp;
        }
    }
}


/// <summary>
/// Bundles a role id, its side and its TinyRole.
/// </summary>
public class BattleTempTinyRole
{
    public int roleId;
    public bool isLeft;
    public TinyRole tinyRole;
}

/// <summary>
/// Pairs an attack order with an index.
/// </summary>
public class MyAO
{
    public int index;
    public AttackOrder ao;
}
