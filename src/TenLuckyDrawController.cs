/*
 * On show, hands its view to NewbieGuideView when IsNewFunctionAppend is false and
 * NewbieGuideView.Open returns true.
 */
using UnityEngine;

/// <summary>
/// 十连抽界面
/// </summary>
[PrefabAttr("TenLuckyDraw/Prefab_TenLuckyDraw")]
public class TenLuckyDrawController : EasyBaseController<TenLuckyDrawView>
{
  public override void OnShow()
  {
    if (!UserInstance.Guider.IsNewFunctionAppend() && NewbieGuideView.Open())
    {
      NewbieGuideView.Instance.tenLuckyDrawView = view;
    }
  }
}
