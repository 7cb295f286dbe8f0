/*
 * Handles one goods slot in the team-battle exchange shop. Init shows the icon, cost and count,
 * and binds a click to buy unless the mall id is already in the bought list. A click opens the
 * goods detail window, whose confirm action sends the purchase request. A successful reply closes
 * that window, shows what was received, refreshes the owning view's labels and marks the slot sold
 * out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamBattleExchangeItem : MonoBehaviour
{
    public UISprite goodIco;

    public UILabel price;

    public UILabel num;

    public GameObject soldout;

    public PropItem propItem;

    private Mall mall;

    private TeamBattleExchangeView view;

    public void Init(Mall mall, TeamBattleExchangeView tbev, List<int> boughtList)
    {
        this.view = tbev;
        this.mall = mall;
        this.propItem.InitTexture(mall);
        this.price.text = mall.cost.ToString();
        this.num.text = "X" + mall.num;
        if (boughtList.Contains(mall.mallId))
        {
            this.soldout.gameObject.SetActive(true);
            // An empty handler replaces any buy handler left from an earlier Init, so clicking a
            // sold-out slot does nothing.
            UIEventListener.Get(base.gameObject).onClick = delegate (GameObject a)
            {
            };
        }
        else
        {
            this.soldout.gameObject.SetActive(false);
            UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickBuy);
        }
    }

    public void OnClickBuy(GameObject go)
    {
        // costType is set on this mall before the detail window is given it.
        this.mall.costType = 13;
        GlobalManager.instance.goodsAttributeController.Show(this.mall, 0, new Action(this.BuyMall), false);
    }

    private void BuyMall()
    {
        ReqPvpMatchMall reqPvpMatchMall = new ReqPvpMatchMall();
        reqPvpMatchMall.BuyPvpMatch(new Action<List<Award>>(this.BuyCallBack), this.mall.mallId);
    }

    private void BuyCallBack(List<Award> list)
    {
        if (list.Count > 0)
        {
            GlobalManager.instance.goodsAttributeController.goView.Close();
            // Only the first award decides the popup: types 8 and 9 open the single-role view,
            // with 9 using the FITMENT type. Any other type shows the message item list.
            if (list[0].type == 8 || list[0].type == 9)
            {
                GetSingleRoleConroller getSingleRoleConroller = new GetSingleRoleConroller();
                if (list[0].type == 9)
                {
                    getSingleRoleConroller.type = GetSingleType.FITMENT;
                }
                getSingleRoleConroller.RoleId = list[0].itemId;
                UIManager.instance.NextMoudle(getSingleRoleConroller);
            }
            else
            {
                NewbieGuideView.Open();
                GlobalManager.instance.messageItemController.Show(list);
            }
            // The view's token label is read again after the purchase.
            this.view.SetLabels();
            this.soldout.gameObject.SetActive(true);
            UIEventListener.Get(base.gameObject).onClick = delegate (GameObject a)
            {
            };
        }
        else
        {
            // An empty reply list is treated as a failed purchase.
            GlobalManager.instance.msgToastController.Show("购买失败");
        }
    }
}
