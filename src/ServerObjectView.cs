/*
 * Keeps the game's server connection running and turns server push messages into updates of the
 * cached player state. initView starts the connection through DoStartNetwork, then records the
 * instance and, on the first call only, keeps the object across scene loads. When the route
 * reports the connection and registration result, AfterConnectAndReg asks the connection strategy
 * whether to go on and then registers one handler per push type through PushDefault. Most handlers
 * write into UserInstance or Global state and then raise an event on GlobalManager's controllers.
 * Reconnection goes through AfterReconnectedRetry and AutoLoginRet, and DestroySelf stops the send
 * thread, the route and all coroutines.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using Exception = System.Exception;
using ConsoleApplication1;
using System.Net.NetworkInformation;
using System.Threading;

public class ServerObjectView : MonoBehaviour {
    /// <summary>
    /// Assigned only in initView, not in Awake, so instance returns null until initView has run.
    /// </summary>
    private static ServerObjectView _instance;
 

    /// <summary>
    /// Static, so it spans instances: the first initView sets it and calls DontDestroyOnLoad, and
    /// later calls skip that until LogOut clears it.
    /// </summary>
    public static bool isExit = false;

    public static ServerObjectView instance {
        get {
            return _instance;
        }
    }

    private void Awake() {

    }


	/// <summary>
	/// The network start comes before _instance is assigned, so the connection callback is already
	/// registered by the time instance becomes non-null.
	/// </summary>
	public void initView () {
        InitServer();
		_instance = this;

        if (isExit == false)
        {
            isExit = true;

            DontDestroyOnLoad(gameObject);
        }
	}

    void Start() {
    
	}
	
	void Update () {

   
    
	}
    
	/// <summary>
	/// Calls OnDestroy directly, so DestroySelf tears down the thread and route while the component
	/// itself stays alive; clearing isExit lets the next initView call DontDestroyOnLoad again.
	/// </summary>
	public void LogOut() {    
		Log.i("LogOut=========");

        isExit = false;

        OnDestroy();
    }

	/// <summary>
	/// Returns the route created by the latest DoStartNetwork, or null before any call.
	/// </summary>
	public Route GetRoute {
		get{
			return route;
		}
	}

	/// <summary>
	/// The callback is attached before StartConnection so the registration result reaches it; the
	/// result of StartConnection is returned, and any exception is logged and gives false.
	/// </summary>
	public bool DoStartNetwork (Action<bool> action) {
		try {
			Log.b ("DoRestartNetwork");
			route = Route.GetDefault();
			route.AfterConnectionReg = action;
			bool b = route.StartConnection();

			return b;
		}
		catch (Exception e) {
			Log.e (e);
		}

		return false;
	}

	/// <summary>
	/// The local SendThread is a separate object from the Thread field threadSend that DestroySelf
	/// stops. It is started on a background thread so it does not keep the process alive, and that
	/// thread is stored on the SendThread itself.
	/// </summary>
	public void DoRestartNetwork() {
		try {
			Log.b ("DoRestartNetwork");
			
			SendThread threadSend = SendThread.NewInstance ();
			SendThread.Reset ();
			ServerListenerView.ResetFlags ();
			ThreadStart ts = new ThreadStart(threadSend.run);
			Thread thread = new System.Threading.Thread(ts);
			thread.IsBackground = true;
			thread.Start ();
			threadSend.currentThread = thread;
		}
		catch (Exception e) {
			Log.e(e);
		}
	}
	void InitServer() {
		DoStartNetwork(AfterConnectAndReg);
	}

	/// <summary>
	/// b is the connection result; if the connection strategy returns false, no push handlers are
	/// registered.
	/// </summary>
	private void AfterConnectAndReg(bool b) {
		
		Log.b("eeeeeeeeeeeeeeeeeeee" + b);

		bool r = Global.connectionStrategy.OnFirstConnection(b);

		if (!r) {
			return;
		}

        try {
            // The handler map is emptied first so that each call registers the full set from an
            // empty map. An exception in any registration is printed, and the registrations after
            // it are skipped.
            NetWorkDictionary.serverPusherHandlerMap.Clear();

			pd = new PushDefault(this);
			pd.PushNotice(PushNotice, true);
            pd.PushPackUpdate(PushPackUpdate,true);
            pd.PushRoleUpdate(PushRoleUpdate,true);
			pd.PushPlayerInfo(PushPlayerInfo, true);
            pd.PushPlayerCareer(PushPlayerCareer,true);
            pd.PushPlayerActivity(PushPlayerActivity,true);
            pd.PushExtendUpdate(PushExtendUpdate,true);
            pd.PushNewMail(PushNewMail,true);
            pd.PushMissionFinish(PushMissionFinish,true);
            pd.PushMissionReceive(PushMissionReceive,true);

            pd.PushSessionNotLogin(PushSessionNotLogin, true);
            pd.PushSessionKill(PushSessionKill, true);
            pd.PushServerMsg(PushServerMsg, true);
            pd.PushDailyInfo(PushDailyInfo, true);
            pd.PushChargeInfo(PushChargeInfo,true);

            pd.PushPlayerAch(PusheNewAchievement, true);
            pd.PushQuestProgress(PushAchievementProgress, true);

            pd.PushPlayerPet(PusheNewPlayerPet, true);
            pd.PushPetPlace(PusheNewPetPlaceInfo, true);

            pd.PushDailyQuestProgress(PushTaskProgress, true);
			pd.PlayerDefaultRole(PushPlayerDefaultRole, true);

            pd.PushRoleGarmentUpdate(PushRoleGarment, true);
            pd.PushRoleEquip(PushRoleEquip, true);
            pd.PushDollHouseItemUpdate(PushDollHouseItem, true);

            pd.PushLastingInfo(PushLastingInfo, true);
            pd.PushRedPoint(PushRedPoint, true);
            pd.PushFriendHelp(PushFriendHelp, true);
            pd.PushFriendHelpOne(PushFriendHelpOne, true);

            pd.PushFeedback(PushFeedBack, true);
            pd.PushUserEvent(PushUserEvent, true);
            pd.PushUserSpeak(PushUserSpeak, true);
            pd.PushRoomUpdate(Push3V3Match, true);

            pd.PushPvpMatchEnd(Push3V3MatchState, true);
            pd.PushPvpMatchFightInfo(Push3V3MatchFightInfo, true);
            pd.PushWorldChatMessage(PushWorldChatMessage, true);
        }catch(Exception e) {
            print(e);
        }
    }

    //推送 未登录，尝试重连
    private void PushSessionNotLogin(int type) {
        // The type argument is not used; the handler logs, asks ServerListenerView to log in again
        // and shows a toast.
        Log.e("Session PushSessionNotLogin, Loginstatus : " + UserInstance.isLogin);

        ServerListenerView.ReconnectLogin();
        GlobalManager.instance.msgToastController.Show("正在尝试重连，请稍候");
    }

    //推送 会话被踢
    private void PushSessionKill(int type) {
        Log.e("Session Kill Push Received, Loginstatus : " + UserInstance.isLogin);
        // A kill push triggers the token-timeout flow only while the user is logged in; otherwise
        // it is only logged.
        if (UserInstance.isLogin) {
            GlobalManager.instance.messageServerController.TokenTimeOut("登录状态已过期");
        }
    }


    // 系统推送
    private void PushNotice(List<Notice> list) {
        Log.i("广播 PushNotice");
        Debug.LogError("广播 PushNotice ");
        // The notice list goes to the broadcast controller first, and then the event is raised
        // with the same list.
        GlobalManager.instance.broadcastController.InitSystemNoticeData(list);
        GlobalManager.instance.eventController.sendPushNoticeEvent(list);
    }
   
    /// <summary>
    /// isRequest_01 and isRequest_02 make sure that only one PlayerLeave request is sent while
    /// pushes keep arriving and the matching view is not shown. Each flag is reset when a push
    /// reaches that view.
    /// </summary>
    private bool isRequest_01=false;
    private bool isRequest_02=false;
    private bool hasPushStart = false;
    private GameObject prefabAchInfo;
    /// <summary>
    /// 3v3 匹配 房间信息
    /// </summary>
    /// <param name="roomInfo">Matchroom </param>
    private void Push3V3Match(PvpMatchRoom roomInfo) {
        // While the matching view is current, the room is passed on with index 0. Otherwise the
        // player leaves the match once, until the view takes a push again.
        if(UIManager.instance.getCurrUIController().GetView() is TeamBattleMatchingView) {
            TeamBattleMatchingView._instance.PutRoomInfos(roomInfo, 0);
            isRequest_01 = false;
        }else {
            if (!isRequest_01) {
                isRequest_01 = true;
                new ReqPvpMatch().PlayerLeave((string str) =>
                {
                }, UserInstance.UserData.playerId);
            }
            Debug.LogError("推送 非 3V3Match View ");
        }    
    }


    ///PvpMatchInfo 两玩家信息
    private void Push3V3MatchFightInfo(PvpMatchInfo twoPlayerList) {
        if(UIManager.instance.getCurrUIController().GetView() is TeamBattleMatchingView) {
            TeamBattleMatchingView._instance.PutPairFightInfo(twoPlayerList);
            isRequest_02 = false;
        } else {
            if (!isRequest_02) {
                isRequest_02 = true;
                new ReqPvpMatch().PlayerLeave((string str) =>
                {
                }, UserInstance.UserData.playerId);
            }
            Debug.LogError("推送非 3V3MatchFight View ");
        }
    }

    /// <summary>
    /// Ends the match: hasPushStart is cleared, the view is told only if it is current, and isApply
    /// is cleared in every case.
    /// </summary>
    private void Push3V3MatchState(bool flag) {
        hasPushStart = false;
        Debug.Log("Push3V3MatchState.End."+flag);
        if (UIManager.instance.getCurrUIController().GetView() is TeamBattleMatchingView) {
            TeamBattleMatchingView._instance.ShowMatchEnd();
        }
        UserInstance.instance.playerExtra.isApply = false; // 停止匹配    
    }   

    // 推送 职业相关
    private void PushPlayerCareer(PlayerCareer pc) {
        Log.i("广播 PlayerCareer");
        // The career is replaced only when a UserInstance exists; otherwise the push is dropped.
        if (UserInstance.instance != null)
            UserInstance.instance.PlayerCareer = pc;
    }

    // 推送 背包物品
    private void PushPackUpdate(List<Pack> list) {
        Log.i("广播 PushPackUpdate");
        // Pushed packs are merged into playerExtra.packList by goodsId. An existing entry gets its
        // count, type and lock overwritten, a new id is appended, and null packs are skipped. If
        // playerExtra is null nothing is merged, but the event below is still sent with the
        // original list.
        bool isPackCanChangeLifeChange = false;
        bool isActivityExchange = false;
        if (UserInstance.instance.playerExtra != null) {
            foreach (Pack p in list) {
                if (p == null) {
                    continue;
                }
                Log.i(p.goodsId + ":" + p.goodsCount);
                PlayerExtra pe = UserInstance.instance.playerExtra;
                List<Pack> pl = pe.packList;
                if (pl == null) {
                    Log.i("packlist is null!!!");
                    continue;
                }

                Pack pack = UserInstance.instance.GetPack(p.goodsId);
                if (pack == null) {
                    pl.Add(p);
                }
                else {
                    pack.goodsCount = p.goodsCount;
                    pack.goodsType = p.goodsType;
                    pack.packLock = p.packLock;
                }
                //判断转生
                if (p.goodsId >= 1000 && p.goodsId <9000)
                {
                    // The range is half-open: goodsId 1000 and 8999 set the flag, 9000 does not.
                    isPackCanChangeLifeChange = true;
                }
                //判断是否为充值兑换物品
                isActivityExchange = isActivityExchange || isActivityExchangeItem(p);
            }
        }
        // Role red points are refreshed once per push, after all packs are merged, not once per
        // pack.
        if (isPackCanChangeLifeChange)
        {
            foreach (var item in UserInstance.instance.RoleRedPoint)
            {
                item.UpdateChangelifeRedPoint();
                item.UpdateEquipRedPoint();
                item.UpdateSkillRedPoint();
            }
        }

        if (isActivityExchange)
        {
            RedPoint.SetActivityRedPoint();
        }
        GlobalManager.instance.eventController.sendPushPackUpdateEvent(list);
        
    }

    /// <summary>
    /// Only award configs of type 7 are used, and each one replaces aw, so only the last such
    /// config's loot list is checked. With no type 7 config aw stays empty and the result is false.
    /// </summary>
    private bool isActivityExchangeItem(Pack p)
    {
        List<AwardConfig> awardList=UserInstance.instance.playerExtra.fullActivityInfo.list;
        List<Award> aw = new List<Award>();
        for (int i = 0; i < awardList.Count; i++)
        {
            if(awardList[i].type==7)
            {
                aw = awardList[i] != null ? GoodsAttribute.stringToAwardList(awardList[i].lootInfo) : null;
            }
        }

        for (int j = 0; j < aw.Count; j++)
        {
            if(aw[j].itemId == p.goodsId)
            {
                return true;
            }
        }

        return false;
    }
    // 推送 英雄相关
    private void PushRoleUpdate(List<PlayerRole> list) {
        Log.i("广播 PushFighterUpdate");
        GlobalManager.instance.eventController.sendPushFighterUpdateEvent(list);
    }

    // 推送 文字消息
    private void PushServerMsg(int type,string info) {
        // Type 0 shows a toast, type 1 shows a message dialog, and any other type is ignored.
        Log.i("广播 PushServerMsg");
        if (type == 0) {
            GlobalManager.instance.msgToastController.Show(info);
        } else if(type == 1) {
            GlobalManager.instance.messageController.Show(info);
        }
    }

    // 推送 玩家活动
    private void PushPlayerActivity(PlayerActivity playerActivity) {
        // Only the charge, cost, role and exchange fields are copied into fullActivityInfo, and
        // the activity red point is recomputed afterwards. A null push changes nothing.
        if(playerActivity != null) {
            UserInstance.instance.playerExtra.fullActivityInfo.receiveChargeLevels =
                playerActivity.receiveChargeLevels;
            UserInstance.instance.playerExtra.fullActivityInfo.receiveCostLevels =
                playerActivity.receiveCostLevels;
            UserInstance.instance.playerExtra.fullActivityInfo.totalCharge =
                playerActivity.totalCharge;
            UserInstance.instance.playerExtra.fullActivityInfo.totalCost =
                playerActivity.totalCost;

            UserInstance.instance.playerExtra.fullActivityInfo.roleId =
                playerActivity.roleId;

            UserInstance.instance.playerExtra.fullActivityInfo.receiveExchange =
                playerActivity.receiveExchange;

            RedPoint.SetActivityRedPoint();
        }
    }

	//玩家主角改变 
    private void PushPlayerInfo(Player player) {
        Log.i("广播 用户信息更改");
       	try {
            // VIP level only moves upward. The level-up popup is skipped during the guide, and
            // when the charge view is open it is refreshed once the popup closes.
            if (UserInstance.UserData.vipLevel < player.vipLevel) {
                UserInstance.UserData.vipLevel = player.vipLevel;
                if(UserInstance.Guider.IsNotInGuide())
                {
                    System.Action backAction = null;
                    if(ChargeAndVIPView.Instance!=null)
                    {
                        backAction = ChargeAndVIPView.Instance.DoRefresh;
                    }
                    GlobalManager.instance.vipLevelUpContriller.Show(player.vipLevel, backAction);
                }
                RedPoint.SetActivityRedPoint();                
			}

		    // This comparison reads the old level before InjectionPlayerToUser below overwrites
		    // it, so the injection must stay after both comparisons.
		    if (UserInstance.UserData.level < player.level) {

				//弹出升级提示 
               
                UserInstance.instance.OldPlayerData = UserInstance.UserData.player;
    			GlobalManager.instance.eventController.OnUpgrade(player);

                
                if (BattleView.ins == null && UserInstance.Guider.IsNotInGuide()) {
                    GlobalManager.instance.teamLevelUpController.Show(UserInstance.UserData.player, player);
                }

                GlobalManager.instance.dataEyeController.SetPlayerLevel();
                //qy渠道
                if (Global.loginStrategy is LJ_LoginStrategy)
                {
                    quicksdk.GameRoleInfo info = Global.loginStrategy.GetGameRoleInfo(player);
                    quicksdk.QuickSDK.getInstance().updateRoleInfoWith(info, false);
                }
			}

          

            // The full player is copied into UserData after the level checks, and the event then
            // gives listeners the updated data.
            DataHelper.instance.InjectionPlayerToUser(UserInstance.UserData, player);
            GlobalManager.instance.eventController.sendPushPlayerInfoEvent(player);
        } catch (Exception ex) {
			Log.e(ex);
		}
    }

    // 玩家扩展信息改变
    private void PushExtendUpdate(PlayerExtend extra) {
        Log.i("广播 玩家扩展信息");
        // The data is injected before the event, so listeners read the new extend values.
        DataHelper.instance.InjectionPlayerExtend(extra);
        GlobalManager.instance.eventController.sendPushExtendUpdate(extra);

        RedPoint.SetActivityRedPoint();
    }

    // 新邮件
    private void PushNewMail(int num) {
        // Only a flag is set; the mail count is not used.
        Global.isNewMail = true;
        GlobalManager.instance.eventController.sendPushNewMail();
    }
	/**推送-每日任务-进度相关 */
    private void PushTaskProgress(List<QuestProgress> list)
	{
        GlobalManager.instance.eventController.updateTaskPanel(list);
    }
    private void PushAchievementProgress(List<QuestProgress> list)
    {
        GlobalManager.instance.eventController.updateAchievementPanel(list);
    }

    private void PushFeedBack(PlayerFeedbackInfo pfi) {
        Log.i("广播 PlayerFeedbackInfo");
        ChatView.AnnouceSupportBack(pfi);
    }

    // 新成就推送
    private void PusheNewAchievement(List<int> list) {
     
        // The new achievement list is stored globally before the event; the coroutine only waits.
        Global.IsHaveNewAchievement = true;
        Global.newAchievementList = list;
        StartCoroutine(showAchInfo(list));
        GlobalManager.instance.eventController.SendPushNewAchievement(list);
    }

	
	// 新任务推送
	private void PusheNewTask(List<int> list) {
    }

    // 推送 新获得小兵
    private void PusheNewPlayerPet(PlayerPet pet) {
        // Pets are matched by petId. A known pet gets new growth and quality in both petList and
        // petData. An unknown pet is added to both, and its PetRoleData is marked isNew.
        PlayerPet p = UserInstance.instance.playerExtra.petList.Find(a => { return a.petId == pet.petId; });
        if (p != null) {
            p.growth = pet.growth;
            p.quality = pet.quality;

            PetRoleData data = UserInstance.instance.petData.Find(a => { return a.id == pet.petId; });
            data.growth = pet.growth;
            data.quality = pet.quality;
        } else {
            UserInstance.instance.playerExtra.petList.Add(pet);

            PetRoleData data = new PetRoleData(pet);
            data.isNew = true;
            UserInstance.instance.petData.Add(data);
        }
    }

    // 推送 小兵派阵信息
    private void PusheNewPetPlaceInfo(PetPlace petPlace) {
        UserInstance.instance.playerExtra.petPlace = petPlace;
    }

    // 推送 每日信息
    private void PushDailyInfo(DailyInfo di) {
        Log.i("广播 每日用户操作");
        UserInstance.instance.DailyInfo = di;
    }

    // 推送 充值信息
    private void PushChargeInfo(ChargeInfo info) {
        Log.i("广播 推送充值信息操作");
        if(info != null)
        {
            // State change for firstCharge: 0 becomes 1 when diamond > 0 (else it stays 0), 1
            // stays 1 with the award flag set, and 2 stays 2 with the flag cleared. Any other
            // value resets both to 0. Example: firstCharge 0 and diamond 60 give firstCharge 1 and
            // hasFirstChargeAward 1.
            int firstValue = 0;
            int hasFirstChargeAward = 0;
            switch (UserInstance.instance.playerExtra.vip.firstCharge)
            {
                case 0:
                    firstValue = info.diamond > 0 ? 1 : 0;
                    hasFirstChargeAward = info.diamond > 0 ? 1 : 0;
                    break;
                case 1:
                    firstValue = 1;
                    hasFirstChargeAward = 1;
                    break;
                case 2:
                    firstValue = 2;
                    hasFirstChargeAward = 0;
                    break;
                default:
                    break;
            }


            UserInstance.instance.playerExtra.vip.firstCharge = firstValue;
            Global.UserInstance.RedPoint.hasFirstChargeAward = hasFirstChargeAward;
            // The arrival toast is shown only for the "wds" custom type or the IOS terminal.
            if (Global.customType == "wds" || Global.terminal == "IOS")
            {
                GlobalManager._instance.msgToastController.Show("充值已到账...请查收!!!");
            }
        }
    }


    IEnumerator showAchInfo(List<int> list) {
        // Waits one second of scaled game time, then ends.
        yield return new WaitForSeconds (1.0f);
	}

	void CreateAchInfo(int id) {
	}

    // 推送 任务完成
    private void PushMissionFinish(List<int> list) {
    }

    // 推送 任务领取
    private void PushMissionReceive(int num) {
    }
    /// <summary>
    /// 推送 玩家默认 角色
    /// </summary>
    /// <param name="playerDefaultRole"></param>
    private void PushPlayerDefaultRole(PlayerDefaultRole playerDefaultRole)
	{
        // The default role is stored before the event so listeners read the new value.
        UserInstance.instance.playerExtra.playerDefaultRole = playerDefaultRole;
        GlobalManager.instance.eventController.sendPlayerDefaultRole(playerDefaultRole);
    }
    /// <summary>
    /// 创建角色推送之时装
    /// </summary>
    /// <param name="list"></param>
    private void PushRoleGarment(List<RoleGarment> list)
    {
        foreach(var item in list)
        {
            // Entries that are null, have a garmentId below 1000, or are already in the list are
            // skipped. The event still receives the whole unfiltered list.
            if (item == null||item.garmentId<1000) continue;
            RoleGarment roleGarment = UserInstance.instance.playerExtra.roleGarmentList.Find(a => { return a.garmentId == item.garmentId; });
            if (roleGarment != null) continue;
            UserInstance.instance.playerExtra.roleGarmentList.Add(item);
        }
        GlobalManager.instance.eventController.UpdateRoleGarment(list);
    }
    /// <summary>
    /// 创建角色推送之武器
    /// </summary>
    private void PushRoleEquip(List<RoleEquip> list)
    {
        GlobalManager.instance.eventController.UpdateRoleEquip(list);
    }
    /// <summary>
    /// 创建角色推送之坐骑
    /// </summary>
    private void PushDollHouseItem(List<DollHouseItem> list)
    {
        GlobalManager.instance.eventController.UpdateDollHouseItem(list);
    }
    // 推送 Lasting
    private void PushLastingInfo(LastingInfo lastingInfo) {
        // The lasting info is replaced, and then the ten-draw red point is recomputed from it.
        Log.i("推送附加信息 lastingInfo.name " + lastingInfo.hasChangeName);
        UserInstance.instance.playerExtra.lastingInfo = lastingInfo;
        UserInstance.instance.UpdateTenLuckyDrawRedPoint();
    }

    // 推送小红点消息
    private void PushRedPoint(RedPointInfo info)
    {
        Debug.LogError("推送小红点");
        RedPoint.SetRedPointData(info);
    }

    // 推出侠客帮帮忙信息
    private void PushFriendHelp(List<FriendHelpInfo> list)
    {
        UserInstance.instance.playerExtra.helpList = list;
    }

    // 推出侠客帮帮忙信息
    private void PushFriendHelpOne(FriendHelpInfo help)
    {
        // Every entry with a matching playerId is replaced; a helper not yet in the list is not
        // added.
        for (int i = 0; i < UserInstance.instance.playerExtra.helpList.Count; i++)
        {
            if (UserInstance.instance.playerExtra.helpList[i].playerId == help.playerId)
            {
                UserInstance.instance.playerExtra.helpList[i] = help;
            }
        }
    }

    // 推送游戏事件
    private void PushUserEvent(string userEventInfo)
    {
        GlobalManager.instance.broadcastController.InitEventNoticeData(userEventInfo);
    }

    // 推送用户说话
    private void PushUserSpeak(TalkMessage tm) {
        // Null messages are dropped; the chat helper is fed only if it exists.
        if(tm == null) {
            return;
        }
        GlobalManager.instance.userSpeakController.InitUserSpeakData(tm);
        if(ChatHelper.instance != null) {
            ChatHelper.instance.SendUserSpeakTextMessage(tm);
        }
    }

    /// <summary>
    /// Sends a reconnect login whose reply goes to AutoLoginRet. PulseAll then wakes every thread
    /// waiting on reconnectFlag right after the request is sent, not after the reply.
    /// Monitor.PulseAll must be called while holding the lock, which is why it is wrapped in lock.
    /// </summary>
    public IEnumerator AfterReconnectedRetry() {
        AccountModel model = AccountModel.getModelForThread();
        ReqLogin login = new ReqLogin();
        login.SetContext(EmptyContext.GetDefault());
        login.Reconnect(AutoLoginRet, 
                        LoginHelper.currentServerId,
                        model.username,
                        model.accountId, 
                        model.token, 
                        Global.terminal);
        Log.w("AfterReconnected called");
        lock (ServerListenerView.reconnectFlag)
        {
            Monitor.PulseAll(ServerListenerView.reconnectFlag);
        }
        yield return null;
    }

    private DateTime lastReloginTime = DateTime.MinValue;

    /// <summary>
    /// Returns false in every case.
    /// </summary>
    public bool IsRecentlyRelogin() {
        return false;
    }

    private void AutoLoginRet(int s, long t, Player p) {
        Log.b("loginStatus = " + s);
        // A status of 100 or more counts as failure: the dialog's action returns to the main menu.
        if (s >= 100) {
            string rs = ManagedException.get(s);
            GlobalManager.instance.messageController.Show(
                "Tips",
                "Your login information is out of date. Please login again.", 
                new Action(UIManager.instance.BackMainMenu));
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Reconnect server successfully!");
            // On success the time is recorded, and the player is broadcast again only if a view is
            // current.
            lastReloginTime = DateTime.Now;
            Log.w("AutoLogin success, send player update");
            BaseView view = UIManager.instance.getCurrUIController().GetView();
            if (view != null)
            {
                Log.w("broadcast new Player");
                GlobalManager.instance.eventController.sendPushPlayerInfoEvent(p);
                Log.w("broadcast new PlayerOver");
            }
            // Under reloginCallbackLock the callback runs at most once per successful login. It is
            // cleared afterwards even if it throws, and its exception is logged.
            lock (reloginCallbackLock)
            {
                if (afterReloginCallback != null)
                {
                    Log.w("ready to calling afterReloginCallback");
                    try
                    {
                        Log.w("call afterReloginCallback");
                        afterReloginCallback();
                        afterReloginCallback = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex);
                    }
                }
                afterReloginCallback = null;
            }

        }
    }

    /// <summary>
    /// A one-shot action run after the next successful reconnect login; it is read and cleared
    /// under reloginCallbackLock.
    /// </summary>
    public Action afterReloginCallback;
    public object reloginCallbackLock = new object();

    private bool isFirstTime = true;
	private Thread threadSend;
    private Route route;
    private PushDefault pd;
    private ReqLogin r;

    /// <summary>
    /// Called from OnDestroy and from LogOut. The thread is interrupted and then aborted, and the
    /// route stops receiving and disconnects but keeps its reference. Coroutines are stopped, the
    /// listener is disabled and the loading UI is closed.
    /// </summary>
    public void DestroySelf() {
        Log.b("EEEEERRRRRRRRRRROOOOOOOOOORRRRRRRRR " + this);
	    Log.e("threadSend:" + threadSend + "        d：" + (threadSend == null));
		if (threadSend != null) {
			threadSend.Interrupt ();
			threadSend.Abort ();
			threadSend = null;
		}
		
         
        if (route != null) {
            route.EndReceive(false);
            route.Disconnect();
        }
        
        StopAllCoroutines();
        ServerListenerView.enabled = false;
        UILoading.Close(0);
    }

    public void PushWorldChatMessage(WorldChatMessage wc)
    {
        // The global-talk red point is set for every message; the text is passed to the chat
        // helper only while ChatView has an instance.
        UserInstance.instance.RedPoint.hasNewGlobalTalk = true;
        if (ChatView.instance != null)
        {
            ChatHelper.instance.WorldChatInfo(wc.textMsg,wc.expand,wc.userName);
        }
    }
    /// <summary>
    /// Unity calls this when the object is destroyed, and LogOut also calls it directly.
    /// </summary>
    void OnDestroy() {
        Log.b("ServerObjectView.OnDestroy");
        DestroySelf();
    }

    void OnApplicationQuit() {}
    
}
