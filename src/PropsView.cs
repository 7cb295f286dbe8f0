/*
 * Shows the player's bag as a grid of items for one category at a time, with a detail pane for the
 * selected item and action buttons built from that item's configured uses. InitView records the
 * button and grid positions and fills the action-key table. It then builds bagData, per-type lists
 * sorted by descending quality taken from the player's pack list, and InitCurBagTypeData fills the
 * grid and selects an entry through UpdateItemDetailInfoById. Each action button dispatches on its
 * key: most open other modules, while use and sell open a count popup whose amount lives in the
 * static tmpCnt and is sent to the server on confirm. Server callbacks show rewards and call
 * UpdateUIData, which rebuilds bagData and either redraws the grid or patches the selected cell's
 * count, while role experience cards use a separate panel where one of three durations is chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PropsView : EasyBaseView<PropsController>
{
    public GameObject item;
    public List<GameObject> buttonSelect;
    public List<GameObject> buttonClick;
    public UIGrid grid;

    public PropItem leftPropItem;
    public UISprite sprite_propFrame;
    public UISprite sprite_propBg;
    public UISprite sprite_propIcon;

    public UILabel label_propName;
    public UILabel label_propOwnCnt;
    public UILabel label_getPath;
    public UILabel label_sellGold;
    public UILabel label_skllDesc;

    public UISprite left_label;

    public GameObject obj_usePanel;
    public GameObject obj_mask;

    public GameObject obj_NoItemsPanel; // 当前页面没有物品时候的提示

    public UIButton addOne;     //增加一个.
    public UIButton addTen;     //增加10个
    public UIButton minusOne;   //减少一个
    public UIButton minusTen;   //减少十个

    public List<UIButton> buttonList;
    public List<UISprite> buttonWordList;
    public List<LocalizationText> buttonWordList2;
    public UILabel label_ownCnt;
    public UILabel label_addCnt;
    public UILabel label_getGold;
    public UILabel label_title;

    public bool isSell = false; // 使用 或者出售
    public Pack curPack;
    public ItemBase curItemBase;

    /// <summary>
    /// Item lists keyed by goods type; each list holds only packs with a nonzero count and a known
    /// item config, ordered from highest to lowest quality.
    /// </summary>
    public Dictionary<int, List<Pack>> bagData;
    public int currType = 1;
    /// <summary>
    /// index is the grid position of the selected item and lastIndex the one currently highlighted;
    /// SetFrameLightOrGray uses the pair to move the highlight.
    /// </summary>
    public int index = 0;
    public int lastIndex = 0;
    private ReqPack reqPack = new ReqPack();

    /// <summary>
    /// Maps each action key from the item config to the name used both as the button's word sprite
    /// and as its localization key; keys absent here get no button.
    /// </summary>
    public Dictionary<string, string> dicButton = new Dictionary<string, string>();

    /// <summary>
    /// Filled anew for each selected item with up to three keys: useModule1, useModule2 and SELL.
    /// </summary>
    public List<string> totalTypeList = new List<string>();  // 这个道具操作类型
    public Vector3 origGridPos = Vector3.zero;
    /// <summary>
    /// Local positions of buttonList captured once in InitView, used to reset every button before
    /// each relayout.
    /// </summary>
    private List<Vector3> buttonPos = new List<Vector3>();
    public UIPanel scrollView;
    private float scrollOffsetY;
    private float scrollPosy;  //记住这个grid的高度。

    #region spoper begin.
    public GameObject userSpeakInputPrefab;
    /// <summary>
    /// Background sprites for action buttons by position; SetButtonShowType swaps the last two when
    /// three actions are shown.
    /// </summary>
    private List<string> strImg = new List<string> { "button_01", "button_2", "button_3" };
    #endregion spoper end.

    #region play season.
    /// <summary>
    /// Face level saved before using an item in the 9000–19999 range, compared after the reward
    /// window closes to detect a level rise.
    /// </summary>
    private int tmpFaceLv;
    /// <summary>
    /// Static, so the chosen amount is shared by all instances and persists until a cancel, close
    /// or completed request resets it to 1.
    /// </summary>
    public static int tmpCnt = 1;
    private int preCnt;
    public List<UseEffect> useResult;
    #endregion

    #region pockygold 经验卡
    public GameObject panel_experi;
    public UITexture texture_01;
    public UITexture texture_02;
    public UITexture texture_03;
    public UILabel label_01;
    public UILabel label_02;
    public UILabel label_03;
    public UILabel label_desc;
    public List<GameObject> selectList;
    /// <summary>
    /// Zero-based duration option picked in the experience panel; sent to the server as tmpIndex +
    /// 1.
    /// </summary>
    private int tmpIndex;
    private int tmpId;
    private bool hasCards;
    #endregion 

    /// <summary>
    /// buttonPos and origGridPos must be captured before anything moves the buttons or the grid,
    /// because later layouts reset to these values. InitButtonType uses Dictionary.Add, so a second
    /// call on the same instance would throw on the duplicate keys.
    /// </summary>
    public override void InitView()
    {
        StaticModelController.HideStaticMoudle();
        GetController().HideTop = true;
        foreach (UIButton button in buttonList)   // 默认情况下到使用上
        {
            buttonPos.Add(button.transform.localPosition);
        }
        origGridPos = grid.transform.localPosition;
        InitButtonType();
        GetPack();
    }

    private void InitButtonType()
    {
        dicButton.Add("USE", "use");
        dicButton.Add("QUEST", "mission");
        dicButton.Add("COMBINE", "synthetic");
        dicButton.Add("PVE", "instance");
        dicButton.Add("ROLE", "role");
        dicButton.Add("STARPVE", "constellation");
        dicButton.Add("PVPGEM", "inlay");
        dicButton.Add("PVP", "rob");
        dicButton.Add("SELL", "sale");
        dicButton.Add("HOUSEITEM", "furniture");
    }

    /// <summary> 初始化数据 </summary>
    private void GetPack()
    {
        bagData = new Dictionary<int, List<Pack>>();
        ClassfiyPropDataSingleType(currType);
        // Keeps the previous index when the list has at least that many entries, otherwise falls
        // back to the first item.
        int tmpIndex = (bagData[currType].Count >= index) ? index : 0;
        InitCurBagTypeData(currType, tmpIndex);
    }

    /// <summary>
    /// Same grouping and ordering as ClassfiyPropDataSingleType, but folds every goods type other
    /// than 2, 3 and 4 into bucket 1 (type 5 lands in 1) and creates buckets only as packs need
    /// them.
    /// </summary>
    private void ClassfiyBagData()   //把道具按照类型进行分类大大概在第一次中
    {
        List<Pack> tmpBagData = new List<Pack>(UserInstance.instance.playerExtra.packList);
        int tmpType = 1;
        foreach (var tmpPack in tmpBagData)
        {
            if (tmpPack.goodsCount == 0) { continue; }
            Debug.Log("***__" + tmpPack.goodsId);
            tmpType = (tmpPack.goodsType == 2 || tmpPack.goodsType == 3 || tmpPack.goodsType == 4) ?
                    tmpPack.goodsType : 1;
            if (!bagData.ContainsKey(tmpType))   // 第一次添加如果没有这个类别
            {
                bagData.Add(tmpType, new List<Pack>());
            }

            bool isNew = true;
            ItemBase tmpItemBase = Global.GetItemBaseById(tmpPack.goodsId);
            if (tmpItemBase == null) { continue; }
            int quality = tmpItemBase.quality;
            for (int i = 0; i < bagData[tmpType].Count; i++)
            {
                tmpItemBase = Global.GetItemBaseById(bagData[tmpType][i].goodsId);
                if (quality >= tmpItemBase.quality)
                {
                    bagData[tmpType].Insert(i, tmpPack);
                    isNew = false;
                    break;
                }
            }
            if (isNew)
            {
                bagData[tmpType].Add(tmpPack);
            }
        }
        if (!bagData.ContainsKey(currType))
        {
            bagData.Add(currType, new List<Pack>());
        }
    }

    /// <summary>
    /// Rebuilds bagData from a copy of the player's pack list. Buckets 1 to 5 are reset to empty
    /// lists so the filter tabs find them, then each pack with a nonzero count goes into the bucket
    /// of its goodsType, which is created on demand for any other type.
    /// </summary>
    private void ClassfiyPropDataSingleType(int typeProp)
    {
        List<Pack> tmpBagData = new List<Pack>(UserInstance.instance.playerExtra.packList);
        bagData[1] = new List<Pack>();
        bagData[2] = new List<Pack>();
        bagData[3] = new List<Pack>();
        bagData[4] = new List<Pack>();
        bagData[5] = new List<Pack>();
        foreach (var tmpPack in tmpBagData)
        {
            if (tmpPack.goodsId > 40000)
            {
                Debug.Log(tmpPack.goodsId);
            }
            if (tmpPack.goodsCount == 0) { continue; }
            int tmpType = tmpPack.goodsType;
            if (!bagData.ContainsKey(tmpType))   // 第一次添加如果没有这个类别
            {
                bagData.Add(tmpType, new List<Pack>());
            }

            bool isNew = true;
            ItemBase tmpItemBase = Global.GetItemBaseById(tmpPack.goodsId);
            // Packs without an item config are dropped, though their bucket may already have been
            // created above.
            if (tmpItemBase == null) { continue; }
            int quality = tmpItemBase.quality;
            // Insertion keeps the list sorted by descending quality and places a new item ahead of
            // earlier items of equal quality: qualities [5, 3] plus a new 3 stop at i = 1 (3 >= 3)
            // and give [5, new 3, old 3].
            for (int i = 0; i < bagData[tmpType].Count; i++)
            {
                tmpItemBase = Global.GetItemBaseById(bagData[tmpType][i].goodsId);
                if (quality >= tmpItemBase.quality)
                {
                    bagData[tmpType].Insert(i, tmpPack);
                    isNew = false;
                    break;
                }
            }
            if (isNew)
            {
                bagData[tmpType].Add(tmpPack);
            }
        }

        if (!bagData.ContainsKey(currType))
        {
            bagData.Add(currType, new List<Pack>());
        }
    }

    /// <summary>
    /// Destroys and recreates the grid cells for one type, then shows the detail pane for the pack
    /// at data position index; if index is past the list, the previous detail pane stays. currType
    /// is set and lastIndex reset to 0 before the cells exist, so the highlight logic starts from
    /// the first cell.
    /// </summary>
    private void InitCurBagTypeData(int type, int index = 0)     //根据初始下标关键是初始化一个type出来
    {
        Log.b("InitLog type:" + type);
        Pack tmpPack = null;
        // 销毁grid里面所有的物体。
        GameTool.DeleteGridChild(grid.gameObject);
        grid.transform.localPosition = origGridPos;   //恢复默认下的localPosition.
        currType = type;
        lastIndex = 0;
        int tmpIndex = 0;
        if (bagData.ContainsKey(type))
        {
            for (int i = 0; i < bagData[type].Count; i++)
            {
                if (bagData[type][i].goodsCount > 0)
                {
                    GameObject tmp = NGUITools.AddChild(grid.gameObject, item);  //添加一个子物体
                    tmp.SetActive(true);
                    PropItem tmpItem = tmp.GetComponent<PropItem>();
                    // i counts positions in the data list, while each cell's index counts only
                    // created cells; the two agree as long as every stored pack has a count above
                    // zero.
                    tmpPack = i == index ? bagData[type][i] : tmpPack;
                    tmpItem.propView = this;  //每一个节点里面都保存一下此刻的view
                    tmpItem.index = tmpIndex;
                    tmpItem.InitTexture(bagData[type][i]);
                    tmpIndex++;
                }
            }
            if (tmpPack != null)
            {
                UpdateItemDetailInfoById(tmpPack, index);   // 初始化详细信息界面
            }
        }
        else
        {
            bagData.Add(currType, new List<Pack>());
        }
        // The empty-state text comes from GetStrByType; a type it does not name, such as 2, yields
        // "No  yet!".
        int bagProps = bagData[currType].Count;
        left_label.gameObject.SetActive(bagProps != 0);
        obj_NoItemsPanel.gameObject.SetActive(bagProps == 0);
        obj_NoItemsPanel.transform.FindChild("Label").GetComponent<UILabel>().text = "No " + GetStrByType(currType) + " yet!";
    }

    /// <summary>
    /// Sets curPack even when the item has no config, but then leaves curItemBase null and keeps
    /// the pane, buttons and index unchanged. index must be assigned before SetFrameLightOrGray,
    /// which compares it with lastIndex.
    /// </summary>
    public void UpdateItemDetailInfoById(Pack pack, int tmpIndex)  // 可以之间使用pack初始化 ，但是下标也应该初始化一下
    {
        totalTypeList.Clear();

        ItemBase tmpItem = Global.GetItemBaseById(pack.goodsId);
        curPack = pack;
        curItemBase = null;
        if (tmpItem != null)
        {
            curItemBase = tmpItem;
            leftPropItem.InitTexture(pack);
            label_propName.text = tmpItem.name;
            label_propOwnCnt.text = pack.goodsCount + "";
            label_sellGold.text = tmpItem.sellGold + "";
            if (tmpItem.sellGold == 0) { label_sellGold.text = LocalizationManager.GetInstance.Get("noSale"); }
            label_getPath.text = tmpItem.gotInfo;
            label_skllDesc.text = tmpItem.info;
            index = tmpIndex;
            // The action list can hold at most three keys: two configured use modules and SELL
            // when canSell is 1.
            if (tmpItem.useModule1 != string.Empty) { totalTypeList.Add(tmpItem.useModule1); }
            if (tmpItem.useModule2 != string.Empty) { totalTypeList.Add(tmpItem.useModule2); }
            if (tmpItem.canSell == 1) { totalTypeList.Add("SELL"); }
            SetButtonShowType();
            SetFrameLightOrGray();
        }
    }

    /// <summary>
    /// Clears the marker on the cell at lastIndex when the selection changed, records the new
    /// index, then turns the marker on for the cell at index if that cell exists. Both values are
    /// child positions in the grid, so they depend on InitCurBagTypeData having built the cells in
    /// list order.
    /// </summary>
    private void SetFrameLightOrGray()  //设置背景的亮度情况
    {
        //去改变背景的亮度。控制所有背景的情况。
        string frameStr = string.Empty;
        if (lastIndex != index)
        {
            Transform tmpTransLastIndex = grid.transform.GetChild(lastIndex).transform;
            PropItem tmpItemLastIndex = tmpTransLastIndex.GetComponent<PropItem>();
            tmpItemLastIndex.obj_select.SetActive(false);
            lastIndex = index;
        }

        if (grid.transform.childCount > lastIndex)
        {
            Transform tmpTrans = grid.transform.GetChild(index).transform;
            PropItem tmpItem = tmpTrans.GetComponent<PropItem>();
            tmpItem.obj_select.SetActive(true);
        }
    }

    /// <summary>
    /// First hides every button and returns it to its recorded slot. With one action, button 0
    /// moves to 80 units left of slot 1; with two, buttons 0 and 1 keep their own slots. Button i
    /// is then set up for action i, so buttonList, buttonWordList and buttonWordList2 need as many
    /// entries as there are actions, and buttonPos needs at least two.
    /// </summary>
    private void SetButtonShowType()  //控制最多同时有2 button 显示。
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].gameObject.SetActive(false);
            buttonList[i].gameObject.transform.localPosition = buttonPos[i];
            if (totalTypeList.Count == 1)
            {
                Vector3 tmpPos = buttonPos[1];
                tmpPos.x -= 80;
                buttonList[0].gameObject.transform.localPosition = tmpPos;
            }

            if (totalTypeList.Count == 2)
            {
                Vector3 tmpPosA = buttonPos[0];
                Vector3 tmpPosB = buttonPos[1];
                buttonList[0].gameObject.transform.localPosition = new Vector3(tmpPosA.x, tmpPosA.y, tmpPosA.z);
                buttonList[1].gameObject.transform.localPosition = new Vector3(tmpPosB.x, tmpPosB.y, tmpPosB.z);
            }
        }

        int tmpTotalCnt = totalTypeList.Count;
        for (int i = 0; i < totalTypeList.Count; i++)
        {

            if (dicButton.ContainsKey(totalTypeList[i]))
            {
                int index = i;
                GameObject obj = buttonList[index].gameObject; ;
                string tmpName = strImg[i];
                // With three actions the second and third buttons trade backgrounds, so button 1
                // gets button_3 and button 2 gets button_2; with one or two actions button i uses
                // strImg[i].
                if (totalTypeList.Count > 2 && i > 0)   // 这个判断很重要。
                {
                    tmpName = i == 1 ? strImg[2] : strImg[1];
                }
                ChapterHelper.ChangeButtonSprite(buttonList[index], tmpName);
                buttonWordList[index].spriteName = dicButton[totalTypeList[i]];
                buttonWordList2[index].key = dicButton[totalTypeList[i]];
                buttonWordList2[index].Get();
                buttonList[index].gameObject.SetActive(true);
                UIEventListener.Get(buttonList[index].gameObject).onClick = OnClickControlButton;
                // The key is stored as the click parameter so OnClickControlButton can dispatch
                // without knowing which button was pressed.
                UIEventListener.Get(buttonList[index].gameObject).parameter = totalTypeList[i];
            }
        }
    }

    /// <summary>
    /// Resets isSell first, so only the SELL branch leaves it true for OnClickConfirm. Several USE
    /// branches return early with a toast, and the doll card, experience card and loudspeaker cases
    /// replace the count popup with their own flow.
    /// </summary>
    public void OnClickControlButton(GameObject go)   //根据关键字去做任务 ,采用关键字的方式无法实现选择。
    {
        isSell = false;
        string button = UIEventListener.Get(go).parameter.ToString();
        switch (button)
        {
            case "USE":  //使用道具的情况 先判断是否是玩偶等特殊情况在来使用操作
                label_title.text = LocalizationManager.GetInstance.Get("use");

                ItemBase tempItem = Global.GetItemBaseById(curPack.goodsId);
                //时装使用需要做重复使用判定
                if (curPack.goodsId < 25000 && curPack.goodsId >= 20000)
                {
                    // Items 20000–24999 are refused when the player already has a garment with the
                    // same id.
                    var tempCloth = UserInstance.instance.playerExtra.roleGarmentList.Where(a => a.garmentId == curPack.goodsId).FirstOrDefault();
                    if (tempCloth != null)
                    {
                        GlobalManager.instance.msgToastController.Show("已经拥有当前的时装,不可以重复使用...");
                        return;
                    }
                }
                //娃娃名片操作
                //娃娃名片使用顺序应该按照3、4、5类型的顺序递增
                if (curPack.goodsId < 41000 && curPack.goodsId >= 40000)
                {
                    // The card number is the id offset divided by 10, e.g. 40030 gives 3, and it
                    // must be exactly one above dollHouseList[0].addressId, so with addressId 2
                    // only card 3 is accepted. A lower or equal card means that house is already
                    // owned; a higher one is out of order.
                    var curentCardId = (curPack.goodsId - 40000) / 10;//当前道具里名片ID
                    var cardId = UserInstance.instance.playerExtra.dollHouseList[0].addressId; // 当前使用的顺序ID
                    if (curentCardId != (cardId + 1))
                    {
                        var msg = "娃娃名片使用顺序不对，请使用等级低的名片!!!";
                        if (cardId >= curentCardId)
                            msg = "已经拥有次娃娃屋，不可以重复使用!!!";
                        GlobalManager.instance.msgToastController.Show(msg);
                        return;
                    }
                    // Only a non-null list from the server counts as success; it replaces the
                    // player's house list before the purchase module opens with isUseCards set.
                    new ReqDollHouse().UseCard((list) =>
                    {
                        if (list != null)
                        {
                            UserInstance.instance.playerExtra.dollHouseList = list;
                            UIManager.instance.NextMoudle(new BuyDollHouseController { isUseCards = true });
                            UpdateUIData();
                            tmpCnt = 1;
                        }
                    }, curPack.goodsId);
                    return;
                }
                //角色经验卡
                if (curPack.goodsId < 31000 && curPack.goodsId >= 30000)
                {
                    // Experience cards skip the count popup; the server reports whether a trial
                    // role is already held, and InitExperi opens the duration panel.
                    new ReqRole().HasRoleExperience((isResult, ExRoleCard) =>
                    {
                        InitExperi(ExRoleCard, isResult);
                    }, curPack.goodsId);
                    return;
                }
                if (curPack.goodsId < 20000 && curPack.goodsId >= 9000)
                {
                    // In 9000–19999 an item with a house-item config is refused with a toast;
                    // otherwise the current face level is saved so GetUsePropResult can report a
                    // rise.
                    var tmpTiem = Global.GetHouseItmeBaseById(curPack.goodsId);
                    if (tmpTiem != null)
                    {
                        GlobalManager.instance.msgToastController.Show("你已拥有该家私，可以用来给家私升级!");
                        return;
                    }
                    tmpFaceLv = UserInstance.UserData.faceLevel;
                }
                if (curPack.goodsId < 4000 && curPack.goodsId >= 3000)
                {
                    // The role id is the offset divided by 10, e.g. 3120 gives 12; the item is
                    // refused when a fighter with that roleId is already owned.
                    var tmpId = (curPack.goodsId - 3000) / 10;
                    var MyFighter = UserInstance.instance.playerExtra.fighters.Where(a => (a.roleId == tmpId)).FirstOrDefault();
                    if (MyFighter != null)
                    {
                        GlobalManager.instance.msgToastController.Show("You already have this role, you can use it to upgrade your character!");
                        return;
                    }
                }

                if (curPack.goodsId == 46)  // 喇叭
                {
                    // Item 46 opens the loudspeaker input instead of the popup; the bag is
                    // refreshed only after a message is sent successfully.
                    GameObject obj = NGUITools.AddChild(this.gameObject, userSpeakInputPrefab);
                    UserSpeakInputView inputView = obj.GetComponent<UserSpeakInputView>();
                    if (inputView != null)
                    {
                        inputView.InitView(() => { UpdateUIData(); });
                    }
                    break;
                }
                else
                {
                    isSell = false;
                    // Clicking the mask closes the popup the same way the close button does,
                    // resetting tmpCnt.
                    UIEventListener.Get(obj_mask).onClick = OnClickClosePopu;
                    obj_usePanel.SetActive(true);
                    UpdatePopuDataByCnt();
                }
                break;
            case "QUEST":  //下面都是xml中配置的。但是现在是直接的动作，往后可以通过xml进行更改。　　　
                NoFunctionOnClick();
                break;
            case "COMBINE": //契约强化    GotoHelper.OnClickCompound
                CompoundController tmpCompound = new CompoundController();
                // A negative combine type means the item cannot be combined, except for item 20,
                // which is let through.
                tmpCompound.type = Global.GetCombineTypeById(curPack.goodsId);    // 道具出来要设定类型
                if (tmpCompound.type < 0 && curPack.goodsId != 20)  //20是宠物口粮
                {
                    GlobalManager.instance.msgToastController.Show("This item cannot be combined!");
                    return;
                }
                tmpCompound.isDefalut = false;
                tmpCompound.itemId = curPack.goodsId;
                new GotoHelper(this).OnClickCompound(tmpCompound);
                break;
            case "PVE": //剧情
                UIManager.instance.NextMoudle(new TranscriptSeasonController());
                break;
            case "ROLE": //角色
                UIManager.instance.NextMoudle(new RoleController());
                break;
            case "STARPVE": //星阵
                NoFunctionOnClick();
                break;
            case "PVPGEM":  //情缘副本
                NoFunctionOnClick();
                break;
            case "HOUSEITEM":  //家私
                this.GotoHelper.OnClick_HouseItem(null);
                break;
            case "PVP": //竞技场
                NoFunctionOnClick();
                break;
            case "SELL": //出售
                label_title.text = LocalizationManager.GetInstance.Get("sale");
                isSell = true;
                UIEventListener.Get(obj_mask).onClick = OnClickClosePopu;
                obj_usePanel.SetActive(true);
                UpdatePopuDataByCnt();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// NGUI toggles fire both when switched on and when switched off, so only the toggle being
    /// switched on acts. No tab here shows bucket 2.
    /// </summary>
    public void OnClickPropButton()   //做筛选选出道具来
    {
        if (!UIToggle.current.value) { return; }
        DealPublicClickEvent(1);
    }

    /// <summary>
    /// Shares bucket 5 with the gift tab.
    /// </summary>
    public void OnClickDiamondButton()  // 做筛选操作本期没有这个类型
    {
        if (!UIToggle.current.value) { return; }
        DealPublicClickEvent(5);
    }

    public void OnClickGiftButton()     // 做筛选操作
    {
        if (!UIToggle.current.value) { return; }
        DealPublicClickEvent(5);
    }

    public void OnClickMaterialButton()      //做筛选操作
    {
        if (!UIToggle.current.value) { return; }
        DealPublicClickEvent(3);
    }

    public void OnClickDebrisButton()    // 做筛选操作
    {
        if (!UIToggle.current.value) { return; }
        DealPublicClickEvent(4);
    }

    /// <summary>
    /// Ignores a click on the tab already shown. Buckets 1 to 5 exist after any classify pass, so
    /// reclassifying runs only for other types; the grid opens on the first item of the new type.
    /// </summary>
    private void DealPublicClickEvent(int type)   // 处理公共的点击方式
    {
        if (type == currType || bagData == null) { return; }
        if (!bagData.ContainsKey(type))
        {
            ClassfiyPropDataSingleType(type);
        }
        InitCurBagTypeData(type);
    }

    /// <summary>
    /// minusTen is enabled only above 10, so the result stays at least 1 (11 goes to 1); the plus
    /// buttons stay enabled and clamp in their handlers. When selling, the shown total is tmpCnt
    /// times sellGold, e.g. 3 × 50 shows 150.
    /// </summary>
    private void UpdatePopuDataByCnt()   //更新弹出更新数量的界面信息
    {
        if (curPack != null)
        {
            label_ownCnt.text = curPack.goodsCount + " ";
            label_addCnt.text = tmpCnt + "";
            minusTen.isEnabled = tmpCnt > 10;
            minusOne.isEnabled = tmpCnt > 1;
            label_getGold.text = string.Empty;
            if (isSell && curItemBase != null)
            {
                label_getGold.text = "Unit price:" + tmpCnt * curItemBase.sellGold;
            }
            else { label_getGold.text = "Please choose the number of props."; }
        }
    }

    public void OnClickMinusButton()
    {
        // Steps down by one only from 2 or more, so 1 is the floor.
        tmpCnt += (tmpCnt >= 2) ? -1 : 0;
        UpdatePopuDataByCnt();
    }

    public void OnClickMinusTenButton()
    {
        // Refuses a step that would drop below 1, so 10 stays 10 and 11 becomes 1.
        if (1 > tmpCnt - 10) { return; }
        tmpCnt += (tmpCnt >= 2) ? -10 : 0;
        UpdatePopuDataByCnt();
    }

    public void OnClickPlusButton()
    {
        // Stops at the owned count.
        tmpCnt += (curPack.goodsCount > tmpCnt) ? 1 : 0;
        UpdatePopuDataByCnt();
    }

    public void OnClickPlusTenButton()
    {
        // A step past the owned count clamps to it, e.g. 15 owned and 8 chosen gives 15 rather
        // than 18.
        if (curPack.goodsCount < tmpCnt + 10) { tmpCnt = curPack.goodsCount; UpdatePopuDataByCnt(); return; }
        tmpCnt += (curPack.goodsCount >= tmpCnt) ? 10 : 0;
        UpdatePopuDataByCnt();
    }

    public void OnClickCancelButton()
    {
        tmpCnt = 1;
        obj_usePanel.SetActive(false);
    }

    /// <summary>
    /// Hides the popup before the request. The reply arrives through GetSellPropResult or
    /// GetUsePropResult, which reset tmpCnt and refresh the bag; tmpCnt is not reset here.
    /// </summary>
    public void OnClickConfirm()     //回报result现在这两个结果都是从服务器得到的
    {
        //这个的关键是得到服务器传来的结果：
        obj_usePanel.SetActive(false);
        if (isSell)
        {
            reqPack.Sold(GetSellPropResult, curPack.goodsId, tmpCnt);
        }
        else
        {
            reqPack.Use(GetUsePropResult, curPack.goodsId, tmpCnt);
        }
    }

    public void OnClickClosePopu(GameObject go)
    {
        tmpCnt = 1;
        obj_usePanel.SetActive(false);
    }

    public void OnClickClosePopuButton()
    {
        tmpCnt = 1;
        obj_usePanel.SetActive(false);
    }

    /// <summary>
    /// Only the first effect and its first award decide what is shown. An empty effect list does
    /// nothing, not even resetting tmpCnt, and an empty award list refreshes the bag and shows a
    /// no-items toast.
    /// </summary>
    public void GetUsePropResult(List<UseEffect> useEffect)
    {
        //玩偶和时装使用的是不清除之前使用结果 
        // List<UseEffect>这个里面是list.
        useResult = useEffect;
        if (useEffect.Count > 0)
        {
            int tmpTpye = (useEffect[0].type == 2) ? 2 : -1;  //type为2代表为宠物。

            if (useResult[0].awards.Count == 0)
            {
                UpdateUIData();
                GlobalManager.instance.msgToastController.Show("您没有获得任何物品");
                tmpCnt = 1;
                return;
            }
            // Award type 8 is a role; the role window refreshes the bag in its close callback
            // instead of right away.
            if (useResult[0].awards[0].type == 8)  //使用经验卡得到角色
            {
                GetSingleRoleConroller ctrl = new GetSingleRoleConroller();
                ctrl.RoleId = useResult[0].awards[0].itemId;
                ctrl.callBack = () =>
                {
                    UpdateUIData();
                };
                UIManager.instance.NextMoudleForNewWin(ctrl);

            }
            else
            {
                // A garment award in 20000–24999 opens the role window for that garment's role,
                // with the id encoded as roleId × 10 + 3000 (role 12 gives 3120); if no garment
                // config matches, nothing is shown. Other awards go to the reward list, whose
                // close callback toasts the new face level when the effect type is 2 and the level
                // rose above tmpFaceLv.
                if (useResult[0].awards[0].itemId < 25000 && useResult[0].awards[0].itemId >= 20000)
                {
                    var garmentConf = XmlSysConfig.roleGarment.Find(a => a.garmentId == useResult[0].awards[0].itemId);
                    if (garmentConf != null)
                    {
                        UnityEngine.Debug.Log("__ " + garmentConf.roleId);
                        //跳转至抽到角色页面(ID需要换算)
                        GetSingleRoleConroller ctrl = new GetSingleRoleConroller();
                        ctrl.roleConf = garmentConf;
                        ctrl.RoleId = garmentConf.roleId * 10 + 3000;
                        ctrl.callBack = () =>
                        {
                            UpdateUIData();
                        };
                        UIManager.instance.NextMoudleForNewWin(ctrl);
                    }
                }
                else
                {
                    GlobalManager.instance.messageItemController.Show(useResult[0].awards, () =>
                           {
                               if (useEffect[0].type == 2 && tmpFaceLv < UserInstance.UserData.faceLevel)
                               {
                                   var tips = "恭喜你颜值等级提升到" + UserInstance.UserData.faceLevel + "级";
                                   GlobalManager.instance.msgToastController.Show(tips);
                               }
                           });
                }
                // Refreshes immediately for both non-role branches, before any reward window
                // closes.
                UpdateUIData();
            }
            tmpCnt = 1;
        }
    }

    /// <summary>
    /// On failure the popup stays hidden and tmpCnt keeps its value.
    /// </summary>
    public void GetSellPropResult(bool isSuccess)  //这个为出售之后的处理
    {
        Debug.LogError("1");
        if (isSuccess)
        {
            GlobalManager.instance.msgToastController.Show("Sold success");
            tmpCnt = 1;
            UpdateUIData();
            obj_usePanel.SetActive(false);
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Sold fail");
        }
    }

    /// <summary>
    /// Rebuilds bagData from the player data and reads the new count of curPack's item, so curPack
    /// must be set. When the item ran out, or its id is 4 to 9, the grid is rebuilt and the
    /// selection returns to the first item. Otherwise only the selected cell's number and the
    /// owned-count label change, keeping the selection.
    /// </summary>
    private void UpdateUIData()
    {
        bagData.Clear();
        ClassfiyPropDataSingleType(currType);
        int curNum = GameTool.GetBagPropNumById(curPack.goodsId);
        UpdateBagData(curNum);
        if (curNum == 0 || (curPack.goodsId >= 4 && curPack.goodsId < 10))
        {
            InitCurBagTypeData(currType);
        }
        else
        {
            if (index < grid.transform.childCount)
            {
                Transform child = grid.GetChild(index);
                PropItem propItem = child.GetComponent<PropItem>();
                propItem.num.text = curNum.ToString();
                label_propOwnCnt.text = curNum + "";
            }
        }
    }

    /// <summary>
    /// At count 0 removes the current item's pack from the current bucket; otherwise stores the new
    /// count on that pack.
    /// </summary>
    private void UpdateBagData(int cnt)
    {
        if (bagData.ContainsKey(currType))
        {
            var data = bagData[currType].Where(a => (a.goodsId == curPack.goodsId)).FirstOrDefault();
            if (data != null)
            {
                if (cnt == 0)
                {
                    bagData[currType].Remove(data);
                }
                else
                {
                    data.goodsCount = cnt;
                }
            }
        }
    }

    private void AddItem(Pack i, GameObject grid)
    {
        GameObject tmp = NGUITools.AddChild(grid, item);
        PropItem tmpPropItem = tmp.GetComponent<PropItem>();
    }

    /// <summary>
    /// Text for the empty-bag message; types not listed return an empty string.
    /// </summary>
    private string GetStrByType(int currType)
    {
        switch (currType)
        {
            case 1:
                return "item";
            case 3:
                return "material";
            case 4:
                return "fragment";
            case 5:
                return "gift pack";
            default: return string.Empty;
        }
    }

    /// <summary> 角色经验卡 </summary>
    private void InitExperi(ExRoleCardConfig ExRoleCard, bool isHas)
    {
        // Fills the experience panel from the card config: three labels join lastTime1 to
        // lastTime3 with the item name, and one head icon is shared by all three options. The icon
        // path uses role id (itemId − 30000) / 10, e.g. 30120 loads icon 12. Each option's click
        // parameter is its position, which SetSelectState reads back.
        hasCards = isHas;
        panel_experi.SetActive(true);
        ItemBase item = Global.GetItemBaseById(ExRoleCard.itemId);
        if (this.item != null)
        {
            tmpId = ExRoleCard.itemId;
            label_01.text = ExRoleCard.lastTime1 + " day " + item.name;
            label_02.text = ExRoleCard.lastTime2 + " days " + item.name;
            label_03.text = ExRoleCard.lastTime3 + " days " + item.name;
        }
        int roleId = (ExRoleCard.itemId - 30000) / 10;
        DbUtil.LoadResourceTexture("Res/Icos/HeadIco/" + roleId, (Texture2D t) =>
        {
            texture_01.mainTexture = t;
            texture_02.mainTexture = t;
            texture_03.mainTexture = t;
        });


        for (int i = 0; i < selectList.Count; i++)
        {
            UIEventListener.Get(selectList[i]).onClick = SetSelectState;
            UIEventListener.Get(selectList[i]).parameter = i;

        }
    }

    /// <summary>
    /// Parses the stored index and shows the Sprite_select marker on the clicked option only. If no
    /// option is clicked after the panel opens, tmpIndex keeps its previous value.
    /// </summary>
    private void SetSelectState(GameObject go)
    {
        tmpIndex = int.Parse(UIEventListener.Get(go).parameter + "");
        for (int i = 0; i < selectList.Count; i++)
        {
            var tempBool = i == tmpIndex ? true : false;
            selectList[i].transform.FindChild("Sprite_select").gameObject.SetActive(tempBool);
        }
    }

    public void OnClickCloseButton()
    {
        panel_experi.SetActive(false);
    }

    /// <summary>
    /// When a trial role is already held, asks for confirmation first, because using the card
    /// replaces it.
    /// </summary>
    public void OnClickConifrmButton()
    {
        if (hasCards)
        {
            GlobalManager.instance.messageController.Show("Tips", "已经拥有了体验角色，使用后会替换替换之前的角色", "确认", "取消", () =>
            {
                UseExperiCards();
            }, null);
        }
        else
            UseExperiCards();
    }

    /// <summary>
    /// Sends the card id and the 1-based duration option (the first option sends 1), and hides the
    /// panel without waiting for the reply. On a non-null reply, the first helper with a positive
    /// lastTime is replaced by the new one, or the new one is put first when none has it.
    /// </summary>
    private void UseExperiCards()
    {
        new ReqRole().RoleExperience((fh) =>
        {
            hasCards = false;
            if (fh != null)
            {
                GlobalManager.instance.msgToastController.Show("Successed, you can use this experience character in the HelpFight!");
                UpdateUIData();
                tmpCnt = 1;
                int index = UserInstance.instance.playerExtra.helpList.FindIndex(a => (a.lastTime > 0));
                if (index >= 0)
                {
                    UserInstance.instance.playerExtra.helpList[index] = fh;
                }
                else
                {
                    UserInstance.instance.playerExtra.helpList.Insert(0, fh);
                }
            }
        }, tmpId, tmpIndex + 1);
        panel_experi.SetActive(false);
    }
}

/// <summary>
/// Plain data holder; nothing in PropsView refers to it.
/// </summary>
public class ItemTest   // 这个类不知道有什么用处
{
    public const int DEBRIS = 1;  //碎片
    public const int FINISHED = 2;  // 完成品
    public const int CONSUMABLES = 3; //消耗品
    public string name;
    public int num;
    public string info;
    public int type;
    public int id;
}
