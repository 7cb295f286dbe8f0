/*
 * Shows one furniture item: level, name, description and face value on the left, every suit
 * containing the item on the right, and buttons for the modules it comes from. InitView runs these
 * steps in order. InitRightData must follow InitLeftData because it filters suits by the itemId
 * that InitLeftData stores. Each click handler removes the pre-fight view's 3D pet model, if
 * present, before navigating away.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SingleFurnitureInfoView : EasyBaseView<SingleFurnitureInfoController>
{
    #region UI组件
    public UILabel label_level;    // 等级
    public UILabel label_name;     // 名字
    public UILabel label_desc;     // 描述
    public UILabel label_face;     // 颜值

    public FurnitureItem fItem;
    /// <summary>
    /// Set from the controller's itemBase in InitLeftData; the suit filter and the navigation
    /// handlers use it.
    /// </summary>
    public int itemId;   // 家具物品配置id

    public GameObject grid;
    public GameObject item;

    public List<GameObject> buttonList;
    public Vector3 pos1;
    public List<Vector3> pos2;
    public List<Vector3> pos3;

	public GameObject button_upgrade;
    #endregion

    /// <summary>
    /// Maps a module name from config to its button.
    /// </summary>
    private Dictionary<string, GameObject> buttonKey;

    /// <summary>
    ///  初始界面;
    /// </summary>
    void Start()
    {

    }
    //  数据初始化;
    public override void InitView()
    {
        SetButtonState();
        InitLeftData();
        InitRightData();
        InitButton();
    }
    //  初始化按钮
    void InitButton()
    {
        // The map is rebuilt on every call, so buttonList needs at least four entries, in COMBINE,
        // MAGICSHOP, SHOP, ARENA order.
        if (buttonKey == null)
        {
            buttonKey = new Dictionary<string, GameObject>();
        }
        buttonKey.Clear();
        buttonKey.Add("COMBINE", buttonList[0]);
        buttonKey.Add("MAGICSHOP", buttonList[1]);
        buttonKey.Add("SHOP", buttonList[2]);
        buttonKey.Add("ARENA", buttonList[3]);
        List<string> buttons = new List<string>();
        // These early returns come before the buttons are hidden, so a missing item leaves the
        // buttons as they were.
        if (GetController().itemBase == null)
            return;
        var item = Global.GetHouseItem(GetController().itemBase.id);
        if (item == null)
            return;
        // Empty source fields are skipped, and any non-empty one must be one of the four keys or
        // the lookup below throws.
        if (!item.fromModule1.Equals(string.Empty))
        {
            buttons.Add(item.fromModule1);
        }
        if (!item.fromModule2.Equals(string.Empty))
        {
            buttons.Add(item.fromModule2);
        }
        if (!item.fromModule3.Equals(string.Empty))
        {
            buttons.Add(item.fromModule3);
        }
        // All four buttons are hidden first, so only the listed sources end up visible and zero
        // sources shows none.
        buttonList[0].gameObject.SetActive(false);
        buttonList[1].gameObject.SetActive(false);
        buttonList[2].gameObject.SetActive(false);
        buttonList[3].gameObject.SetActive(false);
        // Layout depends on the count: one source goes to pos1, two use pos2[0..1] and three use
        // pos3[0..2]. If two sources name the same module, that button keeps the later position.
        switch (buttons.Count)
        {
            case 1:
                buttonKey[buttons[0]].gameObject.transform.localPosition = pos1;
                buttonKey[buttons[0]].gameObject.SetActive(true);
                break;
            case 2:
                buttonKey[buttons[0]].gameObject.transform.localPosition = pos2[0];
                buttonKey[buttons[1]].gameObject.transform.localPosition = pos2[1];
                buttonKey[buttons[0]].gameObject.SetActive(true);
                buttonKey[buttons[1]].gameObject.SetActive(true);
                break;
            case 3:
                buttonKey[buttons[0]].gameObject.transform.localPosition = pos3[0];
                buttonKey[buttons[1]].gameObject.transform.localPosition = pos3[1];
                buttonKey[buttons[2]].gameObject.transform.localPosition = pos3[2];
                buttonKey[buttons[0]].gameObject.SetActive(true);
                buttonKey[buttons[1]].gameObject.SetActive(true);
                buttonKey[buttons[2]].gameObject.SetActive(true);
                break;
            default:
                break;
        }

    }
	//是否显示升级按钮
	void SetButtonState()
	{
		button_upgrade.SetActive(GetController().isShowUpgrade);
	}
    //  初始左边数据;
    private void InitLeftData()
    {
        ItemBase itemBase = GetController().itemBase;
        if (itemBase == null)
            return;
        itemId = itemBase.id;
        label_level.text = GetController().level.ToString();
        label_name.text = itemBase.name;
        label_desc.text = itemBase.info;
        fItem.SetFrameBG(itemBase);
        // The face value depends on both the item id and the controller's level, which starts at
        // 0.
        label_face.text = GameTool.GetFurnitureFace(itemBase.id, GetController().level).ToString();
    }

    //   初始化右边数据
    public void InitRightData()
    {
        Dictionary<int, List<int>> suitdata = new Dictionary<int, List<int>>();
        foreach (var item in XmlSysConfig.suitConfiIdList)
        {
            // Collects every suit whose id list contains the item; for example, an item in suits 5
            // and 9 gives two rows.
            var flag = item.Value.Contains(itemId);
            if (flag)
            {
                suitdata.Add(item.Key, new List<int>());
                // The row keeps the config's own list reference, since the new list is replaced
                // right away.
                suitdata[item.Key] = item.Value;
            }
        }
        // Old rows are cleared first, so repeated calls don't stack rows.
        GameTool.DeleteGridChild(grid);
        foreach (var value in suitdata)
        {
            GameObject go = NGUITools.AddChild(grid, item);
            go.SetActive(true);
            // FirstOrDefault yields null when suitConfig has no entry with this id, and Init
            // receives that value as is.
            SuitConf suit = XmlSysConfig.suitConfig.Where(a => a.id == value.Key).FirstOrDefault();
            FurnitureFaceItem furItem = go.GetComponent<FurnitureFaceItem>();
            furItem.dollhouseList = GetController().dollhouseList;
            furItem.idList = value.Value;
            furItem.Init(suit);
        }
    }
    //  合成按钮
    public void OnClickGoCompoundButton()
    {
        //3d宠物销毁
        if (PetPreFightView.Instance != null)
        {
            if (PetPreFightView.Instance.goFight3D != null)
                Destroy(PetPreFightView.Instance.goFight3D);
        }
        CompoundController moudle = new CompoundController();
        moudle.isDefalut = false;
        moudle.itemId = itemId;
        moudle.type = 8;
        new GotoHelper(this).OnClickCompound(moudle);
    }
    //  升级按钮
    public void OnClickGoUpgradeButton()
    {
        //3d宠物销毁
        if (PetPreFightView.Instance != null)
        {
            if (PetPreFightView.Instance.goFight3D != null)
                Destroy(PetPreFightView.Instance.goFight3D);
        }
        UpgradeFurnitureController moudle = new UpgradeFurnitureController();
        moudle.itemId = itemId;
        moudle.isNormal = false;
        GotoHelper.OnClick_HouseItem(moudle);
    }
    //  仙提
    public void OnClickGoContractButton()
    {
        //3d宠物销毁
        if (PetPreFightView.Instance != null)
        {
            if (PetPreFightView.Instance.goFight3D != null)
                Destroy(PetPreFightView.Instance.goFight3D);
        }
        GotoHelper.OnClick_Magic();
    }
    //  竞技场商店
    public void OnClickGoPVPShopButton()
    {
        // The level check runs before the pet model is destroyed, so a blocked click leaves the
        // model in place.
        if (UserInstance.UserData.level < 11)
        {
            GlobalManager._instance.msgToastController.Show("竞技场11级开启!!!");
            return;
        }

        //3d宠物销毁
        if (PetPreFightView.Instance != null)
        {
            if (PetPreFightView.Instance.goFight3D != null)
                Destroy(PetPreFightView.Instance.goFight3D);
        }
        ArenaController am = new ArenaController();
        am.goToShop = true;
        UIManager.instance.NextMoudle(am);
    }
    //  商城商店
    public void OnClickGoMallButton()
    {
        //3d宠物销毁
        if (PetPreFightView.Instance != null)
        {
            if (PetPreFightView.Instance.goFight3D != null)
                Destroy(PetPreFightView.Instance.goFight3D);
        }
        GotoHelper.OnClick_Shop(6);
    }

}
