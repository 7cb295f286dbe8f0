/*
 * Fills one reusable reward list entry in several layouts: sign-in days, holidays, rankings, named
 * activities, charge or sign rewards, and exchanges. Each Init method first checks that the
 * serialized references it needs are assigned. It then writes the labels and picks the button
 * state from the award pack status (0, 1 or 2). NGUI listeners are wired with the pack id as
 * parameter, so one shared click handler can tell packs apart. Award icons are drawn into the
 * fixed propIconList slots or into a grid rebuilt from templates, and most icons get a press
 * handler that shows item tips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ActivityItem : MonoBehaviour
{
    public UILabel title;
    public UILabel desc;
    public UILabel btnText;
    public UILabel timeText;
    public UILabel progressText;
    public GameObject objGetted;
    public GameObject objBtn;
    public GameObject objTime;
    public GameObject getSpriteOnBtn;

    /// <summary>
    /// Fixed pool of icon slots. Award lists longer than this pool are cut to its length by
    /// SetAwardList and SetExchangeAwardList.
    /// </summary>
    public List<PropItem> propIconList;

    public UILabel signInTitleDays;             //Title days
    public PropItem signInpropIcon;             //PropIcon
    public GameObject signInMask;            //Mask
    public GameObject signInCheckMark;       //CheckMark
    public UILabel signInlbVip;
    public UIGrid grid;
    /// <summary>
    /// Template cloned into grid for each award that is not type 11 in the charge or sign layout.
    /// Type 11 clones petHicon's object instead.
    /// </summary>
    public GameObject item;

    /// <summary>
    /// Pack id for the charge or sign layout. It is read again when the claim button is clicked and
    /// when GetSignAwardList updates the shared sign list.
    /// </summary>
    public int id;

    public PetHeadIcon petHicon;

    /// <summary>
    /// Marks days already signed. With count 3, indices 0 to 2 get the mask and check mark and
    /// index 3 stays open. The label shows index + 1, so index 0 reads day 1. The mask and check
    /// mark are only switched on here; SetSignInItem clears them.
    /// </summary>
    public void InitSignInItem(SignInAward award, int index, int count)
    {
        if (null == award)
        {
            Debug.LogError("Award is null!");
            return;
        }
        if (null == signInTitleDays || null == signInpropIcon || null == signInMask ||
            null == signInCheckMark || null == signInlbVip)
        {
            Debug.LogError("Have object is null, please check it!");
            return;
        }

        signInTitleDays.text = LocalizationManager.GetInstance.Get("welfare:day", index + 1);
        signInpropIcon.InitTexture(award);

        if (index < count)
        {
            signInMask.SetActive(true);
            signInCheckMark.SetActive(true);
        }

        // The VIP label is activated only when vipLevel is above zero and is never hidden here, so
        // a reused entry keeps it.
        if (award.vipLevel > 0)
        {
            signInlbVip.gameObject.SetActive(true);
            signInlbVip.text = LocalizationManager.GetInstance.Get("welfare:vip:double", award.vipLevel);
        }

        //如果是特殊奖励，不显示提示
        if (award.itemId == 0)
        {
            return;
        }

        //提示
        UIEventListener.Get(this.gameObject).onPress = GlobalManager._instance.commTipsController.ShowDelay;
        UIEventListener.Get(this.gameObject).parameter = award.itemId + ",1";
    }

    /// <summary>
    /// Turns this entry into the clickable one. It clears the signed mask and check mark,
    /// re-enables the UIButton if there is one, and passes the day index, not an award id, to the
    /// click handler.
    /// </summary>
    public void SetSignInItem(int index, UIEventListener.VoidDelegate onClick)
    {
        if (null == signInMask || null == signInCheckMark)
        {
            Debug.LogError("Have object is null, please check it!");
            return;
        }
        signInMask.SetActive(false);
        signInCheckMark.SetActive(false);

        UIButton btn = this.gameObject.GetComponent<UIButton>();
        if (btn != null)
        {
            btn.enabled = true;
        }
        UIEventListener.Get(this.gameObject).onClick = onClick;
        UIEventListener.Get(this.gameObject).parameter = index;
    }

    /// <summary>
    /// Status 1 shows the claim button wired with the pack id. Status 0 shows the festival's month
    /// and date in the time label. Status 2 shows the obtained marker. Any other status leaves all
    /// three objects as they were.
    /// </summary>
    public void InitHolidayItem(Festival holidayInfo, AwardPack awardPack, UIEventListener.VoidDelegate onclickEvent)
    {
        if (null == holidayInfo || null == awardPack)
        {
            return;
        }

        if (null == title || null == desc || null == objBtn
            || null == objTime || null == timeText || null == objGetted)
        {
            Debug.LogError("Have object is null, please check it!");
            return;
        }

        title.text = holidayInfo.name;
        desc.text = holidayInfo.description;

        //领取奖励状态，已达成
        switch (awardPack.status)
        {
            case 1:
                objBtn.SetActive(true);
                RegisterBtnEvent(awardPack.id, onclickEvent);
                break;
            case 0:
                objTime.SetActive(true);
                timeText.text = LocalizationManager.GetInstance.Get("welfare:festival:enableDay", holidayInfo.month, holidayInfo.date);
                break;
            case 2:
                objGetted.SetActive(true);
                objBtn.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The title is optional here. A missing award list or missing icon slots leave the icons
    /// untouched.
    /// </summary>
    public void InitRankItem(List<Award> awardList, string strTitle)
    {
        if (null != title)
        {
            title.text = strTitle;
        }
        SetAwardList(awardList);
    }

    /// <summary>
    /// canGet and cannotGet become the button text for statuses 1 and 0. Only status 1 registers a
    /// click handler, so a status 0 button is greyed and no handler is set here.
    /// </summary>
    public void InitItem(string titl, string canGet, string cannotGet, AwardPack awardPack, UIEventListener.VoidDelegate onclickEvent)
    {
        if (null == awardPack)
        {
            return;
        }

        if (null == title || null == objGetted)
        {
            Debug.LogError("Have object is null, please check it!");
            return;
        }

        title.text = titl;

        SetAwardList(awardPack.awards);
        //领取奖励，领取按钮表示是否达成
        switch (awardPack.status)
        {
            case 1:
                objBtn.SetActive(true);
                SetGetBtnStatu(true, canGet);
                RegisterBtnEvent(awardPack.id, onclickEvent);
                break;
            case 0:
                objBtn.SetActive(true);
                SetGetBtnStatu(false, cannotGet);
                break;
            case 2:
                objGetted.SetActive(true);
                objBtn.SetActive(false);
                break;
        }

    }

    /// <summary>
    /// Works like InitItem but with empty button text. For status 0, the two activity names checked
    /// below get a "go to" sprite and keep the click handler, so the same handler also fires for
    /// their packs that are not yet reached.
    /// </summary>
    public void InitItemWithName(string titl,string activityName,AwardPack awardPack, UIEventListener.VoidDelegate onClickEvent)
    {
        if (null == awardPack)
        {
            return;
        }

        if (null == title || null == objGetted)
        {
            Debug.LogError("Have object is null, please check it!");
            return;
        }

        title.text = titl;
        
        SetAwardList(awardPack.awards);
        //领取奖励，领取按钮表示是否达成
        switch (awardPack.status)
        {
            case 1:
                objBtn.SetActive(true);
                SetGetBtnStatu(true, string.Empty);
                RegisterBtnEvent(awardPack.id, onClickEvent);
                break;
            case 0:
                //累计充值等按钮状态与其他按钮状态不一样仅做前往充值使用
                if (activityName.Equals("累计消费") || activityName.Equals("累计充值"))
                {
                    objBtn.SetActive(true);
                    getSpriteOnBtn.GetComponent<UISprite>().spriteName = "go to";
                    RegisterBtnEvent(awardPack.id, onClickEvent);
                }
                else
                {
                    objBtn.SetActive(true);
                    SetGetBtnStatu(false, string.Empty);
                }
               
                break;
            case 2:
                objGetted.SetActive(true);
                objBtn.SetActive(false);
                break;
        }
    }

    //充值返利和签到共用
    public void InitItemWithName(AwardPack awardPack, Action<List<Award>, List<AwardPack>> action,bool isCharge)
    {
        string title = isCharge ?  LocalizationManager.GetInstance.Get("activity:receive:tip1", awardPack.id) 
            :  LocalizationManager.GetInstance.Get("activity:receive:tip2", awardPack.id, awardPack.extra.Split('/')[1]);
        this.title.text = title;
        id = awardPack.id;
        progressText.text = isCharge ?  LocalizationManager.GetInstance.Get("activity:receive:remain", awardPack.extra) 
            : LocalizationManager.GetInstance.Get("activity:receive:progress", awardPack.extra);
        // Only status 1 gets the "get2" sprite. Every other status shows "go to", even when the
        // status 2 branch below then hides the button.
        string spriteName = awardPack.status == 1 ? "get2" : "go to";
        getSpriteOnBtn.GetComponent<UISprite>().spriteName = spriteName;
        //玩家可以领取
        if (awardPack.status == 1)
        {
            // A claim click sends the charge request with the caller's action, or the sign request
            // with GetSignAwardList as callback. The id field is read when the click happens.
            objBtn.transform.FindChild("RedPoint").gameObject.SetActive(true);
            UIEventListener.Get(objBtn).onClick = delegate { 
                if(isCharge)
                    new ReqActivity().ReceiveChargeFeedback(action, id);
                else
                    new ReqActivity().ReceiveChargeLogin(GetSignAwardList, id);
            };
        }
        else if(isCharge)
        {
            UIEventListener.Get(objBtn).onClick = delegate { GlobalManager.instance.GoToCharget(); };
        }
        else if (awardPack.status == 2)
        {
            objGetted.SetActive(true);
            objBtn.SetActive(false);
        }

        // The grid is cleared before rebuilding so repeated calls do not stack icons.
        GameTool.DeleteGridChild(grid.gameObject);
        foreach (Award award in awardPack.awards)
        {
            // Award type 11 clones the pet head template and uses the raw item id as file name
            // with tip suffix ",2". Type 8 uses ",0". All other types use the image name from
            // ChapterHelper with ",1".
            GameObject go = award.type == 11 ? petHicon.gameObject : item;
            GameObject obj = NGUITools.AddChild(grid.gameObject, go);
            string fileName = ChapterHelper.AwardToImg(award);
            string param = ",1";
            switch (award.type)
            {
                case 11:
                    param = ",2";
                    fileName = award.itemId + string.Empty;//Pet use id to fetch head image
                    break;
                case 8:
                    param = ",0";
                    break;
                default:
                    break;
            }
            // The clone copies the template's active state, so it is activated explicitly.
            obj.SetActive(true);
            //提示
            UIEventListener.Get(obj).onPress = GlobalManager.instance.commTipsController.Show;
            UIEventListener.Get(obj).parameter = fileName + param;

            // The component fetched must match the template chosen above: PetHeadIcon for type 11,
            // PropItem otherwise.
            if (award.type == 11)
            {
                PetHeadIcon icon = obj.GetComponent<PetHeadIcon>();
                icon.SetHeadItem(award.itemId);
            }
            else
            {
                PropItem prop = obj.GetComponent<PropItem>();
                prop.InitTexture(award);
            }
        }
    }

    //领取奖励后刷新界面
    private void GetSignAwardList(List<Award> award)
    {
        objGetted.SetActive(true);
        objBtn.SetActive(false);

        GlobalManager.instance.messageItemController.Show(award);

        int index = ActivityCenterView.Ins.awardList_sign.FindIndex(a => a.id == id);
        if (index >= 0)
        {
            ActivityCenterView.Ins.awardList_sign[index].status = 2;
        }
    }
    
    /// <summary>
    /// Status 1 enables the exchange button with the pack id and status 0 greys it. The pack's
    /// awards are drawn as costs, while the single target award goes on the child named Icon.
    /// countStr goes to the child named countLabel, so both children must exist.
    /// </summary>
    public void InitExchangeItem(string countStr, AwardPack awardPack, Award award, UIEventListener.VoidDelegate onclickEvent)
    {
        if (null == awardPack)
        {
            return;
        }

        if (null == objGetted)
        {
            Debug.LogError("Have object is null, please check it!");
            return;
        }

        SetExchangeAwardList(awardPack.awards);
        switch (awardPack.status)
        {
            case 1:
                SetGetBtnStatu(true, string.Empty);
                RegisterBtnEvent(awardPack.id, onclickEvent);
                break;
            case 0:
                SetGetBtnStatu(false, string.Empty);
                break;
        }

        ///提示
        Transform icon = transform.FindChild("Icon");
        UIEventListener.Get(icon.gameObject).onPress = GlobalManager._instance.commTipsController.ShowDelay;
        UIEventListener.Get(icon.gameObject).parameter = award.itemId + ",1,195";
        PropItem proIt = icon.GetComponent<PropItem>();
        if (null != proIt)
        {
            proIt.InitTexture(award);
        }
        UILabel lablCount = this.transform.FindChild("countLabel").GetComponent<UILabel>();
        if (null != lablCount)
        {
            lablCount.text = countStr;
        }
    }

    /// <summary>
    /// Fills slots in pairs up to the shorter list: 5 awards and 3 slots show the first 3 awards.
    /// Extra slots are neither hidden nor cleared, and awards with item id 0 get no tip handler.
    /// </summary>
    private void SetAwardList(IList<Award> awardList)
    {
        if (null == awardList || awardList.Count <= 0 || null == propIconList || propIconList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < awardList.Count && i < propIconList.Count; i++)
        {
            propIconList[i].InitTexture(awardList[i]);
            propIconList[i].gameObject.SetActive(true);
            ///提示
            if (awardList[i].itemId == 0)
            {
                continue;
            }
            UIEventListener.Get(propIconList[i].gameObject).onPress = GlobalManager._instance.commTipsController.ShowDelay;
            UIEventListener.Get(propIconList[i].gameObject).parameter = awardList[i].itemId + ",1,195";
        }
    }

    /// <summary>
    /// Mirrors SetAwardList but draws each slot in its costing style through SetCostingStatusItem.
    /// </summary>
    private void SetExchangeAwardList(IList<Award> awardList)
    {
        if (null == awardList || awardList.Count <= 0 || null == propIconList || propIconList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < awardList.Count && i < propIconList.Count; i++)
        {
            propIconList[i].SetCostingStatusItem(awardList[i]);
            propIconList[i].gameObject.SetActive(true);
            ///提示
            if (awardList[i].itemId == 0)
            {
                continue;
            }
            UIEventListener.Get(propIconList[i].gameObject).onPress = GlobalManager._instance.commTipsController.ShowDelay;
            UIEventListener.Get(propIconList[i].gameObject).parameter = awardList[i].itemId + ",1,195";
        }
    }

    /// <summary>
    /// true gives the "button_2" sprite with the red point on; false gives "button_01" with it off.
    /// objBtn must carry both a UISprite and a UIButton.
    /// </summary>
    private void SetGetBtnStatu(bool statu, string text)
    {
        objBtn.GetComponent<UISprite>().spriteName = statu ? "button_2" : "button_01";

        if (null != btnText)
        {
            btnText.text = text;
        }
        objBtn.GetComponent<UIButton>().SetRedPoint(statu);
    }

    /// <summary>
    /// The pack id travels as the listener parameter so one shared handler can serve every entry.
    /// </summary>
    private void RegisterBtnEvent(int para, UIEventListener.VoidDelegate onclickEvent)
    {
        UIEventListener.Get(objBtn).onClick = onclickEvent;
        UIEventListener.Get(objBtn).parameter = para;
    }
}
