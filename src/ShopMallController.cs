/*
 * Holds the shop mall's opening options; type picks the tab selected at first.
 */
using LitJson;
using UnityEngine;


[PrefabAttr("ShopMall/Prefab_ShopMall")]
public class ShopMallController : EasyBaseController<ShopMallView>
{
    public ShopMallType shopMallType;
    public int type = 1;
}
