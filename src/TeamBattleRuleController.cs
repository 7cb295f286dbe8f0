/*
 * Opens the team battle rule window. CreateView adds the rule prefab under the UI root, or returns
 * null when there is no root, and Show then returns without showing. Instance lazily creates one
 * shared controller.
 */
using UnityEngine;

public class TeamBattleRuleController : EasySmallController<TeamBattleRuleView>
{
  private static TeamBattleRuleController _instance;
  public static TeamBattleRuleController Instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = new TeamBattleRuleController();
      }
      return _instance;
    }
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

  public override TeamBattleRuleView CreateView()
  {
    GameObject parent = UIManager.getGameObject();
    if (parent == null)
    {
      return null;
    }
    GameObject pkg = GameTool.LoadPrefabByPath("UIPrefab/TeamBattle/Prefab_TeamBattle_Rule");
    Debug.Log(pkg);
    GameObject prefab = NGUITools.AddChild(parent, pkg);
    return prefab.GetComponent<TeamBattleRuleView>();
  }
}
