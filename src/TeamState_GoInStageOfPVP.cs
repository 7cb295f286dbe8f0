/*
 * Repeats the base entry with the PVP character entry state and no entry sound. Reports still go
 * to the inherited Complete and its count.
 */
using UnityEngine;
using DG.Tweening;

public class TeamState_GoInStageOfPVP : TeamState_GoInStage {
    void Start()
    {
        foreach (Charactor item in team.charactors)
        {
            if (item.hp > 0)
            {
                CharactorState_GoInStageOfPVP state_GoInStageOfPVP = item.gameObject.AddComponent<CharactorState_GoInStageOfPVP>();
                state_GoInStageOfPVP.Over = Complete;
            }
            else
            {
                item.gameObject.transform.position = item.stagePosition.transform.position;
                item.gameObject.AddComponent<CharactorState_Die>();
                Complete(item);
            }

        }

        GameObject.Destroy(this);
    }
}
