/*
 * Shows a dollhouse address card and handles its button. InitView reads the first house's
 * addressId and picks the config for that address, or for the next one when not using cards;
 * InitAddressInfo then fills the labels and background from it. The button either opens the house
 * or upgrades it with diamonds after a confirm dialog, and CallBackBuy stores the returned list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class BuyDollHouseView : EasyBaseView<BuyDollHouseController>
{
	public UILabel label_title;
	public UILabel label_desc;
	public UILabel label_price;
	public UILabel label_loliCnt;
	public UILabel label_furniturCnt;
    public UITexture sprite_bgName;
    public UILabel label_button;
    public GameObject obj_getNewHouse;

    private HouseAddressConfig houseConfi;

    private int addressId;

	void Start()
	{
	
	}
    public override void InitView()
    {
        //房间配置差1-
        int tmpIndex = GetController().isUseCards ? 0 : 1;
        // Only the first house in the list is read.
        addressId = UserInstance.instance.playerExtra.dollHouseList[0].addressId;
        //变大
        houseConfi = XmlSysConfig.houseAddressConfig.Where(a => a.addressId == addressId + tmpIndex).FirstOrDefault();
        // Without a matching config a toast is shown and the labels are left untouched.
        if (houseConfi == null)
        {
            GlobalManager._instance.msgToastController.Show("娃娃屋" + addressId + "配置为空");
            return;
        }
  
        InitAddressInfo();
    }

    void Update()
    {
   
    }
  

    /// <summary>
    /// 初始化地址信息
    /// </summary>
    private void InitAddressInfo()
    {
        // For example, address 1 without cards shows address 2's config with the middle
        // background, and address 2 shows address 3 with the big one.
        int tmpIndex = GetController().isUseCards ? 0 : 1;
        label_button.text = GetController().isUseCards ? "去娃娃屋" : "升级";
        string tmpName = "UI/DollHouse/";
        //开始显示房屋信息
        tmpName += (addressId + tmpIndex) == 2 ? "dollhouse middle_bg" : "dollhouse big_bg";
        sprite_bgName.mainTextureLater = tmpName;
        label_title.text = houseConfi.name;
        label_desc.text   = houseConfi.description+string.Empty;
        label_price.text = houseConfi.price+string.Empty;
        label_loliCnt.text = houseConfi.roleNumber+string.Empty;
        label_furniturCnt.text = houseConfi.itemNumber+string.Empty;
        obj_getNewHouse.SetActive(GetController().isUseCards);
    }

    public void OnClickUpgradeButton()
    {
        if (GetController().isUseCards)
        {
            GlobalManager._instance.GoToDollHouse(UserInstance.instance.playerExtra.dollHouseList, null, null, true);
        }
        else
        {
            // The price compared is the shown config's, but Buy receives the current addressId.
            if (UserInstance.UserData.diamond >= houseConfi.price)
            {
                GlobalManager.instance.messageController.Show("娃娃屋升级", "升级娃娃屋会清空房间里的家私，需要重新摆放?", "确定", "取消", () =>
                {
                    ReqDollHouse doll = new ReqDollHouse();
                    doll.Buy(CallBackBuy, addressId);
                }, null);
            }
            else
            {
                GlobalManager.instance.messageController.Show("钻石不足", "是否确定购买钻石升级娃娃屋 ?", "确定", "取消", () =>
                {
                    ChargeAndVIPController controller = new ChargeAndVIPController();
                    controller.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
                    UIManager.instance.NextMoudle(controller);
                }, null);
            }

        }
    }

    public void CallBackBuy(List<DollHouse> dollHouseList)
    {
        // An empty list counts as failure; otherwise it replaces the player's houses before the
        // dollhouse opens.
        if (dollHouseList.Count > 0)
        {
            UserInstance.instance.playerExtra.dollHouseList = dollHouseList;
            GlobalManager._instance.GoToDollHouse(dollHouseList, null, null, true);
        }
        else
        {
            GlobalManager._instance.msgToastController.Show("娃娃屋升级失败!!!");
        }

    }
}
