/*
 * Holds the item id, type and two flags for the Compound prefab's view.
 */
using UnityEngine;

[PrefabAttr("Compound/Prefab_Compound")]
public class CompoundController : EasyBaseController<CompoundView>
{
    public int itemId;
    public int type;
    public bool isGuider;
    public bool isDefalut = true;
}
