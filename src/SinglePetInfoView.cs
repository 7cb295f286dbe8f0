/*
 * Shows one pet in either a source panel or a details panel, chosen by the controller's
 * gotoPanelType. The source panel finds the gate that can drop the pet. Its radar button opens the
 * radar module only after the player has passed that gate. The details panel shows element, growth
 * and growth times the user's face level, then raise-face buttons if the pet is owned or the
 * source panel if not. The remaining public methods move to the doll house, furniture or fashion
 * screens.
 */
using UnityEngine;

/// <summary>
/// 单个宠物的详细信息界面
/// </summary>
[AppearEffect(AppearType.SHRINK)]
public class SinglePetInfoView : EasyBaseView<SinglePetInfoController>
{

    #region 宠物来源的变量

    public UILabel nameLabel = null;
    public UILabel introduceLabel = null;
    public UISprite elementSprite = null;
    public UITexture petImage = null;
    public UILabel chapterLabel = null;
    public UILabel chapterNameLabel = null;
    public UITexture petHeadIcon = null;
    public GameObject isBoss = null;
    public GameObject radarBtn = null;

    /// <summary>
    /// Gate id found by InitPetSource; it stays 0 when no gate drops the pet, and then the radar
    /// check fails.
    /// </summary>
    private int _gateIndex;
    #endregion

    #region 宠物详情的变量
    public GameObject petSourcePanel;
    public GameObject petDetailsPanel;
    public UITexture detailsHeadIcon = null;
    public UISprite detailsHeadBg;
    public UISprite detailsHeadFrame = null;
    public UISprite detailsType;
    public UILabel detailsName;
    public UILabel detailsGrowth;
    public UISprite detailsGrowthBg;
    public UILabel detailsIntroduce;
    public UILabel detailsSkillInfo;
    public UILabel detailsFighting;
    public UILabel detailsFaceLevel;
    public GameObject raiseFacePanel;
    public GameObject sourcePanel;

    public UITexture btn1;
    public UITexture btn2;
    public UITexture btn3;
    private bool _isHave;
    /// <summary>
    /// Prefix for the three button icon textures set in SetBtnIcon.
    /// </summary>
    public static string path = "Icos/Module/";
    #endregion

    /// <summary>
    /// 进入详情界面的点击的类型
    /// </summary>
    public enum PetInfoType
    {
        Source,
        Details
    }

