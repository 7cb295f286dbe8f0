/*
 * Small popup showing one item's or one role's icon, name and description, looked up by id in the
 * config lists. Init uses the item list and InitRole uses the role list. Each one activates the
 * popup only when the id is found; otherwise it logs the id and leaves the view as it was.
 */
using UnityEngine;

/// <summary>
/// 物品信息
/// </summary>
[AppearEffect(AppearType.SHRINK, true)]
public class GoodsDetailsView : EasySmallView
{

    /// <summary>
    /// 物品名字
    /// </summary>
    public UILabel lbTitle;

    /// <summary>
    /// 物品介绍
    /// </summary>
    public UILabel lbExplain;

    /// <summary>
    /// 物品图标
    /// </summary>
    public PropItem propItem;

    public void Init(int goodsID)
    {
        ItemBase itemBases = XmlSysConfig.itemList.Find(a => a.id == goodsID);
        if (itemBases != null)
        {
            propItem.InitTexture(goodsID);
            lbTitle.text = itemBases.name;
            lbExplain.text = itemBases.info;
            this.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("id  null     id:" + goodsID);
        }
    }

    public void InitRole(int RoleId)
    {
        RoleConfig roleBases = XmlSysConfig.RoleList.Find(a => a.id == RoleId);
        if (roleBases != null)
        {
            propItem.InitRoleTexture(RoleId);
            lbTitle.text = roleBases.name;
            lbExplain.text = roleBases.description;
            this.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("id  null     id:" + RoleId);
        }
    }
}
