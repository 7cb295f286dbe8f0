/*
 * Shows one VIP tier: its privileges line by line, gift items with tap-to-view tips, prices and a
 * buy button. Init keeps the VipConst for the later purchase report. It wires the button only when
 * the gift is not yet taken and the player's VIP level reaches the tier. A click sends the level
 * to ReqOrder, and CallBackReceiveGift stores the returned Vip, shows the awards and switches the
 * button to the bought state.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class VipItem : MonoBehaviour
{
    public UILabel lbLeftTitle;
    public UILabel lbRightTitle;
    public List<PropItem> propItemList;

    public UILabel lbOldCost;
    public UILabel lbCurCost;
    public UILabel lbCondition;

    public GameObject btnBuy;
    public GameObject buyed;

    public GameObject grid;
    public GameObject prefabInfo;
    private VipConst vipInfo;

    public void Init(VipConst info, bool isGet)
    {
        vipInfo = info;
        lbLeftTitle.text = "VIP " + info.vipLevel + " " + LocalizationManager.GetInstance.Get("privilege");
        lbRightTitle.text = "VIP " + info.vipLevel + " " + LocalizationManager.GetInstance.Get("giftbag");

        SetVipInfo(info);
        SetVipGift(info);
        SetCost(info);

        btnBuy.SetActive(!isGet);
        buyed.SetActive(isGet);
        // In any other case the button stays visible but gets no click handler and keeps its
        // template sprite.
        if (!isGet && UserInstance.UserData.vipLevel >= info.vipLevel)
        {
            UIEventListener.Get(btnBuy).onClick = OnClickBuy;
            UIEventListener.Get(btnBuy).parameter = info.vipLevel;
            btnBuy.GetComponent<UISprite>().spriteName = "button_4";
            btnBuy.GetComponent<UIButton>().normalSprite = "button_4";
        }
    }

    void GetVipInfo(string str)
    {

    }

    void SetVipInfo(VipConst info)
    {
        // Each part between semicolons becomes one label under grid, and the grid is repositioned
        // afterwards.
        string[] strArray = info.description.Split(';');
        if (strArray == null || strArray.Length < 1)
        {
            Debug.LogError("vip desc string error");
            return;
        }

        for (int i = 0; i < strArray.Length; i++)
        {
            GameObject go = NGUITools.AddChild(this.grid, this.prefabInfo);
            go.GetComponent<UILabel>().text = strArray[i];
            go.SetActive(true);
        }

        grid.GetComponent<UIGrid>().Reposition();
    }

    void SetVipGift(VipConst info)
    {
        // An empty bonus string leaves all gift slots as they are.
        if (info.vipBonusInfo == string.Empty)
        {
            return;
        }

        List<Award> goods = GoodsAttribute.stringToAwardList(info.vipBonusInfo);

        // propItemList needs at least as many slots as there are parsed awards.
        for (int i = 0; i < goods.Count; i++)
        {
            propItemList[i].InitTexture(goods[i]);
            propItemList[i].gameObject.SetActive(true);
            UIEventListener.Get(propItemList[i].gameObject).onClick = GlobalManager.instance.commTipsController.ShowTips;
            // Tips receive "itemId,1" for items and the negated type for other awards, so type 3
            // gives "-3,1".
            if (goods[i].itemId > 0)
            {
                UIEventListener.Get(propItemList[i].gameObject).parameter = goods[i].itemId + ",1";
            }
            else
            {
                UIEventListener.Get(propItemList[i].gameObject).parameter = (0 - goods[i].type) + ",1";
            }
        }
    }

    void SetCost(VipConst info)
    {
        lbOldCost.text = info.originCost.ToString();
        // The currency icon's sprite name is the cost type with a leading minus, so costType 2
        // gives -2.
        lbOldCost.transform.Find("Icon").GetComponent<UISprite>().spriteName = "-" + info.costType;

        lbCurCost.text = info.cost.ToString();
        lbCurCost.transform.Find("Icon").GetComponent<UISprite>().spriteName = "-" + info.costType;

        lbCondition.text = "VIP " + info.vipLevel + " " + LocalizationManager.GetInstance.Get("canbuy");
    }

    void OnClickBuy(GameObject go)
    {
        // Unboxes the int VIP level stored as the button parameter in Init.
        int vip = (int)UIEventListener.Get(go).parameter;
        ReqOrder order = new ReqOrder();
        order.ReceiveVipBonus(CallBackReceiveGift, vip);
    }

    void CallBackReceiveGift(List<Award> list, Vip vip)
    {
        UserInstance.instance.playerExtra.vip = vip;
        GlobalManager.instance.messageItemController.Show(list);
        btnBuy.SetActive(false);
        buyed.SetActive(true);
        // The purchase is reported with the tier's cost as stored by Init.
        GlobalManager.instance.dataEyeController.ItemBuy(list, vipInfo.cost, 2, DataEyeController.ProduceSource.BuyVIPGift);
    }
}
