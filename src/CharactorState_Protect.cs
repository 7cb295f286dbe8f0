/*
 * Plays the character's reaction to an attack, chosen by protectState. With miss, it resets the
 * listener transform and punches it back along z, then finishes in OnOver. With none, it finishes
 * at once. Any other state can shake the camera, then shakes the head and plays that animation. If
 * aks reports not alive, the component swaps itself for a die state instead. Begin subscribes
 * OnOver only for animated states.
 */
using System;
using UnityEngine;
using DG.Tweening;
public class CharactorState_Protect : CharactorState
{
    public AnimState protectState;

    public AttackerSnap aks;

    public bool isShakeCamera;

    void Start()
    {
        UnityEngine.Debug.Log("CharactorState_Protect Start ");
        if (protectState == AnimState.miss)
        {
            // Killing running tweens and zeroing localPosition first makes the punch start from
            // rest, even if an earlier punch is still playing.
            DOTween.Kill(chara.eventListener.transform);
            chara.eventListener.transform.localPosition = Vector3.zero;
            chara.eventListener.transform.DOPunchPosition(new Vector3(0, 0, -0.365f), 0.5f).OnComplete(OnOver);
        }
        else if (protectState == AnimState.none)
        {
            //没有攻击位移动画
            OnOver();
        }
        else
        {
            if(isShakeCamera)
            {
                if(runner!=null)
                runner.ShakeCamera();
            }

            BattleView.ins.ShakeHead(chara);
            if (aks != null && !aks.isAlive)
            {
                // The component is removed before the die state is added. The return skips the
                // onBegin subscription below, so Begin and OnOver never run for it.
                UnityEngine.Object.DestroyImmediate(this);
                CharactorState_Die cd = chara.gameObject.AddComponent<CharactorState_Die>();
                Log.b("CharactorState_Protect  CharactorState_Die");
                cd.runner = this.runner;
                return;
            }
            else
            {
                UnityEngine.Debug.Log("protectState.ToString():"+ protectState.ToString());
                anim.Play(protectState.ToString(), 0, 0);
            }
        }
        UnityEngine.Debug.Log("CharactorState_Protect eventListener +Begin");
        chara.eventListener.onBegin += Begin;
    }

    public void Begin()
    {
        UnityEngine.Debug.Log("CharactorState_Protect onBegin ");
        chara.eventListener.onBegin -= Begin;
        if (protectState != AnimState.none && protectState != AnimState.miss)
        {
            chara.eventListener.onOver += OnOver;
        }
    }

    void OnOver()
    {
        UnityEngine.Debug.Log("CharactorState_Protect OnOver ");
        UnityEngine.Debug.Log("npcType:"+chara.roleInfo.npcType + "   protectState"+protectState.ToString());


        if (chara.roleInfo.npcType == 1)
        {
            chara.animator.Play(AnimState.f_Idle.ToString(), 0, 0);
        }
   
        // For fall or air hurt states, with a living aks and npcType other than 1, the first
        // onOver plays stand-up instead of finishing. protectState becomes none and OnOver stays
        // subscribed, so the next onOver fails this test and runs the cleanup below.
        if (aks != null && aks.isAlive && (protectState == AnimState.f_HurtOutFall || protectState == AnimState.f_HurtAir))
        {
            if (chara.roleInfo.npcType != 1)
            {
                CrossState(AnimState.f_StandUp.ToString(), 1, 0.25f);
                this.protectState = AnimState.none;
                return;
            }
        }
        chara.eventListener.onOver -= OnOver;
        UnityEngine.Object.Destroy(this);

        CallRunnerSwitch();
    }
}