    public override void InitView()
    {
        var pet = GetController().petRoleData;
        if (GetController().gotoPanelType == PetInfoType.Details)
        {
            petDetailsPanel.SetActive(true);
            InitPetDetails(pet);
        }
        else
        {
            InitPetSource(pet);
            petSourcePanel.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化宠物来源信息
    /// </summary>
    /// <param name="petRoleData">宠物的基础数据</param>
    private void InitPetSource(PetRoleData petRoleData)
    {
        nameLabel.text = petRoleData.name;
        introduceLabel.text = petRoleData.introduce;
        this.elementSprite.spriteName = GetElementName(petRoleData);

        SetHeadIcon(petImage, petRoleData.modelId, "Icos/HeadIco/");
        SetHeadIcon(petHeadIcon, petRoleData.modelId, "Icos/BigHeadIco/");

        isBoss.SetActive(petRoleData.isBoss);

        UIEventListener.Get(radarBtn).onClick = OnClickRadar;

        GateDefine g = null;
        var b = false;
        // Takes the first gate in XmlSysConfig.GateDefine whose canDropPet contains this pet's id;
        // the flag ends the outer loop once a match is found.
        foreach (var item in XmlSysConfig.GateDefine)
        {
            foreach (var item2 in item.canDropPet)
            {
                if (item2 == petRoleData.id)
                {
                    g = item;
                    b = true;
                }
            }
            if (b)
            {
                break;
            }
        }
        // Without a dropping gate the chapter labels keep their prefab text.
        if (g == null)
        {
            return;
        }
        _gateIndex = g.gateId;
        chapterLabel.text = "Season " + g.chapterId + " - Chapter " + g.sectionId + " - Gate " + g.innerId + "";
        chapterNameLabel.text = g.name;

    }

    private static bool CheckIsPassGate(int gateIndex)
    {
        // A gate index of 0 keeps the radar locked. Otherwise maxGateId must reach the gate, e.g.
        // gate 12 passes with maxGateId 15.
        if(gateIndex == 0){
			return false;
		}
		
		var value = UserInstance.instance.PlayerCareer.maxGateId >= gateIndex;
		return value;
	}

    /// <summary>
    /// 点击宠物来源的雷达按钮跳转到雷达界面
    /// </summary>
    /// <param name="go"></param>
    private void OnClickRadar(GameObject go)
    {
        if (CheckIsPassGate(_gateIndex))
        {
            if (PetPreFightView.Instance != null && PetPreFightView.Instance.goFight3D != null)
            {
                // The pre-fight 3D object is destroyed before going home and opening the radar in
                // a new window.
                Destroy(PetPreFightView.Instance.goFight3D);
            }
			ClickHome();
			UIManager.instance.NextMoudleForNewWin(new PetRadarController());
		}
        else
        {
			GlobalManager.instance.msgToastController.Show("未开启搜索条件，请前往副本通关指定关卡");
        }
    }

    /// <summary>
    /// 设置头像
    /// </summary>
    /// <param name="id">头像的id </param>
    /// <param name="sourcePath">大头像或小头像的路径 Icos/HeadIco/或Icos/BigHeadIco/</param>
    private static void SetHeadIcon(UITexture headIcon, int id, string sourcePath)
    {
        // E.g. id 1001 with "Icos/HeadIco/" gives "Icos/HeadIco/1001"; a null texture is skipped.
        sourcePath = sourcePath + id;
        if (headIcon != null)
        {
            headIcon.mainTextureLater = sourcePath;

        }

    }

    /// <summary>
    /// 根据对应的属性类型设置其图标
    /// </summary>
    /// <param name="pet"></param>
    /// <returns></returns>
	static string GetElementName(PetRoleData pet)
    {
		string elementSprName = string.Empty;
		switch (pet.element){
			case 1:
				elementSprName = "d";
				break;
			case 2:
				elementSprName = "s";
				break;
			case 3:
				elementSprName =  "h";
				break;
			case 4:
				elementSprName = "f";
				break;
		}
		// Elements 1 to 4 map to a one-letter suffix; any other value returns just "element_".
		return "element_" + elementSprName;
	}

#region 宠物详细
    /// <summary>
    /// 初始化宠物详细信息
    /// </summary>
    /// <param name="petRoleData"></param>
    private void InitPetDetails(PetRoleData petRoleData)
    {
        SetHeadIcon(detailsHeadIcon, petRoleData.modelId, "Icos/BigHeadIco/");

		detailsType.spriteName = GetElementName(petRoleData);
        detailsName.text = petRoleData.name;
        detailsIntroduce.text = petRoleData.introduce;
        detailsSkillInfo.text = petRoleData.attackIntroduce;
         detailsGrowth.text = petRoleData.growth + "";

         // Growth times the user's face level, e.g. growth 3 at face level 5 shows 15.
         detailsFighting.text = (petRoleData.growth * UserInstance.instance.USER_DATA.faceLevel) + "";
         detailsFaceLevel.text = UserInstance.instance.USER_DATA.faceLevel + "";

        // Must be set before SetHeadFrame, which colors the growth background only for owned pets.
        _isHave = GetIsHaveThisPet(petRoleData);
        if (_isHave)
        {
            raiseFacePanel.SetActive(true);
            this.SetBtnIcon();
        }
        else
        {
            sourcePanel.SetActive(true);
        }
        //设置头像边框
		
		SetHeadFrame(petRoleData.quality); 
    }

    /// <summary>
    /// 是否拥有这个宠物
    /// </summary>
    /// <param name="pet">宠物的配置信息</param>
    /// <returns></returns>
    static bool GetIsHaveThisPet(PetRoleData pet)
    {
        // A pet counts as owned when the user's petData list has an entry with the same id.
        return UserInstance.instance.petData.Find(a => a.id == pet.id) != null;
    }

    /// <summary>
    /// 根据品阶设置不同的品阶背景
    /// </summary>
    /// <param name="quality"></param>
    private void SetHeadFrame(int quality)
    {
		// Capped at 5, so frame suffixes run from 01 to 06; e.g. quality 2 gives "headframe_03"
		// and "headframe_bg_03".
		if(quality > 5)
			quality = 5;
		
        detailsHeadFrame.spriteName = "headframe_0" + (quality + 1);
        this.detailsHeadBg.spriteName = "headframe_bg_0" + (quality + 1);
        if (this.detailsGrowthBg != null && _isHave)
        {
            // The color is looked up in levelBgColor by the capped quality.
            this.detailsGrowthBg.color = PetHeadIcon.GetColorByValue(PetHeadIcon.levelBgColor[quality]);
        }
    }

	private void SetBtnIcon(){
		if(this.btn1 != null){
			this.btn1.mainTextureLater = path + "icon_fashion_01";
		}
		if(this.btn2 != null){
			this.btn2.mainTextureLater = path + "icon_dollhouse2_01";
		}
		if(this.btn3 != null){
			this.btn3.mainTextureLater = path + "icon_furniture up_01";
		}
	}

	public void GotoDollHouse()
	{
		// Shows the loading screen before starting the doll house coroutine.
		UILoading.Show(1);
		StartCoroutine(global::GotoHelper.MainDollHouse());	
	}

	public void GotoFurniture()
	{
		this.GotoHelper.OnClick_HouseItem(null);
	}
	
	public void GotoFashion(){
		// Any open other-player info view is destroyed and its static instance cleared before the
		// role module opens on the fashion page with automatic role selection.
		if(OtherPlayerInfoView.Instance != null){
            Destroy(OtherPlayerInfoView.Instance.gameObject);
            OtherPlayerInfoView.Instance = null;
        }
		RoleController rc = new RoleController();
		rc.isAutoSelectRole = true;
		rc.gotoType = RoleController.GotoType.FASHION;
		UIManager.instance.NextMoudle(rc);
	}
    #endregion

}
