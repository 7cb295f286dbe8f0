/*
 * Runs the main arena screen. On open it loads the arena data, which is the player's own record, a
 * candidate opponent list and a cooldown. It fills the player labels, reward info and refresh
 * button from that data. Three opponents are drawn at random from the cached list, and their 3D
 * models are spawned over several frames. The screen also manages the exchange shop, battle
 * records, the top-three panel and challenge purchases. SetLabels is the shared refresh point,
 * called after data loads, global player or daily events, purchases and shop loads. The global
 * event subscriptions made on open are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using LitJson;
public class ArenaView : EasyBaseView<ArenaController>
{
	public UITexture bgTexture;
	public UITexture exchangeTexture;

	public override void InitView ()
	{
		// Sets the background, music and camera scaling, then subscribes to global events and
		// builds the static reward list before any server data arrives.
		bgTexture.mainTextureLater = "UI/Arena/fight_bg";
		UIManager.instance.LoadAudioSoundEffect("Main_background", true);
		guiderArenaView = this;
		// Switching the effect off and on in the same frame makes its disable and enable handlers
		// run again.
		fxGoList[3].SetActive(false);
		fxGoList[3].SetActive(true);
		GameTool.SetCarmera(roleCamra, 1f, 960f, 540f);
		GameTool.SetCarmera(topCamra, 1f, 960f, 540f);
		GlobalManager.instance.eventController.PushPlayerInfoEvent += GetPlayerInfo;
		GlobalManager.instance.eventController.PushDailyInfoEvent += GetDailyInfo;
		arenaRecord.SetRedPoint (UserInstance.instance.RedPoint.hasNewArenaRecord == 1 ? true : false);

		InitAward();
		
		//新手引导
		if(NewbieGuideView.Open())
			NewbieGuideView.Instance.arenaView =this;
		
		// During newbie guide step 26/1 the arena data comes from the guide request instead of the
		// normal index request. Both paths end in GetArenaAll.
		if(NewbieGuideView.Open()&& UserInstance.Guider.IsStep(26, 1))
		{
			ReqGuide req =new ReqGuide();
			req.SetContext(StrictContext.GetDefault());
			req.ArenaView(GetArenaAll);
		}
		else
		{
			ReqBattleArena req =new ReqBattleArena();
			req.IndexView(GetArenaAll);
		}

		// The controller can ask to open straight onto the shop.
		if(GetController().goToShop)
		{
			OnClickExchange();
		}
	}
	
	/// <summary>
	/// Static handle used by the newbie guide; set in InitView and cleared in OnDestroy.
	/// </summary>
	public static ArenaView guiderArenaView =null;

	void GetPlayerInfo (Player player)
	{
		SetLabels ();
	}
	
	void GetDailyInfo (DailyInfo di)
	{
		SetLabels ();
	}
	
	public void SetLabels ()
	{
		candyIcon.text = " " + UserInstance.UserData.arenaScore;
		// Picks the first reset hour after the current local hour. At 19:xx this gives 21; at
		// 22:xx no entry is larger, so it wraps to the first entry and shows 12:00.
		int hour = DateTime.Now.Hour;
		int nextHour = -1;
		foreach (int i in timeList) {
			if (i > hour) {
				nextHour = i;
				break;
			}
		}
		
		nextTime.text = (nextHour > 0 ? nextHour : timeList [0]) + ":00";
		DailyArenaInfo dai = UserInstance.instance.DailyInfo.dailyArenaInfo;
		// Purchasable challenges are vipLevel + 1 minus those already bought. For example, VIP 2
		// with 1 bought shows "2/3".
		int vipNum = UserInstance.UserData.vipLevel + 1;
		label_BuyTip.text = "VIP等级：" + UserInstance.UserData.vipLevel + " (可购买次数：" + (vipNum - dai.vipCount) + "/" + vipNum + ")";
		if (ourAti != null) {
			label_MyRankNum.text = ourAti.rank.ToString ();
		}
		VipConst vip = XmlSysConfig.VipConst.Find (delegate(VipConst v) {
			return v.vipLevel == UserInstance.UserData.vipLevel;
		});
		// Base of 5 daily challenges plus the VIP bonus, shown as remaining/total.
		int currMaxNum = 5;
		if (vip != null) {
			currMaxNum += vip.arenaBattleCount;
		}
		
		label_MyNum.text = (currMaxNum - dai.count) + "/" + currMaxNum;
		label_MyName.text = UserInstance.UserData.name;
		if (UserInstance.instance != null && UserInstance.instance.playerExtra != null && UserInstance.instance.playerExtra.playerDefaultRole != null) {
			label_MyFight.text = LocalizationManager.GetInstance.Get ("fight:") + PlayerRoleInfo.FindAllFighting(UserInstance.instance.playerExtra.playerDefaultRole);
		}

		// 竞技场奖励
		if (ourAti == null) {
			return;
		}
		bestRank.text = "第 " + ourAti.rankMax + " 名";
		currRank.text = ourAti.rank + "";
		string xmlname = string.Empty;
		// Ranks 1–10 use their own key, and larger ranks use the upper bound of their bracket. For
		// example, rank 37 maps to the key ending in 50.
		if (ourAti.rank <= 10) {
			xmlname = "ARENA_RANK_AWARD-" + ourAti.rank;
		}
		else if (ourAti.rank > 10 && ourAti.rank <= 50) {
			xmlname = "ARENA_RANK_AWARD-" + 50;
		}
		else if (ourAti.rank > 50 && ourAti.rank <= 100) {
			xmlname = "ARENA_RANK_AWARD-" + 100;
		}
		else if (ourAti.rank > 100 && ourAti.rank <= 500) {
			xmlname = "ARENA_RANK_AWARD-" + 500;
		}
		else if (ourAti.rank > 500 && ourAti.rank <= 1000) {
			xmlname = "ARENA_RANK_AWARD-" + 1000;
		}
		FuncMall func = null;
		if (XmlSysConfig.FuncMall.TryGetValue(xmlname, out func)) {
			List<Award> list = GoodsAttribute.stringToAwardList (func.extra);
			// Award list order is gem first, then apple, matching InitAward.
			currAwardApple.text = "X" + list [1].num;
			currAwardGem.text = "X" + list [0].num;
		}
	}	
	
	//获取竞技场界面数据
	void GetArenaAll (List<ArenaTopInfo> list, ArenaTopInfo ati, int time)
	{
		// ourAti must be set before SetLabels, which skips the rank and reward section when it is
		// null.
		ourAti = ati;
		SetLabels ();
		SetModel (ati, myPos);
		GetArenaTop (list);
		SetBtnTime (time);
		Debug.Log ("冷却时间：" + time);

	}
	
	//设置刷新按钮
	void SetBtnTime (long time)
	{
		// The cooldown end time is in seconds, while server time is in milliseconds. A negative
		// difference shows the normal refresh sprite; otherwise the reset sprite shows with a
		// countdown.
		long offTime = time - UserInstance.instance.GetServerTime() / 1000;
		if (offTime < 0) {
			batchText.spriteName = "changeGroup";
			batchText.width = 55;
			batchText.height = 18;
			label_Time.gameObject.SetActive (false);
		}
		else {
			label_Time.gameObject.SetActive (true);
			batchText.spriteName = "resetGroup";
			batchText.width = 72;
			batchText.height = 18;
			TimerCountDown tc = label_Time.GetComponent<TimerCountDown> ();
			if (tc == null) {
				// The countdown component is reused if it is already present, so repeated calls
				// only reset its duration and callbacks.
				tc = label_Time.gameObject.AddComponent<TimerCountDown> ();
			}
			label_Time.text = "00:00";
			tc.totalSeconds = (int)offTime;
			tc.OnOver = delegate() {
				batchText.spriteName = "changeGroup";
				batchText.width = 55;
				batchText.height = 18;
				label_Time.gameObject.SetActive (false);
			};
			tc.OnChange = delegate(TimeSpan ts, int s) {
				// TimeSpan text is "hh:mm:ss", and cutting the first three characters leaves
				// "mm:ss". For example, "00:04:30" becomes "04:30".
				label_Time.text = ts.ToString ().Substring (3);
			};
		}
	}
	
	//清除冷却缓存
	public void ClearTime ()
	{
		if(UserInstance.UserData.vipLevel >=3)
		{
			GlobalManager.instance.messageController.Show(string.Empty,"是否花50钻石清除冷却时间",()=>
			{
				ReqBattleArena req = new ReqBattleArena ();
				req.ClearWaitTime (ClearTimeCallBack);
			});
		}
		else
		{
			OpenLookVip();
		}
	}
	
	/// <summary>
	/// Applies the same button reset as the countdown's OnOver, but only when the server confirmed
	/// the clear.
	/// </summary>
	public void ClearTimeCallBack(bool f)
	{
		if (f) {
			label_Time.gameObject.SetActive(false);
			batchText.spriteName = "changeGroup";
			batchText.width = 55;
			batchText.height = 18;
		}
	}
	
	//获得检索出来的竞技场人员
	void GetArenaTop (List<ArenaTopInfo> list)
	{
		cacheArenaList = list;
		// Records when the list was fetched so OnClickBatch can decide between reshuffling locally
		// and searching again.
		exchangeTime = Time.time;
		RandomChange ();
	}

	//随机挑选三个人显示
	public void RandomChange ()
	{
		// Works on a copy so the cache keeps every candidate. Each pick is removed from the copy,
		// so the three chosen opponents are distinct.
		List<ArenaTopInfo> listTemp = new List<ArenaTopInfo> (cacheArenaList);
		List<ArenaTopInfo> listRandom = new List<ArenaTopInfo> ();
		for (int i = 0; i < 3; i++) {
			int index = UnityEngine.Random.Range (0, listTemp.Count);
			ArenaTopInfo ati = listTemp [index];
			listRandom.Add (ati);
			listTemp.Remove (ati);
		}
		// Orders by descending rank number, so the lowest-placed opponent takes the first slot.
		listRandom.Sort (delegate(ArenaTopInfo a, ArenaTopInfo b) {
			if (a.rank > b.rank) {
				return -1;
			} else if (a.rank == b.rank) {
				return 0;
			} else {
				return 1;
			}
		});
		List<ArenaTopInfo> listRank = new List<ArenaTopInfo> ();
		for (int i = 0; i < listRandom.Count; i++) {
			if (i >= poss.Count)
				break;
			
			listRank.Add (listRandom [i]);
			// Effects are hidden here and turned back on by LoadArenaModel once the models exist.
			fxGoList[i].gameObject.SetActive(false);
			rankTips [i].Init (listRandom [i], this);
		}
		StartCoroutine(LoadArenaModel(listRank));
	}
	
	
	IEnumerator LoadArenaModel(List<ArenaTopInfo> rlist)
	{
		// Spawns one model per frame to spread the instantiate cost, then re-enables the matching
		// effects after one more frame.
		yield return new WaitForEndOfFrame();
		List<GameObject> golist = new List<GameObject>();

		for (int i = 0; i < rlist.Count; i++) {
			yield return new WaitForEndOfFrame();

			GameObject go = SetModel (rlist [i], poss [i]);
		}
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < rlist.Count; i++) {
			fxGoList[i].gameObject.SetActive(true);								
		}
	}
	
	//显示排行榜人员
	List<ArenaTopInfo> topRankList;
	
	public void GetTopList (List<ArenaTopInfo> list)
	{
		// Cached so later clicks on the top panel skip the server request.
		topRankList = list;
		for (int i = 0; i < list.Count; i++) {
			Debug.LogError("top:"+i+"name"+list[i].name);
			if (i >= topPoss.Count)
				break;
			
			SetModel (list [i], topPoss [i]);
			topRankTips [i].Init (list [i], this, true);
		}
		currPanel.SetActive (false);
		topPanel.SetActive (true);
	}
	
	//显示3D人物模型
	public GameObject SetModel (ArenaTopInfo ati, Transform t)
	{
		// Model path is "M" + head, plus "S" + suit when a suit is set. For example, head 3 with
		// suit 2 gives "M3S2".
		string str = string.Empty;
		if(ati.suit != 0)
		{
			str = "M" + ati.head + "S" + ati.suit;
		}
		else
		{
			str = "M" + ati.head;
		}
		
		string urlStr = "GamePrefab/CharactorModel/";
		GameObject go = UIManager.instance.Load (urlStr + str);
		if (go != null) {
			// Clears the anchor's previous model before parenting the new one at its local origin.
			GameTool.DeletChild (t);
			GameObject goo = GameObject.Instantiate (go) as GameObject;
			goo.transform.parent = t;
			goo.transform.localPosition = Vector3.zero;
			goo.transform.localRotation = Quaternion.identity;
			goo.transform.localScale = Vector3.one;
		}
		else {
			Debug.Log("没有对应模型："+str);
		}
		// Returns the loaded prefab rather than the spawned copy, and null if loading failed.
		return go;
	}
	
	//查看队伍信息
	public void ShowTeamInfo (ArenaTopInfo ati)
	{
		teamName.text = ati.name;
		teamNum.text = ati.level + "\n" + ati.totalFighting + "\n" + ati.rank + "\n" + ati.vipLevel;
		// The grid is cleared first so repeated views do not stack head items.
		GameTool.DeleteGridChild(headGrid.gameObject);
		foreach (TinyPlayerRole tpr in ati.roles) {
			GameObject go = NGUITools.AddChild (headGrid.gameObject, headItem);
			ArenaHeadItem ahi = go.GetComponent<ArenaHeadItem> ();
			ahi.Init (tpr);
			go.SetActive (true);
		}
		headGrid.Reposition();
		teamInfoPanel.SetActive (true);
	}
	
	public void CloseTeamInfo ()
	{
		teamInfoPanel.SetActive (false);
	}
	
	//显示兑换界面
	public void ShowExchangePanel ()
	{
		ReqExchangeMall req = new ReqExchangeMall ();
		req.QueryArenaList (GetArenaMall);
	}
	
	//刷新兑换货物
	public void ResfreshedArenaMall (List<int> list)
	{
		Debug.LogError("ResfreshedArenaMall");
		// Reuses the current goods list and only replaces which items are marked bought.
		GetArenaMall(mallList, list);
	}
	
	//获得兑换物品
	List<Mall> mallList = new List<Mall> ();
	
	public void GetArenaMall (List<Mall> list, List<int> boughtList)
	{
		mallList = list;
		// Destroy takes effect at the end of the frame, so the old items are detached to keep them
		// out of Reposition.
		GameTool.DeleteGridChild(goodsGrid.gameObject);
		
		foreach (Mall m in list) {
			GameObject go = NGUITools.AddChild (goodsGrid.gameObject, goodsItem);
			ArenaGoodsItem agi = go.GetComponent<ArenaGoodsItem> ();
			agi.Init (m, this, boughtList);
			go.SetActive (true);
		}
		goodsGrid.Reposition();
		exchangePanel.SetActive (true);
		// Refreshes the score label, which the shop display depends on.
		SetLabels ();
	}
	
	//刷新竞技场商品
	public void RefreshAreanGoods()
	{
		GlobalManager.instance.messageController.Show("刷新","花费" + 50 + "苹果币刷新",()=>
		{
			ReqExchangeMall req = new ReqExchangeMall ();
			req.RefreshArena (ResfreshedArenaMall);
		});
	}
	
	//关闭兑换界面
	public void CloseExchangePanel ()
	{
		exchangePanel.SetActive (false);
	}
	
	//显示战斗回访
	void GetBattleRecode (List<PvpArenaRecord> list)
	{
		// With no records, only the empty notice shows and the red-point flag is left untouched.
		if (list == null || list.Count < 1) {
			NoRecodePnael.SetActive(true);
			battleRecodePanel.SetActive (true);
			return;
		}
		NoRecodePnael.SetActive(false);
		UserInstance.instance.RedPoint.hasNewArenaRecord = 0;
		foreach (PvpArenaRecord par in list) {
			GameObject go = NGUITools.AddChild (battleRecodeGrid.gameObject, battleRecodeItem);
			go.SetActive (true);
			ArenaBattleRecodeItem abri = go.GetComponent<ArenaBattleRecodeItem> ();
			abri.Init (par, this);
		}
		battleRecodeGrid.Reposition();
		battleRecodePanel.SetActive (true);
	}
	
	//关闭战斗回访
	public void CloseBattleRecode ()
	{
		UserInstance.instance.RedPoint.hasNewArenaRecord = 0;
		arenaRecord.SetRedPoint (UserInstance.instance.RedPoint.hasNewArenaRecord == 1 ? true : false);
		battleRecodePanel.SetActive (false);
		// Each item is removed from the grid before Destroy so the following Reposition ignores it
		// within this frame.
		foreach (Transform child in battleRecodeGrid.transform) {
			battleRecodeGrid.RemoveChild (child);
			Destroy (child.gameObject);
		}
		battleRecodeGrid.Reposition();
	}
	
	//显示竞技界面奖励
	public void OpenAward ()
	{
		awardPanel.SetActive (true);
	}
	
	public void CloseAward ()
	{
		awardPanel.SetActive (false);
	}
	
	
	public GameObject awardPanel;
	public UILabel currAwardGem;
	public UILabel currAwardApple;
	public UILabel bestRank;
	public UILabel currRank;
	public GameObject awardGrid;
	public GameObject awardItem;
	
	//初始化列表
	public void InitAward () {
		
		//找到该表所有行
		var list = from a in XmlSysConfig.FuncMall where a.Key.Contains("ARENA_RANK_AWARD-") select a;
		// Holds the previous key's number so bracket labels read "(previous + 1)-current". For
		// example, keys 10 then 50 give "11-50". This relies on the entries arriving in ascending
		// order.
		int beginId = 0;
		
		foreach (KeyValuePair<string, FuncMall> pair in list.ToList()) {
			
			// 获得奖励文本列表
			List<Award> str = GoodsAttribute.stringToAwardList(pair.Value.extra);
			
			if(str == null || str.Count < 2)
				continue;
			
			// 获得常量ID
			int tempId = int.Parse(pair.Key.Substring("ARENA_RANK_AWARD-".Length));
			
			// 排名文本
			string rankString = string.Empty;
			if (tempId <= 10) {
				rankString = tempId.ToString();
			}
			else
				rankString = (beginId + 1) + "-" + tempId;
			
			
			// 实例化
			GameObject go = NGUITools.AddChild (awardGrid, awardItem);
			go.SetActive(true);
			
			go.transform.FindChild("rank").GetComponent<UILabel>().text = "第" + rankString + "名";
			go.transform.FindChild("rank").GetComponent<UILabel>().MakePixelPerfect();
			go.transform.FindChild("gem").GetComponent<UILabel>().text = "X" + str[0].num.ToString();
			go.transform.FindChild("apple").GetComponent<UILabel>().text = "X" + str[1].num.ToString();
			
			
			
			beginId = tempId;
		}
	}
	
	List<ArenaTopInfo> cacheArenaList;
	float exchangeTime;
	//点击刷新
	public void OnClickBatch ()
	{
		// An active countdown label means a cooldown is running, so the click offers to clear it.
		// Otherwise a new server search runs only after 10 seconds since the last fetch; before
		// that the cached list is reshuffled.
		if(label_Time.gameObject.active)
		{
			ClearTime();
		}
		else if (Time.time - exchangeTime > 10) {
			ReqBattleArena req = new ReqBattleArena ();
			req.Search (GetArenaTop);
		}
		else {
			RandomChange ();
		}
	}
	
	//点击排名
	public void OnClickRank ()
	{
		UIManager.instance.NextMoudleForNewWin(new RankListController(2));
	}
	
	//点击战斗信息
	public UIButton arenaRecord;
	public void OnClickWarRecord ()
	{
		ReqPvpRecord req = new ReqPvpRecord ();
		req.QueryArenaRecord (GetBattleRecode, 0);
	}
	
	//点击兑换
	public void OnClickExchange ()
	{
		ShowExchangePanel ();
	}
	
	//点击显示第一
	public void OnClickShowTopPanel ()
	{
		// The top three are requested once and afterwards only shown from cache.
		if (topRankList == null) {
			ReqRank rr = new ReqRank ();
			rr.ArenaRankTop3 (GetTopList);
		}
		else {
			currPanel.SetActive (false);
			topPanel.SetActive (true);
		}
	}
	
	//点击显示本队
	public void OnClickShowCurrPanel ()
	{
		currPanel.SetActive (true);
		topPanel.SetActive (false);
	}
	
	//购买挑战
	public void ShowBuy ()
	{
		GlobalManager.instance.messageController.Show(string.Empty,"Your challenge is not enough, you can get more challenges by increasing your VIP.",()=>
		                                              {
			UIManager.instance.NextMoudle(new ChargeAndVIPController());
		});
	}
	
	public void CloseBuy ()
	{
		buyPanel.SetActive (false);
	}
	
	//点击购买

	public void OnClikcBuy ()
	{
		ReqBattleArena req = new ReqBattleArena ();
		// Buys a single extra challenge; Buy then stores the returned daily info.
		req.BuyBattleCount (Buy,1);
	}
	
	void Buy (bool flag, DailyInfo di)
	{
		if (flag) {
			// Replacing the shared daily info makes SetLabels recompute the remaining challenges
			// and purchase counts.
			UserInstance.instance.DailyInfo = di;
			SetLabels ();
		}
	}
	
	public GameObject currPanel;
	public GameObject topPanel;
	public GameObject currRolesGo;
	public GameObject topRolesGo;
	public GameObject buyPanel;
	public GameObject VipMessage;
	
	public UILabel label_MyRankNum;
	public UILabel label_MyName;
	public UILabel label_MyNum;
	public UILabel label_MyFight;
	
	public List<Transform> poss;
	public Transform myPos;
	public List<ArenaRankItem> rankTips;
	
	public UISprite batchText;
	public UIButton btnBatch;
	public UILabel label_Time;
	
	public List<Transform> topPoss;
	public List<ArenaRankItem> topRankTips;
	
	public UILabel label_BuyTip;
	
	public UILabel teamName;
	public UILabel teamNum;
	public UIGrid headGrid;
	public GameObject headItem;
	public GameObject teamInfoPanel;
	
	public GameObject exchangePanel;
	public UILabel candyIcon;
	public GameObject goodsItem;
	public UIGrid goodsGrid;
	
	public UILabel nextTime;
	/// <summary>
	/// Reset hours in ascending order; SetLabels depends on this order to find the next one.
	/// </summary>
	private List<int> timeList = new List<int>{12,18,21};

	public UIGrid battleRecodeGrid;
	public GameObject battleRecodeItem;
	public GameObject battleRecodePanel;
	public GameObject NoRecodePnael;
	
	public ArenaTopInfo ourAti;

	public Camera roleCamra;
	public Camera topCamra;

	public List<GameObject> fxGoList;

	public void OnClickLookTeam()
	{
		OnClickShowCurrPanel ();
		GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo(ourAti.playerId);
	}

	public void OpenLookVip()
	{
		VipMessage.SetActive(true);
	}
	
	public void NotLookVip()
	{
		VipMessage.SetActive(false);
	}
	
	public void LookVip()
	{
		UIManager.instance.NextMoudle(new ChargeAndVIPController());
		NotLookVip ();
	}

	/// <summary>
	/// Unsubscribes from the global events so they stop calling into this destroyed view, stops any
	/// model-loading coroutine, and clears the static guide handle.
	/// </summary>
	private void OnDestroy() {

		GlobalManager.instance.eventController.PushPlayerInfoEvent -= GetPlayerInfo;
		GlobalManager.instance.eventController.PushDailyInfoEvent -= GetDailyInfo;
		StopAllCoroutines();
		//新手引导
		guiderArenaView = null;
	}
	
	public override void ClickBack ()
	{
		// The role model roots are destroyed before the base back handling closes the view.
		Destroy(currRolesGo);
		Destroy(topRolesGo);
		base.ClickBack();
	}
}
