/*
 * Handbook grid cell that shows either a role head or a furniture icon, masks it when the player
 * does not own it, and opens the matching detail window on click. Role cells keep the whole
 * filtered list so the detail screen can page through it; furniture cells carry the item id in the
 * listener parameter.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 角色、家具、时装按钮
/// </summary>
public class HandBookRoleItem : MonoBehaviour {
    public List<TempRole> tempList;
    private TempRole rc;
    public HeadIconItem headIconItem;
    public PropItem propItem;
    public GameObject iconMask;

    /// <summary>
    /// 角色数据
    /// </summary>
    /// <param name="rc">Rc.</param>
    /// <param name="list">List.</param>
    public void Init(TempRole rc,List<TempRole> list) {
        this.rc = rc;
        tempList = list;
        // Without a head icon the role data is stored but no icon, mask or click handler is set.
        if (headIconItem == null) {
            return;
        }
        headIconItem.SetHeadIcon(rc.roleId);
        // isHave of 0 means unowned and shows the mask.
        iconMask.SetActive(this.rc.isHave == 0 ? true : false);
        UIEventListener.Get(this.gameObject).onClick = OnTouchRole;
    }

    /// <summary>
    /// 家具信息
    /// </summary>
    /// <param name="housrItem">Housr item.</param>
    public void Init(HouseItem housrItem) {
        if (propItem == null) {
            return;
        }
        propItem.InitTextureWithoutGD(housrItem.id);

        // Ownership is an entry in the player's house items with the same item id; this only
        // switches the mask on.
        if (Global.playerExtra.houseItemList.Find(a => a.itemId == housrItem.id) == null) {
            //没有的话显示蒙版
            iconMask.SetActive(true);
        }
        
        UIEventListener.Get(this.gameObject).onClick = OnTouchHouseItem;
        UIEventListener.Get(this.gameObject).parameter = housrItem.id;
    }

    #region 事件处理

    void OnTouchRole(GameObject go) {
        var moudle = new RoleShowController();
        moudle.tempList = this.tempList;
        moudle.roleConfig = rc.roleConfig;
		moudle.roldType = 0;
        UIManager.instance.NextMoudleForNewMoudle(moudle);
    }


    void OnTouchHouseItem(GameObject go) {
        // Unboxes the id stored as the listener parameter in the furniture Init.
        int itemId = (int)UIEventListener.Get(go).parameter;

        var moudle = new SingleFurnitureInfoController();
        moudle.isShowUpgrade = true;
        moudle.itemBase = Global.GetItemBaseById(itemId);
        moudle.dollhouseList = Global.UserInstance.playerExtra.houseItemList;
        UIManager.instance.NextMoudleForNewWin(moudle);
    }

    #endregion
    void OnDestroy() {
        if (UIEventListener.Get(this.gameObject).onClick != null) {
            UIEventListener.Get(this.gameObject).onClick -= OnTouchHouseItem;
        }
    }
}
