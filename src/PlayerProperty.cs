/*
 * Drives a role's property tab: star, class, level, fighting power, experience and eight attribute
 * values. Values come from the global fighter list when the role is owned and from the config
 * otherwise. Init always updates the model, then skips the rest for an unchanged config unless
 * flag is false, and may open the equipment or experience panel depending on roleShow. While
 * enabled it listens for fighter updates to refresh level and experience. One AppearEffect
 * animates both info boxes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerProperty : RoleTab, IRoleTab {
	public PlayerRole playerRole;
	public bool ishave;
	public List<UILabel> attributeDataList;
	public List<UILabel> property;
	public GameObject equipmentObj;
	public GameObject attributrObj;
	public GameObject experienceObj;
	public GameObject attributrInfo;
	public UISprite starSprite;
	public UISprite classSprite;
	public UILabel starLabel;
	public UILabel classLabel;
	public UILabel LvLabel;
	public UILabel fightLabel;
	public UILabel expLabel;
	public GameObject ExpBar;
	public GameObject GotoBtn;
	
	private bool isRefresh;

	ReqRole rr = new ReqRole();
	
	//信息框------------------------
	public UISprite baseinfoSprite;
	public GameObject baseGameObject;
	public UISprite attributeSprite;
	public GameObject attributeObject;
	AppearEffect ae = new AppearEffect (AppearType.SHRINK);
	MonoBehaviour infoActiveScript = null;

	List<string> arrtHelp = new List<string> ();
	public UIProgressBar expDataToggle;
	public EquipmentPanel equipPnaelView;
	public UISprite btnUpLevelText;

	void Start() {
		new AppearEffect (AppearType.FADE).EasyTurnIn (this.gameObject);
		UIEventListener.Get (baseinfoSprite.gameObject).onClick = OnClickInfo;
		UIEventListener.Get (attributeSprite.gameObject).onClick = OnClickInfo;
	}
	
	#region IRoleTab implementation
	
	public void Init(RoleConfig pr,bool isHave,bool flag = true) {
		// Runs before the early return, so the model follows the config even when nothing else is
		// refreshed.
		roleModel.SetModelConfig (pr);

		if (flag && playConfig==pr) {
			return;
		}
		playConfig = pr;
		arrtHelp = XmlSysConfig.AttrHelp;
		ishave=isHave;
		UpdatePlayerProperty(playerRole, playConfig.attr, isHave);
		
		// 装备
		if (roleShow.touchEquIndex != 0) {
			// A non-zero touchEquIndex opens the equipment panel at that index and keeps the
			// experience panel below from opening.
			equipPnaelView.Init (roleShow.touchEquIndex);
		}


		//经验值初始化
		if(roleShow.isShowExperience && roleShow.touchEquIndex == 0)
		{
			experienceObj.GetComponent<ExperiencebottlePanel>().Init(roleModel,playerRole.roleId);
			experienceObj.SetActive(true);
			equipPnaelView.gameObject.SetActive(false);
		}
	}
	
	public void SetRoleModelShow(RoleModelShow model){
		roleModel  = model;
	}
	#endregion

	void OnEnable()
	{
		// Paired with OnDisable, so refreshes only arrive while the tab is enabled.
		GlobalManager.instance.eventController.PushFighterUpdateEvent += DoRefresh;
	}

	void OnDisable()
	{
		GlobalManager.instance.eventController.PushFighterUpdateEvent -= DoRefresh;
	}

	public void DoRefresh(List<PlayerRole> roleList) 
	{		
		// Looks the fighter up again in the global list by the current config id; if none is found
		// nothing changes.
		PlayerRole pr = Global.playerExtra.fighters.Find(a=>a.roleId==playConfig.id);

		if (pr != null) {
			LvLabel.text = LocalizationManager.GetInstance.Get ("role:levels", pr.level);
			fightLabel.text = pr.attr.fighting+"";
			expLabel.text = pr.exp+"/"+pr.levelMaxExp;
			float total = pr.levelMaxExp;
			float current = pr.exp;
			// Fills the bar with exp over the level's max, e.g. 300 of 1200 gives 0.25.
			expDataToggle.value = current/total;
		
		}
	}
	
	public void UpdatePlayerProperty(PlayerRole player, PlayerRoleAttr attr, bool isExist)
	{
		if (isExist) 
		{
			var fighterList= Global.playerExtra.fighters;
			var p = fighterList.Where(a=>a.roleId==playConfig.id).FirstOrDefault();
			// If no fighter matches, the playerRole already held is used for the labels.
			if(p!=null)
			{
				playerRole = p;

			}
			fightLabel.text = playerRole.attr.fighting+"";
			expLabel.text = playerRole.exp+"/"+playerRole.levelMaxExp;

			float total = playerRole.levelMaxExp;
			float current = playerRole.exp;			
			expDataToggle.value = current/total;

			// Here the level is the bare number, while DoRefresh writes the localized level text.
			LvLabel.text = playerRole.level+"";
			ExpBar.SetActive(true);
			GotoBtn.SetActive(false);

		}
		else{
			// Unowned roles show zeros and offer the goto button in place of the experience bar.
			fightLabel.text = "0";
			expLabel.text = "0";
			LvLabel.text = "0";
			ExpBar.SetActive(false);
			GotoBtn.SetActive(true);
		}
		
		starSprite.spriteName = "star_" + playConfig.starId;
		starLabel.text = LocalizationManager.GetInstance.Get ("zodiac:" + playConfig.starId);
		classLabel.text = LocalizationManager.GetInstance.Get("role:class:" + playConfig.roleClass);
		classSprite.spriteName = "class_" + playConfig.roleClass;
		InitAttributeData (player, attr, isExist);
	}

	public void GoToCombine()
	{
		var com = new CompoundController ();
		int roleCardID = ChapterHelper.ShowRoleCardId (playConfig.id);
		com.type = Global.GetCombineTypeById(roleCardID);
		// A negative combine type means the role card cannot be compounded, so only a toast is
		// shown.
		if (com.type < 0) {
			GlobalManager.instance.msgToastController.Show("The props can not be synthesized.");
			return;
		}
		com.isDefalut = false;
		com.itemId = roleCardID;
		new GotoHelper(this).OnClickCompound(com);
	}

	void  InitAttributeData(PlayerRole player, PlayerRoleAttr attr, bool isExist)
	{
		// For owned roles the values come from playerRole, which UpdatePlayerProperty has just
		// refreshed; otherwise they come from attr. The eight labels follow the same order as
		// RoleLevelUpPanel.
		if (isExist) {	
			attributeDataList[0].text = ""+playerRole.attr.attack ;
			attributeDataList[1].text = ""+playerRole.attr.defence ;
			attributeDataList[2].text = ""+playerRole.attr.speed ;
			attributeDataList[3].text = ""+playerRole.attr.maxhp ;
			attributeDataList[4].text = ""+playerRole.attr.hit ;
			attributeDataList[5].text = ""+playerRole.attr.hitRes ;
			attributeDataList[6].text = ""+playerRole.attr.crit ;
			attributeDataList[7].text = ""+playerRole.attr.critRes ;

		} 
		else {
			attributeDataList[0].text = ""+attr.attack;
			attributeDataList[1].text = ""+attr.defence ;
			attributeDataList[2].text = ""+attr.speed;
			attributeDataList[3].text = ""+attr.maxhp ;
			attributeDataList[4].text = ""+attr.hit ;
			attributeDataList[5].text = ""+attr.hitRes ;
			attributeDataList[6].text = ""+attr.crit ;
			attributeDataList[7].text = ""+attr.critRes ;
		}
	}
	
	public void SetEquipmentInfoShow(int index)
	{
		equipmentObj.SetActive(true);
		equipPnaelView.Init (index);
	}
	
	public void OnClickLevelUp(){
		//属性面板
		if(!roleShow.isShowExperience)
		{
			experienceObj.GetComponent<ExperiencebottlePanel>().Init(roleModel,playerRole.roleId);
			experienceObj.SetActive(true);
			roleShow.isShowExperience= true;
			btnUpLevelText.spriteName = "pack up";
			btnUpLevelText.transform.FindChild("Lable").GetComponent<UILabel>().text = "Close";
		}
		else
		{
			experienceObj.SetActive(false);
			roleShow.isShowExperience =false;
			btnUpLevelText.spriteName = "update";
			btnUpLevelText.transform.FindChild("Lable").GetComponent<UILabel>().text = "Up";
		}

	}

	public void DoRefreshExperience(RoleConfig roleConfig)
	{
		if (experienceObj != null) {
			ExperiencebottlePanel experiencePanel = experienceObj.GetComponent<ExperiencebottlePanel> ();
			// Re-inits only when the panel component exists and a playerRole is held, using the
			// passed config's id.
			if(experiencePanel != null && playerRole != null)
			{
				experiencePanel.Init(roleModel, roleConfig.id);
			}
		}
	}
	
	public void CloseEquipmentInfo()
	{
		equipmentObj.GetComponent<EquipmentPanel>().OnClickClose (null);
	}
	
	public void CloseExperience()
	{
		equipmentObj.SetActive (false);
		experienceObj.SetActive (false);
		attributrObj.SetActive (true);
		attributrInfo.SetActive (true);
	}

	//点击”激活按钮响应的事件"
	public void ActivateButtonClick()
	{
		CompoundController cc = new CompoundController ();
		if (playConfig.isMaster)  //对于符道
		{
			cc.type = 5;
		}
		else  //卡牌
		{
			cc.type = 4;
		}
		// Derived from the role id, e.g. role id 7 gives 7 * 10 + 3000 = 3070.
		cc.itemId = this.playConfig.id * 10 +3000;
		cc.isDefalut = false;
		UIManager.instance.NextMoudle (cc);
	}
	//--------------------------------------------
	//auto add
	//--------------------------------------------

	// 点击信息蛋，弹出说明框
	void OnClickInfo(GameObject go)
	{
		if (go == baseinfoSprite.gameObject) {
			// infoActiveScript is passed by reference, so the shared effect call can update it
			// between opening and closing.
			ae.EasyTurnIn(baseGameObject,ref infoActiveScript);
		}else{
			ae.EasyTurnIn(attributeObject,ref infoActiveScript);
		}
	}
	
	// 点击信息框遮罩层，信息框消失
	public void OnClickInfoMask(GameObject go)
	{
		// Any object other than baseGameObject closes the attribute box.
		if (go == baseGameObject) {
			ae.EasyTurnOut(baseGameObject,ref infoActiveScript);
		}else {
			ae.EasyTurnOut(attributeObject,ref infoActiveScript);
		}
	}

	//点击“符文合成”
	public void OnTouchBollleCompose()
	{
	}

	private string GetClassStrByClassId(int classId)
	{
		// Ids 1 to 4 map to class names; any other id gives an empty string.
		switch (classId) {
		case 1:
			return "攻击";
		case 2:
			return "防御";
		case 3:
			return "辅助";
		case 4:
			return "治疗";
		}

		return string.Empty;
	}

}
