/*
 * Strength-guide view that lists WantStrong entries under three toggle tabs. InitView first gives
 * each toggle its list index as click parameter, then copies the configured list into itemList. It
 * then selects the role tab and builds the rows. A toggle click filters itemList into currentList
 * by xtype and rebuilds the rows from it. The toggle order must match the 0/1/2 cases in
 * OnToggleClick.
 */
using System.Collections.Generic;
using UnityEngine;


public class StrongView : EasyBaseView<StrongController> {

    public List<UIToggle> toggleList;

    public UIScrollView scrollView;

    public GameObject item;

    public GameObject grid;

    public override void InitView()
    {
        base.InitView();

        for (int i = 0; i < toggleList.Count; i++)
        {
            UIEventListener.Get(toggleList[i].gameObject).onClick = this.OnToggleClick;
            UIEventListener.Get(toggleList[i].gameObject).parameter = i;
        }

        // Config entries are copied into a new list once, and each tab filters from this copy.
        itemList = GetItemList();

        this.GetCurrentItemList(STRONG_TYPE.TYPEOFROLE);

        this.InitScrollItemData();
    }

    /// <summary>
    /// All configured entries; currentList holds the subset shown for the chosen tab.
    /// </summary>
    List<WantStrong> itemList = new List<WantStrong>();

    List<WantStrong> currentList = new List<WantStrong>();

    List<WantStrong> GetItemList()
    {
        List<WantStrong> tempList = new List<WantStrong>();

        if(XmlSysConfig.strongList == null)
            Debug.Log("null ............... 0000000000000000 111111111111111111111"); 

        // Reads StrongList, so a null list only logs above and then fails here.
        foreach (var str in XmlSysConfig.StrongList)
        {
            tempList.Add(str);
        }

        return tempList;
    }

    void OnToggleClick(GameObject go)
    {
        int index = (int)UIEventListener.Get(go).parameter;

        Debug.Log("click index = "+index);

        // An index other than 0–2 leaves currentList as it was, but the rows are still rebuilt.
        switch(index)
        {
            case 0:
                GetCurrentItemList(STRONG_TYPE.TYPEOFROLE);
                break;
            case 1:
                GetCurrentItemList(STRONG_TYPE.TYPEOFFACE);
                break;
            case 2:
                GetCurrentItemList(STRONG_TYPE.TYPEOFFIGHT);
                break;
        }
        this.InitScrollItemData();
    }

    void GetCurrentItemList(STRONG_TYPE type)
    {
        currentList.Clear();

        // Maps the tab to the xtype it shows: ROLE 0, FACE 1, FIGHT 2; for example FACE keeps only
        // entries with xtype 1.
        int targetIndex = 0; 

        if(type == STRONG_TYPE.TYPEOFFACE)
        {
            targetIndex = 1;
        }else if(type == STRONG_TYPE.TYPEOFFIGHT)
        {
            targetIndex = 2;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            int str_type = itemList[i].xtype;
            if(targetIndex == str_type)
            {
                currentList.Add(itemList[i]);
            }
        } 

    }
    void InitScrollItemData()
    {
        // Old rows are removed before the current list is built, so switching tabs never stacks
        // entries.
        scrollView.ResetPosition(); // 重构 滚动视口
        GameTool.DeletChild(scrollView.transform);

        for (int i = 0; i < currentList.Count; i++)
        {

            WantStrong sit = currentList[i];
            GameObject temp = NGUITools.AddChild(scrollView.gameObject,item);
            // Rows are spaced 110 apart from y 129, so row 2 sits at 129 - 220 = -91.
            temp.transform.localPosition = new Vector3(-53, 129 - (i * 110), 0);// 位置重排
            if (sit.module == "TIPS_BUFF") // 针对 特例
            {
                // TIPS_BUFF is 40 lower, so as row 2 it sits at -131; this makes room for the
                // taller row StrongItem.Init gives it.
                temp.transform.localPosition = new Vector3(-53, 129 - (i * 110) - 40, 0); 
            }
            temp.SetActive(true);
            StrongItem strongItem = temp.transform.GetComponent<StrongItem>();
            // view is set before Init, like the other fields the row uses.
            strongItem.view = this;
            strongItem.Init(sit);
           
        } 
    }

}
