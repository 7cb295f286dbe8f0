/*
 * Runs a character to toPos over 0.3 seconds, then idles facing its lookAtTarget and waits for the
 * next onOver event. That event plays the buff clip, calls the runner's ReadyInterveneOver if it
 * is set, returns control to the runner and removes the state.
 */
using DG.Tweening;
using UnityEngine;

public class CharactorState_MoveTo : CharactorState
{

    public Vector3 toPos;
	// Use this for initialization
	void Start()
	{
        Vector3 target = toPos;
        gameObject.transform.LookAt(target);
	    AnimatorClipInfo[] clipinfo = chara.animator.GetCurrentAnimatorClipInfo(0);
	    // A character still showing the die clip gets the enter effect at its current position
	    // before it runs.
	    if (clipinfo != null && clipinfo.Length > 0 && clipinfo[0].clip.name == AnimState.f_Die.ToString())
	    {
            GameObject fx;
            if (Global.BATTLE_FXS.TryGetValue("fb_battle_enter", out fx))
            {
                GameObject goin = GameObject.Instantiate(fx);
                goin.transform.position = chara.transform.position;
            }
	    }
		CrossState(AnimState.f_Run.ToString());

        transform.DOMove(target, 0.3f).OnComplete(OnMoveOver).SetEase(Ease.Linear);
	}

	void OnMoveOver()
	{
        gameObject.transform.LookAt(chara.lookAtTarget.transform.position);
        anim.Play(AnimState.f_Idle.ToString(), 0, 0f);
		chara.eventListener.onOver += this.Over;
	}
	void Over()
	{
        chara.eventListener.onOver -= this.Over;
		anim.Play(AnimState.f_Buff.ToString(), 0, 0f);
		if (runner != null && runner.ReadyInterveneOver != null)
		{
            runner.ReadyInterveneOver();
		}
	    CallRunnerSwitch();
        chara.UpdateTk2dUiPosition();
		Destroy(this);
	}


}
