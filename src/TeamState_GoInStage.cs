/*
 * Plays the entry sound and starts each living character's entry state, with Complete as its Over
 * callback. A dead character is placed at its stage position, given a die state and counted at
 * once. When the count reaches team.charactors.Count, TeamOver receives the team.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TeamState_GoInStage : TeamState
{
	public Action<Team> TeamOver;
	int count = 0;

    private static object o = new object();
	void Start()
	{

        AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/LoliShow");

        foreach (Charactor item in team.charactors)
		{
            if (item.hp > 0)
            {
                CharactorState_GoInStage state_GoInStage = item.gameObject.AddComponent<CharactorState_GoInStage>();
                state_GoInStage.Over = Complete;
            }
            else
            {
                item.gameObject.transform.position = item.stagePosition.transform.position;
                item.gameObject.AddComponent<CharactorState_Die>();
                // For example, a team of three with one dead character counts 1 here, and TeamOver
                // fires when the other two finish. If all are dead, it fires inside Start.
                Complete(item);
            }

        }

        // The component is removed at frame end, while Complete stays reachable through the
        // delegates handed to the character states.
        GameObject.Destroy(this);
	}

	protected void Complete(Charactor chara)
	{
        lock (o)
        {

            count++;
            if (count == team.charactors.Count)
            {
                if (TeamOver != null)
                {
                    TeamOver(team);
                }
                GameObject.Destroy(this);
            }
        }
    }
}
