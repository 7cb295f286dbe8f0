/*
 * Furniture info window; DoShow refreshes only the suit list, and the view reads level, itemBase
 * and isShowUpgrade.
 */
using UnityEngine;
using System.Collections.Generic;

[PrefabAttr("DollHouse/SingleFurnitureInfo/Prefab_SingleFurnitureInfo")]
public class SingleFurnitureInfoController : EasyBaseController<SingleFurnitureInfoView>
{
	public int level = 0; // 初始等级
	public ItemBase itemBase;
	public List<DollHouseItem>  dollhouseList;
	public bool isShowUpgrade = true;
    public override void DoShow(BaseController subMoudle, object obj)
    {
        view.InitRightData();
    }
}
