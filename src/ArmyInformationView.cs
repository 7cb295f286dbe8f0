/*
 * Shows the player's profile screen: head, name, id, levels, experience bar, face title, VIP
 * level, combat power and sex. It hosts sub-panels for nickname, title details, team face value,
 * head image, system settings, exchange code and sex, each opened by hiding panel_teamInfo and
 * closed by showing it again. InitView sets the static Instance that those sub-panel components
 * call back through. Several close handlers call InitView again so the profile shows data the
 * sub-panel just changed on the server. The controller's flags decide whether a sub-panel opens
 * straight away.
 */
using UnityEngine;
using System.Collections.Generic;

[AppearEffect(AppearType.SHRINK)]
public class ArmyInformationView : EasyBaseView<ArmyInformationController>
{
	/// <summary>
	/// Value of the controller's defalutPanel that makes InitView open the title detail panel at
	/// once.
	/// </summary>
	public const int GotoFaceListPanel = 2;
	public UITexture sprite_head; //玩家头像 
	public UILabel label_name; //玩家名字 
	public UILabel label_id; //玩家ID 
	public UILabel label_soicety; //玩家队伍 
	public UILabel label_maxLv; //最大等级 
	public UILabel label_lv; //当前等级  
	public UILabel label_nickName; //玩家昵称
	public UISprite sprite_vipLv; //VIP等级
	public UISprite sprite_titleRole; //称号图标
	public UILabel label_process; //经验值
	public UILabel label_fightStr; //战力
	public UILabel label_roleLv; //等级
	public UILabel label_sex; //性别
	public UIProgressBar processbar; //经验条
	public GameObject obj_mask;

	/// <summary>
	/// Set by InitView; ModifyNickName, ModifySex, SelectArmyImage and SystemConfig reach this view
	/// through it.
	/// </summary>
	public static ArmyInformationView Instance;

	//修改昵称的UI界面
	public GameObject panel_modifyNickName;
	public ModifyNickName modifyNickname;

	//队伍信息的界面
	public GameObject panel_teamInfo;
	//称号详细的信息
	public 	GameObject	panel_detailTitleInfo;
	private TitleInfor	titleInfo;

	//查看队伍美颜值的UI界面
	public GameObject panel_teamFace;	
	public LookTeamFace lookTeamFace;

 
	//修改头像的UI界面
	public GameObject panel_modifyHeadImg;
	public SelectArmyImage selectArmImg;

	//系统设置界面
	public GameObject panel_system;
	public SystemConfig systemConfig;

	//兑换码界面
	public GameObject panel_convertCode;

	//修改性别界面
	public GameObject panel_modefySex;
	public ModifySex modifySex;

	public GameObject button_userCenter;

	/// <summary>
	/// Filled from XmlSysConfig.faceConst only while still null, so a list assigned earlier is
	/// kept.
	/// </summary>
	public	List<FaceConst> faceConst = null;

	public Transform buttonActivitionCode;
	public Transform buttonGameSetting;

	/// <summary>
	/// Runs when the view opens and again from the nickname, head image and sex close handlers;
	/// each run re-applies the controller's opening flags as well as the profile data.
	/// </summary>
	public override void InitView()
	{
		Instance = this;
		if(faceConst == null)
		{
			faceConst = XmlSysConfig.faceConst;
		}
		UpdateArmyInfor(UserInstance.instance.USER_DATA);
		// With both flags set, the title panel opens first and then the team face panel, which
		// hides it again.
		if (GetController().defalutPanel == GotoFaceListPanel)
		{
			OnClickDetailTitleButton();
		}
		if (GetController().IsFromPetPreFightPanel)
		{
			OnClickTeamFaceButton();
		}
		bool isSupportedUserCenter = false;
		// On the "STD" terminal the SDK is never queried and the user-center button stays hidden.
		if (Global.terminal != "STD")
		{
			isSupportedUserCenter = quicksdk.QuickSDK.getInstance().isFunctionTypeSupported(quicksdk.FuncType.QUICK_SDK_FUNC_TYPE_ENTER_USER_CENTER);
		}
		button_userCenter.SetActive(isSupportedUserCenter);
		// If no activity has id 99, the exchange code button keeps its place; only when it exists
		// and is inactive is it hidden and the settings button moved into its spot.
		ActivityControl codeExchangeActive = UserInstance.instance.playerExtra.activityList.Find(a => a.id == 99);
		if (codeExchangeActive != null && !codeExchangeActive.isActive)
		{
			buttonGameSetting.localPosition = buttonActivitionCode.localPosition;
			buttonActivitionCode.gameObject.SetActive(false);
		}
	}
	//更新军队信息
	private void UpdateArmyInfor(UserData player)
	{
		// Mixes the passed player with UserInstance.UserData for some fields; InitView passes
		// USER_DATA.
		sprite_head.mainTextureLater = "Icos/BigHeadIco/"+ player.head;
		label_name.text = player.name;
		label_id.text = player.playerId.ToString();
		label_soicety.text = LocalizationManager.GetInstance.Get("noOrg");
		// Caps the shown maximum level at 100, so level 120 reads "Lv100" here while label_lv
		// reads "Lv120".
		label_maxLv.text = "Lv" + (player.level > 100 ? 100 : player.level) + "";
		label_lv.text = "Lv" + player.level;
		label_process.text = player.exp + "/" + player.levelMaxExp;
		//更新称号信息显示
		sprite_titleRole.spriteName = GameTool.GetFaceTitle(UserInstance.UserData.sex, UserInstance.UserData.faceLevel);

		PlayerDefaultRole defauRole = UserInstance.instance.playerExtra.playerDefaultRole;
		int fightStr = PlayerRoleInfo.FindAllFighting(defauRole);
		label_fightStr.text = ""+ fightStr;
		label_roleLv.text = UserInstance.UserData.level.ToString() ;
		sprite_vipLv.spriteName = UserInstance.UserData.vipLevel.ToString();

		// Multiplying by 1f forces float division; integer division would give 0 until the level
		// is full.
		float target = player.exp * 1f/ player.levelMaxExp;
		// Keeps a sliver of bar visible: exp 5 of 100 gives 0.05, raised to 0.1.
		target = (target < 0.1f) ? 0.1f : target;
		processbar.value = target ;

		// Sex 1 is shown as male and every other value as female.
		label_sex.text = UserInstance.UserData.sex == 1 ? LocalizationManager.GetInstance.Get("male") : LocalizationManager.GetInstance.Get("female");
	}

