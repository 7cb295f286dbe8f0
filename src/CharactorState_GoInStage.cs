/*
 * Brings a character onto the stage: it idles, faces the opposing team's slot with the same index,
 * spawns the enter effect at its stage position and creates a hidden ready_attack marker stored on
 * the character. After 0.3 seconds the model is shown, and OnMoveInStage invokes the Over
 * callback, idles, shows the hp bar and removes the state.
 */
using DG.Tweening;
using System.Collections;
using Assets.Script.Battle.Other.Closeup;
using UnityEngine;

public class CharactorState_GoInStage : CharactorState
{
	/// <summary>
	/// Invoked with the character once it is on stage; it may be left null.
	/// </summary>
	public System.Action<Charactor> Over;
	// Use this for initialization
	void Start()
	{
		Vector3 target = chara.stagePosition.transform.position;
		CrossState(AnimState.f_Idle.ToString());
		chara.lookAtTarget = chara.team.isLeft ? ScenePosField.Ins.rightTeamPos[chara.index].gameObject : ScenePosField.Ins.leftTeamPos[chara.index].gameObject;
		transform.LookAt(chara.lookAtTarget.transform.position);
		GameObject fx;
		if (Global.BATTLE_FXS.TryGetValue("fb_battle_enter", out fx))
		{
			GameObject goin = GameObject .Instantiate(fx);
			goin.transform.position = target;
		}

		GameObject readyAttack;
		if (Global.BATTLE_FXS.TryGetValue("ready_attack", out readyAttack))
		{
			GameObject readyAttackGo = GameObject.Instantiate(readyAttack);
			readyAttackGo.transform.position = chara.stagePosition.transform.position;
			readyAttackGo.SetActive(false);
			chara.readyAttackGo = readyAttackGo;
		}
		StartCoroutine(ShowChara());
	}
	IEnumerator ShowChara()
	{
		yield return new WaitForSeconds(0.3f);
		chara.model.SetActive(true);
		OnMoveInStage();
	}

	protected void OnMoveInStage()
	{
		if (Over != null)
		{
			Over(chara);
		}
		CrossState(AnimState.f_Idle.ToString());
		chara.UpdateTk2dUiPosition();
		chara.hpBarState.SetShow(true);
		Destroy(this);
	}

}
