/*
 * Opens the coin tree popup: Show builds the view by adding the coin tree prefab under the UI
 * root, calls InitData on it, and then shows the window.
 */
using UnityEngine;

public class CoinTreeController : EasySmallController<CoinTreeView>
{
    public CoinTreeController()
    {

    }

    public void Show()
    {
        goView = CreateView();
        if (goView == null)
        {
            return;
        }
        goView.InitData();

        ShowWindow();
    }

    public override CoinTreeView CreateView()
    {
        GameObject goParent = UIManager.getGameObject();

        // With no UI root the view is null and Show returns without showing.
        if (goParent == null)
        {
            return null;
        }
        GameObject ancientRelic = GameTool.LoadPrefabByPath("UIPrefab/DollHouse/CoinTree/Prefab_CoinTree");

        // The view component is read from the new child's root object.
        return NGUITools.AddChild(goParent, ancientRelic).GetComponent<CoinTreeView>();
    }
}
