/*
 * Store screen controller tied to StoreView, tagged with the "Store/Prefab_Store" prefab path.
 */
using UnityEngine;

[PrefabAttr("Store/Prefab_Store")]
public class StoreController : EasyBaseController<StoreView>
{

}
