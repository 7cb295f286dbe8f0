/*
 * Entrance for a summoned character: it faces the opposing side's skill position instead of a team
 * slot, spawns the enter effect at its stage position and creates the hidden ready_attack marker.
 * After 0.3 seconds the model is shown and it idles. The state then removes itself with no
 * callback, hp bar change or runner switch.
 */
using DG.Tweening;
using System.Collections;
using Assets.Script.Battle.Other.Closeup;
using UnityEngine;

public class CharactorState_GoInStageOfSummon : CharactorState
{
    // Use this for initialization
    void Start()
    {
        Vector3 target = chara.stagePosition.transform.position;
        CrossState(AnimState.f_Idle.ToString());
        chara.lookAtTarget = chara.team.isLeft ? ScenePosField.Ins.rightSkillPos.gameObject : ScenePosField.Ins.leftSkillPos.gameObject;
        transform.LookAt(chara.lookAtTarget.transform.position);
        GameObject fx;
        if (Global.BATTLE_FXS.TryGetValue("fb_battle_enter", out fx))
        {
            GameObject goin = GameObject.Instantiate(fx);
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
        CrossState(AnimState.f_Idle.ToString());
        Destroy(this);
    }
}
