/*
 * Drives one opponent slot in the arena screen and reports back to the owning ArenaView. Init
 * fills the slot's labels from an ArenaTopInfo, and the click handlers use the stored record. A
 * challenge click first checks the shared daily arena state for a running cooldown. It then checks
 * the daily challenge limit before asking the server to start a fight. Cooldown clearing, purchase
 * prompts and VIP prompts are handed to the view. A successful fight request stores the battle
 * positions globally and switches to the PVP battle loader.
 */
using UnityEngine;

public class ArenaRankItem : MonoBehaviour
{
	public UILabel label_Num;
	public UILabel label_name;
	public UILabel topName;
	public UILabel topfight;
	public UILabel topLevel;

	ArenaTopInfo ati;
	ArenaView view;
	
	/// <summary>
	/// Challenger-slot form: rank and total fighting power share one label, separated by a line
	/// break.
	/// </summary>
	public void Init (ArenaTopInfo ati, ArenaView av)
	{
		this.ati = ati;
		view = av;
		label_Num.text = ati.rank + "\n" + ati.totalFighting;
		label_name.text = ati.name;
	}

	/// <summary>
	/// Top-three form: fills the separate top labels instead, with the level prefixed by "LV".
	/// </summary>
	public void Init (ArenaTopInfo ati, ArenaView av, bool isTop)
	{
		this.ati = ati;
		view = av;
		topName.text = ati.name;
		topfight.text = ati.totalFighting.ToString();
		topLevel.text = "LV" + ati.level;
	}

	public void OnClickLookTeamInfo ()
	{
		GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo(ati.playerId);
	}

	public void OnClickChallenge ()
	{
		// waitTime is in seconds, while GetServerTime is in milliseconds, hence the division; a
		// positive result is the cooldown still remaining.
		long ct = UserInstance.instance.DailyInfo.dailyArenaInfo.waitTime - UserInstance.instance.GetServerTime() / 1000;
		if (ct > 0) {
			// Only VIP level 3 and above may pay to skip the cooldown; lower levels are sent to
			// the VIP prompt instead.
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
				view.OpenLookVip();
			}
		}
		else {
			Fight ();
		}
	}
	
	private void ClearTimeCallBack(bool f)
	{
		// The view is updated first so the refresh button resets, and a fight starts only if the
		// clear succeeded.
		view.ClearTimeCallBack(f);
		if (f) {
			Fight ();
		}
	}
	
	private void Fight ()
	{
		DailyArenaInfo dni = UserInstance.instance.DailyInfo.dailyArenaInfo;
		int vipLevel = UserInstance.UserData.vipLevel;
		VipConst vcr = XmlSysConfig.VipConst.Find(delegate( VipConst a ){
			return a.vipLevel == vipLevel;
		});
		int vipNum = vcr.arenaBattleCount;
		// Allowed challenges are the daily maximum plus the VIP bonus, for example 5 + 2 = 7; at
		// or past that the purchase prompt opens.
		if (dni.count >= (dni.countMax + vipNum)) {
			view.ShowBuy ();
			return;
		}
		if (ati != null) {
			ReqBattleArena req = new ReqBattleArena ();
			req.StartFight (GetBattleField, ati.playerId);
		}
		else {
			GlobalManager.instance.messageController.Show("此人不存在");
		}
	}

	//新手引导专用
	public void GuiderPVPFight()
	{
		ReqGuide pveReq =new ReqGuide();
		pveReq.SetContext(StrictContext.GetDefault());
		pveReq.ArenaFight(GetBattleField);
	}
	
	/// <summary>
	/// Battle position data is stored statically before the loader runs, and gate id 0 marks a PVP
	/// fight rather than a stage.
	/// </summary>
	private void GetBattleField (BattlePosInfo bpi)
	{
		BattleInstance.PosInfo = bpi;
		BattleBeforeLoadingController bblc = new BattleBeforeLoadingController ();
		bblc.battleType = RoleExecuteType.PVP_PK;
		BattleInstance.instance.CURR_BATTLE_GATEID = 0;
		bblc.TurnBattle ();
	}
}
