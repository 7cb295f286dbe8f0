/*
 * Drives one card in the challenge list. Init fills the icon, title and status text from a
 * ChallengeDefine, and locks the card behind a mask when the player's level is below enterLimit.
 * InitInfo picks the status line by module, and ChallengeView calls it again on reshow to refresh
 * counts and countdowns. EnterModule stores the gate id on the view's controller before opening
 * the module's screen, which lets ChallengeController jump back into it later.
 */
using System;
using UnityEngine;

public class ChallengeItem : MonoBehaviour
{

	private const string TagTeamBattle = "Teambattle";
	public UISprite mask;
	public UITexture bgIco;
	public UILabel title;
	public UISprite infoIco;
	public UILabel lockLevel;
	public ChallengeView challengeView;
	public ChallengeDefine cd;
	
	public UILabel info;

	public void Init (ChallengeDefine cd, ChallengeView challengeView)
	{
		this.cd = cd;
		this.challengeView = challengeView;

		bgIco.mainTextureLater = "UI/Challenge/" + cd.icon1;
		infoIco.spriteName = cd.icon2;
		infoIco.MakePixelPerfect ();

		title.text = cd.name;
		title.MakePixelPerfect ();
		InitInfo ();

		// Locked cards skip SetRedPoint, so no red point is set on them.
		if (UserInstance.UserData.level < cd.enterLimit) {
			info.text = "[87523e]" + cd.enterLimit + "级开启[-]";

			GetComponent<UIButton> ().enabled = false;
			mask.gameObject.SetActive (true);
		} else {
			SetRedPoint (cd);
		}
	}

	void SetRedPoint (ChallengeDefine cd)
	{
		// Team battle gets a red point only inside the matching window. Pk gets one when an arena
		// battle is available or hasNewArenaRecord equals 1. Every other case clears it.
		if (cd.module == TagTeamBattle) {//组队战
			if (TimeConfig.IsInTime (TimeConfig.StartMatchingDateTime.TimeOfDay, TimeConfig.EndMatchingDateTime.TimeOfDay)) {

				gameObject.GetComponent<UIButton> ().SetRedPoint (true);
				return;
			}
		}
		if (cd.module == "Pk") {//竞技
			if (UserInstance.instance.RedPoint.hasBattleArenaCan || UserInstance.instance.RedPoint.hasNewArenaRecord == 1) {
				gameObject.GetComponent<UIButton> ().SetRedPoint (true);
				return;
			}
		}
		gameObject.GetComponent<UIButton> ().SetRedPoint (false);
	}

	public void EnterModule ()
	{
		// Each branch stores gateId before navigating. A module other than these four does
		// nothing.
		if (cd.module == "Gold" || cd.module == "Exp") {
			challengeView.GetController ().currGateId = cd.gateId;

			GoldBattleController mc = new GoldBattleController ();
			
			mc.challengeDefine = cd;
			UIManager.instance.NextMoudle (mc);
							
		} else if (cd.module == "Pk") {
			challengeView.GetController ().currGateId = cd.gateId;


            ArenaController mc = new ArenaController();

			UIManager.instance.NextMoudle (mc);
		} else if (cd.module == "Starpve") {
			challengeView.GetController ().currGateId = cd.gateId;
			StarpveController mc = new StarpveController();
			
			UIManager.instance.NextMoudle (mc);
		} else if (cd.module == TagTeamBattle) {//组队战
			challengeView.GetController ().currGateId = cd.gateId;
			IntoTeamBattle ();
		}
	}

	public void OnClickHelp ()
	{
		challengeView.OpenHelp (cd);
	}

