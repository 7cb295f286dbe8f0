using UnityEngine;

public class SweepLogController : EasySmallController<SweepLogView>
{

    /// <summary>
    /// The view is created and asked to fetch the log before the window is shown; the fetch replies
    /// asynchronously.
    /// </summary>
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

    /// <summary>
    /// Returns null when there is no UI root; Show then returns without showing.
    /// </summary>
    public override SweepLogView CreateView()
    {
        GameObject parent = UIManager.getGameObject();
        if (parent == null)
        {
            return null;
        }
        GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/DollHouse/Log/Prefab_Log");
        GameObject go = NGUITools.AddChild(parent, prefab);
        return go.GetComponent<SweepLogView>();

    }


}
