/*
 * Detail panel for one battle record. InitView stores the record and lays out the panel: the
 * taller revenge layout with prices from ShowFuncMall when revenge is 1, and a shorter, lowered
 * layout otherwise. ShowMailContent fills the text and sets _otherPlayerId. OnEnable uses that id
 * to fetch the opponent's fighting power, so InitView must run before the object is activated. The
 * replay and revenge requests have callbacks that enter battle through
 * BattleBeforeLoadingController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RobDisplayMessage : MonoBehaviour {
	public UILabel lbTitle;
	public UILabel lbContent;
	public UILabel lbName;
	public UILabel lbPower;

	public UITexture textureIcon;

	public UISprite bg;
	public UISprite bgContent;
	public GameObject Revenge;
	public UILabel lbLockInfo;
	private PvpRecord _pvpRecord;
	/// <summary>
	/// Holds defendId for type-10 records and attackId otherwise. It is used for the power query
	/// and the head-icon click.
	/// </summary>
	private long _otherPlayerId;

	public UILabel percent10Cost;
	public UILabel percent20Cost;

	public void InitView(PvpRecord pv)
	{
		_pvpRecord = pv;
		UpdatePanel ();
	}
	
	void UpdatePanel()
	{
		if (_pvpRecord.revenge == 1)
		{
			transform.localPosition = Vector3.zero;
			Revenge.SetActive(true);
			bg.pivot = UIWidget.Pivot.Top;
			bg.height = 452;
			// The two paid revenge prices come from the REVENGE-1 and REVENGE-2 entries. A missing
			// entry leaves that label unchanged.
			FuncMall mall90 = XmlSysConfig.ShowFuncMall("REVENGE-1");
			if (mall90 != null)
			{
				percent10Cost.text = mall90.price.ToString();
			}
			FuncMall mall10 = XmlSysConfig.ShowFuncMall("REVENGE-2");
			if (mall10 != null)
			{
				percent20Cost.text = mall10.price.ToString();
			}
		}
		else
		{
			// Without revenge the panel sits 70 units lower and its background shrinks to 275.
			transform.localPosition = new Vector3(0,-70,0);
			Revenge.SetActive(false);
			bg.pivot = UIWidget.Pivot.Top;
			bg.height = 275;
		}
		ShowMailContent ();
		lbName.text = _pvpRecord.name;
		// With no texture assigned, the method stops before loading the head icon.
		if (textureIcon == null)
			return;
		string content = "Icos/BigHeadIco/" + _pvpRecord.head;
		textureIcon.mainTextureLater = content;
	}
	
	void OnEnable ()
	{
		// Started by name. It sends the power request and ends one frame later.
		StartCoroutine ("ReqFighting");
	}

	private void ShowMailContent()
	{
		// flag tells whether the record carries awards. Without awards, the body text says a lock
		// protected the item.
		bool flag = _pvpRecord.awardlist != null && _pvpRecord.awardlist.Count > 0;
		string extra = string.Empty;
		// extra is an item name wrapped in NGUI color tags. A numeric extra that parses to a
		// non-zero id is used first, and otherwise the first award's item fills it.
		if (_pvpRecord.extra != string.Empty)
		{
			int itemId = 0;
			int.TryParse (_pvpRecord.extra,out itemId);
			if (itemId != 0)
			{			
				extra = "[bc5864]" + Global.GetItemBaseById(itemId).name + "[-]";
			}
		}
		if (flag && extra == string.Empty)
		{
			extra = "[bc5864]" + Global.GetItemBaseById (_pvpRecord.awardlist [0].itemId).name + "[-]";
		}
		// Type 10 is written from the robbing side and any other type from the defending side.
		if (_pvpRecord.type == 10)
		{
			_otherPlayerId = _pvpRecord.defendId;
			if (_pvpRecord.result == 1)
			{
				lbTitle.text = "Challenge victory";
				lbContent.text = " [ffffff]You successfully robbed the player [bc5864]" +
					_pvpRecord.name + "[-] and obtained:" + extra;
				// A win with no awards replaces the body, shows the lock hint and sets the content
				// box to 109.
				if (!flag)
				{
					lbContent.text = " [ffffff]  Your robbing of player [bc5864]" + _pvpRecord.name + "[-] has failed,  and the other party blocked the " + extra + " with a lock.";
					lbLockInfo.text = "Reminder: Consume 1 lock to protect the debris";
					lbLockInfo.gameObject.SetActive(true);
					bgContent.height = 109;
				}
			}
			else if (_pvpRecord.result == 0)
			{
				lbTitle.text = "Challenge fails";
				lbContent.text = " [ffffff]Your robbing of player [bc5864]" + _pvpRecord.name + "[-] failed";
			}
		}
		else
		{
			_otherPlayerId = _pvpRecord.attackId;
			if (_pvpRecord.result == 1)
			{
				lbTitle.text = "Challenge victory";
				lbContent.text = " [ffffff]You successfully defended the [bc5864]" + _pvpRecord.name + "[-] player's offense and guarded " + extra;
			}
			else if (_pvpRecord.result == 0)
			{
				lbTitle.text = "Challenge fails";
				lbContent.text = " [ffffff]Your  " + extra +"  has been plundered by the player  [bc5864]" + _pvpRecord.name + "[-],and quickly recapture your belongings.";
				if (!flag)
				{
					lbContent.text = " [ffffff]You are attacked by [bc5864]" + _pvpRecord.name + "[-] , consuming 1 lock to protect your " + extra;
					lbLockInfo.text = "Reminder: You consume 1 protection lock and hold the item stubbornly";
					lbLockInfo.gameObject.SetActive(true);
					bgContent.height = 109;
				}
			}
		}
	}
	
	IEnumerator ReqFighting()
	{
		new ReqRank ().QueryInfo (GetPlayerfighting, _otherPlayerId);
		yield return null;
	}
	
	void GetPlayerfighting(OtherPlayer op)
	{
		lbPower.text = op.fighting.ToString ();
	}

	public void OnClickReplay()
	{
		new ReqPvpRecord ().Playback (Replay, _pvpRecord.id);   //_pvpRecord.id 战报Id
	}
	
	/// <summary>
	/// Stores the returned field and its positions in BattleInstance before the battle loads.
	/// </summary>
	private static void Replay(BattleField bf)
	{
        BattleInstance.Field = bf;
        BattleInstance.PosInfo = BattleInstance.CreatBattlePosInfo(bf);
        BattleBeforeLoadingController bbl = new BattleBeforeLoadingController();
        bbl.battleType = RoleExecuteType.PVP_REPLAY;
        bbl.TurnBattle();
	}

	public void OnClickHeadIcon()
	{
		GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo (_otherPlayerId);
	}

	public void CloseOnClick()
	{
		CancelInvoke ();
		gameObject.SetActive (false);
	}

	public void NormalRevenge()
	{
		ReqRevenge (0);
	}
	
	public void P1Revenge()
	{
		ReqRevenge (1);
	}
	
	public void P2Revenge()
	{
		ReqRevenge (2);
	}

	/// <summary>
	/// buff is 0 for plain revenge, and 1 or 2 for the two paid options priced from REVENGE-1 and
	/// REVENGE-2.
	/// </summary>
	void ReqRevenge(int buff)
	{
		new ReqBattleRob ().PvpRevenge (StartRob, _pvpRecord.id, buff);
	}

	/// <summary>
	/// On success stores the returned positions and loads the revenge battle. On failure shows a
	/// message.
	/// </summary>
	private static void StartRob(bool flag, BattlePosInfo bpi)
	{
		if (flag)
		{
            BattleInstance.PosInfo = bpi;
            BattleBeforeLoadingController bbl = new BattleBeforeLoadingController();
            bbl.battleType = RoleExecuteType.PVP_REV;
            bbl.TurnBattle();
		}
		else
		{
			GlobalManager.instance.messageController.Show("该物品已经被玩家使用！");
		}
	}
}
