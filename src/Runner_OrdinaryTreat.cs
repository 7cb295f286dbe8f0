/*
 * Plays a heal by battleLine.attacker on the first defender. Start adds a treat state carrying the
 * attacker's AttackConst. PlayHit plays the buff animation on a living target, shows text and
 * attaches the hit effect. Any report from the attacker ends the run.
 */
using UnityEngine;
using System.Linq;
/// <summary>
/// 普通治疗
/// </summary>
public class Runner_OrdinaryTreat : Runner
{
    private Charactor attacker;
    private Charactor defencers;
    private CharactorState_OrdinaryTreat  chss;
    private AttackConst ac;
    void Start()
    {
        attacker = live.GetChara(battleLine.attacker);
        defencers = live.GetChara(battleLine.defencers[0]);
        // Same model-id and shift-flag lookup as in Runner_Attack; this may be null.
        ac = XmlSysConfig.AttackConstList.Where(a => a.id == attacker.roleInfo.modelId && a.shift == (attacker.IsShift ? 1 : 0)).FirstOrDefault();
        chss = attacker.gameObject.AddComponent<CharactorState_OrdinaryTreat>();
        chss.target = defencers;
        chss.ac = ac;
        chss.runner = this;
    }
    public void PlayHit()
    {
        if(!defencers.IsDead())
        {
            defencers.animator.CrossFade(AnimState.f_Buff.ToString(), 0.1f);
        }
        ShowText(1);
        GameObject effect = null;
        if(ac!= null)
        {
            // The effect key comes from the AttackConst; "skill_c_2" is used when no AttackConst
            // matched.
            effect = Global.BATTLE_FXS[ac.artEffectC];
        }    
        else
        {
            effect = Global.BATTLE_FXS["skill_c_2"];
        }
        if (effect != null)
        {
            // The copy is parented with zero local offset and rotation, so it sits on the target
            // and follows it.
            GameObject copy = GameObject.Instantiate(effect);
            copy.transform.parent = defencers.transform;
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = Quaternion.identity;
        }
    }
    /// <summary>
    /// runner 结束
    /// </summary>
    /// <param name="ch"></param>
    /// <param name="chState"></param>
    public override void LockSwitch(Charactor ch, CharactorState chState)
    {
        if (ch == attacker)
        {
            CallRunOver();
        }
    }
}
