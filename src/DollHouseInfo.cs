/*
 * Loads a doll house's saved items into its floor objects over several frames and tallies how many
 * placed pieces are dolls versus other furniture. Init starts a coroutine that hands every
 * non-null item to a single floor, then runs the caller's callback and passes the tallies to
 * MainDollHouseView. RenderFloorFinish keeps a separate lock-guarded counter that fires AfterDone
 * against totalCount. Helpers texture furniture with ids of 900 or more and look up item config by
 * id.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;
using System.Collections;

public class DollHouseInfo : MonoBehaviour
{
    #region 引用类型

    [NonSerialized]
    public List<DollHouse> storeDollHouseData = new List<DollHouse>();

    public List<DollHouseFloor> floors;

    #endregion

    #region 全局设置
    public static bool IsSelectUi;
    public DollHouse dollHouse;
    public GameObject colorQuad;
    public GameObject arrowQuad;
    public DollHouseView view;
    public int floorLevels;
    public DollHouseFloor floorInstite;

    [NonSerialized]
    public bool isSaveSuccess;

    public Action AfterDone;
    #endregion

    #region 全局状态

    public int loadedFloorCount;

    public int totalCount;

    public object o = new object();

    public void RenderFloorFinish()
    {
        lock (o)
        {
            ++loadedFloorCount;
            // Uses >=, so AfterDone runs when the count reaches totalCount and again on every
            // later call.
            if (loadedFloorCount >= totalCount)
            {
                if (AfterDone != null)
                {
                    AfterDone();
                }
            }
        }
    }

    #endregion

    #region 动态的管理

    public List<GameObject> houseList;
    public List<GameObject> outDoorsList;
    public List<GameObject> lockList;
    public GameObject houseLookAt;

    #endregion

    #region MonoBehaviour Function

    void Start()
    {
        LightmapData[] setLm = LightmapSettings.lightmaps;
        LightmapSettings.lightmaps = setLm;
    }
    #endregion
    public void Init(List<DollHouse> dh,Action afterDone,bool isReInit = false)
    {
        StartCoroutine(InitAsync(dh, afterDone, isReInit));
    }

    private IEnumerator InitAsync(List<DollHouse> dh, Action afterDone, bool isReInit)
    {
        // Throws if dh is empty, since the first entry is read unconditionally.
        dollHouse = dh[0];
        int count = 0;
        int floorCnt = floors.Count;
        // Picks the last floor when there are several, e.g. 3 floors gives index 2; one or zero
        // floors gives index 0.
        floorCnt = floorCnt > 1 ? floorCnt - 1 : 0;
        int loliCnt = 0, otherCnt = 0;
        foreach (var singleRoom in dh)
        {
            foreach (var item in singleRoom.items)
            {
                if (item != null)
                {
                    floors[floorCnt].InitItem(item);
                    floorInstite = floors[floorCnt];
                    InitLoliOrOtherCnt(ref loliCnt, ref otherCnt, item);
                    ++count;
                    // Waits a frame after the 3rd, 6th, 9th… placed item to spread the loading
                    // work.
                    if (count % 3 == 0)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
        }
        if (afterDone != null)
        {
            afterDone();
        }
        MainDollHouseView.Instance.InitPlaceUpFurnitueCnt(loliCnt, otherCnt);
    }

    private static void InitLoliOrOtherCnt(ref int loliCnt, ref int otherCnt, DollHouseItem item)
    {
        // The ternary result is discarded; only the increment matters. Example: a doll item with
        // slots [doll, chair] adds 2 to loliCnt and 1 to otherCnt.
        var i = GameTool.isDoll(item.itemId) ? loliCnt++ : otherCnt++;
        if (item.slotInfo.Count > 0)
        {
            for (int s = 0; s < item.slotInfo.Count; s++)
            {
                var id = item.slotInfo[s];
                i = GameTool.isDoll(id) ? loliCnt++ : otherCnt++;
            }
        }
    }

    public void SetFurnitureColor(DollObjectItem doi, HouseItem houseItem, int itemID)
    {
        // Ids below 900 are left untouched.
        if (itemID >= 900)
        {
            Global.SetFurnitureTexture(doi.gameObject, itemID);
            Texture tex = GameTool.LoadTexture("DollHouse/Materials/Texture/" + houseItem.texture);
            doi.GetComponent<Renderer>().material.mainTexture = tex;
        }
    }

    public HouseItem GetHouseItemById(int id)
    {
        // Returns null when no configured item has this id.
        HouseItem item = (from a in XmlSysConfig.houseItem where a.id == id select a).FirstOrDefault();
        return item;
    }
}
