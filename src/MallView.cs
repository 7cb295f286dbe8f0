/*
 * Drives the mall screen. InitView asks ReqMall for all mall data, and GetMallDataList stores the
 * four lists and builds the fashion tab. The tab buttons rebuild the shared grid from the matching
 * list. Each spawned MallParam carries its list index and tab type, so a click comes back into
 * GoToBuyPorpByGoldOrDiamond. That method checks the player's gold or diamonds before it sends a
 * buy request. On success, BuySuccess refreshes the currency labels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.UI.Model;
using Assets.Script;

public class MallView : EasyBaseView<MallController>
{
    public GameObject grid;
    public GameObject item_public;
    public GameObject item_privilege;
    /// <summary>
    /// Handed to every spawned MallParam, so item clicks call GoToBuyPorpByGoldOrDiamond on
    /// whichever view this field references. It has to be assigned, because items are never given
    /// this instance directly.
    /// </summary>
    public MallView mallView;
    public UILabel label_diamond;
    public UILabel label_gold;
    public int itemId;
    /// <summary>
    /// The lists below stay null until GetMallDataList runs, so the tab buttons rely on the data
    /// request having already returned.
    /// </summary>
    public List<Mall> fashionList;
    public List<Mall> chestsLis;
    public List<MallTimeLimit> privilegeList;
    public List<RoleGarment> userOwnFashionList;
    /// <summary>
    /// Scratch slot for the config item looked up while building each row. It is reset to null
    /// before each lookup so a row never shows the previous row's item.
    /// </summary>
    private ItemBase itemBase;
    public UIWidget panel_privilege;
    private ReqMall reqMall = new ReqMall();

    void Start()
    {
        updateGoldAndDiamond();
    }

    public override void InitView()
    {
        // The data arrives asynchronously; building the grid is deferred to the GetMallDataList
        // callback.
        reqMall.QueryItemAll(GetMallDataList);
    }

    void GetMallDataList(List<Mall> fashionData, List<MallTimeLimit> priveledgeData, List<Mall> ChestsData, List<RoleGarment> roleOwnData)
    {
        fashionList = fashionData;
        chestsLis = ChestsData;
        privilegeList = priveledgeData;
        userOwnFashionList = roleOwnData;
        // The fashion tab is the default one shown once data arrives.
        initScrollviewData(ClickType.FASHIONABEL);
    }

    void updateGoldAndDiamond()
    {
        label_gold.text = LocalizationManager.GetInstance.Get("shop:gold", new object[] { UserInstance.UserData.gold });
        label_diamond.text = LocalizationManager.GetInstance.Get("shop:diamond", new object[] { UserInstance.UserData.diamond });
    }

    /// <summary>
    /// Rebuilds the grid for one tab. It first hides the empty-privilege panel and removes the old
    /// rows, so switching tabs never stacks rows. Each row's index equals its position in that
    /// tab's list, which GoToBuyPorpByGoldOrDiamond later uses to look the entry up again.
    /// </summary>
    void initScrollviewData(ClickType type)
    {
        panel_privilege.gameObject.SetActive(false);
        GameTool.DeleteGridChild(grid);

        if (type == ClickType.PRIVILEDGE)
        {
            // With no privilege offers, the grid is moved and the empty-state panel is shown in
            // place of rows.
            if (privilegeList.Count == 0)
            {
                Vector3 pos = grid.transform.position;
                pos.x = -324.2833f;
                grid.transform.position = pos;
                panel_privilege.gameObject.SetActive(true);
                return;
            }

            for (int i = 0; i < privilegeList.Count; i++)
            {
                MallTimeLimit privilege = privilegeList[i];
                GameObject go = NGUITools.AddChild(grid, item_privilege);
                MallParam param = go.GetComponent<MallParam>();
                param.index = i;
                param.label_priviledge_limit_time.text = string.Empty + privilege.startTime;
                param.label_priviledge_diamon.text = string.Empty + privilege.cost;
                param.mallView = mallView;
                param.c_type = type;

                // Converts the current UTC time to Unix seconds. 621355968000000000 is the tick
                // count at the Unix epoch, and there are 10,000,000 ticks per second.
                long nowSeconds = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L;
                // endTime is divided by 1000, so it is read as Unix milliseconds. Example: 90061
                // seconds left gives days 1, hours 1 (3661/3600) and minutes 1 (61/60).
                long leftSeconds = privilege.endTime / 1000L - nowSeconds;
                // leftSeconds is cast to int before dividing, so it is assumed to fit in an int.
                int days = (int)leftSeconds / 86400;
                int hours = (int)(leftSeconds % 86400L / 3600L);
                int minutes = (int)(leftSeconds % 86400L % 3600L) / 60;

                string leftTime;
                // Days are shown only when at least one full day remains; otherwise only hours and
                // minutes are shown.
                if (days > 0)
                {
                    leftTime = string.Empty + days + "天" + hours + "时" + minutes + "分";
                }
                else
                {
                    leftTime = string.Empty + hours + "时" + minutes + "分";
                }
                param.label_priviledge_limit_time.text = leftTime;

                itemBase = null;
                if (privilege.goodsId != string.Empty)
                {
                    // goodsId may hold several comma-separated ids; each id is parsed and looked
                    // up in the item config.
                    string[] goodsIds = privilege.goodsId.Split(',');
                    for (int j = 0; j < goodsIds.Length; j++)
                    {
                        string goodsId = goodsIds[j];
                        itemBase = XmlSysConfig.ItemList.FirstOrDefault(item => item.id == int.Parse(goodsId));
                    }
                }

                go.SetActive(true);
            }
        }
        else if (type == ClickType.CHESTES)
        {
            for (int i = 0; i < chestsLis.Count; i++)
            {
                Mall chest = chestsLis[i];
                GameObject go = NGUITools.AddChild(grid, item_public);
                MallParam param = go.GetComponent<MallParam>();
                param.index = i;
                param.c_type = type;
                param.mallView = mallView;
                param.label_public_name.text = chest.name;
                param.label_public_diamond.text = chest.cost + string.Empty;

                itemBase = null;
                // FirstOrDefault gives null when no config item has this goodsId, and the
                // description label is then left as it was.
                itemBase = XmlSysConfig.ItemList.FirstOrDefault(item => item.id == chest.goodsId);
                if (itemBase != null)
                {
                    param.label_public_desc.text = itemBase.info;
                }

                go.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < fashionList.Count; i++)
            {
                Mall fashion = fashionList[i];
                GameObject go = NGUITools.AddChild(grid, item_public);
                MallParam param = go.GetComponent<MallParam>();
                param.index = i;
                param.c_type = type;
                param.mallView = mallView;
                param.label_public_name.text = fashion.name;
                param.label_public_diamond.text = fashion.cost + string.Empty;
                param.hasGament = false;

                itemBase = null;
                itemBase = XmlSysConfig.ItemList.FirstOrDefault(item => item.id == fashion.goodsId);
                if (itemBase != null)
                {
                    param.label_public_desc.text = itemBase.info;
                }

                // Marks the row as owned when any garment the player owns has this fashion's
                // goodsId. That flag makes MallParam refuse the purchase and shows the owned
                // sprite.
                for (int j = 0; j < userOwnFashionList.Count; j++)
                {
                    if (userOwnFashionList[j].garmentId == fashion.goodsId)
                    {
                        param.hasGament = true;
                        param.sprite_has_get.gameObject.SetActive(true);
                    }
                }

                go.SetActive(true);
            }
        }
    }

    public void ClickGoBackMainView()
    {
        ClickBack();
    }

    public void OnClickFashion()
    {
        initScrollviewData(ClickType.FASHIONABEL);
    }

    public void OnClickPriviledge()
    {
        initScrollviewData(ClickType.PRIVILEDGE);
    }

    public void OnClickChests()
    {
        initScrollviewData(ClickType.CHESTES);
    }

    public void GoToBuyGold()
    {
        ShopMallController controller = new ShopMallController();
        controller.shopMallType = ShopMallType.GOLD;
        UIManager.instance.NextMoudleForNewWin(controller);
    }

    public void GoToBuyDiamond()
    {
        ShopMallController controller = new ShopMallController();
        controller.shopMallType = ShopMallType.GEM;
        UIManager.instance.NextMoudleForNewWin(controller);
    }

    void BuySuccess(bool isSuccess)
    {
        if (isSuccess)
        {
            updateGoldAndDiamond();
            GlobalManager.instance.msgToastController.Show("购买成功....");
        }
    }

    /// <summary>
    /// v_Index must be a valid index in the list for v_Type, as set when the rows were built.
    /// Chests and fashions are bought through reqMall with their mallId and a literal 1. Privileges
    /// go through a new ReqMallTime using the offer's id. When funds are short,
    /// JudegHasEnoughGoldOrDiamond has already shown a prompt, and no request is sent.
    /// </summary>
    public void GoToBuyPorpByGoldOrDiamond(int v_Index, ClickType v_Type)
    {
        bool hasEnough = false;
        switch (v_Type)
        {
            case ClickType.CHESTES:
                hasEnough = JudegHasEnoughGoldOrDiamond(chestsLis[v_Index].mallId, chestsLis[v_Index].cost, chestsLis[v_Index].costType);
                if (hasEnough)
                {
                    reqMall.Buy(BuySuccess, chestsLis[v_Index].mallId, 1);
                }
                break;
            case ClickType.FASHIONABEL:
                hasEnough = JudegHasEnoughGoldOrDiamond(fashionList[v_Index].mallId, fashionList[v_Index].cost, fashionList[v_Index].costType);
                if (hasEnough)
                {
                    reqMall.Buy(BuySuccess, fashionList[v_Index].mallId, 1);
                }
                break;
            case ClickType.PRIVILEDGE:
                hasEnough = JudegHasEnoughGoldOrDiamond(privilegeList[v_Index].id, privilegeList[v_Index].cost, privilegeList[v_Index].costType);
                if (hasEnough)
                {
                    new ReqMallTime().Buy(BuySuccess, privilegeList[v_Index].id);
                }
                break;
        }
    }

    /// <summary>
    /// costType 3 is checked against gold and 2 against diamonds. On a shortfall it opens a dialog
    /// whose confirm button leads to the matching top-up screen and returns false. Any other
    /// costType skips the check and returns true.
    /// </summary>
    bool JudegHasEnoughGoldOrDiamond(int mallId, int price, int type)
    {
        switch (type)
        {
            case 3:
                if (UserInstance.UserData.gold < price)
                {
                    GlobalManager.instance.messageController.Show("Tips", "Insufficient dragon, Go to charge?", GoToBuyGold, ClickCancel);
                    return false;
                }
                break;
            case 2:
                if (UserInstance.UserData.diamond < price)
                {
                    GlobalManager.instance.messageController.Show("Tips", "Insufficient Dragon,go to recharge?", GoToBuyDiamond, ClickCancel);
                    return false;
                }
                break;
        }
        return true;
    }

    void ClickCancel()
    {
    }

    /// <summary>
    /// The numeric values also serve as the c_type stored on each MallParam.
    /// </summary>
    public enum ClickType
    {
        FASHIONABEL = 1,
        PRIVILEDGE = 2,
        CHESTES = 3,
    }
}
