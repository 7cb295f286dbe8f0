/*
 * In-place attack with no projectile: the attack clip plays, onBegin triggers bac.Before, and
 * onHit applies Hit, which in turn hooks Over to onOver so the clip's end event finishes the
 * state.
 */
using UnityEngine;
using DG.Tweening;

public class CharactorState_AttackNoBillistic:CharactorState_Attack
{
   
    void Start()
    {
        Guider();
    }
    public override void RunAnim()
    {

        GetBac();
        CrossState(attackState.ToString());
        this.chara.eventListener.onBegin += Begin;
        ActtackDieCloseup();
    }
    protected void Begin()
    {
        this.chara.eventListener.onBegin -= Begin;
        bac.Before();
        this.chara.eventListener.onHit += Launch;

    }
    protected void Launch()
    {
        this.chara.eventListener.onHit -= Launch;
        Hit();
    }
}
