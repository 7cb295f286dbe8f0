/*
 * Drives the panel that lists daily tasks or achievements, their point milestones and their jump
 * buttons. InitView asks the server for quest details, and the reply builds the TaskData and
 * AchievementData models once, then draws the current tab after the frame ends. Pushed progress,
 * claim replies and tab toggles update the models and redraw, with curType deciding which model a
 * reply touches. Claimable counts go into global red-point flags, which UpdateRedPoint polls every
 * second to light the tab buttons. Closing or destroying the view unsubscribes the push handlers.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TaskAchievementView : EasyBaseView<TaskAchievementController>
{
    /// <summary>
    /// One request object serves the detail query and every claim call.
    /// </summary>
    private ReqQuest req = new ReqQuest();

    public GameObject taskGrid;
    public UIScrollView taskScrollView;

    public GameObject prefabTaskItem;

    public GameObject goBtnClose;
    public GameObject goTaskFinish;
    public GameObject goBtnGetAll;

    public UILabel lbTaskCount;
    public UIProgressBar progressBar;
    public UILabel lbProgress;
    public GameObject goBottomBar;
    public UILabel lbTitle;
    public UIButton btnTask;
    public UIButton btnAchie;
    public UIButton btnGetAllAward;

    /// <summary>
    /// Milestone slots, paired by index with the current model's milestone list, so this list needs
    /// at least as many entries as that one.
    /// </summary>
    public List<Transform> activeItemList;

    private TaskData myTaskData;
    private AchievementData myAchieData;

    /// <summary>
    /// Claim callbacks read this when the reply arrives, so each reply is applied to whichever tab
    /// is open at that moment.
    /// </summary>
    public TabType curType = TabType.Task;

    public enum TabType
    {
        Task,
        Achievement
    }

    /// <summary>
    /// Keeps InitView from subscribing the push handlers twice. RemoveRegisted leaves it true, so a
    /// later InitView on the same instance does not subscribe again.
    /// </summary>
    private bool _eventRegisted = false;
    /// <summary>
    /// Id of the last daily task clicked, kept for the task-complete report in the claim reply;
    /// achievement clicks leave it unchanged.
    /// </summary>
    private int _curTaskGetId = 0;

    /// <summary>
    /// Drawing waits for the detail reply. UpdateRedPoint runs at once and then every second.
    /// </summary>
    public override void InitView()
    {
        req.QueryQuestDetail(GetTaskDetail);

        UIEventListener.Get(goBtnClose).onClick = OnClickClose;
        UIEventListener.Get(goBtnGetAll).onClick = OnClickGetAll;

        if (!_eventRegisted)
        {
            GlobalManager.instance.eventController.PushUpdateTaskPanelEvent += DoRefreshTask;
            GlobalManager.instance.eventController.PushUpdateAchievementPanelEvent += DoRefreshAchie;
            _eventRegisted = true;
        }

        InvokeRepeating("UpdateRedPoint", 0, 1f);
    }

    /// <summary>
    /// The models are built only from the first reply; a later reply leaves them as they are but
    /// still redraws the current tab.
    /// </summary>
    private void GetTaskDetail(List<QuestDetail> list)
    {
        if (myTaskData == null)
        {
            myTaskData = new TaskData(list);
        }

        if (myAchieData == null)
        {
            myAchieData = new AchievementData(list);
        }


        StartCoroutine(ShowInfo(curType));
    }

    /// <summary>
    /// Draws after the current frame ends, without setting the title or toggle as UpdatePanel does.
    /// </summary>
    IEnumerator ShowInfo(TabType type)
    {
        yield return new WaitForEndOfFrame();

        switch (type)
        {
            case TabType.Task:
                UpdateTaskPanel();
                break;

            case TabType.Achievement:
                UpdateAchievementPanel();
                break;
        }
    }

    void OnEnable()
    {
        UpdatePanel();
    }

    /// <summary>
    /// Sets the title and the matching toggle for curType, then draws that tab. activeSelf checks
    /// only this object's own flag, not its parents'.
    /// </summary>
    void UpdatePanel()
    {
        //如果该gameObject未激活，那么就返回
        if (!this.gameObject.activeSelf)
            return;

        switch (curType)
        {
            case TabType.Task:
                lbTitle.text = LocalizationManager.GetInstance.Get("dailyTask");
                btnTask.GetComponent<UIToggle>().Set(true);
                UpdateTaskPanel();
                break;

            case TabType.Achievement:
                lbTitle.text = LocalizationManager.GetInstance.Get("dailyTask:achievement");
                btnAchie.GetComponent<UIToggle>().Set(true);
                UpdateAchievementPanel();
                break;
        }
    }

    /// <summary>
    /// Returns before touching any widget when no task data has arrived yet.
    /// </summary>
    void UpdateTaskPanel()
    {
        if (myTaskData == null || myTaskData.TaskList == null) { return; }

        int canGetCout = 0;
        goTaskFinish.SetActive(false);
        goBottomBar.SetActive(true);
        GameTool.DeleteGridChild(taskGrid);

        //任务[1-开服庆典]调后面红点不显示
        if (NewbieGuideView.Instance != null && myTaskData.TaskList[1].id != 1)
        {    
            // While the guide view exists, the row with id 1 is swapped into index 1. The swap is
            // made in the model's own list, so it lasts until the next rebuild. The check above
            // reads index 1, so the list needs at least two rows then.
            BaseTaskAchieveData temp = myTaskData.TaskList[1];
            for (int i = 0; i < myTaskData.TaskList.Count; i++)
            {
                if (myTaskData.TaskList[i].id == 1)
                {
                    myTaskData.TaskList[1] = myTaskData.TaskList[i];
                    myTaskData.TaskList[i] = temp;
                    break;
                }
            }    
        }
        //任务[1-开服庆典]调后面红点不显示 end

        for (int i = 0; i < myTaskData.TaskList.Count; i++)
        {
            // Listed rows are displayed rows not in state 2, and state 1 rows count as claimable.
            // Example: listed states 0, 1 and 1 give 2, which shows the claim-all button and sets
            // the task red flag to 1.
            if (myTaskData.TaskList[i].IsDisplay && myTaskData.TaskList[i].state != 2)
            {
                GameObject go = NGUITools.AddChild(taskGrid, prefabTaskItem);
                TaskAchievementItem item = go.GetComponent<TaskAchievementItem>();
                item.InitTaskItem(myTaskData.TaskList[i]);

                if (myTaskData.TaskList[i].state == 1)
                {
                    canGetCout++;
                }
                go.SetActive(true);
            }
        }
        taskScrollView.ResetPosition();

        // The finished count excludes ids 100–102 while the total includes them when shown, so
        // those rows never raise the first number.
        lbTaskCount.text = myTaskData.curFineshCout + "/" + myTaskData.totalCount;
        goBtnGetAll.SetActive(canGetCout > 0);

        Global.UserInstance.RedPoint.hasTaskAwardReceive = canGetCout > 0 ? 1 : 0;
        btnGetAllAward.SetRedPoint(canGetCout > 0);


        // When the finished count reaches the total, the bottom bar is hidden in favour of the
        // finished banner. Each panel update shows the bar again before this check.
        if (myTaskData.curFineshCout >= myTaskData.totalCount)
        {
            // With nothing displayed both counts are 0, so the banner shows.
            goTaskFinish.SetActive(true);
            goBottomBar.SetActive(false);
        }

        // The task bar's total is totalPoint, the point sum over every task.
        UpdateActivePanel(myTaskData.TaskActiveList, myTaskData.pointCount, myTaskData.totalPoint);
    }

    /// <summary>
    /// Unlike the task version, this clears the grid and shows the bottom bar before the null
    /// check, so with no data the grid is left empty.
    /// </summary>
    void UpdateAchievementPanel()
    {
        int canGetCout = 0;
        GameTool.DeleteGridChild(taskGrid);
        goTaskFinish.SetActive(false);
        goBottomBar.SetActive(true);

        if (myAchieData == null || myAchieData.AchieveList == null) { return; }

        for (int i = 0; i < myAchieData.AchieveList.Count; i++)
        {
            if (myAchieData.AchieveList[i].IsDisplay && myAchieData.AchieveList[i].state != 2)
            {
                GameObject go = NGUITools.AddChild(taskGrid, prefabTaskItem);
                TaskAchievementItem item = go.GetComponent<TaskAchievementItem>();
                item.InitTaskItem(myAchieData.AchieveList[i]);
                go.SetActive(true);

                if (myAchieData.AchieveList[i].state == 1)
                {
                    canGetCout++;
                }
            }
        }
        taskScrollView.ResetPosition();

        Global.UserInstance.RedPoint.hasAchieAwardReceive = canGetCout > 0 ? 1 : 0;
        // Here the count label shows earned points against the number of achievement definition
        // rows, and the same pair decides the finished banner.
        lbTaskCount.text = myAchieData.pointCount + "/" + myAchieData.totalCount;

        // Also lights the achievement tab's red point directly, while the task panel leaves its
        // tab button to the one-second poll.
        btnAchie.SetRedPoint(canGetCout > 0);
        goBtnGetAll.SetActive(canGetCout > 0);
        btnGetAllAward.SetRedPoint(canGetCout > 0);

        if (myAchieData.pointCount >= myAchieData.totalCount)
        {
            goTaskFinish.SetActive(true);
            goBottomBar.SetActive(false);
        }
        UpdateActivePanel(myAchieData.AchieveActiveList, myAchieData.pointCount, myAchieData.totalCount);
    }

    /// <summary>
    /// Gives each slot its milestone, the tab and the current points, then shows cur/total.
    /// Example: 45 of 60 sets the bar to 0.75. A total of 0 makes the float division give NaN or
    /// Infinity. Slots without the item component are skipped.
    /// </summary>
    void UpdateActivePanel(List<ActiveData> activeList, int cur, int total)
    {
        for (int i = 0; i < activeList.Count; i++)
        {
            var temp = activeItemList[i].GetComponent<TaskAchievemrntActiveItem>();
            if (temp != null)
            {
                temp.InitActiveItem(curType, activeList[i], cur);
            }
        }

        lbProgress.text = cur + "/" + total;
        progressBar.value = (float)cur / (float)total;
    }

    /// <summary>
    /// The button's listener parameter holds a module key, matched exactly against the cases below;
    /// an unknown key is only logged.
    /// </summary>
    public void OnClickGoto(GameObject go)
    {
		string moduleName = UIEventListener.Get (go).parameter.ToString ();
		switch (moduleName) 
		{
		case "ARENA":
			{
				// Arena, star PVE and gold or experience battles are gated by enterLimit from the
				// challenge entry with the matching module; below that level, a toast names the
				// required level.
				var list = XmlSysConfig.ChallengeDefineList;
				var arena = list.Find(a => a.module == "Pk");
				if (UserInstance.UserData.level < arena.enterLimit)
				{
					GlobalManager.instance.msgToastController.Show("该功能" + arena.enterLimit + "级开放");
				}
				else
				{
					UIManager.instance.NextMoudle(new ArenaController());
				}
			}
			break;

		case "GOLD":
				GotoGoldOrExpBattle("Gold");
            break;

        case "EXPERIENCE":
            GotoGoldOrExpBattle("Exp");
            break;

		case "PVE":
        {
            // Both PVE cases open chapter select on season 1 with gate auto-select and the task
            // flag set; the elite case differs only by isElite.
            ChapterSelectController mModel = new ChapterSelectController();
            mModel.curSeaonID = 1;
            mModel.isAutoSelectGate = true;
            mModel.navFromTask = true;
            UIManager.instance.NextMoudle(mModel);
        }
			break;

		case "PVEELITE":
        {
            ChapterSelectController mModel = new ChapterSelectController();
            mModel.curSeaonID = 1;
            mModel.isAutoSelectGate = true;
            mModel.navFromTask = true;
            mModel.isElite = true;
            UIManager.instance.NextMoudle(mModel);
        }
			break;

		case "ROLE":
			{
				UIManager.instance.NextMoudle(new RoleController());
			}
			break;

        case "BUYGOLD":
            GlobalManager.instance.buyGoldEnergyController.BuyGold(null);
            break;

        case "BUYMANUAL":
            GlobalManager.instance.buyGoldEnergyController.BuyEnergy(null);
            break;

        case "SHOP":
            {
                ShopMallController shopMallController = new ShopMallController();
                UIManager.instance.NextMoudle(shopMallController);
            }
            break;

        case "ARMY":
            UIManager.instance.NextMoudle(new ArmyInformationController());
            break;

        case "RANK":
            UIManager.instance.NextMoudle(new RankListController(0));
            break;

        case "DOLLHOUSE":
            GotoHelper.OnClickDollHouse();
            break;

        case "FRIENDS":
            UIManager.instance.NextMoudle(new FriendsController());
            break;

        case "COMBINE":
            UIManager.instance.NextMoudle(new CompoundController());
            break;

        case "ROB":
            {
                new GotoHelper(this).OnClickCompound(null);
            }
            break;

        // Same destination as COMBINE.
        case "COMBINE-R":
          UIManager.instance.NextMoudle(new CompoundController());
            break;

        // The two suffixed COMBINE cases open the compound screen off its default view, with type
        // 3 or 8.
        case "COMBINE-S":
            {
                CompoundController mModel = new CompoundController();
                mModel.isDefalut = false;
                mModel.type = 3;
                UIManager.instance.NextMoudle(mModel);
            }
            break;

        case "COMBINE-TH":
            {
                CompoundController mModel = new CompoundController();
                mModel.isDefalut = false;
                mModel.type = 8;
                UIManager.instance.NextMoudle(mModel);
            }
            break;

        case "MAIL-ROB":
            {
                EmailController mEmail = new EmailController();
                mEmail.clickType = EmailView.ClickType.ROB;
                UIManager.instance.NextMoudle(mEmail);
            }
            break;

        case "STARPVE":
            {
                var list = XmlSysConfig.ChallengeDefineList;
                var starPve = list.Find(a => a.module == "Starpve");
                if (UserInstance.UserData.level < starPve.enterLimit)
                {
                    GlobalManager.instance.msgToastController.Show("该功能" + starPve.enterLimit + "级开放");
                }
                else
                {
                    UIManager.instance.NextMoudle(new StarpveController());
                }
            }
            break;

		case "MAGICSHOP":
            UIManager.instance.NextMoudle(new TenLuckyDrawController());
			break;

        case "PACK":
            GotoHelper.OnClick_Pack();
            break;

        case "HOUSEITEM":
            GotoHelper.OnClick_HouseItem(null);
            break;

        case "ROLEEXP":
            {
                RoleController mModel = new RoleController();
                mModel.isAutoSelectRole = true;
                mModel.gotoType = RoleController.GotoType.LEVELUP;
                UIManager.instance.NextMoudle(mModel);
            }
            break;

        case "ROLEEQUIP":
            {
                RoleController mModel = new RoleController();
                mModel.isAutoSelectRole = true;
                mModel.gotoType = RoleController.GotoType.EQUIP;
                UIManager.instance.NextMoudle(mModel);
            }
            break;

        case "ROLESKILL":
            {
                RoleController mModel = new RoleController();
                mModel.isAutoSelectRole = true;
                mModel.gotoType = RoleController.GotoType.SKILL;
                UIManager.instance.NextMoudle(mModel);
            }
            break;

        case "ROLESOPH":
            {
                RoleController mModel = new RoleController();
                mModel.isAutoSelectRole = true;
                mModel.gotoType = RoleController.GotoType.SOPHI;
                UIManager.instance.NextMoudle(mModel);
            }
            break;

        case "CHARGE":
            {
                ChargeAndVIPController mContrl = new ChargeAndVIPController();
                mContrl.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
                UIManager.instance.NextMoudleForNewWin(mContrl);
            }
            break;

        // Radar opens in a new window, and daley then reactivates the static model view 0.1
        // seconds later if one exists.
        case "RADAR":
            UIManager.instance.NextMoudleForNewWin(new PetRadarController());
            StartCoroutine(daley());
            break;

        default:
            Debug.LogError(moduleName + " not handled");
            break;
        }
    }
    /// <summary>
    /// Gold and experience battles share one controller, which is handed the challenge entry whose
    /// module is Gold or Exp.
    /// </summary>
    void GotoGoldOrExpBattle(string moduleName)
    {
        var list = XmlSysConfig.ChallengeDefineList;
        var module = list.Find(a => a.module == moduleName);

        if (UserInstance.UserData.level < module.enterLimit)
        {
            GlobalManager.instance.msgToastController.Show("该功能" + module.enterLimit + "级开放");
        }
        else
        {
            GoldBattleController goldBattle =new GoldBattleController();
            goldBattle.challengeDefine = module;
            UIManager.instance.NextMoudle(goldBattle);
        }
    }

    IEnumerator daley() 
    {
        yield return new WaitForSeconds(0.1f);
        if (StaticModelView.Instance != null)
        {
            StaticModelView.Instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The id is stored before the request so the reply can report which task was completed.
    /// </summary>
    public void OnClickGetTaskAward(GameObject go)
    {
        int id = (int)UIEventListener.Get(go).parameter;
        _curTaskGetId = id;
        req.ReceiveDailyQuestAward(CallBackGetTaskAward, id);
    }



    /// <summary>
    /// Shares the task reward callback, which chooses task or achievement by curType, not by which
    /// button was clicked.
    /// </summary>
    public void OnClickGetAchieAward(GameObject go)
    {
        int id = (int)UIEventListener.Get(go).parameter;
        req.ReceiveQuestAward(CallBackGetTaskAward, id);
    }

    public void OnclickGetActiveAward(GameObject go)
    {
        int id = (int)UIEventListener.Get(go).parameter;
        req.ReceiveAchievementAward(CallBackGetActiveAward, id);
    }

    /// <summary>
    /// active is the new point total from the server. The rewards are logged and shown, then the
    /// open tab's points and milestone bar are updated; the list rows are not redrawn here.
    /// </summary>
    private void CallBackGetTaskAward(List<Award> awardList, int active)
    {

        var producer = curType == TabType.Task 
            ? DataEyeController.ProduceSource.TaskGet 
            : DataEyeController.ProduceSource.AchievementGet;

        GlobalManager.instance.dataEyeController.ItemGet (awardList, producer);
        GlobalManager.instance.dataEyeController.Gain (awardList, producer);

        GlobalManager.instance.messageItemController.Show(awardList);

        if (curType == TabType.Task)
        {
            myTaskData.pointCount = active;
            UpdateActivePanel(myTaskData.TaskActiveList, myTaskData.pointCount, myTaskData.totalPoint);    

            GlobalManager.instance.dataEyeController.TaskComplete(_curTaskGetId);
        }
        else
        {
            // The achievement count label shows points, so it is refreshed here as well.
            lbTaskCount.text = active + "/" + myAchieData.totalCount;
            myAchieData.pointCount = active;
            UpdateActivePanel(myAchieData.AchieveActiveList, myAchieData.pointCount, myAchieData.totalCount);
        }

    }

    /// <summary>
    /// id is the claimed milestone. It is recorded in the open tab's model so that its isGet
    /// becomes true, and that tab's red flag is set to 0.
    /// </summary>
    private void CallBackGetActiveAward(List<Award> awardList, int id)
    {
        var producer = curType == TabType.Task
            ? DataEyeController.ProduceSource.TaskGet
            : DataEyeController.ProduceSource.AchievementGet;

        GlobalManager.instance.dataEyeController.ItemGet (awardList, producer);
        GlobalManager.instance.dataEyeController.Gain (awardList, producer);

        if (awardList != null)
		{
            GlobalManager.instance.messageItemController.Show(awardList);
		}

        if (curType == TabType.Task)
        {
            myTaskData.SetTaskActiveProgress(id);
            Global.UserInstance.RedPoint.hasTaskAwardReceive = 0;
            UpdateActivePanel(myTaskData.TaskActiveList, myTaskData.pointCount, myTaskData.totalPoint);
        }
        else
        {
            myAchieData.SetTaskActiveProgress(id);
            Global.UserInstance.RedPoint.hasAchieAwardReceive = 0;
            UpdateActivePanel(myAchieData.AchieveActiveList, myAchieData.pointCount, myAchieData.totalCount);
        }
    }

    /// <summary>
    /// Claims every available reward on the open tab; both requests share one callback.
    /// </summary>
    void OnClickGetAll(GameObject go)
    {
        if (curType == TabType.Task)
        {
            req.ReceiveAllDailyQuestAward(CallBackGetAllTask);
        }
        else
        {
            req.ReceiveAllQuestAward(CallBackGetAllTask);
        }

    }

    /// <summary>
    /// Same as the single-claim reply, except that the task tab reports the whole id list as
    /// completed.
    /// </summary>
    private void CallBackGetAllTask(List<Award> awardList, int active, List<string> idList)
    {
        var producer = curType == TabType.Task
            ? DataEyeController.ProduceSource.TaskGet
            : DataEyeController.ProduceSource.AchievementGet;

        GlobalManager.instance.dataEyeController.ItemGet (awardList, producer);
        GlobalManager.instance.dataEyeController.Gain (awardList, producer);

        GlobalManager.instance.messageItemController.Show(awardList);

        if (curType == TabType.Task)
        {
            myTaskData.pointCount = active;
            UpdateActivePanel(myTaskData.TaskActiveList, myTaskData.pointCount, myTaskData.totalPoint);    

            GlobalManager.instance.dataEyeController.TaskComplete(idList);
        }
        else
        {
            myAchieData.pointCount = active;
            UpdateActivePanel(myAchieData.AchieveActiveList, myAchieData.pointCount, myAchieData.totalCount);
        }

    }
        
    /// <summary>
    /// Push handler. If it fires before the first detail reply arrives, myTaskData is null and the
    /// push is ignored.
    /// </summary>
    private void DoRefreshTask(List<QuestProgress> list)
    {
        if (myTaskData == null) { return; }
        myTaskData.RefreshTask(list);

        UpdatePanel();
    }

    /// <summary>
    /// Same as DoRefreshTask, for achievements. Both redraw the open tab, whichever list the push
    /// changed.
    /// </summary>
    private void DoRefreshAchie(List<QuestProgress> list)
    {
        if (myAchieData == null) { return; }
        myAchieData.RefreshAchie(list);

        UpdatePanel();
    }

    /// <summary>
    /// Switches tab and draws it without changing the title, which is set only in UpdatePanel.
    /// </summary>
    public void ToggleTask()
    {
        curType = TabType.Task;

        UpdateTaskPanel();
    }

    public void ToggleAchievement()
    {
        curType = TabType.Achievement;
        UpdateAchievementPanel();
    }

    /// <summary>
    /// Only the values 1 and 0 change a button; any other value leaves its red point as it is.
    /// </summary>
    void UpdateRedPoint()
    {
        //任务按鈕1是有可領取的獎勵
        if (Global.UserInstance.RedPoint.hasTaskAwardReceive == 1)
        {
            btnTask.SetRedPoint(true);
        }
        else if (Global.UserInstance.RedPoint.hasTaskAwardReceive == 0)
        {
            btnTask.SetRedPoint(false);
        }

        //成就按鈕1是有可領取的獎勵
        if (Global.UserInstance.RedPoint.hasAchieAwardReceive == 1)
        {
            btnAchie.SetRedPoint(true);
        }
        else if (Global.UserInstance.RedPoint.hasAchieAwardReceive == 0)
        {
            btnAchie.SetRedPoint(false);
        }
    }

    /// <summary>
    /// Unsubscribes before leaving so pushes stop reaching this view.
    /// </summary>
    void OnClickClose(GameObject go)
    {
        RemoveRegisted();
        ClickBack();
    }

    void RemoveRegisted()
    {
        if (_eventRegisted)
        {
            GlobalManager.instance.eventController.PushUpdateTaskPanelEvent -= DoRefreshTask;
            GlobalManager.instance.eventController.PushUpdateAchievementPanelEvent -= DoRefreshAchie;
        }
    }

    /// <summary>
    /// Running again after OnClickClose has no effect, since removing a delegate that is not
    /// subscribed leaves an event unchanged.
    /// </summary>
    void OnDestroy()
    {
        RemoveRegisted();
    }

    /// <summary>
    /// Opens chapter select the same way as the PVE case in OnClickGoto.
    /// </summary>
    public void GotoPve()
    {
        ChapterSelectController mModel = new ChapterSelectController();
        mModel.curSeaonID = 1;
        mModel.isAutoSelectGate = true;
        mModel.navFromTask = true;
        UIManager.instance.NextMoudle(mModel);
    }
}
