/*
 * Item-source popup. Init shows the item's owned count, name, info and icon, then adds one row per
 * non-empty source slot from the item config; a PVE source expands into up to four gate rows found
 * by findLootPVE, which scans gate drop tables through CheckQueue. Init subscribes to pack updates
 * so the owned count follows later changes, and OnDestroy removes that handler.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[AppearEffect(AppearType.SHRINK, true)]
public class GoodsDetailsGotView : EasySmallView
{
    public UILabel lbTitle;
    public UILabel lbExplain;
    public UILabel haveNum;

    public PropItem propItem;
    public GameObject gotFromItem;
    public UIGrid grid;

    /// <summary>
    /// 道具ID
    /// </summary>
    int goodsId;
    public bool isRequesting = false;

    private List<GoodsDetailsItemView> subItemListView = new List<GoodsDetailsItemView>();

    /// <summary>
    /// Pairs a gate with whether the item was found in its elite drop table rather than its normal
    /// one.
    /// </summary>
    public class LootGateDefine
    {
        public GateDefine gd;
        public bool isElite;

        public LootGateDefine(GateDefine gd, bool isElite)
        {
            this.gd = gd;
            this.isElite = isElite;
        }
    }


    public void Init(int goodsID)
    {
        // Only the tracked row list is cleared; rows already in the grid stay.
        subItemListView.Clear();
        this.goodsId = goodsID;

        List<Pack> packList = UserInstance.instance.playerExtra.packList;
        Pack pack = packList.Find(delegate(Pack a) { return a.goodsId == goodsId; });
        int num = 0;
        if (pack != null)
        {
            num = pack.goodsCount;
        }
        haveNum.text = num.ToString();

        ItemBase itembase = XmlSysConfig.itemList.Find(delegate(ItemBase a) { return a.id == goodsID; });
        if (itembase != null)
        {
            lbTitle.text = itembase.name;
            lbExplain.text = itembase.info;
            propItem.InitTextureWithoutGD(itembase.id);

            // Slots are checked in order 1 to 4, so rows appear in that order; a null or empty
            // module skips its slot.
            if (itembase.gotModule1 != null && itembase.gotModule1 != string.Empty)
            {
                CreateItem(itembase.gotModule1, itembase.gotName1);
            }

            if (itembase.gotModule2 != null && itembase.gotModule2 != string.Empty)
            {
                CreateItem(itembase.gotModule2, itembase.gotName2);
            }

            if (itembase.gotModule3 != null && itembase.gotModule3 != string.Empty)
            {
                CreateItem(itembase.gotModule3, itembase.gotName3);
            }

            if (itembase.gotModule4 != null && itembase.gotModule4 != string.Empty)
            {
                CreateItem(itembase.gotModule4, itembase.gotName4);
            }
        }

        // Runs even when no config entry was found, so the count label still updates.
        GlobalManager.instance.eventController.PushPackUpdateEvent += UpdateItemCountInfo;
    }

    /// <summary>
    /// After closing, asks an open CompoundView to refresh its source UI.
    /// </summary>
    public override void AfterWindowClosed()
    {
        if (CompoundView.Instance != null)
        {
            CompoundView.Instance.CloseSouresUIForUpdate();
        }
    }

    private void UpdateItemCountInfo(List<Pack> list)
    {
        // Ignores the pushed list and rereads the player's pack; if the entry is gone, the label
        // keeps its last value.
        List<Pack> packList = UserInstance.instance.playerExtra.packList;
        Pack pack = packList.Find(delegate(Pack a) { return a.goodsId == goodsId; });
        if (pack != null)
        {
            haveNum.text = pack.goodsCount.ToString();
        }
    }

    public void Refresh()
    {
        // Only PVE gate rows are stored in subItemListView, so only they are refreshed.
        foreach (var item in subItemListView)
        {
            item.MakeShow();
        }
    }



    private void CreateItem(string module, string name)
    {
        GameObject detailsItemObj = null;
        GoodsDetailsItemView gdivScript = null;

        if (module == FromModule.PVE)
        {
            List<LootGateDefine> LootPVEList = findLootPVE();
            foreach (LootGateDefine lgd in LootPVEList)
            {
                Log.b("gd.isElite:" + lgd.isElite);
                detailsItemObj = NGUITools.AddChild(this.grid.gameObject, gotFromItem);
                gdivScript = detailsItemObj.GetComponent<GoodsDetailsItemView>();
                // e.g. chapterId 2 and sectionId 5 from the elite table read "Season 2 Chapter5
                // [Hard]".
                string detailDesc = "Season " + lgd.gd.chapterId + " Chapter" + lgd.gd.sectionId + " " + (lgd.isElite ? "[Hard]" : string.Empty);
                gdivScript.isElite = lgd.isElite;  
                gdivScript.gateId = lgd.gd.gateId;
                gdivScript.Init(module, detailDesc, lgd.gd.name, this.goodsId, this);
                detailsItemObj.SetActive(true);
                subItemListView.Add(gdivScript);
            }
        }
        else
        {
            detailsItemObj = NGUITools.AddChild(this.grid.gameObject, gotFromItem);
            gdivScript = detailsItemObj.GetComponent<GoodsDetailsItemView>();
            // Non-PVE rows use the configured name as their description and an empty title, and
            // are not tracked for Refresh.
            gdivScript.Init(module, name, string.Empty, this.goodsId, this);
            detailsItemObj.SetActive(true);
        }
    }

    public void OnClickSoureButton(int index)
    {
    }

    /// <summary>
    /// 在当前已完成的章节中，找出哪些当前物品属于PVE产出，并放入当前章节队列和其它章节队列。
    /// </summary>
    /// <returns></returns>
    private List<LootGateDefine> findLootPVE()
    {
        List<LootGateDefine> list = new List<LootGateDefine>();

        int maxGate = UserInstance.instance.playerExtra.career.maxGateId;
        foreach (var item in XmlSysConfig.GateDefine)
        {
            // The same list is passed as both queues, so unlocked and locked gates land together
            // in config order.
            CheckQueue(item, list, list, maxGate);
            // Stops once more than four entries exist, then trims to the first four, e.g. a gate
            // matching in both tables can push the count from 3 to 5, leaving 4.
            if (list.Count > 4 )
            {
                break;
            }
        }

        if(list.Count>4 )
        {
            list = list.GetRange(0, 4);
        }

        return list;
    }


    /// <summary>
    /// 添加到目标队列中
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="firstQueue"></param>
    /// <param name="secondQueue"></param>
    /// <param name="maxGate"></param>
    private void CheckQueue(GateDefine gd, List<LootGateDefine> firstQueue, List<LootGateDefine> secondQueue, int maxGate)
    {
        List<WeightAward> nlist = gd.normal.itemList;
        List<WeightAward> elist = gd.elite.itemList;

        // Each matching drop adds an entry, normal table first and then elite, so one gate can
        // contribute more than one entry.
        foreach (WeightAward wa in nlist)
        {
            if (wa.itemId == goodsId)
            {
                Log.i("normal:" + gd.gateId + ", " + wa.itemId);
                // Gates up to and including maxGate go to firstQueue, and later ones to
                // secondQueue.
                if (maxGate >= gd.gateId)
                {
                    firstQueue.Add(new LootGateDefine(gd, false));
                }
                else
                {
                    secondQueue.Add(new LootGateDefine(gd, false));
                }
            }
        }
        foreach (WeightAward wa in elist)
        {
            if (wa.itemId == goodsId)
            {
                Log.i("elite:" + gd.gateId + ", " + wa.itemId);
                if (maxGate >= gd.gateId)
                {
                    firstQueue.Add(new LootGateDefine(gd, true));
                }
                else
                {
                    secondQueue.Add(new LootGateDefine(gd, true));
                }
            }
        }
    }


    void OnDestroy()
    {
        GlobalManager.instance.eventController.PushPackUpdateEvent -= UpdateItemCountInfo;
    }

    //用于引导 一键进入擂台赛
    public void GuiderGoToRob()
    {
        // Without an open CompoundView nothing happens and the window stays open.
        if (CompoundView.Instance != null)
        {
            CompoundView.Instance.GuiderClickRob();
            CloseWindow();
        }
    }

}
