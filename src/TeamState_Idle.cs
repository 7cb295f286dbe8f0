/*
 * Adds an idle state to each living character, skips dead ones and removes itself at frame end.
 */
using UnityEngine;

public class TeamState_Idle : TeamState
{
    void Start()
    {
        foreach (Charactor item in team.charactors)
        {
            if (item.IsDead())
            {
                continue;
            }
            CharactorState_Idle state_Idle = item.gameObject.AddComponent<CharactorState_Idle>();
        }
        GameObject.Destroy(this);
    }
}
