/*
 * Opens the team-battle award window: Show builds the view from its prefab under the UI root, runs
 * InitData and only then shows the window.
 */
using UnityEngine;

public class TeamBattleAwardController : EasySmallController<TeamBattleAwardView>
{
    public TeamBattleAwardController()
    {
    }

    public void Show()
    {
        // goView is assigned before the null check, so a failed creation leaves it null.
        this.goView = this.CreateView();
        if (this.goView == null)
        {
            return;
        }
        this.goView.InitData();
        this.ShowWindow();
    }

    /// <summary>
    /// Returns null when there is no UI root; Show then returns without showing.
    /// </summary>
    public override TeamBattleAwardView CreateView()
    {
        GameObject gameObject = UIManager.getGameObject();
        if (gameObject == null)
        {
            return null;
        }
        GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/TeamBattle/Prefab_TeamBattle_Award");
        return NGUITools.AddChild(gameObject, prefab).GetComponent<TeamBattleAwardView>();
    }
}
