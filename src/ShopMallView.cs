/*
 * Shows the mall's goods in tabs, one goods type per tab. InitView selects the starting tab from
 * the controller, binds each tab to its goods type and requests the goods list. The server
 * callback sorts that list, extracts the house goods (type 6) and fills the grid for the current
 * type. Type 6 is paged nine goods at a time, and more are appended when a drag ends at the list's
 * edge. Other types rebuild the grid with all matching goods that are still available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;
using DG.Tweening;

[AppearEffect(AppearType.FADE)]
public class ShopMallView : EasyBaseView<ShopMallController>
{

    public List<GameObject> TabGameObjects = new List<GameObject>();
    private List<Mall> _shopMallList = new List<Mall>();
    public UIScrollView scrollView;
    //prefab
    public GameObject shopItem;
    public UIGrid grid;
    /// <summary>
    /// Goods type for each tab by index: tab 0 is type 1, tab 1 type 4, tab 2 type 2, tab 3 type 6
    /// and tab 4 type 7.
    /// </summary>
    private int[] ItemTypes = new int[] { 1, 4, 2, 6, 7 };
    public int cutItemType = 1;
    List<Mall> houseItemList;

    /// <summary>
    /// Type currently shown; OnDragFinished pages only while it is 6.
    /// </summary>
    int type;

    public override void InitView()
    {
        InitUItonggleState();
        // Bounded by both lengths, so extra tabs or extra types are ignored.
        for (int i = 0; i < TabGameObjects.Count && i < ItemTypes.Length; i++)
        {
            UIEventListener.Get(TabGameObjects[i]).onClick = OnClickTab;
            UIEventListener.Get(TabGameObjects[i]).parameter = ItemTypes[i];
        }
        ReqGoods();
    }

    void InitUItonggleState()
    {
        // Reverse of ItemTypes: maps the requested type to its tab index; type 1 or any unlisted
        // type keeps tab 0 selected.
        cutItemType = GetController().type;
        int j = 0;
        if (GetController().type != 1)
        {
            switch (cutItemType)
            {
                case 4:
                    j = 1;
                    break;
                case 2:
                    j = 2;
                    break;
                case 6:
                    j = 3;
                    break;
                case 7:
                    StaticModelView.Instance.SetLabelState(true);
                    j = 4;
                    break;
            }
        }
        TabGameObjects[j].GetComponent<UIToggle>().startsActive = true;
        // The drag handler is registered here, so house paging works only after InitView has run
        // this.
        scrollView.onDragFinished += OnDragFinished;
    }
    /// <summary>
    /// 从服务器获取商城的数据
    /// </summary>
    public void ReqGoods()
    {
        var req = new ReqMall();
        req.QueryMallGoods(GetMallList);
    }
    /// <summary>
    /// 商城数据
    /// </summary>
    void GetMallList(List<Mall> list)
    {
        if (list == null || list.Count <= 0)
        {
            Debug.LogError("获取服务器数据失败");
            return;
        }
        _shopMallList = list;
        // Sorts ascending by goodRank, with null entries placed first.
        _shopMallList.Sort(delegate(Mall m1, Mall m2)
        {
            if (m1 == null)
            {
                return -1;
            }
            if (m2 == null)
            {
                return 1;
            }
            return m1.goodRank.CompareTo(m2.goodRank);
        });
        // Must come before UpdateProp, because type 6 renders from houseItemList.
        GetGroupListItem();
        UpdateProp(cutItemType);
    }

    public void UpdateProp(int itemtype)
    {
        type = itemtype;
        grid.GetComponent<UIGrid>().animateSmoothly = true;
        if (itemtype == 6)
        {
            InitHouseItem();
            return;
        }
        else
        {
            GameTool.DeleteGridChild(grid.gameObject);
        }

        foreach (Mall mall in _shopMallList)
        {
            if (mall.goodType != itemtype)
            {
                continue;
            }
            // Skips goods that have a limit type but a limitNum of zero, unless buyNum is
            // negative.
            if (mall.buyNum >= mall.limitNum && mall.limitNum == 0 && mall.limitType != 0)
            {
                continue;
            }


            //过滤掉过期的道具限时
            if (mall.hasLimitTime)
            {
                //剩余时间
                DateTime now = GameTool.getTime(UserInstance.instance.GetServerTime());
                DateTime overDate = GameTool.getTime(mall.limitEndTime);
                TimeSpan ts = overDate - now;//活动剩余时间
                if (ts.TotalSeconds <= 0)
                {
                    continue;
                }
            }

            GameObject itemGo = NGUITools.AddChild(grid.gameObject, shopItem);
            var item = itemGo.GetComponent<ShopItem>();
            item.type = type;
            item.Init(mall);
            itemGo.SetActive(true);

            // Each added item queues a reposition at the end of the frame, after the new child
            // exists in the grid.
            StartCoroutine(ResetPos());
        }

    }

    private void OnClickTab(GameObject go)
    {
        var type = (int)UIEventListener.Get(go).parameter;
        cutItemType = type;
        StaticModelView.Instance.SetLabelState(cutItemType == 7);
        UpdateProp(type);
    }

    public IEnumerator ResetPos()
    {
        yield return new WaitForEndOfFrame();
        grid.Reposition();//重新定位
    }

    void GetGroupListItem()
    {
        houseItemList = new List<Mall>();
        for (int i = 0; i < _shopMallList.Count; i++)
        {
            if (_shopMallList[i].goodType == 6)
                houseItemList.Add(_shopMallList[i]);
        }
    }
    void InitHouseItem()
    {
        GameTool.DeleteGridChild(grid.gameObject);
        Mall item = null;
        // First page: at most nine house goods, taken from the start of houseItemList.
        for (int i = 0; i < 9 && i < houseItemList.Count; i++)
        {
            item = houseItemList[i];
            if (item.buyNum >= item.limitNum && item.limitNum == 0 && item.limitType != 0)
            {
                continue;
            }
            GameObject itemGo = NGUITools.AddChild(grid.gameObject, shopItem);
            var shopItem1 = itemGo.GetComponent<ShopItem>();
            shopItem1.Init(item);
            itemGo.SetActive(true);
            StartCoroutine(ResetPos());
        }
    }
    /// <summary>
    /// Appends up to the next 9 house goods, starting at the index equal to the current child count.
    /// </summary>
    void AddItemToGrid()
    {
        // Appended items are placed without smooth animation, unlike the full rebuild in
        // UpdateProp.
        grid.GetComponent<UIGrid>().animateSmoothly = false;
        int count = houseItemList.Count;
        int childCount = grid.transform.childCount;
        if (childCount == count)
        {
            return;
        }
        Mall item = null;
        // E.g. with 20 house goods and 9 children, indices 9 to 17 are added; with only 4 left,
        // the loop stops when i reaches count.
        for (int i = childCount; i < childCount + 9; i++)
        {
            if (i == count)
            {
                return;
            }
            item = houseItemList[i];
            if (item.buyNum >= item.limitNum && item.limitNum == 0 && item.limitType != 0)
            {
                continue;
            }
            GameObject itemGo = NGUITools.AddChild(grid.gameObject, shopItem);
            var shopItem1 = itemGo.GetComponent<ShopItem>();
            shopItem1.Init(item);
            itemGo.SetActive(true);
            StartCoroutine(ResetPos());
        }
    }
    /// <summary>
    /// 装饰  检查拖动结局
    /// </summary>
    void OnDragFinished()
    {
        if (type == 6)
        {
            scrollView.UpdateScrollbars(true);
            // A y offset of at most 1, computed from the content's lower bound, counts as reaching
            // the end of the list and loads the next page.
            if (scrollView.panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.min).y <= 1.0f)
            {
                AddItemToGrid();
                flushRank();
            }
        }
    }
    void flushRank()
    {
        grid.Reposition();
        // Besides the immediate Reposition, repositionNow asks the grid to lay out again on its
        // next update.
        grid.repositionNow = true;
        NGUITools.SetDirty(grid);
    }
}
