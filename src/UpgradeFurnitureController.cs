/// <summary>
/// Ties the upgrade-furniture view to its prefab and carries an item id and a flag.
/// </summary>
[PrefabAttr("DollHouse/UpgradeFurniture/Prefab_UpgradeFurniture")]
public class UpgradeFurnitureController : EasyBaseController<UpgradeFurnitureView> {
    public int itemId;
    public bool isNormal;
}
