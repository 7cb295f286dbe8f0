/*
 * Plays a form change for battleLine.attacker: skill id 900 shifts in, 901 shifts back, and the
 * first state report ends the run.
 */
using UnityEngine;

public class Runner_Shift : Runner
{
    Charactor shiftChara;

    void Start()
    {
        shiftChara = live.GetChara(battleLine.attacker);
        CharactorState_Shift c = shiftChara.gameObject.AddComponent<CharactorState_Shift>();// -> start Transition()
        // Any other skill id leaves isShift at the state's default.
        if (battleLine.attacker.skillId == 900)
        {
            c.isShift = true;
        }
        else if (battleLine.attacker.skillId == 901)
        {
            c.isShift = false;
        }
        c.runner = this;
    }
    public override void LockSwitch(Charactor ch, CharactorState chState)
    {
        base.LockSwitch(ch, chState);
        CallRunOver();
    }

}
