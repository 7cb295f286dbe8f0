/*
 * Plays a healing action on the character. RunAnim starts the hit animation, turns toward target,
 * spawns the attacker effect named by ac, plays a voice line and waits for onHit. Hit switches the
 * wait to onOver, has the Runner_OrdinaryTreat runner play its hit and plays the treat sound. Over
 * turns back toward lookAtTarget, and only after that tween completes does it unsubscribe, call
 * CallRunnerSwitch and remove the component.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class CharactorState_OrdinaryTreat : CharactorState
{
    public Charactor target;

    public AttackConst ac;


    void Start()
    {
        RunAnim();
    }

    void RunAnim()
    {

        CrossState(AnimState.f_Hit.ToString(), 1, 0.25f);
        // The turn is skipped when there is no target or the character targets itself.
        if (target != null && target != chara)
        {
            chara.transform.DOLookAt(target.transform.position, 0.2f);
        }
        // 攻击者特效

        if (ac != null)
        {
            GameObject atkFx;
            if (Global.BATTLE_FXS.TryGetValue(ac.artEffectA, out atkFx))
            {
                Instantiate(atkFx, chara.transform.position, Quaternion.identity);
            }
        }

        AudioPlay.GetInstance().LoadEffectOnceWithAudioName("RoleTag/S" + this.chara.roleInfo.modelId + "_2_1");

        chara.eventListener.onHit += Hit;
    }

    void Hit()
    {
        chara.eventListener.onOver += Over;
        chara.eventListener.onHit -= Hit;
        // The cast throws InvalidCastException if runner is any other type.
        Runner_OrdinaryTreat r = (Runner_OrdinaryTreat)runner;
        r.PlayHit();

        AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/Treat");
    }

    void Over()
    {
        chara.transform.DOLookAt(chara.lookAtTarget.transform.position, 0.1f).OnComplete(() =>
        {
            chara.eventListener.onOver -= Over;
            chara.UpdateTk2dUiPosition();
            CallRunnerSwitch();
            UnityEngine.Object.Destroy(this);
        });
    }
}
