/*
 * Shows the first-recharge reward panel and lets the player claim it. InitView queries the award
 * list; its callback finds the role award, fills the award slots, and sets the charge button from
 * the stored VIP firstCharge value. It then loads two models of that role and loops a two-stage
 * shift animation. The loop is chained through the CharactorEventListener onOver callbacks of the
 * two models. Claiming stores the returned Vip and shows the role award apart from the other
 * awards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class FirstChargeView : EasyBaseView<FirstChargeController>
{
	#region Instance message
	//Instance Message
	public UISprite startIco;
	public UISprite classIco;
	public UISprite loliIco;
	public UILabel roleName;
	public Transform rolePos;
	public Camera showCamera;

	public List<PropItem> awards;

	//button
	public GameObject btnCharge;
	public UISprite btnText;
	public GameObject Geted;

	public UITexture textureBlock;

	GameObject roleModel;
	GameObject roleModel2;
	GameObject tempRoleFx;

	public Action callBack;

	RoleConfig rc;
	Vip myVip;
	List<Award> receiveAward;

	/// <summary>
	/// Counts onOver events from the first model, so that Over can restart the skill every third
	/// event.
	/// </summary>
	int num = 0;
    #endregion
    //override method
    #region Main function
    public override void InitView()
	{
		textureBlock.mainTextureLater = "UI/Common/first recharge";
		// GetData runs as the query callback, so the rest of the panel waits for the server reply.
		new ReqOrder().QueryFirstCharge(GetData);
    }

	private void GetData(List<Award> list)
	{
		int roleid = 0;
		// Keeps the last role item found. For example, 30125 maps to (30125-30000)/10 = 12 and
		// 3125 maps to (3125-3000)/10 = 12. roleid stays 0 if no role item is found.
		for (int i = 0; i < list.Count; i++)
		{
			if (IsRoleItem(list[i].itemId))
			{
                if (list[i].itemId >= 30000 && list[i].itemId < 31000)
                {
                    roleid = (list[i].itemId - 30000) / 10;
                }
				else
                {
                    roleid = (list[i].itemId - 3000) / 10;
                }
			}
		}
		myVip = UserInstance.instance.playerExtra.vip;
		rc = XmlSysConfig.RoleList.Find(a => a.id == roleid);
		// Runs before the roleid check, so the awards and the button are set even when there is no
		// role award.
		SetPanel(list);
		if (roleid == 0)
		{
			Debug.LogError("have not role award");
			return;
		}
		SetRoleInfoPanel();
		StartCoroutine(ShowRole());
	}

	private void SetPanel(List<Award> list)
	{
		// Fills only the smaller of awards.Count and list.Count slots; other slots keep their
		// current state.
		for (int i = 0; i < awards.Count && i < list.Count; i++)
		{
			awards[i].InitTexture(list[i]);
			UIEventListener.Get(awards[i].gameObject).onClick = GlobalManager._instance.commTipsController.ShowTips;
			if (list[i].itemId > 0)
			{
				UIEventListener.Get(awards[i].gameObject).parameter = list[i].itemId + ",1";
			}
			else
			{
				// Awards without an item id pass their negated type instead; for example, type 2
				// gives "-2,1".
				UIEventListener.Get(awards[i].gameObject).parameter = 0 - list[i].type + ",1";
			}
			awards[i].gameObject.SetActive(true);
		}

		// Value 0 sends the player to the charge panel, 1 enables claiming with a red point, and 2
		// hides the button and shows Geted.
		if (myVip.firstCharge == 0)
		{
			UIEventListener.Get(btnCharge).onClick = OnClickCannotGet;
			btnText.spriteName = "recharge money";
			btnText.width = 80;
			btnText.height = 20;
		}
		if (myVip.firstCharge == 1)
		{
			UIEventListener.Get(btnCharge).onClick = OnClickCanGet;
			btnText.spriteName = "get2";
			btnText.width = 41;
			btnText.height = 20;
			btnCharge.GetComponent<UIButton>().SetRedPoint(true);
        }
		if (myVip.firstCharge == 2)
		{
			btnCharge.SetActive(false);
			Geted.SetActive(true);
		}
    }

	void OnClickCannotGet(GameObject go)
	{
        ChargeAndVIPController vc = new ChargeAndVIPController();
        vc.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
        UIManager.instance.NextMoudle(vc);
	}

	private void OnClickCanGet(GameObject go)
	{
		new ReqOrder().ReceiveFirstCharge(CallBackReceiveFirstCharge);
	}

	/// <summary>
	/// receiveAward is the same list object as list, so removing the role award here also removes
	/// it from the list passed to the data eye calls. Role items 30000–30999 go straight to
	/// messageItemController. Other role items open GetSingleRoleConroller with showCamera hidden
	/// until CallBackShowRole.
	/// </summary>
	private void CallBackReceiveFirstCharge(List<Award> list, Vip vip)
	{
		UserInstance.instance.playerExtra.vip = vip;
        receiveAward = list;
		int roleItemId = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (IsRoleItem(list[i].itemId))
			{
				roleItemId = list[i].itemId;
			}
		}
		List<Award> tempList = new List<Award>();
		Debug.Log("award id is " + roleItemId);
		Award tempAward = receiveAward.Find(a => a.itemId == roleItemId);
		tempList.Add(tempAward);
		receiveAward.Remove(tempAward);
        if (roleItemId >= 30000 && roleItemId < 31000)
        {
            GlobalManager._instance.messageItemController.Show(tempList);
        }
        else
        {
            GetSingleRoleConroller tempGetRoleCtrl = new GetSingleRoleConroller();
            tempGetRoleCtrl.RoleId = roleItemId;
            tempGetRoleCtrl.callBack = CallBackShowRole;
            UIManager.instance.NextMoudleForNewWin(tempGetRoleCtrl);
            showCamera.gameObject.SetActive(false);
        }
		btnCharge.SetActive(false);
        Geted.SetActive(true);
        GlobalManager.instance.dataEyeController.ItemGet(list, DataEyeController.ProduceSource.FirstChager);
        GlobalManager.instance.dataEyeController.Gain(list, DataEyeController.ProduceSource.FirstChager);
	}

	private void CallBackShowRole()
	{
		GlobalManager.instance.messageItemController.Show(receiveAward);
		showCamera.gameObject.SetActive(true);
	}

	private void SetRoleInfoPanel()
	{
		if (rc != null)
		{
			startIco.spriteName = "element_" + rc.element;
			classIco.spriteName = "class_" + rc.roleClass;
			string tempStr = rc.isMaster ? "human" : "fairy";
			tempStr += rc.sex == 1 ? "_male" : "_female";
			loliIco.spriteName = tempStr;
			roleName.text = rc.name;
			roleName.color = ShowColor(14643703);
		}

	}

	/// <summary>
	/// Keeps the camera off while the two prefabs, M{id} and M{id}R, load a frame apart. The child
	/// scale is 0.85 + (zoomRate-0.75)*0.6, so a zoomRate of 1 gives 1.0 and 0.75 gives 0.85.
	/// </summary>
	IEnumerator ShowRole()
	{
		showCamera.enabled = false;
		GameTool.SetCarmera(showCamera, 1f, 960, 540);
		if (rc != null)
		{
			GameObject rolePrefab = UIManager.instance.Load("GamePrefab/CharactorModel/M" + rc.id);
			yield return new WaitForEndOfFrame();
			GameObject rolePrefab2 = UIManager.instance.Load("GamePrefab/CharactorModel/M" + rc.id + "R");
			roleModel = SetModel(rolePrefab);
			roleModel2 = SetModel(rolePrefab2);
		}
		// Assignment replaces any earlier handlers with Over. PlayShift1Animation then adds
		// PlayShift2Animation to the same event.
		roleModel.GetComponent<CharactorEventListener>().onOver = Over;
		roleModel2.SetActive(false);
		showCamera.transform.GetChild(0).localScale = Vector3.one * (0.85f + (GameTool.zoomRate() - 0.75f) * 0.15f / 0.25f);
		yield return new WaitForSeconds(0.3f);
		showCamera.enabled = true;
		PlaySkill();
	}

	public override void ClickBack()
	{
		// Runs the optional callBack before the base back handling.
		if (callBack != null)
		{
			callBack();
		}
		base.ClickBack();
	}

	#region help function

	/// <summary>
	/// Returns null for a missing prefab. Otherwise it parents the instance under rolePos at z =
	/// -9.6 and tweens it to the origin in 0.1s.
	/// </summary>
	GameObject SetModel(GameObject prefabk)
	{
		if (prefabk == null)
		{
			Log.b("模型为 null");
			return null;
		}
		GameObject tempHero = Instantiate(prefabk) as GameObject;
		tempHero.transform.parent = rolePos;
		tempHero.transform.localRotation = Quaternion.identity;
		tempHero.transform.localPosition = new Vector3(0, 0, -9.6f);
		tempHero.transform.DOLocalMove(Vector3.zero, 0.1f);
		return tempHero;
	}

	private void Over()
	{
		num++;
		// With the test num > 2, the skill replays on the third onOver event and the count
		// restarts.
		if (num > 2)
		{
			PlaySkill();
			num = 0;
		}
	}

	private void PlaySkill()
	{
		if (rc != null)
		{
			PlayShift1Animation();
		}
	}

	/// <summary>
	/// Spawns the shift effect at the first model as its sibling, plays f_Shift01 with two sounds,
	/// and hooks PlayShift2Animation to start the second stage on that model's next onOver.
	/// </summary>
	private void PlayShift1Animation()
	{
		SkillConst skillConfig;
		skillConfig = XmlSysConfig.SkillList.Where(a => a.id == rc.skill1).FirstOrDefault();
		string TempFloatName = string.Empty;
		TempFloatName = "shift_" + rc.id;
		GameObject tempGameObject = GameTool.CheckLoadSkillAndLoad("GamePrefab/Fxs/role/" + rc.id + "/shift/", TempFloatName);
		GameObject tempGameobject = Instantiate(tempGameObject, roleModel.transform.position, Quaternion.identity) as GameObject;
		tempGameobject.transform.parent = roleModel.transform.parent;
		tempGameobject.transform.localRotation = Quaternion.identity;
		Animator anim = roleModel.GetComponent<Animator>();
		anim.Play(AnimState.f_Shift01.ToString());
		AudioPlay.GetInstance().LoadEffectOnceWithAudioName("RoleTag/S" + rc.id + "_1_1", false, 0);
		AudioPlay.GetInstance().LoadEffectOnceWithAudioName("Skill/J_" + rc.skill1, false, 0);
		roleModel.GetComponent<CharactorEventListener>().onOver += PlayShift2Animation;
	}

	/// <summary>
	/// Swaps to the second model and unhooks itself so it runs once per cycle. Shift2Over then
	/// waits for the second model's onOver.
	/// </summary>
	private void PlayShift2Animation()
	{
		roleModel.SetActive(false);
		roleModel2.SetActive(true);
		Animator anim = roleModel2.GetComponent<Animator>();
		anim.Play(AnimState.f_Shift02.ToString());
		AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/Shift", false, 0);
		roleModel.GetComponent<CharactorEventListener>().onOver -= PlayShift2Animation;
		roleModel2.GetComponent<CharactorEventListener>().onOver += Shift2Over;
	}

	private void Shift2Over()
	{
		roleModel2.GetComponent<CharactorEventListener>().onOver -= Shift2Over;
		StartCoroutine(WaitShiftBack());
	}

	/// <summary>
	/// Swaps back to the first model after 3.5s; the next cycle then comes from Over.
	/// </summary>
	private IEnumerator WaitShiftBack()
	{
		yield return new WaitForSeconds(3.5f);
		roleModel2.SetActive(false);
		roleModel.SetActive(true);
	}

	bool IsRoleItem(int itemId)
	{
        // Role items are ids 30000–30999 or 3000–5000 inclusive.
        if ((itemId >= 30000 && itemId < 31000) || (itemId >= 3000 && itemId <= 5000))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The low byte goes to blue: 66051 gives R=3, G=2, B=1, which yields Color(1/256, 2/256,
	/// 3/256).
	/// </summary>
	private static Color ShowColor(int value)
	{
		int R = value % 256;
		int G = (value / 256) % 256;
		int B = (value / 256) / 256;

		return new Color(B / 256.0f, G / 256.0f, R / 256.0f);
	}

    #endregion
    #endregion
}
