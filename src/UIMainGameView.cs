/*
 * Drives the main town screen. InitView fits the top and bottom bars to the screen shape, loads
 * the team prefab, fills in the player's stats and starts the delayed red-point and activity
 * popups. While the view is enabled it listens for chat pushes and runs a loop that calls
 * UpdateInfo every two seconds. That loop refreshes labels and red points and counts down the
 * static lastTime, which decides when to ask the server for energy recovery. OnEnable also checks
 * level-based function unlocks, playing an unlock panel and a fly-to-button tween for each one,
 * and starts the newbie guide when no panel was shown. Button handlers open other modules through
 * UIManager or GotoHelper; some are gated by a one-second delay after InitData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Collections;
using DG.Tweening;
using LitJson;

[AppearEffect(AppearType.NONE)]
public class UIMainGameView : EasyBaseView<MainGameController>
{

    /// <summary>
    /// SayHello slides the side menus in only while this is true. NextMoudleWin clears it, so later
    /// SayHello calls snap the menus straight to their end positions.
    /// </summary>
    public bool NextSayHello = true;

    #region 英雄界面

    
    /// <summary>
    /// 上下布局
    /// </summary>
    public GameObject topAll, bottomAll;
    /// <summary>
    /// 玩家等级
    /// </summary>
    public UILabel playerLV;
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public UILabel playerName;
    /// <summary>
    /// 玩家战力
    /// </summary>
    public UILabel fighting;
    /// <summary>
    /// 金币数量
    /// </summary>
    public UILabel goldLabel;
    /// <summary>
    /// 宝石数量
    /// </summary>
    public UILabel diamondLabel;
    /// <summary>
    /// 行动力
    /// </summary>
    public UILabel energyLabel;
    /// <summary>
    /// vip等级
    /// </summary>
    public UISprite vipLevel;
    /// <summary>
    /// 主角图标
    /// </summary>
    public UITexture headIco;
    /// <summary>
    /// 主角是男英雄还是女英雄 根据它换称号
    /// </summary>
	public UISprite sprite_title;
    /// <summary>
    /// hook图标
    /// </summary>
    public GameObject hookIco;
    /// <summary>
    /// 聊天队列中有新的聊天记录
    /// </summary>
    public GameObject chatObj;

    /// <summary>
    /// 头顶网格
    /// </summary>
    public TweenPosition accordionPlaneBottom;
    /// <summary>
    /// 左右网格
    /// </summary>
    public TweenPosition accordionPlaneRight;
    /// <summary>
    /// 左边滑入
    /// </summary>
    public TweenPosition TweenFromLeft;
    /// <summary>
    /// 右边滑入
    /// </summary>
    public TweenPosition TweenFromRight;
    /// <summary>
    /// 顶部滑出
    /// </summary>
    public TweenPosition TweenFromTop;
    /// <summary>
    /// 举手图标
    /// </summary>
    public TweenRotation accordionIco;
    /// <summary>
    /// 是否手风琴动效
    /// </summary>
    private bool accordionFlag;
    /// <summary>
    /// 倒计时用来显示  月卡单笔充值 行动力恢复时间
    /// </summary>
    private TimerCountDown tcd;
    /// <summary>
    /// 娃娃屋
    /// </summary>
    public DollHouseInfo dollHouseInfo;
    /// <summary>
    /// 玩家贮藏相机值的类
    /// </summary>
    private CameraTouchMove tmpCtm;
    #endregion
    
    /// <summary>
    /// 每次进城是否会跳动
    /// </summary>
    public bool CanClickRoleToRoleShow = true;

    /// <summary>
    /// Static handle to the view. InitView assigns it before calling UpdateInfo, so the most
    /// recently initialized view is the one referenced.
    /// </summary>
    public static UIMainGameView Instance;

    public UILabel label_state;
    public GameObject MangerTeam;//主界面团队信息
    public UIMainGameTeam teamObj; //主界面团队预制

    public UILabel answerQuestionLabel;//答题时间段文本
    public UISprite answerQuestionSprite;//答题按钮spr
    /// <summary>
    /// 魔术NPC
    /// </summary>
    public UIButton magic;
    /// <summary>
    /// 我的英雄(角色)
    /// </summary>
    public UIButton roleBtn;
    /// <summary>
    /// 邮箱
    /// </summary>
    public UIButton mailBtn;
    /// <summary>
    /// 任务
    /// </summary>
    public UIButton taskBtn;
    /// <summary>
    /// 活动
    /// </summary>
    public UIButton activityBtn;
    /// <summary>
    /// 副本
    /// </summary>
    public UIButton button_copy;
    /// <summary>
    /// 聊天
    /// </summary>
    public UIButton chatBtn;
    /// <summary>
    /// 首充
    /// </summary>
    public UIButton firstCharge;
    /// <summary>
    /// 排行榜
    /// </summary>
    public UIButton rankBtn;
    /// <summary>
    /// 好友
    /// </summary>
    public UIButton friendBtn;
    /// <summary>
    /// 合成英雄(宝物合成按钮)
    /// </summary>
    public UIButton compoundBtn;
    /// <summary>
    /// 竞技场切磋
    /// </summary>
    public UIButton challengeBtn;
    /// <summary>
    /// 娃娃屋
    /// </summary>
    public UIButton dollhouseBtn;
    /// <summary>
    /// 采集
    /// </summary>
    public UIButton furnitureBtn;
    /// <summary>
    /// 妖精雷达
    /// </summary>
    public UIButton petRadarBtn;
    /// <summary>
    /// 宠物按钮(主界面)
    /// </summary>
    public UIButton petBtn;
    /// <summary>
    /// 精彩活动
    /// </summary>
    public UIButton activityCenterBtn;
    /// <summary>
    /// 答题按钮
    /// </summary>
    public UIButton answerQuestionBtn;

    /// <summary>
    /// 用于获得王者亮度的组件
    /// </summary>
    public Transform strong;

    /// <summary>
    /// 活动按钮列表
    /// </summary>
    public List<Transform> topActivityButtons;

    /// <summary>
    /// Seconds left before the next energy-recovery request. UpdateInfo subtracts 2 per call,
    /// matching the two-second loop, and sends the request once the value is below zero. Starting
    /// from 0, the first active call moves it to -2 and the second call sends the request and adds
    /// 150, giving 148. EnegryCallBack then replaces it with the server-derived value.
    /// </summary>
    public static long lastTime = 0;
    /// <summary>
    /// Handle of the UpdateMainGameInfo loop. OnEnable starts it and OnDisable stops it, so the
    /// loop never outlives the enabled state.
    /// </summary>
    Coroutine coroutine;
    /// <summary>
    /// Recreated on every OnEnable. OnDisable and OnDestroy unsubscribe the chat callback through
    /// it, so it must be set before either of them runs.
    /// </summary>
    private PushDefault pd;
    private MonoBehaviour chatActiveScript;

    /// <summary>
    /// 明日可领
    /// </summary>
    public GameObject goTomorrowGet;
    public UISprite spTomorrowGetTitle;
    public HeadIconItem TomorrowGetRoleHead;
    public PropItem itemIcon;
    public PetHeadIcon petHead;
    /// <summary>
    /// 新功能开启面板
    /// </summary>
    public GameObject ShowFunctionPanelPrefab;
    public GameObject moveEffect;
    public GameObject iconEffect;
    public GameObject maskPanel;
    /// <summary>
    /// 任务提示
    /// </summary>
    public UITexture taskTipsTexture;

    private ReqDollHouse reqDollHouse = new ReqDollHouse();
    /// <summary>
    /// Timestamp of the last InitData. LateActiveButton measures against it to ignore some clicks
    /// made within a second of the view opening.
    /// </summary>
    private DateTime laterActive = DateTime.Now;

	public override void InitView()
	{
        // Layout runs first so the bars are placed before the team prefab and labels are filled.
        AdaptiveScreen();
        LoadTeamResources();
        Instance = this;
        UpdateInfo();
		UIManager.instance.LoadAudioSoundEffect("Main_background",true);
        PlayerDefaultRole PlayerDefaultRole = UserInstance.instance.playerExtra.playerDefaultRole;
        // This overwrites the fighting text that UpdateInfo just wrote. The value is recomputed
        // from the default role through PlayerRoleInfo.FindAllFighting.
        int fight = PlayerRoleInfo.FindAllFighting(PlayerDefaultRole);
        fighting.text = "" + fight;
        PlayerDefaultRole PlayerDefaultRole2 = UserInstance.instance.playerExtra.playerDefaultRole;
        // The guide opens only when no new-function sequence is pending. A pending sequence opens
        // the guide later, through CheckLevelUpOpenFunction and StartNewBieGuide.
        if (!UserInstance.Guider.IsNewFunctionAppend())
        {
            if (NewbieGuideView.Open())
            {
                Debug.LogError(" NewbieGuideView  InitView");
            }
        }
        StartCoroutine(LoadingManager.instance.FinishLoading(this));
        // When the flag is set, dd requests the first newbie battle, and its callback stores the
        // result locally.
        if (Global.creatBattleData)
        {
            dd();
        }
        ShowOrHideFirstChargeBtn();
        // Red points are set a frame later rather than here, so other screen setup in this frame
        // runs first.
        StartCoroutine(DelayShowRedPoint());//协调delay
        DateTime dateTime = AnswerQuestionView.StartAnswerQuestionTime;
        DateTime dateTime2 = AnswerQuestionView.EndAnswerQuestionTime;
        // Shows the daily answer window as two 24-hour times. For example, a 12:00 start and a
        // 12:30 end give "12:00-12:30".
        answerQuestionLabel.text = dateTime.ToString("HH:mm") + "-" + dateTime2.ToString("HH:mm");
        // Both buttons are hidden on every init, whatever the time or the dollhouse state.
        answerQuestionBtn.gameObject.SetActive(false);
        dollhouseBtn.gameObject.SetActive(false);
    }
    
    IEnumerator DelayShowRedPoint()
    {
        // Each step waits for the end of a frame, spreading the work across frames.
        yield return new WaitForEndOfFrame();
        SetTenLuckyDrawRedPoint();
        yield return new WaitForEndOfFrame();

        // The activity window opens at most once per session because the static isShowActivity is
        // set first. It opens only when sign-in is pending and no guide is running.
        if (!UserInstance.isShowActivity && UserInstance.instance.RedPoint.hasSignIn == 1 && UserInstance.Guider.IsNotInGuide())
        {
            yield return new WaitForEndOfFrame();
            UserInstance.isShowActivity = true;
            // Waiting on the nested coroutine delays the copy-button red point until about a
            // second after the activity window is requested.
            yield return StartCoroutine(DelayShowActivity());
        }
        yield return new WaitForEndOfFrame();
        // The copy button's red point comes from the gate manager, not from RedPoint flags.
        button_copy.SetRedPoint(GlobalManager.gateInstance.GetCopyRedDot());
    }
    
    IEnumerator DelayShowActivity()
    {
        yield return new UnityEngine.WaitForSeconds(1);
        NextMoudleWin(new ActivityController());
    }

    private void NextMoudleWin(BaseController bc)
    {
        // Clearing this makes the next SayHello place the menus directly, with no slide-in.
        NextSayHello = false;
        Log.DebugLog("NextSayHello" + NextSayHello);
        UIManager.instance.NextMoudleForNewWin(bc);
    }

    private void ShowOrHideFirstChargeBtn()
    {
        // firstCharge value 2 hides the button. Value 1 shows it with a red point. Any other value
        // shows it and leaves the red point as it was.
        if (UserInstance.instance.playerExtra.vip.firstCharge == 2)//已首充
        {
            firstCharge.gameObject.SetActive(false);
            if (Global.UserInstance.RedPoint.hasFirstChargeAward == 0)
            {
                firstCharge.SetRedPoint(false);
            }
        }
        else
        {
            // SetFirstChargeRedPoint can also turn this red point on later from
            // hasFirstChargeAward.
            if (UserInstance.instance.playerExtra.vip.firstCharge == 1)//未首充
            {
                firstCharge.SetRedPoint(true);
            }
            firstCharge.gameObject.SetActive(true);
        }
    }

    /// <summary>
    ///  适应屏幕
    /// </summary>
    private void AdaptiveScreen()
    {
        UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(this.gameObject); 
        // Only screens whose height-to-width ratio is above 0.5625 (taller than 16:9) move the
        // bars. At 1920x1080 the ratio is exactly 0.5625, so nothing moves. At 2048x1536 the ratio
        // is 0.75, so the bars move.
        if ((float)UnityEngine.Screen.height / ((float)UnityEngine.Screen.width*1.0f) > 0.5625)
        {
            // The bars are pinned to plus and minus half the UIRoot active height. For example, an
            // activeHeight of 640 puts the top bar at y 320 and the bottom bar at y -320.
            int a = (uiRoot.activeHeight/2);
            this.topAll.transform.localPosition = new Vector3(0,a,0);
            this.bottomAll.transform.localPosition = new Vector3(0, -a, 0);
        }
    }

    /// <summary>
    /// 加载主界面的团队资源（只有这个数据需要保存）
    /// </summary>
	public void LoadTeamResources()
	{
        UIManager.NowTime("ddddd");
        
        // An existing team object is reused while CheckNotOverdue returns true. Otherwise it is
        // destroyed and reloaded from the prefab.
        if (MangerTeam != null && teamObj != null)
        {
            bool b = teamObj.CheckNotOverdue();
            if (b)
            {
                return;
            }

            Destroy(MangerTeam);
            MangerTeam = null;
        }

        // The prefab asset is loaded first, and the same variable is then reassigned to a
        // root-level instantiated copy. That copy is not a child of this view, which is why
        // OnDestroy destroys it explicitly.
        MangerTeam = GameTool.LoadPrefabByPath("UIPrefab/GameView/MangeMainUI");
        MangerTeam = Instantiate(MangerTeam) as GameObject;
        teamObj = MangerTeam.GetComponent<UIMainGameTeam>();
        // SetInstance must run before the next line, which goes through UIMainGameTeam.Instance
        // instead of teamObj.
        teamObj.SetInstance();
        UIMainGameTeam.Instance.InitTeamData();

        UIManager.NowTime("LoadTeamResources");
    }

	public void ReloadTeamResources()
	{
		// Refreshes the data of the team object that already exists, without reloading the prefab.
		// It does nothing if there is no team object.
		if (MangerTeam != null)
		{
			teamObj = MangerTeam.GetComponent<UIMainGameTeam>();
			teamObj.InitTeamData();
		}
	}
	bool LateActiveButton()
	{
		// Returns true only when more than one second has passed since InitData. For example, a
		// click 0.8 seconds after opening is ignored, and one at 1.2 seconds goes through.
		var deltaTime = System.DateTime.Now.Subtract(laterActive);
		return deltaTime.TotalSeconds > 1;
	}

	public override void InitData()
	{
		UIManager.instance.ShowRollNotice();//播放跑马灯
		UIManager.instance.ShowUserSpeak();//用户喊话
		// Resets the click gate on every InitData, so the one-second delay applies each time the
		// view's data is initialized.
		laterActive = System.DateTime.Now;
		
        CanClickRoleToRoleShow = true;

        new ChatController().StartInitChatButNotShow();//加载聊天按钮数据
       
        // Records the current thread's managed id as the main thread in Global.
        Global.MainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
	}

    /// <summary>
    /// Refreshes the screen data, then sets the copy-button red point one frame later.
    /// </summary>
    IEnumerator BackHomeRedPoint() {
        yield return new WaitForEndOfFrame();
        UpdateInfo();
        yield return new WaitForEndOfFrame();
        button_copy.SetRedPoint(GlobalManager.gateInstance.GetCopyRedDot());
    }


    /// <summary>
    /// 左右侧菜单从右向左边飘出来
    /// </summary>
    public void SayHello() {

        // When true, both side tweens restart from their beginnings. SetToEnd then pins the panels
        // once the tweens have had time to finish.
        if (NextSayHello)
        {
            TweenFromLeft.ResetToBeginning();
            TweenFromLeft.PlayForward();
            TweenFromRight.ResetToBeginning();
            TweenFromRight.PlayForward();
            StartCoroutine(SetToEnd());
        }
        else {
            // Places the panels at their tween end positions without playing the tweens.
            TweenFromLeft.gameObject.transform.localPosition = TweenFromLeft.to;
            TweenFromRight.gameObject.transform.localPosition = TweenFromRight.to;
        }
    }
    IEnumerator SetToEnd()
    {
        // 0.55 seconds after the tweens start, the panels are forced to their to positions, so
        // they always finish exactly there.
        yield return new WaitForSeconds(0.55f);
        TweenFromLeft.gameObject.transform.localPosition = TweenFromLeft.to;
        TweenFromRight.gameObject.transform.localPosition = TweenFromRight.to;
    }

    /// <summary>
    /// 设置摄像机摆设的位置
    /// </summary>
    public void SetCamera(bool state=false)
    {
        // Looks for a CameraTouchMove on the main camera. If there is none, only tmpCtm is set (to
        // null) and the camera is left alone.
        CameraTouchMove ctm = Camera.main.transform.transform.GetComponent<CameraTouchMove>();
        tmpCtm = ctm;
        if (ctm != null)
        {
            ctm.enabled=true;

            // With state set, the orbit target is moved to the dollhouse position before the
            // reset.
            if (state)
            {
                ctm.target.position = dollHouseInfo.transform.position;
            }
            // ReSet runs before the fixed values are assigned, so these numbers are what remain
            // after the call.
            ctm.ReSet();
            ctm.distance = 30;
            ctm.x = -123;
            ctm.y = 21.6f; 
            ctm.xSpeed = 100f;
            // With a vertical speed of 0, only horizontal orbiting is possible. Zoom is limited to
            // distances between 12 and 30.
            ctm.ySpeed = 0f;
            ctm.mSpeed = 10;
            ctm.minDistance = 12;
            ctm.maxDistance = 30;
            // Replaces any previous adjustOver callback with one that does nothing.
            ctm.adjustOver = () =>{};
        }                
    }

    /// <summary>
    /// 延时调去2米
    /// </summary>
    private void DelaySetCamraPos()
    {
        Vector3 vec = Camera.main.transform.position;
        // Only the height changes: x and z keep their current values, and y becomes 2.
        vec.y = 2f;
        Camera.main.transform.position = vec;
    }
    /// <summary>
    /// 通过这种方法更新主界面数据
    /// </summary>
    public void UpdateInfo()
    {
     
        playerLV.text = UserInstance.UserData.level.ToString();
        playerName.text = UserInstance.UserData.name;
        diamondLabel.text = UserInstance.UserData.diamond.ToString();
        goldLabel.text = UserInstance.UserData.gold.ToString();
        // Energy above 9999 is shown as "9999+". For example, 10500 shows "9999+ / 200" and 150
        // shows "150 / 200"; the 200 is fixed text.
        string energy = UserInstance.UserData.energy > 9999 ? "9999+" : UserInstance.UserData.energy.ToString();
        energyLabel.text = energy +" / "+200;
        vipLevel.spriteName = UserInstance.UserData.vipLevel.ToString();
        fighting.text = UserInstance.instance.GetTotalFighting().ToString();
        // The head icon path is built from the player's head value under Icos/BigHeadIco/.
        headIco.mainTextureLater = "Icos/BigHeadIco/" + UserInstance.UserData.head;
        //看看该显示什么称号
        string str = GameTool.GetFaceTitle(UserInstance.UserData.sex,UserInstance.UserData.faceLevel);
        sprite_title.spriteName = str;
        sprite_title.GetComponent<UIButton>().normalSprite = str;
        // Red points and energy polling run only while the view is active and enabled. The team
        // level below is set on every call.
        if (this.isActiveAndEnabled)
        {
            UpdateRedPointInfo();
            // This branch runs once the countdown is below zero, as in the trace on lastTime.
            if (lastTime < 0)
            {
                ReqLogin rl = new ReqLogin();
                rl.SetContext(SimpleContext.GetDefault());
                // 150 is added before the request is sent, so the next ~75 loop calls (about 150
                // seconds) skip it, unless EnegryCallBack resets the value first.
                lastTime += 150;
                rl.EnegryRecover(EnegryCallBack);
            }
            else
            {
                // Subtracts 2 because UpdateMainGameInfo calls this every 2 seconds.
                lastTime-=2;
            }


        }
        GameTool.SetTeamLevel(UserInstance.UserData.level);
    }

    /// <summary>
    /// Loops for as long as the coroutine is alive. Only OnDisable stops it.
    /// </summary>
    IEnumerator UpdateMainGameInfo()
    {
        while (true)
        {
            UpdateInfo();
            yield return new WaitForSeconds(2f);
        }
    }

    public static void EnegryCallBack(bool b)
    {
        
        // Converts millisecond timestamps to seconds and computes last recovery time plus recovery
        // interval minus server time, whatever the value of b. For example, 1,000,000 ms, 300 and
        // 1,100,000 ms give 1000 + 300 - 1100 = 200 seconds until the next request.
        lastTime =UserInstance.UserData.player.lastEnergyRecoverTime / 1000 +UserInstance.UserData.player.engeryRecover;
        lastTime -= UserInstance.UserData.player.serverTime/1000;
    }
    void OnEnable()
    {
        // A fresh PushDefault is made on every enable before subscribing. OnDisable unsubscribes
        // through whichever instance this is.
        pd = new PushDefault(this);
        pd.PushTalkMessage(ChatCallBack, true);
        HookCheck();

        ShowOrHideFirstChargeBtn();
        CheckLevelUpOpenFunction();
        CheckLevelCharge();

        List<PlayerPet> list = UserInstance.instance.playerExtra.petList;
        // The pet button is shown only when the pet list exists and has at least one entry.
        petBtn.gameObject.SetActive(list !=null && list.Count>0);
        // The handle is kept so that OnDisable can stop this exact loop.
        coroutine = StartCoroutine(UpdateMainGameInfo());

    }

    void OnDisable()
    {
        // Unsubscribes and stops the refresh loop, so no chat messages are collected and no
        // refreshes run while the view is hidden.
        pd.PushTalkMessage(ChatCallBack, false);
        if (coroutine != null) {
            StopCoroutine(coroutine);
        }
    }
    private void HookCheck()
    {
      
    }
    /// <summary>
    /// 头部，点击，进入具体
    /// </summary>
    public void ClickFaceArea()
    {
        ArmyInformationController aic = new ArmyInformationController();
        // Opens army information on panel 2, closing with the controller's default close, as a new
        // window through NextMoudleWin.
        aic.OverrideClickClose = aic.DefaultClose;
        aic.defalutPanel = 2;
        NextMoudleWin(aic);
    }

    /// <summary>
    /// 红点处理
    /// </summary>
    private void UpdateRedPointInfo()
    {
        // Each setter reads current flags, so calling them in this order leaves every button
        // matching the latest RedPoint data.
        UpdateTenLuckyDraw();
        SetRoleBtnRedPoint(false);
        SetFriendBtnRedPoint();
        SetMailBtnRedPoint();
        SetTaskBtnRedPoint();
        SetTalkRedPoint();
        SetChallengeRedPoint();
        SetActivityBtnRedPoint();
        SetPetRadarRedPoint();
        SetPetRedPoint();
        SetFirstChargeRedPoint();
        SetActivityCenterRedPoint();

        UserInstance.instance.UpdateArenaRedPoint();
    }

    /// <summary>
    /// 十连抽的红点处理
    /// </summary>
    private void UpdateTenLuckyDraw()
    {
        UserInstance.instance.UpdateTenLuckyDrawRedPoint();
        SetTenLuckyDrawRedPoint();
    }
    /// <summary>
    /// 聊天红点
    /// </summary>
    private void SetTalkRedPoint()
    {
        //任意频道的红点
        if (UserInstance.instance.RedPoint.hasNewPrivateTalk
            || UserInstance.instance.RedPoint.hasNewServiceTalk
            || UserInstance.instance.RedPoint.hasNewGlobalTalk
            || UserInstance.instance.RedPoint.hasNewLeagueTalk)
        {//说明您有新的喊话信息
            chatBtn.SetRedPoint(true);
        }
        else
        {
            chatBtn.SetRedPoint(false);
        }
    }

    /// <summary>
    /// 十连抽抽，抽取
    /// </summary>
    private void SetTenLuckyDrawRedPoint()
    {
        if (UserInstance.instance.RedPoint.hasNormalOneFreeTime || UserInstance.instance.RedPoint.hasPremiumOneFreeTime)
        {
            magic.SetRedPoint(true);
        }
        else
        {
            magic.SetRedPoint(false);
        }
    }

    /// <summary>
    /// 切磋的红点
    /// </summary>
    private void SetChallengeRedPoint()
    {
        if (UserInstance.instance.RedPoint.hasNewArenaRecord == 1 || UserInstance.instance.RedPoint.hasBattleArenaCan)
        {
            challengeBtn.SetRedPoint(true);
        }
        else
        {
            challengeBtn.SetRedPoint(false);
        }
    }

    /// <summary>
    /// 我的角色，红点
    /// </summary>
    private void SetRoleBtnRedPoint(bool reload)
    {
        // The reload flag is passed through to ReloadRedPoint. UpdateRedPointInfo always passes
        // false.
        UserInstance.instance.ReloadRedPoint(reload);
        // The first role with isShowPoint sets the red point and stops the loop. Roles before it
        // turn it off. With an empty list, the button keeps its previous state.
        foreach (RoleRedPoint saro in UserInstance.instance.RoleRedPoint)
        {
            if (saro.isShowPoint)
            {
                roleBtn.SetRedPoint(true);
                break;
            }
            else
            {
                roleBtn.SetRedPoint(false);
            }
        }
    }

    /// <summary>
    /// 友情好友，红点
    /// </summary>
    private void SetFriendBtnRedPoint()
    {
        if (Global.UserInstance.RedPoint.hasFriendApplied == 1
            || Global.UserInstance.RedPoint.hasSOSFriend == 1
            || Global.UserInstance.RedPoint.hasFriendEnergy == 1)
        {
            friendBtn.SetRedPoint(true);
        }
        else
        {
            friendBtn.SetRedPoint(false);
        }
    }

    /// <summary>
    /// 红点 邮箱
    /// </summary>
    private void SetMailBtnRedPoint()
    {
        if (Global.UserInstance.RedPoint.hasNewMail == 1
            || Global.UserInstance.RedPoint.hasNewRobRcord == 1)
        {
            mailBtn.SetRedPoint(true);
        }
        else
        {
            mailBtn.SetRedPoint(false);
        }
    }

    /// <summary>
    /// 红点 任务
    /// </summary>
    private void SetTaskBtnRedPoint()
    {
        if (Global.UserInstance.RedPoint.hasTaskAwardReceive == 1
            || Global.UserInstance.RedPoint.hasAchieAwardReceive == 1)
        {
            taskBtn.SetRedPoint(true);
        }
        else
        {
            taskBtn.SetRedPoint(false);
        }
    }
    /// <summary>
    /// 红点 活动
    /// </summary>
    private void SetActivityBtnRedPoint()
    {
        if (Global.UserInstance.RedPoint.hasSignIn == 1
            || Global.UserInstance.RedPoint.hasSevenDaysAward == 1
            || Global.UserInstance.RedPoint.hasLevelAward == 1
            || Global.UserInstance.RedPoint.hasFestivalAward == 1)
        {
            activityBtn.SetRedPoint(true);
        }
        else
        {
            activityBtn.SetRedPoint(false);
        }
    }

    /// <summary>
    /// 红点 妖精雷达
    /// </summary>
    private void SetPetRadarRedPoint()
    {
        // The pet radar red point comes from the controller. With no controller it is left
        // unchanged.
        if(GetController()!=null) {
             petRadarBtn.SetRedPoint(GetController().isShowPetRadarRedPoint);
        }
       
    }
    /// <summary>
    /// 红点 宠物按钮(红点现在是表示有宠物可招募)
    /// </summary>
    private void SetPetRedPoint()
    {
        // The red point is on when any entry in petData has isNew set.
        PetRoleData prd = UserInstance.instance.petData.Find(a =>
        {
            bool b = true;
            return a.isNew == b;
        });
        petBtn.SetRedPoint((prd != null) ? true : false);
    }

    /// <summary>
    /// 红点 首充
    /// </summary>
    private void SetFirstChargeRedPoint()
    {
        // This setter can only turn the red point on. ShowOrHideFirstChargeBtn is where it gets
        // turned off.
        if (Global.UserInstance.RedPoint.hasFirstChargeAward == 1)
        {
            firstCharge.SetRedPoint(true);
        }
    }

    /// <summary>
    /// 红点 精彩活动
    /// </summary>
    private void SetActivityCenterRedPoint()
    {
        if (Global.UserInstance.RedPoint.hasFundAward == 1
            || Global.UserInstance.RedPoint.hasTotalChargeAward == 1
            || Global.UserInstance.RedPoint.hasTotalCostAward == 1
            || Global.UserInstance.RedPoint.hasVipDaliyAward == 1
            || Global.UserInstance.RedPoint.hasHotValueAward == 1
            || Global.UserInstance.RedPoint.hasNewRoleAward == 1
            || Global.UserInstance.RedPoint.hasExchangeAward == 1
            || Global.UserInstance.RedPoint.hasInvitationAward == 1
            || Global.UserInstance.RedPoint.hasChargeSign == 1
            || Global.UserInstance.RedPoint.hasChargeGet == 1)
        {
            activityCenterBtn.SetRedPoint(true);
        }
        else
        {
            activityCenterBtn.SetRedPoint(false);
        }
    }

    /// <summary>
    /// 红点 答题
    /// </summary>
    private void SetAnswerQuestionRedPoint()
    {
        // Inside the answer window, the question icon is shown, the time label is hidden and the
        // red point follows canAns. Outside the window, the other sprite and the time label are
        // shown with no red point.
        if (isAnswerQuestionTime())//如果是答题时间段
        {
            answerQuestionSprite.spriteName = "icon_problem";
            answerQuestionLabel.gameObject.SetActive(false);
            answerQuestionBtn.SetRedPoint(UserInstance.instance.playerExtra.canAns);
        }
        else //不是答题时间段
        {
            answerQuestionSprite.spriteName = "dattttt";
            answerQuestionLabel.gameObject.SetActive(true);
            answerQuestionBtn.SetRedPoint(false);
        }
    }
    /// <summary>
    /// 是答题时间段吗
    /// </summary>
    /// <returns></returns>
    private bool isAnswerQuestionTime()
    {
        DateTime startTime = AnswerQuestionView.StartAnswerQuestionTime;
        DateTime endTime = AnswerQuestionView.EndAnswerQuestionTime;
        long l3 = UserInstance.instance.GetServerTime();
        // The Unix epoch is converted to local time, so the result can be compared with the
        // window's local times of day.
        DateTime dateTimeStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending "0000" multiplies the value by 10,000, treating the server time as
        // milliseconds and turning it into 100-nanosecond ticks. For example, 1500 becomes
        // 15,000,000 ticks, which is 1.5 seconds.
        long tickTicks3 = long.Parse(l3 + "0000");
        DateTime localTime3 = dateTimeStart.Add(new System.TimeSpan(tickTicks3));
        // Only times of day are compared, and both ends are strict. With a 12:00-12:30 window,
        // 12:15 returns true and exactly 12:00 returns false. A window that crosses midnight never
        // matches.
        if (startTime.TimeOfDay.CompareTo(localTime3.TimeOfDay) == -1)
        {
            if (endTime.TimeOfDay.CompareTo(localTime3.TimeOfDay) == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 红点 娃娃屋
    /// </summary>
    private void SetDollHouseRedPoint()
    {
        dollhouseBtn.SetRedPoint(Global.UserInstance.RedPoint.hasSOSFriend == 1);
    }
    
    private void ChatCallBack(TalkMessage tm) {
        // Incoming talk messages are only appended to the global list.
        Global.charMessageList.Add(tm);   
    }
   
    void OnDestroy() {
        // The team object is a separate root object, so it has to be destroyed here along with the
        // view. The chat callback is also unsubscribed.
        Destroy(MangerTeam);
        pd.PushTalkMessage(ChatCallBack,false);
    }
    #region 主界面按钮以下监听

    /// <summary>
    /// 邮件
    /// </summary>
    public void OnClick_Email()
    {
        if (LateActiveButton())
        {
            UIManager.instance.NextMoudle(new EmailController());
        }
    }
    /// <summary>
    /// 任务成就
    /// </summary>
    public void OnClick_Task()
    {
        UIManager.instance.NextMoudle(new TaskAchievementController());
    }
    /// <summary> 
    /// 聊天
    /// </summary>
    public void OnClick_Chat()
    {
        if (LateActiveButton())
        {
            ChatController cc = new ChatController();
            cc.ShowView();
        }
    }
    /// <summary>
    /// 采集按钮
    /// </summary>
    public void OnClickFurnitureButton() { UIManager.instance.NextMoudle(new UpgradeFurnitureController()); }

	/// <summary>
	/// 选择男女英雄按
	/// </summary>
	public void OnClick_PreFight()
	{
		UIManager.instance.NextMoudle(new PreFightController());
	}
	/// <summary>
	/// 转为王者
	/// </summary>
	public void OnClick_Strong()
	{  
		UIManager.instance.NextMoudle(new StrongController());
	}
    /// <summary>
    /// 每日答题
    /// </summary>
    public void OnClick_AnswerQuestion() { 
        UIManager.instance.NextMoudleForNewWin(new AnswerQuestionController()); 
    }
    IEnumerator GoToNextModule(BaseController bc)
    {
        // Switches module one frame later, so the loading screen shown by the caller can render
        // first.
        yield return new WaitForEndOfFrame();
        UIManager.instance.NextMoudle(bc);
    }

    IEnumerator GoToNextModuleForWin(BaseController bc)
    {
        yield return new WaitForEndOfFrame();
        NextMoudleWin(bc);
    }
    /// <summary>
    /// 点击自己的英雄 发送协议
    /// </summary>
    public void OnClick_Role()
    {
        UIManager.NowTime("OnClick_Role start");
        GotoHelper.OnClickRole();
    }
    /// <summary>
    /// 主界面 魔术
    /// </summary>
    public void OnClick_Magic()
    {
        GotoHelper.OnClick_Magic();
    }
    /// <summary>
    /// 主界面 妖精雷达
    /// </summary>
    public void OnClick_PetRadar()
    {
        UIManager.instance.NextMoudleForNewWin(new PetRadarController());
    }

    /// <summary>
    /// 主界面 点击宠物
    /// </summary>
    public void OnClick_PetPerFight()
    {
        UIManager.instance.NextMoudle(new PetPreFightController());
    }
    /// <summary>
    /// 兵种信息入口
    /// </summary>
    public void OnClickArmyInformation()
    {
        if (LateActiveButton())
        {
            // The loading screen is shown before the coroutine switches module a frame later.
            UILoading.Show(1);
            StartCoroutine(GoToNextModuleForWin(new ArmyInformationController()));
        }
    }



    /// <summary>
    ///副本
    /// </summary>
    public void OnTranscriptClick()
    {
        GotoHelper.OnTranscriptClick();
    }


    /// <summary>
    /// 娃娃屋
    /// </summary>
    public void OnGameModelClick()
    {
        GotoHelper.OnGameModelClick();
    }

    /// <summary>
    /// 增加金币
    /// </summary>
    public void OnClick_Gold()
    {
       GlobalManager.instance.buyGoldEnergyController.BuyGold(null);
    }
    /// <summary>
    /// 增加宝石
    /// </summary>
    /// 
    public void OnClick_Gem()
    {
        ChargeAndVIPController caVc = new ChargeAndVIPController();
        caVc.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
        NextMoudleWin(caVc);
    }

    /// <summary>
    /// 合成
    /// </summary>
    public void OnClickCompound()
    {
        GotoHelper.OnClickCompound(null);
    }

    /// <summary>
    /// 消耗宝石补充行动力
    /// </summary>
    public void OnClick_DoorLock()
    {
        GlobalManager.instance.buyGoldEnergyController.BuyEnergy(null);
    }

    void ReceiveResult(bool b)
    {
        if (b)
        {
            GlobalManager.instance.messageController.Show("购买成功");
        }
        else
        {
            GlobalManager.instance.messageController.Show("购买失败");
        }
    }
    /// <summary>
    /// 进入军队页面
    /// </summary>
    public void TroopsOnClick()
    {
    }

    /// <summary>
    /// 商店
    /// </summary>
    public void OnClick_Shop()
    {
        GotoHelper.OnClick_Shop(1);
    }
    public void OnClick_Friends()
    {
        GotoHelper.OnClick_Friends();
    }
    /// <summary>
    /// 背包
    /// </summary>
    public void OnClick_Pack()
    {
        GotoHelper.OnClick_Pack();
    }
    /// <summary>
    /// 排行榜
    /// </summary>
    public void ClickRankList()
    {
        GotoHelper.ClickRankList();
    }
    /// <summary>
    /// 活动
    /// </summary>
    public void ClickActivity()
    {
        NextMoudleWin(new ActivityController());
    }
    /// <summary>
    /// VIP
    /// </summary>
    public void ClickChargeAndVIP()
    {
        ChargeAndVIPController caVc = new ChargeAndVIPController();
        caVc.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
        NextMoudleWin(caVc);
    }
    /// <summary>
    /// 首冲界面
    /// </summary>
    public void ClickFirstCharge()
    {
        UIManager.instance.NextMoudle(new FirstChargeController());
    }
    public void ClickActivityCenter()
    {
        UIManager.instance.NextMoudleForNewWin(new ActivityCenterController());
    }
    /// <summary>
    /// PVP搜索进入
    /// </summary>
    public void ClickPVPSearch()
    {
        GotoHelper.ClickPVPSearch();
    }

    public void TestNextWave(BattleField bf) {

        // The XML path must be set before loading, because LoadByStreamingAssetsPath reads
        // SkillConst relative to it.
        program.XmlUtils.path = Application.streamingAssetsPath + "/";
        XmlSysConfig.SkillList = program.XmlUtils.LoadByStreamingAssetsPath<List<SkillConst>>("SkillConst");
        Debug.Log("TestNextWave   skillList:" + XmlSysConfig.SkillList.Count);

        BattleInstance.Field = bf;
        BattleBeforeLoadingController bbl = new BattleBeforeLoadingController();
        bbl.battleType = RoleExecuteType.PVE_WAR;
        bbl.TurnBattle();
    }

    /// <summary>
    /// 合成
    /// </summary>
    public void ClickCompound()
    {
        new GotoHelper(this).OnClickCompound(null);
    }

    /// <summary>
    /// 进入娃娃屋
    /// </summary>
    public void OnClickDollHourse()
    {
        UILoading.Show(1);
        StartCoroutine(MainDollHouse());
    }

    IEnumerator MainDollHouse()
    {
        yield return new WaitForEndOfFrame();
        // Expects at least one entry in dollHouseList. An empty list makes the index throw. The
        // first dollhouse's addressId picks the scene, so addressId 3 loads "DollHouse3".
        int addressId = UserInstance.instance.playerExtra.dollHouseList[0].addressId;
        // This callback runs as part of the cross-scene load. It destroys the team object and
        // releases cached memory, reporting progress at 0.1, 0.15 and 0.25 along the way.
        UIManager.instance.CrossScenceLoading((LandLoadingController llc) =>
        {
            LoadingManager.instance.XMove(0.1f);
            if (MangerTeam != null)
            {
                Destroy(MangerTeam);
                MangerTeam = null;
            }
            LoadingManager.instance.XMove(0.15f);
            // The team object is destroyed before memory is released for the dollhouse.
            Global.cacheStrategry.ReleaseMemForIntoDollhouse();
            LoadingManager.instance.XMove(0.25f);
            UIManager.NowTime("CrossScenceLoading start");
            llc.startLoading = (LandLoadingView view) => { };
            llc.nextModule = new MainDollHouseController();
            // autoFinish is false, so the loading screen does not close by itself when loading
            // ends.
            llc.autoFinish = false;
        }, "DollHouse" + addressId, 0.4f);
    }

    private void GetDollHouse(DollHouse dh)
    {
        // A null dollhouse is ignored. Otherwise it becomes the current dollhouse, the
        // DollHouseController opens and the Dollhouse level loads.
        if (dh != null)
        {
            Global.CURR_DOLL_HOUSE = dh;
            UIManager.instance.TurnNextMoudle(new DollHouseController(), null);
            ABHleper.LoadLevel("Dollhouse");
        }
    }
    #endregion

    void LateUpdate()
    {
    }

    /// <summary>
    /// 请求新手第一场战斗数据
    /// </summary>
    public void dd()
    {
        // Asks the server for the first newbie battle. RequestCallBack handles the reply.
        ReqBattle rb = new ReqBattle();
        rb.NewbieBattleOne(RequestCallBack);
    }

    private void RequestCallBack(BattleField bf)
    {
        BattlePosInfo bpi = BattleInstance.CreatBattlePosInfo(bf);
        bpi.enemyPetId = bf.left.pet.roleId;
        // The position info is saved with the enemy pet id taken from the left side's pet. The
        // field and the position info are stored under the keys firstBattle and firstBattleBpi.
        DbUtil.Save<BattlePosInfo>(bpi, "firstBattleBpi", string.Empty);
        DbUtil.Save<BattleField>(bf, "firstBattle", string.Empty);
    }

    /// <summary>
    /// 明日可领
    /// </summary>
    public void SetTomorrowGet()
    {
        // All three reward icons are hidden before the seven-day data is requested.
        petHead.gameObject.SetActive(false);
        TomorrowGetRoleHead.gameObject.SetActive(false);
        itemIcon.gameObject.SetActive(false);
        DataHelper.GetSevenDay(CallBackSevenDaysAward);
    }

    private void CallBackSevenDaysAward(List<AwardPack> awardPackList, int index)
    {
        int status = UserInstance.instance.playerExtra.sevenDays.status;
        int day = GetDay(status);
        // A null award list leaves the tomorrow panel and the top buttons unchanged.
        if (awardPackList == null)
        {
            return;
        }
        // Whenever data arrives, the tomorrow panel is hidden and the controller re-lays out the
        // top activity buttons.
        goTomorrowGet.SetActive(false);
        GetController().ResetTopActivityPosition();
    }

    private void OnClickTomorrowGet(GameObject go)
    {
        ActivityController ac = new ActivityController();
        ac.isShowSevenDaysFirst = true;
        UIManager.instance.NextMoudleForNewWin(ac);
    }

    /// <summary>
    /// 已领取的天数(状态位中1的个数)
    /// </summary>
    private int GetDay(int i)
    {
        int count = 0;
        // Counts set bits by clearing the lowest set bit on each pass. For example, 11 (binary
        // 1011) goes to 10, then 8, then 0, giving 3 days. Negative values also end, counting the
        // sign bit.
        for (; i != 0; i &= i - 1)
        {
            count++;
        }
        return count;
    }

    /// <summary>
    /// 检测升级后开启的新功能
    /// </summary>
    private void CheckLevelUpOpenFunction()
    {
        bool showPanel = false;
        for (int i = 0; i < UserInstance.instance.funcBtnList.Count; i++)
        {
            // Entries already marked shown just get their button re-enabled. The pet button is
            // skipped here because OnEnable shows it based on the pet list.
            if (UserInstance.instance.funcBtnList[i].isShow)
            {
                // Buttons are looked up by iconName. Entries with no matching button are left
                // alone.
                if (UserInstance.instance.funcBtnList[i].iconName != "pet")
                {
                    UIButton btn = GetFuncBtnByName(UserInstance.instance.funcBtnList[i].iconName);
                    if (btn != null)
                    {
                        btn.gameObject.SetActive(true);
                    }
                }
            }
            else if (UserInstance.UserData.level >= UserInstance.instance.funcBtnList[i].showLevel)
            {
                // friend and pet entries that have reached their level are marked shown and
                // enabled directly, with no unlock panel.
                if (UserInstance.instance.funcBtnList[i].iconName == "friend" || UserInstance.instance.funcBtnList[i].iconName == "pet")
                {
                    UserInstance.instance.funcBtnList[i].isShow = true;
                    UIButton btn = GetFuncBtnByName(UserInstance.instance.funcBtnList[i].iconName);
                    if (btn != null)
                    {
                        btn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // Every other newly reached function blocks role clicks and plays the unlock
                    // panel. Setting showPanel keeps the newbie guide from starting now.
                    CanClickRoleToRoleShow = false;
                    UserInstance.instance.funcBtnList[i].isShow = true;
                    showPanel = true;
                    ShowOpenFunctionPanel(UserInstance.instance.funcBtnList[i]);
                }
            }
        }
        // The guide starts only when no unlock panel was shown during this pass.
        if (!showPanel)
        {
            StartNewBieGuide();
        }
    }

    private void CheckLevelCharge()
    {
        // The charge prompt shows only when vipLevel is negative. Any level from 0 up returns
        // early.
        if (UserInstance.UserData.vipLevel > -1)
        {
            return;
        }
        PrefHelper.ShowPrefChargeLevel();
    }

    /// <summary>
    /// 显示新功能开启面板
    /// </summary>
    private void ShowOpenFunctionPanel(FunctionBtn func)
    {
        if (NewbieGuideView.Instance != null)
        {
            NewbieGuideView.Instance.Close();
        }
        // The panel is added as a child of this view, so it inherits this view's UI layer.
        GameObject panel = NGUITools.AddChild(gameObject, ShowFunctionPanelPrefab);
        panel.SetActive(true);
        // If the panel has a "Text" child with a sprite, the sprite is set to the function's
        // iconName.
        Transform text = panel.transform.FindChild("Text");
        if (text != null)
        {
            UISprite sprite = text.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = func.iconName;
            }
        }
        StartCoroutine(PlayEffect(func, panel));
    }

    IEnumerator PlayEffect(FunctionBtn func, GameObject panel)
    {
        // After 0.8 seconds the sound plays and the panel is removed. The fly animation follows
        // only if a button matches.
        yield return new WaitForSeconds(0.8f);
        GameTool.PlaySoundEffect("uiCommon/FunctionOpen");
        Destroy(panel);
        // With no matching button, role clicks are allowed again and the effect stops here.
        if (GetFuncBtnByName(func.iconName) == null)
        {
            CanClickRoleToRoleShow = true;
            yield break;
        }
        maskPanel.SetActive(true);
        // The moving effect is added under the button's parent, so its tween runs in the same
        // local space as the button's localPosition.
        GameObject moveObj = NGUITools.AddChild(GetFuncBtnByName(func.iconName).transform.parent.gameObject, moveEffect);
        moveObj.SetActive(true);
        Vector3 pos = GetFuncBtnByName(func.iconName).transform.localPosition;
        // The effect starts at y 137 for ranking, 好友, 合成 and furniture, and at 116 for every other
        // name. It moves to the button over 1 second.
        int fromPosY = (func.iconName == "ranking" || func.iconName == "好友" || func.iconName == "合成" || func.iconName == "furniture") ? 137 : 116;
        TweenPosition tp = moveObj.AddComponent<TweenPosition>();
        tp.value = tp.from = new Vector3(0, fromPosY, 0);
        tp.to = pos;
        tp.duration = 1f;
        // When the tween finishes, the icon effect plays, role clicks are allowed again and the
        // tween component is removed.
        EventDelegate.Add(tp.onFinished, () =>
        {
            ShowIcon(func, moveObj);
            CanClickRoleToRoleShow = true;
            Destroy(tp);
        });
        tp.PlayForward();
    }

    private void ShowIcon(FunctionBtn func, GameObject effect)
    {
        // The moving effect is destroyed and the mask hidden before the icon burst is spawned on
        // the button.
        Destroy(effect);
        maskPanel.SetActive(false);
        GameObject iconObj = NGUITools.AddChild(GetFuncBtnByName(func.iconName).gameObject, iconEffect);
        iconObj.SetActive(true);
        // The icon effect removes itself after 1 second. The button is enabled at the same moment
        // the effect appears.
        Destroy(iconObj, 1f);
        GetFuncBtnByName(func.iconName).gameObject.SetActive(true);
    }

    private void StartNewBieGuide()
    {
        // The guide opens only when no new-function sequence is pending.
        if (!UserInstance.Guider.IsNewFunctionAppend())
        {
            NewbieGuideView.Open();
        }
    }

    private UIButton GetFuncBtnByName(string iconName)
    {
        // An empty name returns null, as does any name not listed, including null. Callers treat
        // null as "no button".
        if (iconName == string.Empty)
        {
            return null;
        }
        // gold, experience and 切磋 all return challengeBtn.
        switch (iconName)
        {
            case "ranking":
                return rankBtn;
            case "好友":
                return friendBtn;
            case "合成":
                return compoundBtn;
            case "切磋":
                return challengeBtn;
            case "gold":
                return challengeBtn;
            case "experience":
                return challengeBtn;
            default:
                return null;
        }
    }

    /// <summary>
    /// 任务提示
    /// </summary>
    public void ShowTaskTips()
    {
        // Tips are not shown while a newbie guide is open.
        if (NewbieGuideView.Instance != null)
        {
            return;
        }
        taskTipsTexture.gameObject.SetActive(true);
        // Alpha is reset to full on each call, since an earlier fade may have left it at 0.
        taskTipsTexture.alpha = 1f;
        StartCoroutine(DelayDisappear());
    }

    IEnumerator DelayDisappear()
    {
        yield return new WaitForSeconds(10f);
        TweenAlpha ta = taskTipsTexture.GetComponent<TweenAlpha>();
        // The fade tween is created only once: 1 to 0 over 1 second, hiding the texture when it
        // ends. Later calls reuse that same component.
        if (ta == null)
        {
            ta = taskTipsTexture.gameObject.AddComponent<TweenAlpha>();
            ta.duration = 1f;
            ta.from = 1f;
            ta.to = 0f;
            ta.onFinished.Add(new EventDelegate(() =>
            {
                taskTipsTexture.gameObject.SetActive(false);
            }));
        }
        // The fade starts 10 seconds after ShowTaskTips started this coroutine.
        ta.PlayForward();
    }
}
