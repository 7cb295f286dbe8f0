/*
 * Store screen view holding the entry template, four category grids and the gem and gold labels.
 */
using UnityEngine;

public class StoreView : EasyBaseView<StoreController>
{
    /// <summary>
    /// Template that store entries are built from.
    /// </summary>
    public GameObject storeItem;

    public UIGrid fashion;

    public UIGrid preferential;

    public UIGrid exchange;

    public UIGrid chest;

    public UILabel gem;

    public UILabel gold;

    public override void InitView()
    {
    }
}
