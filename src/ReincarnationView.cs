/*
 * Rebirth screen: InitView copies role data from the controller, requests rebirth stats through
 * ReqRole.RebirthView and enables the rebirth button only at level 60 or above. The callback fills
 * three stat labels and a cost line, and the rebirth button checks the item count delivered by
 * that callback before asking for confirmation.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReincarnationView : EasyBaseView<ReincarnationController>
{
	public UILabel LeftLabel;
	public UILabel middleLabel;
	public UILabel rightLabel;
	public UILabel bottomLabel;
	public UILabel tipsLabel;

	public UIButton backBtn;
	public UIButton reincarnationBtn;
	public UIButton tipsBtn;

	public GameObject tipsObj;

	int roleId;
	int roleLevel;
	int roleReBirthNum;
	int propNumTemp;
	bool tipsDisplay;


	public override void InitView()
	{
		roleId = GetController().roleId;
		roleLevel = GetController().roleLevel;
		roleReBirthNum = GetController().roleReBirthNum;

		ReqRole reqRole = new ReqRole();
		reqRole.RebirthView(RebirthDataBack,roleId);

		if (roleLevel >= 60)
		{
			reincarnationBtn.isEnabled = true;
		}
		else
		{
			reincarnationBtn.isEnabled = false;
		}
	}

	/// <summary>
	/// roleBaseList must hold at least three entries: stats before rebirth at the current level,
	/// after rebirth at level 1, and after rebirth at the current level. E.g. level 75 with 2
	/// rebirths fills left with 2 and 75, middle with 3 and 1, right with 3 and 75.
	/// </summary>
	private void RebirthDataBack(int propNum,List<RoleBase> roleBaseList)
	{
		propNumTemp = propNum;
		Debug.LogError("propNumTemp道具数量：" + propNumTemp);
		DisplayData(roleBaseList[0], "转生前", roleReBirthNum, roleLevel, LeftLabel);
		DisplayData(roleBaseList[1], "转生后", roleReBirthNum + 1, 1, middleLabel);
		DisplayData(roleBaseList[2], "转生后 " + roleLevel + "级", roleReBirthNum + 1, roleLevel, rightLabel);

		RoleConfig roleConfig = XmlSysConfig.roleList.Find(a => a.id == roleId);
		Debug.Log("startId" + roleConfig.starId);
		string roleStr = string.Empty;

		// The shown item id is roleConfig.starId + 1999, e.g. starId 3 gives [id=2002]; roleStr
		// stays empty, so nothing appears between the id tag and the next text.
		bottomLabel.text = "转生条件：60级以上，消耗道具：[id=" + (roleConfig.starId + 1999) + "]" + roleStr + "碎片" + propNum + "个";
	}

	private void DisplayData(RoleBase roleBase, string str, int roleReBirthNum, int level, UILabel txt)
	{
		// The rebirth count and its separator are left out when the count is 0, so a role that
		// never reborn shows only its level.
		string strs = str + "\nLV：" + (roleReBirthNum == 0 ? string.Empty : roleReBirthNum.ToString()) + (roleReBirthNum == 0 ? string.Empty : " 转 ") + level + "级 \n" + 
		              "攻击：" + roleBase.attack + "\n血量：" + roleBase.maxhp + "\n防御：" + roleBase.defence + "\n速度：" + roleBase.speed + "\n" + 
		              "命中：" + roleBase.hit + "\n闪避：" + roleBase.hitRes + "\n暴击：" + roleBase.crit + "\n免暴：" + roleBase.critRes;
		txt.text = strs;
	}

	//转生提示信息

	public void TipsBtnOnClick()
	{
		// Each click flips visibility and rewrites the tip text from the current level and rebirth
		// count.
		tipsDisplay = !tipsDisplay;
		tipsObj.SetActive(tipsDisplay);
		TipsShow();
	}
	public void TipsCloseOnClick()
	{
		tipsObj.SetActive(false);
	}
	private void TipsShow()
	{
		// E.g. 0 rebirths at level 70 gives "70级 => 1转1级"; with 2 rebirths the left side starts
		// with "2转".
		tipsLabel.text = "角色等级下降\n" + (roleReBirthNum == 0 ? string.Empty : roleReBirthNum + "转") + roleLevel + "级 => " + (roleReBirthNum + 1) + "转1级";
	}

	public void ReincarnationTtnOnClick()
	{
		// propNumTemp is set only in RebirthDataBack; until that callback arrives it is 0, so the
		// button shows the shortage message.
		if (propNumTemp < 150)
		{
			GlobalManager.instance.messageController.Show("转生道具不足！");
			return;
		}
		GlobalManager.instance.messageController.Show(string.Empty, "是否转生？", OkClick, CancelClick);
	}
	
	public void BackTtnOnClick()
	{
		ClickBack();
	}

	void OkClick() {
		ReqRole reqRole = new ReqRole();
    }

	/// <summary>
	/// Updates the local count and level, then requests the stats again so the labels are redrawn.
	/// </summary>
	void Rebirth(PlayerRole playerRoles)
		{
			roleReBirthNum++;
			roleLevel = 1;
			ReqRole reqRole = new ReqRole();
			reqRole.RebirthView(RebirthDataBack, roleId);
		}

	void CancelClick() {
		}
}