	//---------------UI界面相关----------------------

	//改昵称的UI界面
	public void OnClickModifyNickNameButton()
	{
		// Uses the Inspector reference when set, otherwise looks the component up on the panel
		// once and caches it; the other open handlers follow the same pattern.
		if(modifyNickname == null)
		{
			modifyNickname = panel_modifyNickName.GetComponent<ModifyNickName>();
		}
		// Refreshes the cost label before showing the panel, since the first change is free.
		modifyNickname.UpdateDiamond();
		panel_modifyNickName.SetActive(true);
		panel_teamInfo.SetActive(false);
	}

	public void OnClickCloseModifyNickNameButton()
	{
		panel_modifyNickName.SetActive(false);
		panel_teamInfo.SetActive(true);
		// Re-runs InitView so a changed name shows on the profile.
		InitView();
	}

	public void OnClickDetailTitleButton()
	{
		if(titleInfo == null)
		{
			titleInfo = panel_detailTitleInfo.GetComponent<TitleInfor>();
		}
		// Rebuilds the level list before the panel is activated, so TitleInfor.OnEnable finds the
		// items when it scrolls.
		titleInfo.UpdateCurInfo();
		panel_teamFace.SetActive(false);
		panel_detailTitleInfo.SetActive(true);
		panel_teamInfo.SetActive(false);
	}

	public void OnClickCloseDetailTitleButton()
	{
		// A caller-supplied close action replaces the normal return to the profile.
		if(GetController().OverrideClickClose != null)
		{
			GetController().OverrideClickClose();
			return;
		}
		panel_teamInfo.SetActive(true);
		panel_detailTitleInfo.SetActive(false);
	}

	//查看美颜值的UI界面
	public void OnClickTeamFaceButton()
	{
		if (lookTeamFace == null)
		{
			lookTeamFace = panel_teamFace.GetComponent<LookTeamFace>();
		}
		lookTeamFace.Init();
		panel_teamInfo.SetActive(false);
		panel_teamFace.SetActive(true);
	}

	public void OnClickCloseFaceButton()
	{
		// When opened from the pet pre-fight panel, closing leaves this view entirely instead of
		// returning to the profile.
		if(GetController().IsFromPetPreFightPanel)
		{
			ClickBack();
			return;
		}
		panel_teamInfo.SetActive(true);
		panel_teamFace.SetActive(false);
	}

	//切换头像图标的UI界面
	public void OnClickChangeImageButton()
	{
		panel_teamInfo.SetActive(false);
		panel_modifyHeadImg.SetActive(true);
		if (selectArmImg == null)
		{
			selectArmImg = panel_modifyHeadImg.GetComponent<SelectArmyImage>();
		}
		selectArmImg.InitHeadData();
	}

	public void OnClickCloseChangeImageButton()
	{
		panel_teamInfo.SetActive(true);
		panel_modifyHeadImg.SetActive(false);
		// Refreshes the profile so the new head image shows.
		InitView();
	}

	//系统设置界面
	public void OnClickSystemConfigButton()
	{
		panel_system.SetActive(true);
		panel_teamInfo.SetActive(false);
		if (systemConfig == null)
		{
			systemConfig = panel_system.GetComponent<SystemConfig>();
		}
		systemConfig.Init();
	}

	public void OnClickCloseConfigButton()
	{
		panel_teamInfo.SetActive(true);
		// Settings are saved by SystemConfig as they are toggled, so closing needs no refresh.
		panel_system.SetActive(false);
	}

	//兑换码界面
	public void OnClickConvertCodeButton()
	{
		panel_convertCode.SetActive(true);
		panel_teamInfo.SetActive(false);
	}

	public void OnClickCloseConvertButton()
	{
		panel_convertCode.SetActive(false);
		panel_teamInfo.SetActive(true);
	}

	public void OnClickModifySexButton()
	{
		if(modifySex == null)
		{
			modifySex = panel_modefySex.GetComponent<ModifySex>();
		}
		modifySex.Init();
		panel_modefySex.SetActive(true);
		panel_teamInfo.SetActive(false);
	}

	public void CloseModifySexUI()
	{
		panel_modefySex.SetActive(false);
		panel_teamInfo.SetActive(true);
		// Refreshes the profile so the sex label shows the confirmed value.
		InitView();
	}
	public void Logout()
	{
		UIManager.instance.BackMainMenu();
	}

	public void OnClickModifySex()
	{

	}

	public void OnClickUserCenterButton()
	{
		quicksdk.QuickSDK.getInstance().enterUserCenter();
	}
}
