/*
 * Shows one of two purchase panels, gold or energy, with the purchases left today and the price of
 * the next one. The VIP level sets the daily limit, and the number already bought picks the mall
 * entry. A buy click sends a request, and the reply updates the count and redraws the panel. At
 * the limit, the button opens the charge and VIP module instead. Closing shows the hidden model
 * again and, once the window has closed, runs the controller's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[AppearEffect(AppearType.SHRINK, 0.2f, 0.2f, true)]
public class BuyGoldEnergyView : EasySmallView
{
    #region Variable
    public BuyGoldEnergyController controller;

    public GameObject panelGlod;
    public GameObject panelEnergy;
    public GameObject goGoldBtnClose;
    public GameObject goEnergyBtnClose;

    public UILabel lbBuyGlodTimes;
    public UILabel lbBuyEnergyTimes;

    public UILabel lbBuyGlodCost;
    public UILabel lbBuyEnergyCost;

    public UILabel lbHaveGlod;
    public UILabel lbHaveEnergy;

    public UISprite spGlodButton;
    public UISprite spEnergyButton;

    public GameObject FxStars;
    int buyTimes;
    /// <summary>
    /// The mall id for the next purchase is this base plus the number already bought: gold counts
    /// up from 101, energy from 201.
    /// </summary>
    private const int GlodIdStartIndex = 101;
    private const int EnergyIdStartIndex = 201;
    public enum BuyType
    {
        Glod,
        Energy
    }

    private Mall curMall = new Mall();
    private int maxCount;
    private List<Mall> mallInfo;
    private VipConst vipConst;

    public BuyType mBuyType;
    #endregion

    #region Function
    public void InitView(BuyType type)
    {
        // The config row for the player's current VIP level supplies buyGold or buyEnergy, which
        // becomes maxCount.
        vipConst = XmlSysConfig.GetXmlListByName<VipConst>().Find(a => a.vipLevel == UserInstance.UserData.vipLevel);
        mallInfo = UserInstance.instance.playerExtra.mallInfo;
        mBuyType = type;
        if (mBuyType == BuyType.Glod)
        {
            maxCount = vipConst.buyGold;
            panelGlod.SetActive(true);
            this.UpdateGlodPanel();
        }
        else
        {
            maxCount = vipConst.buyEnergy;
            panelEnergy.SetActive(true);
            this.UpdateEnergyPanel();
        }

        // The model stays hidden while the window is open and is shown again by
        // CallBackOnClickClose.
        GlobalManager.instance.eventController.hideHenshinModelEvent();

        UIEventListener.Get(goGoldBtnClose).onClick = CallBackOnClickClose;
        UIEventListener.Get(goEnergyBtnClose).onClick = CallBackOnClickClose;
    }

    private void UpdateGlodPanel()
    {
        buyTimes = UserInstance.instance.DailyInfo.buyGoldTimes;
        // After 3 purchases the next price is mall id 104. If that id is missing, or 100 or more
        // were bought, the last listed entry with an id between 101 and 199 is used.
        curMall = mallInfo.Find(a => a.mallId == GlodIdStartIndex + buyTimes);
        if (curMall == null || buyTimes >= 100)
        {
            curMall = mallInfo.FindLast(a => a.mallId > 100 && a.mallId < 200);
        }
        Log.b("buyTimes:"+buyTimes+", length:"+mallInfo.Count);
        // At the limit the button switches to the VIP sprite and label. Otherwise the counter
        // keeps its text up to the full-width colon and appends remaining/max, so 2 bought of 5
        // shows （3/5）.
        if (buyTimes >= maxCount)
        {
            spGlodButton.GetComponent<UIButton>().normalSprite = "check-VIP";
            spGlodButton.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("checkVip");
            lbBuyGlodTimes.text = LocalizationManager.GetInstance.Get("shakeLimit");
        }
        else
        {
            spGlodButton.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("shake");
            lbBuyGlodTimes.text = lbBuyGlodTimes.text.Remove(lbBuyGlodTimes.text.IndexOf('：') + 1) +
                                  "（" + (maxCount - buyTimes) + "/" + maxCount + "）";
        }
        lbBuyGlodCost.text = curMall.cost.ToString();
        lbHaveGlod.text = curMall.num.ToString();
    }
    private void UpdateEnergyPanel()
    {
        buyTimes = UserInstance.instance.DailyInfo.buyEnergyTimes;
        curMall = mallInfo.Find(a => a.mallId == EnergyIdStartIndex + buyTimes);
        // Uses the same fallback as gold, taking the last listed id between 201 and 299, but
        // without the 100-purchase cap.
        if (curMall == null)
        {
            curMall = mallInfo.FindLast(a => a.mallId > 200 && a.mallId < 300);
        }
        if (buyTimes >= maxCount)
        {
            spEnergyButton.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("checkVip");
            lbBuyEnergyTimes.text = LocalizationManager.GetInstance.Get("mpLimit");
        }
        else
        {
            spEnergyButton.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("buy");
            lbBuyEnergyTimes.text = lbBuyEnergyTimes.text.Remove(lbBuyEnergyTimes.text.IndexOf('：') + 1) +
                                    "（" + (maxCount - buyTimes) + "/" + maxCount + "）";
        }
        lbBuyEnergyCost.text = curMall.cost.ToString();
        lbHaveEnergy.text = curMall.num.ToString();
    }
    /// <summary>
    /// 购买按钮点击事件
    /// </summary>
    /// <param name="go"></param>
    public void OnClickBuyButton(GameObject go)
    {
        // At the limit the click opens the charge and VIP module and closes this window instead of
        // buying.
        if (buyTimes >= maxCount)
        {
            UIManager.instance.NextMoudle(new ChargeAndVIPController());
            CallBackOnClickClose(go);
            return;
        }
        ReqMall req = new ReqMall();
        req.SetContext(SimpleContext.GetDefault());
        // The clicked object's name decides the kind: names containing Shake buy gold, and all
        // others buy energy. The request carries the number of this purchase, buyTimes + 1.
        if (go.name.Contains("Shake"))
        {

            this.FxStars.SetActive(false);
            // Switching the stars off and on restarts the effect; SetFxStarFalse hides it five
            // seconds after a successful reply.
            this.FxStars.SetActive(true);
            req.BuyGold(BuyGlod, (buyTimes + 1));
        }
        else
        {
            req.BuyEnergy(BuyEnergy, (buyTimes + 1));
        }
    }

    private void BuyGlod(DailyInfo dailyInfo)
    {
        // The server's count replaces the local one before the redraw, so the panel moves on to
        // the next price.
        UserInstance.instance.DailyInfo.buyGoldTimes = dailyInfo.buyGoldTimes;
        UpdateGlodPanel();
        StartCoroutine(SetFxStarFalse());
        SetPlayEff(panelGlod.transform, "GetGold");
        GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.BuyGold, curMall.cost);
        GlobalManager.instance.dataEyeController.GoldGain(DataEyeController.ProduceSource.BuyGold, curMall.num);
    }

    private void BuyEnergy(DailyInfo dailyInfo)
    {
        UserInstance.instance.DailyInfo.buyEnergyTimes = dailyInfo.buyEnergyTimes;
        UpdateEnergyPanel();
        SetPlayEff(panelEnergy.transform, "GetEnergy");
        GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.BuyEnergy, curMall.cost);
    }

    private void SetPlayEff(Transform trans, string effName)
    {
        GameObject fixEffect = UIManager.instance.Load("GamePrefab/UIFxs/" + effName);
        if (fixEffect != null)
        {
            GameObject fxSkill = UnityEngine.Object.Instantiate(fixEffect, trans.position, Quaternion.identity) as GameObject;
            fxSkill.transform.parent = trans;
            fxSkill.transform.localPosition = Vector3.zero;
            fxSkill.transform.localScale = Vector3.one;

            ModelAnimationControl.ChangeLayer(fxSkill, LayerMask.NameToLayer("UI"));
        }
        GameTool.PlaySoundEffect("uiCommon/BuyGold");
    }

    /// <summary>
    /// 关闭按钮点击事件
    /// </summary>
    /// <param name="go"></param>
    private void CallBackOnClickClose(GameObject go)
    {
        // Stops the pending star timer before closing.
        StopAllCoroutines();
        CloseWindow();
        GlobalManager.instance.eventController.showHenshinModelEvent();
    }

    public override void AfterWindowClosed()
    {
        if (controller.CloseCallBack != null)
        {
            controller.CloseCallBack();
        }
    }
    IEnumerator SetFxStarFalse()
    {
        yield return new WaitForSeconds(5);
        this.FxStars.SetActive(false);
    }

    #endregion
}
