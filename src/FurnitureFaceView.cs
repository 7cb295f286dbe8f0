/*
 * Drives the dollhouse face-value panel. It collects every item placed in the controller's houses
 * into dollHouseData, ranks suits by how many of their members are placed, orders owned furniture,
 * and then fills the furniture tab and the total-face/title header. Both tabs share one scroll
 * view and clear both grids before rebuilding. GetAllDataForPutInDollHouse must run before both
 * sort methods because they query dollHouseData, and SortSuitDic must run before the suit tab is
 * built because it fills key. The type field records the current tab: 0 for furniture, 1 for
 * suits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// 家居 
/// 
/// 提面页面

/// </summary>
public class FurnitureFaceView : EasyBaseView<FurnitureFaceController>
{
    public UILabel label_totalFace;
    public UISprite sprite_title;


    public UIScrollView scrollview;
    public GameObject grid_suit;
    public GameObject grid_face;
    public GameObject item_suit;
    public GameObject item_face;


    public List<Transform> buttonList;
    /// <summary>
    /// Starts at 0, matching the furniture tab that LoadFurniture shows, so the first click on the
    /// furniture button does nothing.
    /// </summary>
    private int type;

    List<DollHouseItem> dollHouseData;
    Dictionary<int, System.Collections.Generic.List<int>> suitDic = new Dictionary<int, System.Collections.Generic.List<int>>();
    List<int> key;


    public override void InitView()
    {
        StartCoroutine(LoadFurniture());
    }


    public IEnumerator LoadFurniture()
    {
        GetAllDataForPutInDollHouse();
        // Each wait pushes the next step to the end of a later frame, which spreads the build work
        // over several frames.
        yield return new WaitForEndOfFrame();
        SortSuitDic();
        yield return new WaitForEndOfFrame();
        SortIsPutDollHouseData();
        InitFurintureScrollViewData();
        UpdataFaceAndTitleData();
        yield return new WaitForEndOfFrame();
        // A selectType of 1 asks for the suit tab. It is reset to 0 first so later loads open on
        // the furniture tab.
        if (GetController().selectType == 1)
        {
            GetController().selectType = 0;
            OnClickSuitAddButton();
        }
    }


    void UpdataFaceAndTitleData()
    {
        string totalFace = UserInstance.UserData.face.ToString();
        string titleSprite = GameTool.GetFaceTitle(UserInstance.UserData.sex, UserInstance.UserData.faceLevel);

        // When viewing another player, that player's values are shown only if friend is set;
        // otherwise the local user's values remain.
        if (GetController().playerId != UserInstance.UserData.playerId)
        {
            if (GetController().friend != null)
            {
                totalFace = GetController().friend.faceTotal.ToString();
                titleSprite = GameTool.GetFaceTitle(GetController().friend.sex, GetController().friend.faceLevel);
            }
        }

        label_totalFace.text = totalFace;
        sprite_title.spriteName = titleSprite;
    }

    void SortSuitDic()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        key = new List<int>();
        // Counts the placed members of each configured suit.
        foreach(KeyValuePair<int,List<int>> item  in XmlSysConfig.suitConfiIdList)
        {
            int isPut=0;
            foreach (int k in item.Value)
            {
                bool isJoinHouse=IsJoinHouse(k);
                isPut+=isJoinHouse?1:0;
            }
            dic.Add(item.Key,isPut);
        }
        // Insertion sort into key, highest count first: each suit is inserted before the first
        // suit with a strictly smaller count. For example, counts A=1, B=3, C=1 give [A], then
        // [B,A], then [B,A,C], so ties keep their enumeration order.
        foreach(KeyValuePair<int,int> item  in dic)
        {
            if(key.Count==0)
            {
                key.Add(item.Key);
            }
            else
            {
                bool add=true;
                for(int i=0;i<key.Count;i++)
                {
                    if(item.Value>dic[key[i]])
                    {
                        key.Insert(i,item.Key);
                        add=false;
                        break;
                    }
                }
                if(add)
                {
                    key.Add(item.Key);

                }
            }
        }
        
    }
    List<DollHouseItem> sortHouseList;
    void SortIsPutDollHouseData()
    {

        sortHouseList = new List<DollHouseItem>();
        foreach (DollHouseItem houseItem in GetController().houseList)
        {
            // Items with an itemId below 9000 are left out of the furniture list.
            if (houseItem.itemId < 9000)
            {
                continue;
            }
            if (sortHouseList.Count == 0)
            {
                sortHouseList.Add(houseItem);
            }
            else
            {
                bool add = true;
                for (int i = 0; i < sortHouseList.Count; i++)
                {
                    // The check does not depend on i, so a placed item always goes in at index 0
                    // and an unplaced one is appended. For example, P1, U1, P2 becomes [P2,P1,U1]:
                    // placed items come first, in reverse order.
                    bool isJoinHouse = IsJoinHouse(houseItem.itemId);
                    if (isJoinHouse)
                    {
                        sortHouseList.Insert(i, houseItem);
                        add = false;
                        break;
                    }

                }
                if (add)
                {
                    sortHouseList.Add(houseItem);

                }



            }

        }
    }

    bool IsJoinHouse(int id)
    {
        DollHouseItem item = dollHouseData.Where(a => a.itemId == id).FirstOrDefault();
        return item == null ? false : true;
    }

    void GetAllDataForPutInDollHouse()
    {
        dollHouseData = new List<DollHouseItem>();
        foreach (DollHouse dollhouse in GetController().dollhouseList)
        {
            foreach (DollHouseItem houseItem in dollhouse.items)
            {
                dollHouseData.Add(houseItem);
                // Ids held in an item's slots are added as bare entries with only itemId set, so
                // they count as placed. Zero entries are skipped.
                if (houseItem.slotInfo != null)
                {
                    foreach (int i in houseItem.slotInfo)
                    {
                        if (i == 0)
                        {
                            continue;
                        }
                        DollHouseItem item = new DollHouseItem();
                        item.itemId = i;
                        dollHouseData.Add(item);
                    }
                }
            }
        }

    }



    /// <summary>
    /// 初始提套装  
    /// </summary>
    void InitSuitScrollViewData()
    {
        GameTool.DeleteGridChild(grid_suit);
        GameTool.DeleteGridChild(grid_face);
        for (int index = 0; index < key.Count; index++)
        {

            GameObject obj = NGUITools.AddChild(grid_suit, item_suit);
            obj.SetActive(true);
            // A suit id without a matching config yields null, and the row for it stays blank.
            SuitConf suitConf = XmlSysConfig.suitConfig.Where(a => a.id == key[index]).FirstOrDefault();
            FurnitureFaceItem faceItem = obj.GetComponent<FurnitureFaceItem>();
            faceItem.dollhouseList=dollHouseData;
            // idList and dollhouseList must be set before Init, which reads both.
            faceItem.idList = XmlSysConfig.suitConfiIdList[key[index]];
            faceItem.Init(suitConf);

        }
        scrollview.ResetPosition();
    }

    /// <summary>
    /// 初始提家具
    /// </summary>
    void InitFurintureScrollViewData()
    {
        GameTool.DeleteGridChild(grid_suit);
        GameTool.DeleteGridChild(grid_face);

        foreach (DollHouseItem houseItem in sortHouseList)
        {
            // Default furniture is left out of the list even though it is in sortHouseList.
            if (Global.IsDefalutFurniture(houseItem.itemId))
            {
                continue;
            }
            GameObject obj = NGUITools.AddChild(grid_face, item_face);
            obj.SetActive(true);
            FurnitureFaceItem item = obj.GetComponent<FurnitureFaceItem>();
            item.dollhouseList=dollHouseData;
            item.Init(houseItem);

        }
        scrollview.ResetPosition();
    }


    void ChangeButtonSelectState(int index)
    {
        type = index;
        for (int i = 0; i < buttonList.Count; i++)
        {
            string sprite = index == i ? "green-button" : "gold-button";
            // Clearing normalSprite stops UIButton from putting its own sprite back over the one
            // set on the next line.
            buttonList[i].GetComponent<UIButton>().normalSprite = string.Empty;
            buttonList[i].GetComponent<UISprite>().spriteName = sprite;

        }
    }


    public void OnClickFurniturFaceButton()
    {
        // Clicking the tab that is already shown does not rebuild the grid.
        if (type == 0)
        {
            return;
        }
        ChangeButtonSelectState(0);
        InitFurintureScrollViewData();

    }
    public void OnClickSuitAddButton()
    {
        if (type == 1)
        {
            return;
        }
        ChangeButtonSelectState(1);
        InitSuitScrollViewData();
    }

    public void OnClickCheckButton()
    {
        ArmyInformationController aic = new ArmyInformationController();
        aic.forceNoStaticTop = new Boolable(false);
        // Closing returns to this panel rather than using the window's default close.
        aic.OverrideClickClose = () =>
        {
            UIManager.instance.BackModuleFromWin(aic);
        };
        aic.defalutPanel = 2;
        UIManager.instance.NextMoudleForNewWin(aic);
    }
	

}
