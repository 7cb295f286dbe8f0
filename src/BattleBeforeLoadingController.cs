/*
 * Carries the battle settings (battle type, gate id, mode, guide-loading flag) into the pre-battle
 * loading step. TurnBattle crosses to the "Loading" scene and passes this controller on, so its
 * view is built and run there.
 */
using System;
using DG.Tweening;
using UnityEngine;

[PrefabAttr("BattleBeforeLoading/Prefab_BattleBeforeLoading")]
public class BattleBeforeLoadingController : EasyBaseController<BattleBeforeLoadingView>
{
    public RoleExecuteType battleType;
    public int gateId;
    public int mode;
    public bool IsGuideLoading = false;

    /// <summary>
    /// 从Loading场景进入战斗
    /// </summary>
    public void TurnBattle()
    {
        UIManager.instance.CrossScenceLoading(llc => {
            UIManager.sceneLoadStartTime = DateTime.Now;
            UIManager.NowTime("CrossScenceLoading start");
            // An empty start callback, so the loading view starts with no extra work; autoFinish
            // lets it close once the next module is done.
            llc.startLoading = delegate(LandLoadingView a) { };
            llc.nextModule = this;
            llc.autoFinish = true;
            }, "Loading", 0.1f);
        }

}
