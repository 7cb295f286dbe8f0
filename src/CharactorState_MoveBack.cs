/*
 * Returns a character to its stage position instantly, with no tween, then turns it to its
 * lookAtTarget, idles, returns control to the runner and removes the state.
 */
using DG.Tweening;
using UnityEngine;

public class CharactorState_MoveBack : CharactorState
{
	
	
	// Use this for initialization
	void Start()
	{
		Vector3 target = chara.stagePosition.transform.position;
       
        gameObject.transform.LookAt(target);

        this.transform.position = target;
        OnMoveBackOver();
		
	}
	void OnMoveBackOver()
	{
        gameObject.transform.LookAt(chara.lookAtTarget.transform.position);
		CrossState(AnimState.f_Idle.ToString());
		CallRunnerSwitch();
		chara.UpdateTk2dUiPosition();
		Destroy (this);
	}
	
	void Update () {
		chara.UpdateTk2dUiPosition ();
	}
	
}
