using System.Collections.Generic;

/// <summary>
/// The furniture set collection screen, opened from the doll house (MainDollHouseView) and by the
/// guide (NewbieStep10).
/// </summary>
[PrefabAttr("DollHouse/CollFurnCards/Prefab_CollFurnCards")]
public class CollFurnCardsController : EasyBaseController<CollFurnCardsView>
{
    /// <summary>
    /// The furniture sets by group id (key 1 is the first floor shown), taken from the doll house
    /// view.
    /// </summary>
    public Dictionary<int, List<HouseSet>> tHouseSet;

    /// <summary>
    /// Set by the guide: the screen then ignores clicks on its furniture.
    /// </summary>
    public bool isGuirder;
}
