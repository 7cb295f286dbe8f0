/*
 * Adds a TeamState_GoInStage to every team in live.teams and counts their reports in Complete. On
 * the second report, it invokes LiveGoInStageOver and removes itself.
 */
using System;
using UnityEngine;

public class LiveState_GoInStage : LiveState
{
	
	int count = 0;
	public Action LiveGoInStageOver;

    /// <summary>
    /// The static lock is shared by every instance, including the PVP subclass.
    /// </summary>
    private static object o = new object();
	void Start()
	{
        foreach (var item in live.teams)
        {
            TeamState_GoInStage teamState = item.gameObject.AddComponent<TeamState_GoInStage>();
            teamState.TeamOver = this.Complete;
        }
	}

	protected void Complete(Team team)
	{
        lock (o)
        {

            count++;
            // Completion happens on the second report, however many teams live.teams holds.
            if (count == 2)
            {
                if (LiveGoInStageOver != null)
                {
                    LiveGoInStageOver();
                }
                GameObject.Destroy(this);
            }
        }
	}
}
