/*
 * Holds the logged-in player's client state behind a lazily created singleton, plus static flags
 * for mail, missions and achievements. Server data arrives through UserData, SetPlayerGuide and
 * playerExtra. Methods here derive red-point flags, cached packs, fighting power and pet data from
 * that data. Guide progress is delegated to a PlayerGuiderInstance, which SetPlayerGuide and
 * CheckSubGuide drive. Many members read playerExtra or DailyInfo directly, so they expect login
 * data to be loaded first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UserInstance {
	private static UserInstance _instance = null;
	public static bool isLogin = false;
	public static List<Mail> MailData = new List<Mail> ();
	public static bool isRefreshOpponentList = false;
	public static BattleField BATTLE_FIELD = null;
	public static bool isShowActivity = false;
	private static bool _isNewMail = false;
	private static bool isHaveNewAchievement = false;
	public static List<int> newAchievementList = new List<int> ();
	public float soundVolume = 1f;
	public float battleSpeed = 1f;

	public List<Mail> mailList;

	public int CURR_GATEID;

	public int CURR_MODEL;

	public GameWorldConfig gameWorldConfig;

	public UserData USER_DATA;

	public long BattleId;

	private PlayerGuiderInstance _guider;

	private PlayerGuide _localPlayerGuideMirror;

	public PlayerExtend extra;

	public PlayerExtra playerExtra;

	public Player OldPlayerData;

	public SysConfig SYS_CONFIG;

	public GuiderInfoLinked guiderCurrent;

	public RedPoint RedPoint = new RedPoint ();

	public UserConfig userConfig = new UserConfig ();

	public List<RoleRedPoint> RoleRedPoint;

	public static UserInstance instance {
		get {
			if (_instance == null) {
				_instance = new UserInstance ();
			}
			return _instance;
		}
	}

	public static UserData UserData {
		get {
			return instance.USER_DATA;
		}
		set {
			isLogin = value != null;
			instance.USER_DATA = value;
		}
	}

	/// <summary>
	/// Drops the singleton, so the next access builds a fresh one with a new guider. Static fields
	/// such as isLogin and MailData keep their values.
	/// </summary>
	public static void Reset ()
	{
		_instance = null;
	}

	public DailyInfo DailyInfo {
		get {
			if (playerExtra != null) {
				return playerExtra.dailyInfo;
			}
			return null;
		}
		// Storing new daily info recomputes the lucky-draw and arena red points. Both updates read
		// DailyInfo and playerExtra, so this setter expects playerExtra to exist.
		set {
			if (playerExtra != null) {
				playerExtra.dailyInfo = value;
			}
			this.UpdateTenLuckyDrawRedPoint ();
			this.UpdateArenaRedPoint ();
		}
	}

	public PlayerCareer PlayerCareer {
		get {
			if (playerExtra != null) {
				return playerExtra.career;
			}
			return null;
		}
		set {
			if (playerExtra != null) {
				playerExtra.career = value;
			}
		}
	}

	public static PlayerGuiderInstance Guider {
		get {
			if (instance._guider == null) {
				instance._guider = new PlayerGuiderInstance ();
			}
			return instance._guider;
		}
	}

	public PlayerGuide LocalPlayerGuideMirror {
		get {
			return this._localPlayerGuideMirror;
		}
	}

	/// <summary>
	/// Order matters here. Init records the saved step as the start step. Next then maps it to its
	/// key step in the guide list, or resets the position to -1/-1.
	/// </summary>
	public void SetPlayerGuide (PlayerGuide pg)
	{
		this._localPlayerGuideMirror = pg;
		Guider.Reset ();
		Guider.Init (pg);
		Guider.Next (pg.bigStep, pg.smallStep);
	}

	public RoleRedPoint GetRoleRedPoint (int roleId)
	{
		// The red-point list is built on first use. A roleId with no matching fighter gives null.
		if (this.RoleRedPoint == null) {
			this.ReloadRedPoint (true);
		}
		return this.RoleRedPoint.Find ((RoleRedPoint a) => {
						return a.role.roleId == roleId;
					});
	}

	public void ReloadRedPoint (bool forceReload)
	{
		if (this.RoleRedPoint == null || forceReload) {
			this.RoleRedPoint = new List<RoleRedPoint> ();
			// Each fighter in Global.playerExtra gets one entry, with its four red-point kinds
			// computed up front.
			foreach (PlayerRole role in Global.playerExtra.fighters) {
				RoleRedPoint rr = new RoleRedPoint ();
				rr.role = role;
				rr.UpdateHenshinRedPoint ();
				rr.UpdateChangelifeRedPoint ();
				rr.UpdateEquipRedPoint ();
				rr.UpdateSkillRedPoint ();
				this.RoleRedPoint.Add (rr);
			}
		}
	}

	public static bool sound {
		get {
			// PlayerPrefs.GetInt returns 0 for a missing key. So on the very first read, sound is
			// switched on by storing sysSound as 1 and marking soundFirstTime.
			int soundFirstTime = PlayerPrefs.GetInt ("soundFirstTime");
			if (soundFirstTime == 0) {
				PlayerPrefs.SetInt ("sysSound", 1);
				PlayerPrefs.SetInt ("soundFirstTime", 1);
			}
			int sound = PlayerPrefs.GetInt ("sysSound");
			return sound == 0 ? false : true;
		}
		set {
			PlayerPrefs.SetInt ("sysSound", value ? 1 : 0);
			GlobalManager.instance.eventController.sendSoundChangeEvent ();
		}
	}

	public static bool isNewMail {
		get {
			return _isNewMail;
		}
		set {
			_isNewMail = value;
			// Only a true value pushes the new-mail event; setting false just clears the flag.
			if (_isNewMail == true) {
				GlobalManager.instance.eventController.sendPushNewMail ();
			}
		}
	}

	public static bool IsHaveNewAchievement {
		get {
			return isHaveNewAchievement;
		}
		set {
			isHaveNewAchievement = value;
		}
	}

	private static bool _isNewMission;

	public long Delta_T;

	public int totalFighting;

	public bool totalFightingCacheOK = false;

	int oldTotalFighting = 0;

	int curTotalFighting = 0;

	public bool isFirstGetFighting;

	public bool isLoading = false;

	public static bool isNewMission {
		get {
			return _isNewMission;
		}
		set {
			_isNewMission = value;
		}
	}

	public static PlayerRole MyRole (int roleId)
	{
		if (instance.playerExtra == null) {
			return null;
		}
		return instance.playerExtra.fighters.Find ((PlayerRole a) => {
						return a.roleId == roleId;
					});
	}

	public static List<PlayerRole> OnBattleRoles ()
	{
		PlayerDefaultRole defaultRole = instance.playerExtra.playerDefaultRole;
		List<int> rids = defaultRole.rIds;
		List<PlayerRole> pr = instance.playerExtra.fighters.FindAll ((PlayerRole a) => {
			return rids.Contains (a.roleId);
		});
		return pr;
	}
	public static TalkPlayerInfo ParsePlayerInfo (string s)
	{
		// Expects the seven comma-separated fields written by the Gen methods below, in the order
		// playerId, faceLevel, vipLevel, userLevel, groupId, headIco, sex. Null input, or fewer
		// than two parts, gives null.
		if (s == null) {
			return null;
		}
		string[] ss = s.Split (',');
		TalkPlayerInfo tpi = new TalkPlayerInfo ();
		if (ss.Length < 2) {
			return null;
		}
		tpi.playerId = long.Parse (ss [0]);
		tpi.faceLevel = int.Parse (ss [1]);
		tpi.vipLevel = int.Parse (ss [2]);
		tpi.userLevel = int.Parse (ss [3]);
		tpi.groupId = long.Parse (ss [4]);
		tpi.headIco = int.Parse (ss [5]);
		tpi.sex = int.Parse (ss [6]);
		return tpi;
	}

	public static string GenSelfTalkPlayerInfo ()
	{
		// Uses group id 1 by default.
		return GenSelfTalkPlayerInfo (1L);
	}

	public static string GenSelfTalkPlayerInfo (long groupId)
	{
		UserData ud = instance.USER_DATA;
		if (ud != null) {
			return ud.playerId + "," + ud.faceLevel + "," + ud.vipLevel + "," + ud.level + "," + groupId + "," + ud.head + "," + ud.sex;
		}
		// With no user data loaded, this returns an empty string instead of a field list.
		return string.Empty;
	}

	public static string GenTalkPalyerInfo (TalkPlayerInfo tpi)
	{
		Log.i ("tpi.headIco:" + tpi.headIco);
		return tpi.playerId + "," + tpi.faceLevel + "," + tpi.vipLevel + "," + tpi.userLevel + "," + tpi.groupId + "," + tpi.headIco + "," + tpi.sex;
	}

	public static string GenUserSpeakPlyerInfo (PlayerTalkInfo pti)
	{
		// The group id slot is always written as 0 here.
		return pti.playerId + "," + pti.faceLevel + "," + pti.vipLevel + "," + pti.level + "," + 0 + "," + pti.headIco + "," + pti.sex;
	}

	public void UpdateTenLuckyDrawRedPoint ()
	{
		long ct = GetServerTime ();
		// Each remaining wait is the free time minus GetServerTime, cast to int. The normal free
		// draw lights up once its wait is zero or less and fewer than 5 normal draws have been
		// used.
		int normalTimeout = (int)(UserInstance.instance.DailyInfo.normalOneFreeTime - ct);
		if (normalTimeout <= 0 && UserInstance.instance.DailyInfo.normalOneNum < 5) {
			UserInstance.instance.RedPoint.hasNormalOneFreeTime = true;
		} else {
			UserInstance.instance.RedPoint.hasNormalOneFreeTime = false;
		}
		int premiumTimeout = (int)(UserInstance.instance.playerExtra.lastingInfo.premiumOneFreeTime - ct);
		if (premiumTimeout <= 0) {
			UserInstance.instance.RedPoint.hasPremiumOneFreeTime = true;
		} else {
			UserInstance.instance.RedPoint.hasPremiumOneFreeTime = false;
		}
	}

	public long GetServerTime ()
	{
		// The draw check compares this value directly with the free times, while the arena check
		// divides it by 1000 to match waitTime.
		return UserInstance.instance.Delta_T + GameTool.TimeStamp () * 1000;
	}

	public void UpdateArenaRedPoint ()
	{
		long waitTime = this.DailyInfo.dailyArenaInfo.waitTime - GetServerTime () / 1000;
		var define = XmlSysConfig.ChallengeDefineList.Find ((ChallengeDefine a) => {
			return a.gateId == 0;
		});
		// The arena requires the enterLimit of the challenge defined for gate 0, or level 10 when
		// no such definition exists. For example, enterLimit 15, count 2 of 5, no wait left and
		// level 16 lights the arena point.
		int level = 10;
		if (define != null) {
			level = define.enterLimit;
		}
		if (this.DailyInfo.dailyArenaInfo.count < this.DailyInfo.dailyArenaInfo.countMax && waitTime <= 0 && UserData.level >= level) {
			UserInstance.instance.RedPoint.hasBattleArenaCan = true;
		} else {
			UserInstance.instance.RedPoint.hasBattleArenaCan = false;
		}
	}

	public void UpdateArenaRedPointOnUpgrade (Player player)
	{		
		var define = XmlSysConfig.ChallengeDefineList.Find ((ChallengeDefine a) => {
			return a.gateId == 0;
		});
		int level = 10;
		if (define != null) {
			level = define.enterLimit;
		}
		// This path can only switch the arena point on, and it checks level alone; clearing the
		// point is left to UpdateArenaRedPoint.
		if (player.level >= level) {
			UserInstance.instance.RedPoint.hasBattleArenaCan = true;
		}
	}
	public Queue<List<string>> UserSpeakContent = new Queue<List<string>> ();
	public List<LocalNotice> EventNoticeList = new List<LocalNotice> ();
	public List<LocalNotice> BroadcastNotice = new List<LocalNotice> ();

	public Dictionary<int, Pack> packCache = new Dictionary<int, Pack> ();

	public Pack GetPack (int goodsId)
	{
		Pack pack = null;
		bool existed = packCache.TryGetValue (goodsId, out pack);
		// A cached pack is looked up again when it is absent or its count is 0. The lookup result
		// is written back to the cache, even when it is null.
		if (pack == null || pack.goodsCount == 0) {
			Pack realFound = playerExtra.packList.Find ((Pack a) => {
				return a != null && a.goodsId == goodsId;
			});				
			packCache [goodsId] = realFound;
			pack = realFound;
		}
		return pack;
	}

	public int GetTotalFighting ()
	{
		// The total is recomputed on every call while totalFightingCacheOK is false; this method
		// never sets that flag itself.
		if (!this.totalFightingCacheOK) {
			PlayerDefaultRole defaultRole = playerExtra.playerDefaultRole;
			this.totalFighting = PlayerRoleInfo.FindAllFighting (defaultRole);
		}
		return totalFighting;
	}

	public void SetFightingText () {
		PlayerDefaultRole defaultRole = playerExtra.playerDefaultRole;		
		// The first call only records the current total as the baseline and shows no popup.
		if (this.isFirstGetFighting) {
			oldTotalFighting = PlayerRoleInfo.FindAllFighting (defaultRole);
			curTotalFighting = PlayerRoleInfo.FindAllFighting (defaultRole);
			isFirstGetFighting = false;
			return;
		}
		curTotalFighting = PlayerRoleInfo.FindAllFighting (defaultRole);		
		if (oldTotalFighting != curTotalFighting) {
			// The popup shows the old total and the change; for example, going from 1000 to 1200
			// shows 1000 and +200. During battle the baseline is kept, so the change is shown on a
			// later call made outside battle.
			if (BattleView.ins == null) {
				GlobalManager.instance.fightingPowerTextController.Show (oldTotalFighting, curTotalFighting - oldTotalFighting);
				oldTotalFighting = curTotalFighting;
			}
		}
	}

	public PlayerDefaultRole TempPlayerDefaultRole ()
	{
		// Roles picked in an open pre-fight view take precedence over the saved default lineup.
		if (PreFightView.Instance != null && PreFightView.Instance.joinRoles != null) {
			return PreFightView.Instance.joinRoles;
		}
		return instance.playerExtra.playerDefaultRole;
	}

	List<PetRoleData> _petData;
	public List<PetRoleData> petData {
		get {
			// Built once from playerExtra.petList on first read, so later changes to petList do
			// not appear in this list.
			if (_petData == null) {
				_petData = new List<PetRoleData> ();
				List<PlayerPet> petList = instance.playerExtra.petList;
				for (int i = 0; i < petList.Count; i++) {
					PetRoleData p = new PetRoleData (petList [i]);
					_petData.Add (p);
				}					
			}
			return _petData;
		}
	}

	public List<FunctionBtn> funcBtnList = new List<FunctionBtn> ();

	public int prefChargeLevel;

	public static void CheckSubGuide (int module)
	{
		// For each sub-guide module id, AfterNext is set to write a small step back into that
		// module's field of the local guide mirror, and Next starts from the stored value. The
		// arena module is skipped once its value reaches 30. Any other module clears AfterNext,
		// which also turns off the small-step rounding in Next.
		PlayerGuide pg = UserInstance.instance.LocalPlayerGuideMirror;
		if (module == 10) {
			Guider.AfterNext = (int smallStep) => {
				pg.dollhouse = smallStep;
			};
			Guider.Next (10, pg.dollhouse);
		} else if (module == 14) {
			Guider.AfterNext = (int smallStep) => {
				pg.houseItem = smallStep;
			};
			Guider.Next (14, pg.houseItem);
		} else if (module == 28) {
			Guider.AfterNext = (int smallStep) => {
				pg.combine = smallStep;
			};
			Guider.Next (28, pg.combine);
		} else if (module == 34) {
			Guider.AfterNext = (int smallStep) => {
				pg.relation = smallStep;
			};
			Guider.Next (34, pg.relation);			
		} else if (module == 26) {
			if (pg.arena >= 30) {
				return;
			}
			Guider.AfterNext = (int smallStep) => {
				pg.arena = smallStep;
			};
			Guider.Next (26, pg.arena);
		}
		else if (module == 23) {
			Guider.AfterNext = (int smallStep) => {
				pg.goldFb = smallStep;
			};
			Guider.Next (23, pg.goldFb);

		} else if (module == 24) {
			Guider.AfterNext = (int smallStep) => {
				pg.expFb = smallStep;
			};
			Guider.Next (24, pg.expFb);
		} else if (module == 25) {
			Guider.AfterNext = (int smallStep) => {
				pg.starFb = smallStep;
			};
			Guider.Next (25, pg.starFb);
		} else if (module == 16) {
			Guider.AfterNext = (int smallStep) => {
				pg.radar = smallStep;
			};
			Guider.Next (16, pg.radar);
		} else {
			Guider.AfterNext = null;
		}
	}
}
