/*
 * A modal message box reused for several layouts: a one-button notice, an OK/Cancel prompt with
 * optional custom button labels, a reward list built from a template item, and a feedback panel.
 * Every Show overload runs InitView, which resets the shared visibility and click state and raises
 * the hide-henshin-model event. Each button handler ends in DoDestory, which closes the window,
 * resets level and raises the show event again. The level field lets a higher-priority prompt
 * block lower ones until it closes, and btnEnabled blocks repeat clicks for half a second.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[AppearEffect(AppearType.SHRINK, 0.25f, 1.1f, true)]
public class MessagerView : EasySmallView {
    public UILabel lbTitle;
    public UILabel lbcontent;
    public UIButton btnOK;
    public UIButton btnKnow;
    public UIButton btnCancel;
    
    public UIGrid grid;
    /// <summary>
    /// NaN marks that the grid's starting x has not been captured yet; it is read once, on the
    /// first reward display.
    /// </summary>
    float gridBaseX = float.NaN;
    
    System.Action actionOK;
    System.Action actionNot;
    System.Action actionCancel;
    public Action AfterDestroy;

    public UILabel label_left;
    public UILabel label_center;
    public UILabel label_right;
    public bool MessageEnabled = true;
    /// <summary>
    /// Cleared for 0.5 s after any accepted click so a double tap cannot fire a handler twice;
    /// InitView sets it back, so a freshly shown box accepts clicks at once.
    /// </summary>
    bool btnEnabled = true;
    
    /// <summary>
    /// 等级设置
    /// 
    /// 保留0级窗口1级窗口
    /// 让他可以在channgeing界面不释放或加载
    /// </summary>
    public int level = 0;

    private Action actionSMS;
    private Action actionWeChat;
    private Action actionAlipay;

    /// <summary>
    /// 反馈页面默认提示文字
    /// </summary>
    public UISprite defaultPrompt;

    /// <summary>
    /// 物品预设
    /// </summary>
    public GameObject goItem;

	public void InitView(){
        var pos = transform.localPosition;
        pos.z = -2500;
        transform.localPosition = pos;

        btnEnabled = true;
        InitWindow();
        lbTitle.gameObject.SetActive(true);
        lbcontent.gameObject.SetActive(true);
        defaultPrompt.gameObject.SetActive(false);
        grid.gameObject.SetActive(false);

        // This pairs with showHenshinModelEvent in DoDestory, so the model only comes back once
        // the box is closed through a handler.
        GlobalManager.instance.eventController.hideHenshinModelEvent();

	}
    #region version 1
    /// <summary>
    /// 展示一个消息面板，只有确定按钮的。
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="actionOK">确定按钮事件</param>
    public void Show(string title,string content,Action actionOK, int level = 0){
        if(this.level == 10){//防止测试代码被冲掉啦。。。
            return;
        }

        // Blocks a prompt whose level is below the one currently open; this overload checks the
        // level but does not store it in this.level.
        if (level < this.level) {
            return;
        }
		InitView();
		if(title == string.Empty){
			title = "Tips";
		}

		lbTitle.text = title;
		lbcontent.text = content;
		this.actionOK = actionOK;
		btnOK.gameObject.SetActive(false);
		btnKnow.gameObject.SetActive (true);
		btnCancel.gameObject.SetActive (false);
	}
    
    /// <summary>
    /// 领奖显示界面
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="list">List.</param>
    /// <param name="actionOK">Action.</param>
    public void Show(string title, List<Award> list, Action actionOK, int type = -1)
    {
        InitView();

        if (title == string.Empty)
        {
            title = "Tips";
        }

        lbTitle.text = title;
        lbcontent.text = string.Empty;
        this.actionOK = actionOK;

        grid.gameObject.SetActive(true);
        // For up to 4 items the grid shifts 32 units left per extra item, relative to the x it had
        // when first shown. With 3 items it moves -64. For 5 to 8 items it moves -100 and y is set
        // to 30. Because each shift is taken from that first x, showing the box again does not
        // move the grid further.
        if (float.IsNaN(gridBaseX))
        {
            gridBaseX = grid.transform.localPosition.x;
        }
        if (list.Count <= 4)
        {
            grid.transform.localPosition = new Vector3((-32) * ((list.Count - 1) % 4) + gridBaseX, 0, 0);
        }
        else if (list.Count <= 8)
        {
            grid.transform.localPosition = new Vector3((-100) + gridBaseX, 30, 0);
        }
        Debug.LogError(list.Count);
        bool isrole = false;
        string frameStr = type == -1 ? "icon" : "furniture";
        ItemBase itembase = null;
        string strFrame = string.Empty;
        int q = 0;
        string strTexture = string.Empty;
        for (int c = grid.transform.childCount - 1; c >= 0; c--)
        {
            GameObject child = grid.transform.GetChild(c).gameObject;
            if (child != goItem)
            {
                NGUITools.Destroy(child);
            }
        }
        // q and strTexture are declared outside the loop, so when the role or item lookup returns
        // null the icon reuses the previous entry's values (0 and empty for the first entry).
        for (int i = 0; i < list.Count; i++)
        {
            isrole = list[i].type == 8 ? true : false;
            if (isrole)
            {
                // Type 8 entries are roles: itemId 3125 gives roleId (3125 - 3000) / 10 = 12 with
                // integer division.
                int roleId = (list[i].itemId - 3000) / 10;
                RoleConfig rc = XmlSysConfig.RoleList.Find(a => a.id == roleId);
                if (rc != null)
                {
                    q = rc.quality;
                    strTexture = GameTool.GetTextureByItemId(list[i].itemId, false);
                }
            }
            else
            {
                itembase = Global.GetItemBaseById(list[i].itemId);
                if (itembase != null)
                {
                    // Item quality is lowered by one here, while role quality above is used
                    // unchanged.
                    q = itembase.quality - 1;
                    strTexture = GameTool.GetTextureByItemId(list[i].itemId, false);
                }
            }
            // The template is switched on only while it is cloned so each copy starts active, then
            // switched off again; the destroy loop above skips it so it survives each rebuild.
            goItem.SetActive(true);
            Transform goIcon = NGUITools.AddChild(grid.gameObject, goItem).transform;
            goIcon.localPosition = Vector3.zero;
            goIcon.localScale = new Vector3(0.62f, 0.62f, 0.62f);

            goIcon.GetComponent<UISprite>().spriteName = strFrame;

            PropItem propItem = goIcon.GetComponent<PropItem>();
            // The frame sprite names pad q to two digits, so q = 3 gives headframe_03 and
            // headframe_bg_03.
            strFrame = "headframe_" + String.Format("{0:00}", q);
            propItem.bgFrame.spriteName = strFrame;
            strFrame = "headframe_bg_" + string.Format("{0:00}", q);
            propItem.bg.spriteName = strFrame;
            propItem.num.text = "x" + list[i].num;
            propItem.textureIco.mainTextureLater = strTexture;

            goItem.SetActive(false);
        }
        btnOK.gameObject.SetActive(false);
        btnKnow.gameObject.SetActive(true);
        btnCancel.gameObject.SetActive(false);
    }

    public void Show(string title, string content, Action actionOK, Action actionCancel, int level = 0)
    {
        if (level < this.level)
        {
            return;
        }
        // Raising level means later calls with a lower level are ignored until DoDestory resets it
        // to 0; for example, after a level 1 prompt is shown, a level 0 prompt returns early but a
        // level 1 or 2 prompt replaces it.
        this.level = level;
        InitView();
		if(title == string.Empty){
			title = "Tips";
		}

        lbTitle.text = title;
        lbcontent.text = content;
        this.actionOK = actionOK;
        this.actionCancel = actionCancel;
        btnOK.gameObject.SetActive(true);
        btnKnow.gameObject.SetActive(false);
        btnCancel.gameObject.SetActive(true);
    }

    public void Show(string title, string content, string strLabel1, string strLabel2, Action actionOk, Action actionCacel, int level = 0)
    {
        if (level < this.level)
        {
            return;
        }
        this.level = level;

        InitView();
		if(title == string.Empty){
			title = "Tips";
		}

        // An empty label string leaves that button's label as it was; a non-empty one activates
        // the Background/Label child and writes the text through label_left or label_right.
        if (strLabel1 != string.Empty)
        {
            var bg = btnOK.transform.FindChild("Background");
            bg.FindChild("Label").gameObject.SetActive(true);
            label_left.text = strLabel1;
        }
        if (strLabel2 != string.Empty)
        {
            var bg = btnCancel.transform.FindChild("Background");
            bg.FindChild("Label").gameObject.SetActive(true);
            label_right.text = strLabel2;
        }

        lbTitle.text = title;
        lbcontent.text = content;
        actionOK = actionOk;
        actionCancel = actionCacel;
        btnOK.gameObject.SetActive(true);
        btnKnow.gameObject.SetActive(false);
        btnCancel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 展示一个反馈页面
    /// </summary>
    public void Show()
    {
        InitView();
        lbTitle.gameObject.SetActive(false);
        lbcontent.gameObject.SetActive(false);
        defaultPrompt.gameObject.SetActive(true);
        btnOK.gameObject.SetActive(false);
        btnKnow.gameObject.SetActive(true);
        btnCancel.gameObject.SetActive(false);
    }
    #endregion

    #region operation
    void DoDestory()
    {
        this.level = 0;
		CloseWindow();
        MessageEnabled = false;
        if (null != AfterDestroy)
        {
            AfterDestroy();
        }
        GlobalManager.instance.eventController.showHenshinModelEvent();
    }
    /// <summary>
    /// The returned action, when used as actionOK, assigns AfterDestroy; since ClickOK runs
    /// actionOK before DoDestory, baseAction then runs during that same close.
    /// </summary>
    public Action PopUpLater(Action baseAction)
    {
        return () => AfterDestroy = baseAction;
    }
    IEnumerator ClickDelay(){
        yield return new WaitForSeconds(0.5f);
        btnEnabled = true;
    }
    /// <summary>
    /// The coroutine runs on this component, so if the view is deactivated before 0.5 s pass it
    /// stops and btnEnabled stays false until InitView resets it.
    /// </summary>
    void DoClickDelay(){
        btnEnabled = false;
        StartCoroutine(ClickDelay());
    }
    /// <summary>
    /// Runs the caller's OK action before closing, so any AfterDestroy the action assigns is still
    /// honoured by DoDestory.
    /// </summary>
    void ClickOK()
    {
        if(btnEnabled == false){
            return;
        }
        DoClickDelay();
        if(null != actionOK)
        {
            actionOK();
        }
        DoDestory();
    }
    void ClickNot()
    {
        Log.b(btnEnabled);
        if (btnEnabled == false)
        {
            return;
        }
        DoClickDelay();
        if (null != actionOK)
        {
            actionOK();
        }
        DoDestory();
    }
    /// <summary>
    /// Clicks ignored during the delay never reach actionCancel, and the box closes even when no
    /// cancel action was given.
    /// </summary>
    void ClickCancel()
    {
        if(btnEnabled == false){
            return;
        }
        DoClickDelay();
        if(null != actionCancel)
        {
            actionCancel();
        }
        DoDestory();
    }

    /// <summary>
    /// A click outside the box dismisses it only in the single-button layout. ClickNot applies
    /// the click delay itself; otherwise the delay is started here.
    /// </summary>
    public void ClickOut()
    {
        if(btnEnabled == false){
            return;
        }
        if (btnKnow.gameObject.activeSelf)
        {
            ClickNot();
        }
        else
        {
            DoClickDelay();
        }
    }

    /// <summary>
    /// Each payment button runs its action if one is set and then closes the box like the other
    /// buttons.
    /// </summary>
    public void ClickSMSButton()
    {
        if (btnEnabled == false)
        {
            return;
        }
        DoClickDelay();
        if (null != actionSMS)
        {
            actionSMS();
        }
        DoDestory();
    }
    
    public void ClickWeChatButton()
    {
        if (btnEnabled == false)
        {
            return;
        }
        DoClickDelay();
        if (null != actionWeChat)
        {
            actionWeChat();
        }
        DoDestory();
    }
    public void ClickAliPayButton()
    {
        if (btnEnabled == false)
        {
            return;
        }
        DoClickDelay();
        if (null != actionAlipay)
        {
            actionAlipay();
        }
        DoDestory();
    }
    #endregion
}
