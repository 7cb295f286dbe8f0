/*
 * Opens the star board view and, each time it is shown with an enabled view, runs the view's
 * pending post-battle action.
 */
using UnityEngine;

[PrefabAttr("Starpve/Prefab_Starpve")]
public class StarpveController : EasyBaseController<StarpveView>
{
    public bool successBack = false;

    public override void OnShow()
    {
        base.OnShow();
        if (view != null && view.enabled)
        {
            view.ExecuteBattleBackAction();
        }
    }
}
