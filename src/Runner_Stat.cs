/*
 * Runs a support skill. The attacker gets a skill state, and OnSkillDispatch heals or revives each
 * defender and spawns an effect prefab on it. LockSwitch ends the run when the attacker's state
 * finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Runner_Stat : Runner
{
    private Charactor dispatcher;
    private List<Charactor> recivers;
    private CharactorState_Skill chss;
    private CharactorState_MoveBack chsmb;
    void Start()
    {
        dispatcher = live.GetChara(battleLine.attacker);
        recivers = new List<Charactor>();
        for (int i = 0; i < battleLine.defencers.Count; i++)
        {
            Charactor temp = live.GetChara(battleLine.defencers[i]);
            recivers.Add(temp);
        }

        chss = dispatcher.gameObject.AddComponent<CharactorState_Skill>();
        chss.attackState = AnimState.f_Skill;
        chss.runner = this;
    }

    public void OnSkillDispatch(Charactor ch, CharactorState chState)
    {
        for (int i = 0; i < recivers.Count; i++)
        {
            var tempCh = recivers[i];
            GameObject go = null;


            // Skill 1001 heals and 1002 revives, and other skill ids do nothing. Every receiver
            // takes the first hp value of the first line entry, so all receivers get the same
            // amount.
            switch (battleLine.attacker.skillId)
            {
                //补血
                case 1001:
                    tempCh.ChangeHp(battleLine.list[0].hp[0], true);
                    GameTool.LoadPrefabAsGameObject(ref go, "cfx_addHp", null);
                    go.transform.position = GetFxPos(tempCh.transform.position, 40);
                    // The effect is positioned first and then parented to the receiver, keeping
                    // its world position while moving with it.
                    go.transform.parent = tempCh.transform;
                    break;

                //复活
                case 1002:
                    var revive = tempCh.gameObject.AddComponent<CharactorState_Relive>();
                    revive.runner = this;
                    revive.hpValue = battleLine.list[0].hp[0];
                    GameTool.LoadPrefabAsGameObject(ref go, "cfx_addHp", null);
                    go.transform.position = GetFxPos(tempCh.transform.position, 40);
                    go.transform.parent = tempCh.transform;
                    break;

                default:
                    break;
            }




        }
    }

    public override void LockSwitch(Charactor ch, CharactorState chState)
    {
        // Only the dispatcher's state ends the run; receivers' states are ignored here, and
        // base.LockSwitch is not called.
        if (ch == dispatcher)
        {
            CallRunOver();
        }
    }

}