	public void InitInfo ()
	{
		switch (cd.module) {
		case "Pk":
			SetPkInfo ();
			break;
		case "Gold":
			SetGoldandExpInfo ("可挑战");
			break;
		case "Exp":
			SetGoldandExpInfo ("可挑战");
			break;
		case "Starpve":
			SetStarInfo ();
			break;
		case TagTeamBattle:
			SetTeamBattleInfo (UserInstance.instance.playerExtra.isApply);
			break;
		}


		if (UserInstance.UserData.level < cd.enterLimit) {
			info.text = "[87523e]" + cd.enterLimit + "级开启[-]";
			
			GetComponent<UIButton> ().enabled = false;
			mask.gameObject.SetActive (true);
		}
	}

	//金币试炼 经验试炼
	void SetGoldandExpInfo (string strInfo = "可挑战")
	{
		// A gate with no try record counts as zero tries. For example, timesLimit 3 and tryTime 3
		// give a count of 0, shown as "0/3" with the red colour tag used for count <= 0.
		GateTry gt = UserInstance.instance.DailyInfo.careerTry.Find (a => a.gateId == cd.gateId);
		int tryTime = 0;
		if (gt != null) {
			tryTime = gt.tryTime;
		}
		int count = cd.timesLimit - tryTime;

		info.text = "[87523e]" + strInfo + "[-] ";

		if (count <= 0) {
			info.text += "[ed2e2e]" + count + "[-]";
		} else {
			info.text += "[87523e]" + count + "[-]";
		}

		info.text += "[87523e]/" + cd.timesLimit + "[-]";
	}

	void SetStarInfo ()
	{
		int times = UserInstance.instance.DailyInfo.turnCardCount;
		// The cap is fixed at 15 flips a day, so 4 flips show as "11/15".
		int count = 15 - times;
		info.text = "[87523e]可翻牌 [-] ";
		
		if (count <= 0) {
			info.text += "[ed2e2e]" + count + "[-]";
		} else {
			info.text += "[87523e]" + count + "[-]";
		}
		
		info.text += "[87523e]/" + 15 + "[-]";
	}


	void SetPkInfo ()
	{
		// Server time is divided by 1000 so it can be compared with waitTime. A positive result
		// means the player must still wait.
		long time = UserInstance.instance.DailyInfo.dailyArenaInfo.waitTime - UserInstance.instance.GetServerTime() / 1000;
		if (time > 0) {
			// The countdown sits on the card's own object and is reused across calls. OnOver
			// re-enters SetPkInfo, so when the wait ends the line switches to the remaining-count
			// form.
			TimerCountDown tc = gameObject.GetComponent<TimerCountDown> ();
			if (tc == null) {
				tc = gameObject.AddComponent<TimerCountDown> ();
			}
			tc.totalSeconds = (int)time;
			tc.OnChange = (ts, t) => {
				// Drops the first three characters of ts's string form, so a value shown as
				// 00:04:59 becomes 04:59.
				info.text = "[ed2e2e]" + ts.ToString().Substring(3) + "[-]   [87523e]后可挑战[-]";
			};
			tc.OnOver = SetPkInfo;
		} else {
			info.text = "[87523e]可挑战[-]   ";
			// The daily cap is 5 plus the arenaBattleCount of the VIP row matching the player's
			// VIP level, and stays 5 if no row matches. For example, a bonus of 2 with 3 battles
			// used shows "4/7". A count of zero or less is printed as 0.
			VipConst vc = XmlSysConfig.VipConst.Find (a => a.vipLevel == UserInstance.UserData.vipLevel);
			int total = 5;
			if (vc != null) {
				total += vc.arenaBattleCount;
			}
			int count = total - UserInstance.instance.DailyInfo.dailyArenaInfo.count;
			if (count <= 0) {
				info.text += "[ed2e2e]0[-]";
			}else{
				info.text += "[87523e]" + count + "[-]";;
			}
			info.text += "[87523e]/" + total;
		}
	}

