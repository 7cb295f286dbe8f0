/*
 * Builds the gift panel for one friend. InitPanel deletes old entries, creates a FriendSendItem
 * for each giftable config row, and sets the close button to hide the panel.
 */
using UnityEngine;
using System.Collections.Generic;


public class FriendSend : MonoBehaviour
{
    /// <summary>
    /// 物品列表父物体
    /// </summary>
    public GameObject PrefabGrid;
    /// <summary>
    /// 物品列表元素
    /// </summary>
    public GameObject PrefabItem;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public GameObject CloseBtn;
    


    /// <summary>
    /// 创建赠送菜单
    /// </summary>
    /// <param name="friendId"></param>
    public void InitPanel(long friendId)
    {
        GameTool.DeletChild(PrefabGrid.transform);
        CreateItem(friendId);

        UIEventListener.Get(CloseBtn).onClick = ClosePanel;
    }
    /// <summary>
    /// 创建物品列表
    /// </summary>
    /// <param name="friend"></param>
    private void CreateItem(long friend)
    {
        List<FuncConfig> itemList = XmlSysConfig.FuncConfigList;
        for (int i = 0; i < itemList.Count; i++)
        {
            // Only rows with xtype 1 become entries, and each entry gets the friend id and its
            // config row.
            if (itemList[i].xtype == 1)
            {
                GameObject go = NGUITools.AddChild(PrefabGrid, PrefabItem);
                FriendSendItem item = go.GetComponent<FriendSendItem>();
                if (item != null)
                {
                    item.InitItem(friend, itemList[i]);
                }
                go.SetActive(true);
            }

        }
        UIGrid grid = PrefabGrid.GetComponent<UIGrid>();
        if (grid != null)
        {
            // Runs once after all children are added, so the entries lay out in config order.
            grid.Reposition();
        }
    }
    /// <summary>
    /// 关闭物品赠送面板
    /// </summary>
    /// <param name="go"></param>
    private void ClosePanel(GameObject go)
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }


}
