/*
 * Shows a tree panel built from the shared SweepManager.Ins.dhTreeInfo. InitData copies that info
 * into labels, the progress bar and sprites chosen by state. The button handlers send
 * ReqDollHouseEvent requests, and their callbacks replace dhTreeInfo, call UpdateTreeState and run
 * InitData again. In state 2, a coroutine counts farmLastTime down once per second and moves the
 * tree to state 3 when it runs out. A second panel swaps with the main one and lists preview
 * entries from previeList in a grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AppearEffect(AppearType.SHRINK, true)]
public class CoinTreeView : EasySmallView
{
    public GameObject obj_MainPanel;
    public GameObject obj_PreviewPanel;

    public UISprite sprite_frame;
    public UITexture texture_icon;

    public UISprite sprite_bg;

    public UISprite sprite_tree;

    public UILabel label_helpTimes;
    public UILabel label_helpedTimes;
    public UILabel label_oldLv;
    public UILabel label_newLv;
    public UILabel label_oldCoin;
    public UILabel label_newCoin;
    public UILabel label_percent;

    public UILabel label_cards;

    //预览容器
    public GameObject item;
    public UIGrid grid;
    public UIScrollView scrollview;


    public UIProgressBar porgressBar;

    public UISprite sprite_coll;
    public UISprite sprite_get;

    public UIButton button_coll;

    public GameObject objMax;

    public UILabel label_times;

    DollHouseTreeInfo dhTreeInfo;
    public UIButton button_quickly;

    void Start()
    {
        // Item id 75 is also the goodsId that OnClickQuickUpgrade looks up in the pack and mall
        // lists, so the icon and the quick-upgrade flow refer to the same item.
        texture_icon.mainTextureLater = "Icos/Props/75";
        Award award =new Award();
        award.itemId = 75;
        GlobalManager.instance.AddOnPressEvent(award, texture_icon.gameObject);
    }

    public void InitData()
    {
        // Everything below reads this cached reference, so SweepManager.Ins.dhTreeInfo must
        // already be set before InitData is called.
        dhTreeInfo = SweepManager.Ins.dhTreeInfo;
        bool isnotMax = dhTreeInfo.level < dhTreeInfo.maxLevel;
        // "{0:00}" pads modelId to two digits, so modelId 3 gives "headframe_03" and
        // "headframe_bg_03", while the tree sprite uses the unpadded "icon_tree3".
        sprite_frame.spriteName ="headframe_" + string.Format("{0:00}", dhTreeInfo.modelId);
        sprite_bg.spriteName = "headframe_bg_" + string.Format("{0:00}", dhTreeInfo.modelId);
        sprite_tree.spriteName = "icon_tree"+dhTreeInfo.modelId;
        label_helpedTimes.text = dhTreeInfo.helpedCount + "/" + dhTreeInfo.maxHelpedCount;
        label_helpTimes.text = dhTreeInfo.helpCount + "/"+dhTreeInfo.maxHelpCount;
        label_oldCoin.text = dhTreeInfo.gold + "";
        label_cards.text = string.Empty + dhTreeInfo.muckNum;
        if (dhTreeInfo.level < dhTreeInfo.maxLevel)
        {
            int newLevel =  dhTreeInfo.level + 1;
            label_oldLv.text = "Lv" + dhTreeInfo.level;
            label_newLv.text = "Lv"+newLevel;
            label_newCoin.text = dhTreeInfo.nextLevelGold + "";
        }
        else
        {
            label_oldLv.text = "Lv" + dhTreeInfo.maxLevel;
            label_oldCoin.text = dhTreeInfo.gold + "";
        }

        // The cast makes this a float division rather than an integer one; for example, exp 45 and
        // levelExp 120 give 0.375, which the label shows as 37%.
        float pg = ((float)dhTreeInfo.exp / dhTreeInfo.levelExp )* 1.0f;

        // At max level, both the label and the bar are forced to 100% regardless of exp.
        float per = ( isnotMax ) ? Mathf.Floor( pg * 100): 100;
        label_percent.text =  per + "%";
        porgressBar.value = (isnotMax) ? pg : 1;

        Debug.Log("state is "+dhTreeInfo.state);
        // A state other than 1, 2 or 3 leaves the sprites, red point and timer label as they were.
        switch (dhTreeInfo.state)
        {
            case 1:
                sprite_coll.gameObject.SetActive(true);
                sprite_get.gameObject.SetActive(false);
                button_coll.SetRedPoint(false);
                break;
            case 2:
                sprite_get.gameObject.SetActive(false);
                sprite_coll.gameObject.SetActive(false);
                button_coll.SetRedPoint(false);
                // The label shows zeros until the coroutine's first tick, one second later.
                label_times.text = "00:00:00";
                label_times.gameObject.SetActive(true);
                StartCoroutine(UpdateTime(dhTreeInfo));
                break;
            case 3:
                sprite_coll.gameObject.SetActive(false);
                sprite_get.gameObject.SetActive(true);
                button_coll.SetRedPoint(true);
                break;
        }
        // The max-level marker and the quick-upgrade button are active only while the level is
        // below maxLevel.
        objMax.SetActive(isnotMax);
        button_quickly.isEnabled = isnotMax;
        
    }
    public void OnClickPreviewButton()
    {
        obj_MainPanel.SetActive(false);
        obj_PreviewPanel.SetActive(true);
        InitPreviewData();
    }

    public void OnClickClosePreviewButton()
    {
        obj_MainPanel.SetActive(true);
        obj_PreviewPanel.SetActive(false);
    }

    private void InitPreviewData()
    {

        // The grid is cleared first, so reopening the preview rebuilds the rows instead of adding
        // to them.
        GameTool.DeleteGridChild(grid.gameObject);
        foreach (TinyDollHouseTreeInfo tdhinfo in SweepManager.Ins.previeList)
        {
            // Only odd levels are listed; entries at levels 1 to 6 produce rows for 1, 3 and 5.
            if (tdhinfo.level % 2 == 0)
                continue;

            GameObject grid_item = NGUITools.AddChild(grid.gameObject, item);
            // The clone is activated explicitly, so an inactive template still produces visible
            // rows.
            grid_item.SetActive(true);
            TreeItem ite = grid_item.GetComponent<TreeItem>();
            ite.Init(tdhinfo);
        }
    }

    public void OnClickStarCollButton()
    {
        ///3为可以采收
        if (SweepManager.Ins.dhTreeInfo.state == 3)
        {
            ReqDollHouseEvent rdhevent = new ReqDollHouseEvent();
            rdhevent.EndFarm((dht, award) =>
            {
                if (dht != null && award != null)
                {
                    List<Award> awards = new List<Award>();
                    awards.Add(award);
                    GlobalManager._instance.messageItemController.Show(awards);
                    SweepManager.Ins.dhTreeInfo = dht;
                    SweepManager.Ins.UpdateTreeState();
                    InitData();
                }
            });
            return;
        }
        //1为正常可种植状态
        if (SweepManager.Ins.dhTreeInfo.state == 1)
        {
            ReqDollHouseEvent rdhevent = new ReqDollHouseEvent();
            rdhevent.StartFarm((dht) =>
            {
                if (dht != null)
                {
                    SweepManager.Ins.dhTreeInfo = dht;
                    SweepManager.Ins.UpdateTreeState();
                    InitData();
                }
            });
            return;
        }

        GlobalManager.instance.msgToastController.Show("金币采集中，等待采集结束.....");
    }

    public void OnClickQuickUpgrade()
    {
        Pack pak = UserInstance.instance.playerExtra.packList.Find(a => a.goodsId == 75);
        // A positive muckNum is spent all at once in a single UseMuck request. Otherwise the
        // purchase popup for mall item 75 opens over the static module.
        int mun = SweepManager.Ins.dhTreeInfo.muckNum;
        if (mun > 0)
        {
            new ReqDollHouseEvent().UseMuck(new Action<DollHouseTreeInfo>(UseMuckCallBack),mun);
            return;
        }
        else
        {
            //打开碎片合成
            StaticModelController.ShowStaticMoudle();
            StaticModelView.Instance.SetLabelState(true);
            GlobalManager.instance.goodsAttributeController.isTopFlag = true;
            Mall mall = UserInstance.instance.playerExtra.mallInfo.Find(a => a.goodsId == 75);
            GlobalManager.instance.goodsAttributeController.Show(mall,0,()=> {
                // When the popup closes, the pack is searched again and the count is copied into
                // muckNum and the label, with 0 shown if the item is absent.
                pak = UserInstance.instance.playerExtra.packList.Find(a => a.goodsId == 75);
                if (pak != null)
                {
                    SweepManager.Ins.dhTreeInfo.muckNum = pak.goodsCount;
                }
                label_cards.text = string.Empty + (pak != null ? pak.goodsCount : 0);
                StaticModelView.Instance.SetLabelState(false);
                StaticModelController.HideStaticMoudle();
            },true);
        }
    }

    private void UseMuckCallBack(DollHouseTreeInfo dlt)
    {
        // A higher modelId means the tree changed model. The previous info is saved in
        // old_dhTreeInfo before it is overwritten, and then the tree reward window is opened.
        if (dlt.modelId > SweepManager.Ins.dhTreeInfo.modelId)
        {
            SweepManager.Ins.old_dhTreeInfo = SweepManager.Ins.dhTreeInfo;
            SweepManager.Ins.dhTreeInfo = dlt;
            GetSingleRoleConroller controller = new GetSingleRoleConroller();
            controller.type = GetSingleType.Tree;
            SweepManager.Ins.UpdateTreeState();
            UIManager.instance.NextMoudleForNewWin(controller);
            InitData();
        }
        else
        {
            SweepManager.Ins.dhTreeInfo = dlt;
            InitData();
            GlobalManager._instance.msgToastController.Show("摇钱树升级经验成功....");
        }
    }

    /// <summary>
    /// Each call waits one second, decrements dht.farmLastTime once and restarts itself. A value of
    /// 0 is still shown as "00:00:00", and the switch to state 3 happens on the tick that takes it
    /// below zero.
    /// </summary>
    IEnumerator UpdateTime(DollHouseTreeInfo dht)
    {
        yield return new WaitForSeconds(1f);
        dht.farmLastTime -= 1;
        if (dht.farmLastTime < 0)
        {
            label_times.text = string.Empty;
            // The state is set on both the passed object and the current shared info, and InitData
            // then shows the harvest sprite and red point.
            dht.state = 3;
            SweepManager.Ins.dhTreeInfo.state = 3;
            SweepManager.Ins.UpdateTreeState();
            InitData();
        }
        else
        {
            // For 3725 seconds, hour = 1, min = 125 / 60 ≈ 2.08, which truncates to 2, and second
            // = 125 % 60 = 5, giving "01:02:05".
            float hour = (dht.farmLastTime / (60*60) )  * 1.0f;
            float min = (dht.farmLastTime % (60*60) / 60f ) * 1.0f;
            float second =(dht.farmLastTime % (60*60) % 60f);
            label_times.text = string.Format("{0:00}", System.Math.Truncate(hour)) + ":" +string.Format("{0:00}", System.Math.Truncate(min)) + ":" + string.Format("{0:00}", second);
            StartCoroutine(UpdateTime(dht));
        } 
    }
}