	void SetTeamBattleInfo (bool isJoin)
	{
		long time;
		TimerCountDown tc;
		TimeSpan ts;
		// There are three windows. During matching, a countdown runs to the match end. During
		// sign-up, registered players count down to the match start while others see the apply
		// hours. Outside both, sign-up is shown as closed.
		if (TimeConfig.IsInTime (TimeConfig.StartMatchingDateTime.TimeOfDay, TimeConfig.EndMatchingDateTime.TimeOfDay)) {
			ts = TimeConfig.EndMatchingDateTime - TimeConfig.GetServerTime ();
			time = (long)ts.TotalSeconds;
			tc = ShowCountdown ("[87523e]剩余[ed2e2e]", "[87523e]结束比赛", time);
			tc.OnOver = delegate() {
				info.text = "[87523e]可在[ed2e2e]" + UserInstance.instance.playerExtra.pvpMatchApplyStart + "-" + UserInstance.instance.playerExtra.pvpMatchApplyEnd + "[87523e]报名";
			};
		} else if (TimeConfig.IsInTime (TimeConfig.StartJoinDateTime.TimeOfDay, TimeConfig.EndJoinDateTime.TimeOfDay)) {
			//报名时间内
			if (isJoin) {
				ts = TimeConfig.StartMatchingDateTime - TimeConfig.GetServerTime ();
				tc = ShowCountdown ("[87523e]剩余[ed2e2e]", "[87523e]进入比赛", (long)ts.TotalSeconds);
				tc.OnOver = delegate() {
					// Once the pre-match countdown ends, a second countdown runs for the full
					// matching length, from start time to end time.
					long timeToEnd = (long)(TimeConfig.EndMatchingDateTime - TimeConfig.StartMatchingDateTime).TotalSeconds;
					if (timeToEnd > 0) {
						tc = ShowCountdown ("[87523e]剩余[ed2e2e]", "[87523e]结束比赛", timeToEnd);
					} else {
						info.text = "[87523e]可在[ed2e2e]" + UserInstance.instance.playerExtra.pvpMatchApplyStart + "-" + UserInstance.instance.playerExtra.pvpMatchApplyEnd + "[87523e]报名";
					}
				};
			} else {
				info.text = "[87523e]可在[ed2e2e]" + UserInstance.instance.playerExtra.pvpMatchApplyStart + "-" + UserInstance.instance.playerExtra.pvpMatchApplyEnd + "[87523e]报名";
				
			}
		} else {
			info.text = "[87523e]报名时间已截止";
		}
	}

	TimerCountDown ShowCountdown (string head, string tail, long time)
	{
		if (info == null) {
			return null;
		}
		// The countdown lives on the info label's object, not on the card, and is reused if
		// present. Each call replaces OnChange, so only the latest format is shown.
		TimerCountDown tc = info.gameObject.GetComponent<TimerCountDown> ();
		if (tc == null) {
			tc = info.gameObject.AddComponent<TimerCountDown> ();
		}
		tc.totalSeconds = (int)time;
		tc.OnChange = (ts, t) => {
			info.text = head + ts.ToString () + tail;
		};
		return tc;
	}

	//组队战
	void IntoTeamBattle ()
	{
		// Follows the same windows as SetTeamBattleInfo. During matching, only applied players
		// reach the matching screen; during sign-up, the sign-up screen opens; otherwise a toast
		// explains why.
		if (TimeConfig.IsInTime (TimeConfig.StartMatchingDateTime.TimeOfDay, TimeConfig.EndMatchingDateTime.TimeOfDay)) {
			if (UserInstance.instance.playerExtra.isApply) {
				UIManager.instance.NextMoudle (new TeamBattleMatchingController ());
			} else {
				GlobalManager.instance.msgToastController.Show ("比赛已经开始了哦，比赛结束后可进行下一场报名！");
			}
		} else if (TimeConfig.IsInTime (TimeConfig.StartJoinDateTime.TimeOfDay, TimeConfig.EndJoinDateTime.TimeOfDay)) {
			//报名时间内
			UIManager.instance.NextMoudle (new TeamBattleController ());
		} else {
			GlobalManager.instance.msgToastController.Show ("报名时间已截止");
		}
	}
}
