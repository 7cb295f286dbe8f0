/*
 * Controller bound to the equipment intensify prefab; it holds only public data fields alongside
 * the EuipmentIntensify view.
 */
using System.Collections.Generic;
using UnityEngine;

[PrefabAttr("Player/Prefab_EquipmentIntensify")]
public class EuipmentIntensifyController : EasyBaseController<EuipmentIntensify>
{
    #region 字段
    public int level;       // 装备等级
    public int typeId;      // 装备星级
    public int roleId;      // 背包的roleId
    public List<int> levelListTemp;     // 添加时使用的临时List

    #endregion
}
