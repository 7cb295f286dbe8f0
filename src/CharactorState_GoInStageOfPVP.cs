/*
 * PVP entrance: the character faces the opponent's slot and is pushed 2 units along local z,
 * negative for the left team and positive for the right. It then runs linearly back to where it
 * started over 1.5 seconds. The ready_attack marker is created as in the base entrance, the model
 * shows at once, and arrival goes through OnMoveInStage.
 */
using DG.Tweening;
using Assets.Script.Battle.Other.Closeup;
using UnityEngine;

public class CharactorState_GoInStageOfPVP : CharactorState_GoInStage
{
    

    // Use this for initialization
    void Start()
    {
        Vector3 target = chara.stagePosition.transform.position;
        Vector3 oldPos = this.transform.position;
        chara.lookAtTarget = chara.team.isLeft ? ScenePosField.Ins.rightTeamPos[chara.index].gameObject : ScenePosField.Ins.leftTeamPos[chara.index].gameObject;
        transform.LookAt(chara.lookAtTarget.transform.position);
        Vector3 posT = transform.localPosition;
        posT.z += ((chara.team.isLeft)?-2:+2);
        transform.localPosition = posT;
        GameObject readyAttack;
        if (Global.BATTLE_FXS.TryGetValue("ready_attack", out readyAttack))
        {
            GameObject readyAttackGo = GameObject.Instantiate(readyAttack);
            readyAttackGo.transform.position = chara.stagePosition.transform.position;
            readyAttackGo.SetActive(false);
            chara.readyAttackGo = readyAttackGo;
        }
        chara.model.SetActive(true); 
        CrossState(AnimState.f_Run.ToString());
        transform.DOMove(oldPos, 1.5f).OnComplete(OnMoveInStage).SetEase(Ease.Linear);
    }

}
