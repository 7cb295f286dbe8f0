/*
 * Opens the team-battle exchange shop: Show builds the view from its prefab under the UI root,
 * runs InitData, which starts the goods query, and then shows the window.
 */
using UnityEngine;

public class TeamBattleExchangeController : EasySmallController<TeamBattleExchangeView>
{
    public TeamBattleExchangeController()
    {
    }

    public void Show()
    {
        this.goView = this.CreateView();
        if (this.goView == null)
        {
            return;
        }
        this.goView.InitData();
        this.ShowWindow();
    }

    public override TeamBattleExchangeView CreateView()
    {
        // With no UI root this returns null, and Show returns without showing anything.
        GameObject gameObject = UIManager.getGameObject();
        if (gameObject == null)
        {
            return null;
        }
        GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/TeamBattle/Prefab_TeamBattle_Exchange");
        return NGUITools.AddChild(gameObject, prefab).GetComponent<TeamBattleExchangeView>();
    }
}
