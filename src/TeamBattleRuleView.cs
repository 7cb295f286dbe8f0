/*
 * Shows the rule picture, loading its texture by path and making it pixel-perfect again once
 * loaded.
 */
using UnityEngine;

public class TeamBattleRuleView : EasySmallView
{
  public UITexture pic;

  public override void InitData()
  {
    base.InitData();
    LoadRulePic();
  }

  //加载规则图片
  private void LoadRulePic()
  {
    string path = "UI/TeamBattle/explain";
    pic.mainTextureLaterWithAction(path, (t2d) =>
      {
        pic.MakePixelPerfect();
      });
    pic.MakePixelPerfect();
  }
}
