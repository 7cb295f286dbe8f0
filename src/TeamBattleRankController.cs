using UnityEngine;

public class TeamBattleRankController : EasySmallController<TeamBattleRankView>
{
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
  public override TeamBattleRankView CreateView()
  {
    GameObject self = UIManager.getGameObject();
    if (self == null)
    {
      return null;
    }
    GameObject pkg = GameTool.LoadPrefabByPath("UIPrefab/TeamBattle/Prefab_TeamBattle_Rank");
    GameObject prefab = NGUITools.AddChild(self, pkg);
    return prefab.GetComponent<TeamBattleRankView>();
  }
}
