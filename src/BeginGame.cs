/// <summary>
/// Carries the game from a finished account login into the game. AfterLoginAccount either sends a
/// login with no player to character creation, or stores the player, shows loading and requests the
/// player's extra data one frame later. OnPlayerExtra fills UserInstance with career, guide, world
/// config, red points and unlocked function buttons, then starts notice and red-point queries. The
/// red-point reply builds the loading controller, and when loading completes it opens either the
/// guide's first screen or the main game.
/// </summary>
public class BeginGame : BaseView
{
    public BeginGame()
        : base()
    {
    }

    public void AfterLoginAccount(int i, long id, Player player)
    {
        // Marks the current outgoing message counter as the start point of this login.
        Global.loginStartMsgId = RemoteHandler.MaxSendMsg;
        if (player == null)
        {
            UnityEngine.Debug.LogError("创建新角色");
            UIManager.instance.NextMoudle(new ServerController());
        }
        else
        {
            if (Global.loginStrategy is LJ_LoginStrategy)
            {
                quicksdk.GameRoleInfo gameRoleInfo = Global.loginStrategy.GetGameRoleInfo(player);
                // For LJ_LoginStrategy, a nonzero i sends an extra role update with true before
                // the update with false that always follows.
                if (i != 0)
                {
                    quicksdk.QuickSDK.getInstance().updateRoleInfoWith(gameRoleInfo, true);
                }
                quicksdk.QuickSDK.getInstance().updateRoleInfoWith(gameRoleInfo, false);
            }
            UserInstance.UserData = new UserData(player);
            UILoading.Show(0);
            this.StartCoroutine(this.PlayerExtraRequest());
            GlobalManager.instance.dataEyeController.SetPlayerInfo();
        }
    }

    private System.Collections.IEnumerator PlayerExtraRequest()
    {
        // Defers the extra-data query until the end of the frame, after UILoading.Show has run.
        yield return new UnityEngine.WaitForEndOfFrame();
        new ReqLogin().QueryPlayerExtra(this.OnPlayerExtra);
    }

    protected void OnPlayerExtra(PlayerExtra extra)
    {
        UserInstance.instance.playerExtra = extra;
        UserInstance.instance.PlayerCareer = extra.career;
        UserInstance.instance.SetPlayerGuide(extra.playerGuide);
        {
            // When creatBattleData is set, the guide state just applied from the server is
            // replaced by NewbieGuideView's test step values.
            if (Global.creatBattleData)
            {
                PlayerGuide pg = new PlayerGuide();
                pg.bigStep = NewbieGuideView.testBigStep;
                pg.smallStep = NewbieGuideView.testSamllStep;
                UnityEngine.Debug.LogError("WARINGING:::::: PlayerGuide:" + pg.bigStep + "," + pg.smallStep);
                UserInstance.Guider.Init(pg);
            }
        }
        Global.gameWorldConfig = extra.gameWorldConfig;
        // Convert.ToDateTime throws FormatException on strings it cannot parse, and that would
        // stop the rest of this method.
        AnswerQuestionView.StartAnswerQuestionTime = System.Convert.ToDateTime(Global.gameWorldConfig.dailyQuestionStart);
        AnswerQuestionView.EndAnswerQuestionTime = System.Convert.ToDateTime(Global.gameWorldConfig.dailyQuestionEnd);
        UnityEngine.Debug.Log("==========" + extra.isApply + "," + extra.pvpMatchApplyStart + "," + extra.pvpMatchApplyEnd + "," + extra.pvpMatchStartTime + "," + extra.pvpMatchEndTime + "," + extra.pvpMatchSendRewardTime);
        UserInstance.instance.packCache.Clear();
        UserInstance.instance.isFirstGetFighting = true;
        UserInstance.instance.SetFightingText();
        // Clears the previous red-point data before applying the lasting info. The later
        // QueryRedPoint reply applies red points again.
        RedPoint.ResetRedPointData();
        RedPoint.SetRedPointData(extra.lastingInfo.redPointInfo);
        UserInstance.isShowActivity = false;
        // Both queries are sent here, but only the red-point reply moves the flow on to loading.
        new ReqLogin().QueryNotice(this.getNotice, LoginHelper.currentServerId);
        new ReqLogin().QueryRedPoint(this.getRedPointData);
        this.InitOpenFunction();
    }

    private void getRedPointData(RedPointInfo info)
    {
        RedPoint.SetRedPointData(info);
        LandLoadingController loadingController = new LandLoadingController();
        loadingController.startLoading = new System.Action<LandLoadingView>(new LoadSystemConfig().StartLoading);
        {
            // When guide step (0,0) is still current, the guide opening screen is shown instead of
            // the main game. The Main level is loaded only on the main-game path.
            loadingController.onComplete = delegate()
			{
				Log.e("-----------onComplete loading over");
				if (UserInstance.Guider.IsStep(0, 0))
				{
					UIManager.instance.NextMoudle(new GuiderAsideController());
					return;
				}
				UIManager.instance.TurnNextMoudleWithLoading(new MainGameController(), null, 0.85f, 1f, delegate
				{
					UIMainGameView.Instance.SayHello();
				});
				ABHleper.LoadLevel("Main");
			};
			UIManager.instance.NextMoudle(loadingController);
        }
    }

    private void getNotice(System.Collections.Generic.List<Notice> list)
    {
        GlobalManager.instance.broadcastController.InitSystemNoticeData(list);
    }

    /// <summary>
    /// Only functions with an unlock level from 1 to 20 get a button. Each button is visible once
    /// the player's level has reached that level; for example, an entry at level 12 with a level-10
    /// player is added hidden.
    /// </summary>
    private void InitOpenFunction()
    {
        System.Collections.Generic.List<OpenLevelDefine> funcList = XmlSysConfig.OpenLevelDefineList;
        for (int i = 0; i < funcList.Count; i++)
        {
            UnityEngine.Debug.Log("InitOpenFunction " + funcList[i].ico + " " + funcList[i].level);
            if (funcList[i].level < 1 || funcList[i].level > 20)
            {
                continue;
            }
            FunctionBtn fb = new FunctionBtn();
            fb.showLevel = funcList[i].level;
            fb.isShow = funcList[i].level <= UserInstance.UserData.level ? true : false;
            fb.iconName = funcList[i].ico;
            UserInstance.instance.funcBtnList.Add(fb);
        }
    }

}
