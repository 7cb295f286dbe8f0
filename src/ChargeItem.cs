/*
 * Fills one shop entry from a Mall record and the player's Vip state, then starts a purchase when
 * its button is clicked. Init sets the title, icon and price and hands off to one of three layout
 * helpers chosen by mall id. Two of those helpers share GetCardHaveDay to show the days left on
 * time-limited cards. Init stores the mall in _mMall, so it must run before OnClickBuyBtn, whose
 * order result returns through OrderInfo to the login strategy's Pay.
 */
using System.Collections;
using UnityEngine;

public class ChargeItem : MonoBehaviour
{
    public UILabel lbTitla;
    public UITexture spIcon;
    public UISprite spTip;
    public UILabel lbDes;
    public UILabel lbCost;
    private Mall _mMall;

    /// <summary>
    /// Returns false, leaving the labels untouched, when mall id 2 is already in vip.charge. Find
    /// yields the matching id, or 0 when it is absent, so any non-zero result means the item was
    /// bought. Every other case returns true.
    /// </summary>
    public bool Init(Mall mall, Vip vip)
    {
        _mMall = mall;
        if (mall.mallId == 2)
        {
            int buyTime = vip.charge.Find(a => a == mall.mallId);
            if (buyTime != 0)
                return false;
        }
        lbTitla.text = mall.name;
        spIcon.mainTextureLater = "Icos/Charge/" + mall.mallId;
        // The cost is divided by 100 for display, so 499 shows as $4.99.
        lbCost.text = "$" + mall.cost / 100f;
        if (mall.mallId == 1 || mall.mallId == 2)
        {
            SetMonthExtremeCard(mall, vip);
            return true;
        }
        if (mall.mallId == 51 || mall.mallId == 52 || mall.mallId == 53)
        {
            SetRedGreenBlueCard(mall, vip);
            return true;
        }
        SetNormalCard(mall, vip);
        return true;
    }
    private void SetMonthExtremeCard(Mall mall, Vip v)
    {
        spTip.gameObject.SetActive(false);
        if (mall.goodType == 16)
        {
            spTip.spriteName = "recommend";
            spTip.gameObject.SetActive(true);
        }
        int time = GetCardHaveDay(mall, v);
        // Only mall id 1 with more than one day left shows the localized day count; in every other
        // case the gift text is shown.
        lbDes.text = mall.mallId == 1 && time > 1 ? LocalizationManager.GetInstance.Get("charge:card:day1", time) : mall.giftContent;
        lbDes.gameObject.SetActive(true);

    }
    private void SetNormalCard(Mall mall, Vip v)
    {
        // buyTime is non-zero once this mall id appears in the charge list.
        int buyTime = v.charge.Find(a => a == mall.mallId);
        if (mall.goodType == 16)
        {
            spTip.spriteName = "recommend";
            spTip.gameObject.SetActive(true);
            return;
        }
        // The double tip and the gift text appear only before the first purchase of a goodType 8
        // item.
        if (mall.goodType == 8 && buyTime == 0)
        {
            spTip.spriteName = "double";
            spTip.gameObject.SetActive(true);
            lbDes.text = mall.giftContent;
            lbDes.gameObject.SetActive(true);
            return;
        }
        spTip.gameObject.SetActive(false);
        lbDes.gameObject.SetActive(false);
    }
    private void SetRedGreenBlueCard(Mall mall, Vip v)
    {

        if (mall.goodType == 16)
        {
            spTip.spriteName = "recommend";
            int time = GetCardHaveDay(mall, v);
            lbDes.text = time > 1 ? LocalizationManager.GetInstance.Get("charge:card:day1", time) : mall.giftContent;
        }
        else
        {
            spTip.gameObject.SetActive(false);
            lbDes.gameObject.SetActive(false);
        }
    }

    private static int GetCardHaveDay(Mall mall, Vip v)
    {
        long cardTime = 0;
        switch (mall.mallId)
        {
            case 1:
                cardTime = v.monthCard;
                break;
            case 51:
                cardTime = v.redCard;
                break;
            case 52:
                cardTime = v.greenCard;
                break;
            case 53:
                cardTime = v.blueCard;
                break;
        }
        // Days left are counted between calendar dates, minus one, so a card ending ten days after
        // today gives 9. Ids other than 1 and 51 to 53 keep cardTime at 0.
        return (GameTool.getTime(cardTime).Date - System.DateTime.Now.Date).Days - 1;//当前时间
    }

	public void OnClickBuyBtn () 
	{
        // Under the Apple login strategy with activity 96 active, the pay-type picker opens
        // instead of ordering directly. Otherwise a loading mask is raised before the order
        // request.
        if (Global.loginStrategy is Apple_LoginStrategy)
        {
            bool strategy = false;
            ActivityControl controller = UserInstance.instance.playerExtra.activityList.Find(a => a.id == 96);
            if (controller != null && controller.isActive)
            {
                strategy = true;
            }
            if (strategy)
            {
                GlobalManager._instance.chargeSlectType.SelectPayType(_mMall);
                return;
            }
            else
            {
                UILoading.MaskBoxllider();
            }
        }
        new ReqOrder().CreateOrder(OrderInfo, Global.payMode, _mMall.mallId, LoginHelper.publishChannel);
    }

	private void OrderInfo (OrderInfo o) 
	{
        Global.loginStrategy.Pay(_mMall, o);
    }

    /// <summary>
    /// Closes the loading mask two seconds after the coroutine starts.
    /// </summary>
    IEnumerator Destroy () 
	{
        yield return new WaitForSeconds(2);
        UILoading.Close();
    }
}
