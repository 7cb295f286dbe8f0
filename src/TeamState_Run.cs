/*
 * Gives every team member a run state and switches the team to TeamState_Idle once as many Over
 * callbacks have arrived as the team has characters.
 */
using UnityEngine;

public class TeamState_Run : TeamState
{

    int charaNum = 0;

    static object o = new object();
    void Start()
    {

        foreach (Charactor chara in team.charactors)
        {
            CharactorState_Run cs = chara.gameObject.AddComponent<CharactorState_Run>();
            cs.Over = OnOver;

        }


    }

    void OnOver(Charactor chara)
    {
        lock (o)
        {
            charaNum++;

            if (charaNum == team.charactors.Count)
            {
                gameObject.AddComponent<TeamState_Idle>();
                Destroy(this);
            }
        }
    }

}
