/*
 * Runs the lucky-draw shop screen. InitView queries the shop, and GetMagicShopInfo sets the
 * free-draw countdowns, button prices and red points from the reply. Each button calls Buy with a
 * type (1 green one, 2 green gem-ten, 3 blue one, 4 blue gem-ten, as wired here) and a buyWay (1
 * priced, 2 free). BuyCallBack switches to the result panel and starts FullBefore, whose title
 * animation leads into Full; Full reveals awards one at a time, pausing for a role window on some,
 * and ends in FullOver. Leave re-queries the shop and returns to the buy panel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[NoBackAppearEffect]
public class TenLuckyDrawView : EasyBaseView<TenLuckyDrawController>
{
    public UILabel blueNum;
    ReqMagicShop reqMs = new ReqMagicShop();

    public UISprite greenText;
    public GameObject greenButtons;
    public GameObject greenInfo;
    public UILabel greenTime;
    public UIButton greenOneBtn;
    public UIButton greenGemTenBtn;
    public UIButton greenTicketTenBtn;

    public UISprite blueText;
    public GameObject blueButtons;
    public GameObject blueInfo;
    public UILabel blueTime;
    public UIButton blueOneBtn;
    public UIButton blueGemTenBtn;
    public UIButton blueTicketTenBtn;

    public GameObject buyPanel;

    public GameObject showPanel;
    public GameObject propsItem;
    public GameObject grid;
    public UIButton buyAgain;
    public UIButton leave;
    public UISprite gem;
    public UILabel gemLabel;
    public GameObject getNewPropTitle;

    public List<GameObject> itemFxs;
	public List<Transform> showPos;

    private bool greenShow = false;
    private bool blueShow = false;
    MagicShop ms;
	
    /// <summary>
    /// Double-click guard, set by Buy and cleared either by Delay after 1.5 s or by BuyCallBack.
    /// </summary>
    bool isClick = false;
    /// <summary>
    /// Type and way of the last purchase, kept so that OnClick_BuyAgain can repeat it.
    /// </summary>
    public int buyType;
    int buyWay;

    List<Award> awardList;

    /// <summary>
    /// Face level read just before buying; Full compares it with the level after the reveal.
    /// </summary>
    private int beforeFaceLevel;

    public override void InitView()
    {
        StartCoroutine(LoadingManager.instance.FinishLoading(this));
        reqMs.QueryMagicShop(GetMagicShopInfo);
        SetRedPoint();

        if (!UserInstance.Guider.IsNewFunctionAppend())
            if (NewbieGuideView.Open())
            {
                NewbieGuideView.Instance.tenLuckyDrawView = this;
            }
    }

    void SetRedPoint()
    {
        if (UserInstance.instance.RedPoint.hasNormalOneFreeTime)
        {
            greenOneBtn.SetRedPoint(true);
        }
        else
        {
            greenOneBtn.SetRedPoint(false);
        }

        if (UserInstance.instance.RedPoint.hasPremiumOneFreeTime)
        {
            blueOneBtn.SetRedPoint(true);
        }
        else
        {
            blueOneBtn.SetRedPoint(false);
        }
    }

    /// <summary>
    /// Stores the reply in ms and rebuilds the countdowns and buttons; LeaveCallBack reuses this to
    /// refresh after a purchase.
    /// </summary>
    private void GetMagicShopInfo(MagicShop ms)
    {
        this.ms = ms;

        InitTimeDown(ms);
        InitButtons(ms);
        SetRedPoint();
    }

    private void InitTimeDown(MagicShop ms)
    {
        int freeTimes = UserInstance.instance.playerExtra.lastingInfo.drawTimes;
        // Draws left until the next ten: drawTimes 23 gives 10 - 3 = 7, and 30 gives 10, so the
        // value stays between 1 and 10.
        freeTimes = 10 - freeTimes % 10;
        blueNum.text = "Buy [fff000]" + freeTimes + "[-] times ，Will get [f96422] Hero [-]";
        // The green countdown runs only while time is left and free draws remain; otherwise the
        // label shows the remaining count straight away.
        if (ms.normalCountdown > 0 && ms.normalTotal - ms.normalTimes > 0)
        {
            // The timer component is reused when present, so repeated refreshes do not add a
            // second timer to the label.
            TimerCountDown tcd = greenTime.gameObject.GetComponent<TimerCountDown>();
            if (tcd == null)
            {
                tcd = greenTime.gameObject.AddComponent<TimerCountDown>();
            }
            // The countdown is cast to int and divided by 1000 with integer division: 90500 gives
            // 90.
            tcd.totalSeconds = (int)ms.normalCountdown / 1000;
            tcd.OnChange = (TimeSpan ts, int elapse) =>
            {
                greenTime.text = TsToString(ts) + " " + LocalizationManager.GetInstance.Get("free") + "[" +
                    (ms.normalTotal - ms.normalTimes) + "/" + ms.normalTotal + "]";
            };

            // When the countdown ends, the single button becomes free and its click is rebound to
            // Buy(1, 2); assigning onClick replaces the earlier handler rather than adding one.
            tcd.OnOver = () =>
            {
                greenTime.text = LocalizationManager.GetInstance.Get("todayfree") + " " + (ms.normalTotal - ms.normalTimes) + "/" + ms.normalTotal;
                greenOneBtn.transform.FindChild("gem").gameObject.SetActive(true);
                greenOneBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("free");
                UIEventListener.Get(greenOneBtn.gameObject).onClick = (go) =>
                {
                    Buy(1, 2);
                };
            };
        }
        else
        {
            greenTime.text = LocalizationManager.GetInstance.Get("todayfree") + " " + (ms.normalTotal - ms.normalTimes) + "/" + ms.normalTotal;
        }

        // Unlike green, the blue countdown does not depend on a remaining free count.
        if (ms.premiumCountdown > 0)
        {
            TimerCountDown tcd = blueTime.gameObject.GetComponent<TimerCountDown>();
            if (tcd == null)
            {
                tcd = blueTime.gameObject.AddComponent<TimerCountDown>();
            }
            tcd.totalSeconds = (int)ms.premiumCountdown / 1000;
            tcd.OnChange = (TimeSpan ts, int elapse) =>
            {
                blueTime.text = "" + TsToString(ts) + " " + LocalizationManager.GetInstance.Get("free");
            };

            tcd.OnOver = () =>
            {
                blueTime.text = LocalizationManager.GetInstance.Get("free");
                blueOneBtn.transform.FindChild("gem").gameObject.SetActive(true);
                blueOneBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("free");
                UIEventListener.Get(blueOneBtn.gameObject).onClick = (go) =>
                {
                    Buy(3, 2);
                };
            };
        }
        else
        {
            blueTime.text = LocalizationManager.GetInstance.Get("free");
            blueOneBtn.transform.FindChild("gem").gameObject.SetActive(true);
            blueOneBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("free");
            UIEventListener.Get(blueOneBtn.gameObject).onClick = (go) =>
            {
                Buy(3, 2);
            };
        }
    }

    public string TsToString(TimeSpan ts)
    {
        // Hours come from TotalHours, so days fold into them, and are left out when zero; parts
        // are not zero-padded, so 1 h 5 min 7 s prints 1:5:7 and 5 min 7 s prints 5:7.
        return ((int)ts.TotalHours == 0 ? "" : (int)ts.TotalHours + ":") + ts.Minutes + ":" + ts.Seconds;
    }

    /// <summary>
    /// Sets labels and click handlers from the shop state; each onClick assignment overwrites the
    /// previous one, so calling this on every refresh leaves one handler per button.
    /// </summary>
    private void InitButtons(MagicShop ms)
    {
        Debug.LogError("ms.normalTimes:" + ms.normalTimes + "     ms.normalTotal:" + ms.normalTotal +
            "      " + (ms.normalTimes < ms.normalTotal));
        // Green single is free only when used draws are below the total and no countdown is
        // running; otherwise it shows 100 and calls Buy(1, 1).
        if (ms.normalTimes < ms.normalTotal && ms.normalCountdown <= 0)
        {
            greenOneBtn.transform.FindChild("gem").gameObject.SetActive(true);
            greenOneBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("free");
            UIEventListener.Get(greenOneBtn.gameObject).onClick = (go) =>
            {
                Buy(1, 2);
            };
        }
        else
        {
            greenOneBtn.transform.FindChild("gem").gameObject.SetActive(true);
            greenOneBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "100";
            UIEventListener.Get(greenOneBtn.gameObject).onClick = (go) =>
            {
                Buy(1, 1);
            };
        }

        // The gem-ten labels are fixed here, and these buttons are wired with buyWay 1.
        greenGemTenBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "800";
        UIEventListener.Get(greenGemTenBtn.gameObject).onClick = (go) =>
        {
            Buy(2, 1);
        };

        // Blue single is free whenever no countdown is running, regardless of counts; otherwise it
        // shows 270.
        if (ms.premiumCountdown <= 0)
        {
            blueOneBtn.transform.FindChild("gem").gameObject.SetActive(true);
            blueOneBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get("free");
            UIEventListener.Get(blueOneBtn.gameObject).onClick = (go) =>
            {
                Buy(3, 2);
            };
        }
        else
        {
            blueOneBtn.transform.FindChild("gem").gameObject.SetActive(true);
            blueOneBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "270";
            UIEventListener.Get(blueOneBtn.gameObject).onClick = (go) =>
            {
                Buy(3, 1);
            };
        }

        blueGemTenBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "2500";
        UIEventListener.Get(blueGemTenBtn.gameObject).onClick = (go) =>
        {
            Buy(4, 1);
        };
    }

    public void OnClick_Green()
    {
        greenShow = !greenShow;
        ShowGreen();
    }

    public void OnClick_Blue()
    {
        blueShow = !blueShow;
        ShowBlue();
    }

    /// <summary>
    /// Toggles the green panel open or closed; opening it closes the blue panel first.
    /// </summary>
    void ShowGreen()
    {
        TweenAlpha ta = greenInfo.GetComponent<TweenAlpha>();
        TweenScale ts = greenButtons.GetComponent<TweenScale>();
        ta.onFinished.Clear();
        ta.enabled = true;
        ts.enabled = true;
        if (greenShow)
        {
            // The flag is flipped before ShowBlue runs, so ShowBlue takes its closing branch and
            // does not call back into ShowGreen.
            if (blueShow)
            {
                blueShow = !blueShow;
                ShowBlue();
            }
            greenTime.alpha = 0;
            greenText.spriteName = "back";
            // Opening clears the scale tween's finish handlers so that a restore handler left from
            // closing does not show the time label while the panel opens.
            ts.onFinished.Clear();
            ts.PlayForward();
            ta.PlayForward();
        }
        else
        {
            greenText.spriteName = "check";
            
            ts.PlayReverse();
            ta.PlayReverse();
            // The time label, hidden while the panel is open, reappears only after the close
            // animation ends.
            ts.onFinished.Add(new EventDelegate(delegate
            {
                greenTime.alpha = 1;
            }));
        }
    }

    /// <summary>
    /// Mirror of ShowGreen for the blue panel, with the same flag-before-call order that stops the
    /// two from recursing into each other.
    /// </summary>
    void ShowBlue()
    {
        TweenAlpha ta = blueInfo.GetComponent<TweenAlpha>();
        TweenScale ts = blueButtons.GetComponent<TweenScale>();
        ta.onFinished.Clear();
        ta.enabled = true;
        ts.enabled = true;
        if (blueShow)
        {
            blueTime.alpha = 0;
            if (greenShow)
            {
                greenShow = !greenShow;
                ShowGreen();
            }
            blueText.spriteName = "back";
            ts.onFinished.Clear();
            ts.PlayForward();
            ta.PlayForward();
        }
        else
        {
            blueText.spriteName = "check";
            
            ts.PlayReverse();
            ta.PlayReverse();
            ts.onFinished.Add(new EventDelegate(delegate
            {
                blueTime.alpha = 1;
            }));
        }
    }

    void Buy(int type, int buyWay)
    {
        Debug.LogError("type:" + type + "   buyWay:" + buyWay);
        // Repeated calls are dropped until Delay or the reply clears the flag.
        if (isClick)
        {
            Debug.LogError("你点击得太快了");
            return;
        }
        isClick = true;
        StartCoroutine(Delay(1.5f));

        buyType = type;
        this.buyWay = buyWay;
        this.beforeFaceLevel = UserInstance.UserData.faceLevel;

        reqMs.Buy(BuyCallBack, type, buyWay);
    }

    IEnumerator Delay(float f)
    {
        yield return new WaitForSeconds(f);
        isClick = false;
    }

    public void BuyCallBack(List<Award> list)
    {
        // Clearing here lets buy-again run right after the reply without waiting for Delay.
        this.isClick = false;
        GameTool.DeletChild(grid.transform);
        showPanel.gameObject.SetActive(true);
        buyPanel.gameObject.SetActive(false);
        
		// index is shared with Full and restarts at 0 for each purchase.
		this.index = 0;
        this.awardList = list;
		StartCoroutine(FullBefore(list));

        // The leave and buy-again buttons stay hidden and disabled until FullOver.
        buyAgain.gameObject.SetActive(false);
        leave.gameObject.SetActive(false);
        buyAgain.isEnabled = false;
        leave.isEnabled = false;

        int number=1;
        // A free draw is rewritten to buyWay 1 with number 2. The report below therefore sends 0,
        // and OnClick_BuyAgain repeats the purchase with buyWay 1, the way the priced buttons use.
        if (this.buyWay == 2)
        {
            this.buyWay = 1;
            number = 2;
        }

        gem.gameObject.SetActive(true);
        gemLabel.gameObject.SetActive(true);
        int buyNum = 0;
        DataEyeController.ProduceSource produceSource = DataEyeController.ProduceSource.None;
        // Worked case: a free green single arrives with buyWay 2, becomes 1 above, shows label 100
        // and reports amount 0 for NormalOneLucky.
        if (this.buyWay == 1)
        {
            gem.spriteName = "-2";
        }
        if (buyType == 4)
        {
            gemLabel.text = ("2500");
            buyNum = 2500;
            produceSource = DataEyeController.ProduceSource.AdvancedTenLucky;
        }
        if (buyType == 2)
        {
            gemLabel.text = ("800");
            buyNum = 800;
            produceSource = DataEyeController.ProduceSource.NormalTenLucky;
        }
        if (buyType == 1)
        {
            gemLabel.text = ("100");
            buyNum = 100;
            produceSource = DataEyeController.ProduceSource.NormalOneLucky;
        }
        if (buyType == 3)
        {
            gemLabel.text = ("270");
            buyNum = 270;
            produceSource = DataEyeController.ProduceSource.AdvancedOneLucky;
        }
        if (this.buyWay == 3 && this.buyType == 4)
        {
            gem.spriteName = "19";
            gemLabel.text = "1";
        }
        if (this.buyWay == 3 && this.buyType == 2)
        {
            gem.spriteName = "18";
            gemLabel.text = "1";
        }
        if (produceSource != DataEyeController.ProduceSource.None)
        {

            // Free draws report 0 instead of the price; when no type matches, nothing is reported.
            GlobalManager.instance.dataEyeController.ItemBuy(list, number==2 ? 0 : buyNum, 2, produceSource);
        }
    }
    IEnumerator FullBefore(List<Award> list)
    {
        // Resets the title to three times its size and hides its text until the scale tween
        // finishes; each tween is reset so it replays for every purchase.
        getNewPropTitle.transform.localScale = Vector3.one * 3;
        GameObject text = getNewPropTitle.transform.FindChild("text").gameObject;
        text.SetActive(false);
        getNewPropTitle.GetComponent<TweenPosition>().ResetToBeginning();
        getNewPropTitle.GetComponent<TweenPosition>().PlayForward();
        getNewPropTitle.GetComponent<TweenRotation>().ResetToBeginning();
        getNewPropTitle.GetComponent<TweenRotation>().PlayForward();
        TweenScale tp = getNewPropTitle.GetComponent<TweenScale>();
        tp.ResetToBeginning();
        tp.onFinished.Clear();
        tp.onFinished.Add(new EventDelegate(delegate ()
        {
            text.SetActive(true);
        }));
        tp.PlayForward();
        GameTool.PlaySoundEffect("uiCommon/BoxShow");
        // The reveal starts two seconds after the title animation begins.
        yield return new WaitForSeconds(2f);
        StartCoroutine(Full(list));
    }
    private int index;

    /// <summary>
    /// Reveals the award at index, then continues in a new coroutine instead of a loop, and pauses
    /// at role awards until the role window calls back. At most min(list.Count, showPos.Count)
    /// awards are shown.
    /// </summary>
    IEnumerator Full(List<Award> list)
    {
        if (index < list.Count && index < showPos.Count)
        {
            Award award = list[index];
            Transform t = showPos[index];
            // Converts the slot's world position into the grid's local space; a single award sits
            // at the show panel's position instead.
            Vector3 localPos = grid.transform.InverseTransformPoint(t.position);
            if (list.Count == 1)
            {
                localPos = grid.transform.InverseTransformPoint(showPanel.transform.position);
            }

            GameObject go = NGUITools.AddChild(grid.gameObject, propsItem);
            PropItem item = go.GetComponent<PropItem>();
            
            if (award.type == 8)
            {
                item.frameName = "sheadframe_";
                UISprite tempEle = item.transform.FindChild("element").GetComponent<UISprite>();
                UISprite tempCla = item.transform.FindChild("class").GetComponent<UISprite>();
                // For example, itemId 3042 gives (3042 - 3000) / 10 = 4; with no matching
                // RoleConfig the element and class sprites keep their current names.
                int roleId = (award.itemId - 3000) / 10;
                RoleConfig rc = XmlSysConfig.RoleList.Find(a => a.id == roleId);
                tempEle.gameObject.SetActive(true);
                tempCla.gameObject.SetActive(true);

                if (rc != null)
                {
                    tempEle.spriteName = "element_" + rc.element;
                    tempCla.spriteName = "class_" + rc.roleClass;
                }
            }


            item.InitTexture(award);
            go.SetActive(true);
            go.transform.localPosition = localPos;
            go.name = award.itemId.ToString();
            GameObject fxPrefab;

            // The effect is picked by quality - 1 within itemFxs bounds, so quality 1 uses the
            // first entry; a missing itemBase or an out-of-range quality falls back to itemFxs[0].
            if (item.itemBase != null && (item.itemBase.quality - 1) >= 0 && (item.itemBase.quality - 1) < itemFxs.Count)
            {
                fxPrefab = itemFxs[item.itemBase.quality - 1];
            }
            else
            {
                fxPrefab = itemFxs[0];
            }
            if (fxPrefab != null)
            {
                GameObject fxGo = GameObject.Instantiate(fxPrefab);
                fxGo.transform.parent = go.transform;
                fxGo.transform.localPosition = Vector3.zero;
                fxGo.SetActive(true);
                GameTool.PlaySoundEffect("uiCommon/CardShow");
            }

            if (award.type == 8 || award.type == 9)
                item.newTip.gameObject.SetActive(true);


            // set behind tweenRotation.
            TweenRotation tr = go.AddComponent<TweenRotation>();
            // The name background is hidden during the 0.5 s spin and shown again after it.
            Transform nameBg = go.transform.FindChild("nameBg");
            if (nameBg != null)
            {
                nameBg.gameObject.SetActive(false);
            }
            tr.to = new Vector3(0, 360, 0);
            tr.duration = 0.5f;

            // Incremented before the yield so the next step, whether it comes from this coroutine
            // or from CloseShowRole, starts at the following award.
            index++;

            yield return new WaitForSeconds(tr.duration);
            if (nameBg != null)
            {
                nameBg.gameObject.SetActive(true);
            }
            string strid = award.itemId.ToString();

            // Awards of type 8 or 9, or whose itemId's decimal form starts with '3', open the role
            // window, which resumes the reveal when it closes.
            if (award.type == 8 || award.type == 9 || strid[0] == '3')
            {
                ShowRole(award);
            }
            else
            {
                StartCoroutine(Full(list));
            }
        } else
        {
            // After the last award, the face-change window opens when the face level rose during
            // this purchase and the guide BigStep is above 9 or at most 0, and FullOver runs when
            // that window is clicked; otherwise FullOver runs at once.
            if (beforeFaceLevel < UserInstance.UserData.faceLevel && 
                (UserInstance.Guider.BigStep > 9 || UserInstance.Guider.BigStep <= 0))
            {
                FaceChangeController fc = new FaceChangeController();
                fc.clickBack = FullOver;
                fc.beforeLv = beforeFaceLevel;
                UIManager.instance.NextMoudleForNewWin(fc);
            }
            else
                FullOver();
        }
    }

    /// <summary>
    /// Pops both buttons in from zero scale and enables them, which ends the reveal.
    /// </summary>
    void FullOver()
    {
        buyAgain.transform.localScale = Vector3.zero;
        leave.transform.localScale = Vector3.zero;
        buyAgain.gameObject.SetActive(true);
        leave.gameObject.SetActive(true);
        buyAgain.GetComponent<TweenScale>().PlayForward();
        leave.GetComponent<TweenScale>().PlayForward();
        leave.isEnabled = true;
        buyAgain.isEnabled = true;
    }

    public void OnClick_Leave()
    {
        // Re-queries the shop so that free counts and countdowns reflect the purchase before
        // returning to the buy panel.
        reqMs.QueryMagicShop(LeaveCallBack);
    }

    private void LeaveCallBack(MagicShop ms)
    {
        showPanel.gameObject.SetActive(false);
        buyPanel.gameObject.SetActive(true);

        GetMagicShopInfo(ms);
    }

    public void OnClick_BuyAgain()
    {
        Buy(buyType, buyWay);
    }

    private void ShowRole(Award award)
    {
        GetSingleRoleConroller singleRoleConroller = new GetSingleRoleConroller();
        singleRoleConroller.RoleId = award.itemId;
        if (award.type == 9)
        {
            singleRoleConroller.type = GetSingleType.FITMENT;
        }

        // Type 9 with an itemId starting with '3' ends as GOTROLE, since this later assignment
        // overrides FITMENT.
        if (award.type != 8 && award.itemId.ToString()[0] == '3')
        {
            singleRoleConroller.type = GetSingleType.GOTROLE;
        }
        if (UserInstance.Guider.IsBigStep(1) || UserInstance.Guider.IsBigStep(2))
            singleRoleConroller.isEnable = false;
        singleRoleConroller.callBack = OnClick_CloseShowRole;
        UIManager.instance.NextMoudleForNewWin(singleRoleConroller);
    }
    public void OnClick_CloseShowRole()
    {
        StartCoroutine(CloseShowRole());
    }

    /// <summary>
    /// Continues the reveal from the shared index after the role window closes.
    /// </summary>
    IEnumerator CloseShowRole()
    {
        StartCoroutine(Full(awardList));
        yield return null;
    }

    private GameObject roleModel;
    private GameObject tempRoleFx;
}
