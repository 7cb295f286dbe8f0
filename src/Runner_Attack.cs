/*
 * Plays one physical attack by battleLine.attacker on the first defender, with an optional
 * intervention first. Start sets up the intervention and, when there is one, defers PlayAttacker
 * to ReadyInterveneOver; otherwise it calls PlayAttacker at once. PlayAttacker picks the
 * defender's hurt animation from the attacker's AttackConst and adds an attack state chosen by
 * artPlayType. OnAttckerHit adds the defender's protect state and floating text. LockSwitch
 * applies hp when the attack state ends and ends the run once both sides are done and any
 * intervention is over.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// 物理攻击-反击
/// </summary>
public class Runner_Attack : Runner
{
    public Script_Attack sc;

    private SubRunner_Attacker srsa;
    private SubRunner_Protector srsp;

    private Charactor attacker;
    private List<Charactor> defencers;
    /// <summary>
    /// Set when the defender's protect state or Die state reports, or in OnAttckerHit for a dead
    /// teammate target.
    /// </summary>
    private bool isDefncerBack = false;
    /// <summary>
    /// Set by the attacker's move-back or Die report, or in UpdateCharaState for attack types
    /// without a move-back.
    /// </summary>
    private bool isAttackerBack = false;

    private static object o = new object();
    private void Start()
    {
        // Without a battle line nothing is set up.
        if (battleLine == null)
        {
            Debug.Log("battleLine is null");
            return;
        }
        InitIntervene();
        if (isIntervene)
        {
            ReadyInterveneOver = PlayAttacker;
        }
        else
        {
            PlayAttacker();
        }
    }
    private void PlayAttacker()
    {
        attacker = live.GetChara(battleLine.attacker);
        defencers = live.GetChara(battleLine.defencers);
        if (defencers == null || defencers.Count <= 0)
        {
            Debug.Log("防守人 is null");
        }
        // Default hurt animation. The AttackConst lookup matches model id and shift flag (1 when
        // shifted, 0 otherwise), and a match replaces the default with the animation for its
        // element.
        AnimState state = AnimState.f_HurtNormal;
        AttackConst ac = XmlSysConfig.AttackConstList.Where(a => a.id == attacker.roleInfo.modelId && a.shift == (attacker.IsShift?1:0)).FirstOrDefault();
        if (ac != null)
        {
            state = ConfigClass.GetHurtAnim(ac.element);
        }
        // Only the first effect decides the animation and the accepted attack type.
        AttackEffect ae = battleLine.list[0];
        srsa = new SubRunner_Attacker();
        srsa.charactor = attacker;
      
        srsp = new SubRunner_Protector();
        // Only these first-effect types are played as an ordinary attack; any other type ends the
        // run at once.
        if (ae.attackType == 1 || ae.attackType == 3 || ae.attackType == 4 || ae.attackType == 2 || ae.attackType == 11 || ae.attackType ==201 || ae.attackType == 200)
        {
            srsa.state = AnimState.f_Hit;
            srsa.extraSkill = null;
            srsp.charactor = defencers[0];
            srsp.state = state;
            // damage is the first hp of the first effect. damages gathers every non-type-7 hp
            // aimed at that defender across the whole line.
            srsp.damage = ae.hp[0];
            srsp.damages =  GetSlefDamages(battleLine.defencers[0].roleId, battleLine.defencers[0].isLeft);
            //自己打自己
            if (srsa.charactor == srsp.charactor)
            {
                // A self-hit plays no attack animation. OnAttckerHit is called with a bare state
                // carrying the effect, and LockSwitch ends the run on the next report.
                CharactorState cs = new CharactorState();
                cs.ae = ae;
                OnAttckerHit(srsa.charactor,cs);
                isAttackerBack = true;
                Debug.Log("打了自己");
                return;
            }
          
            // A matching artPlayType picks the attack component; otherwise a base attack is
            // added.
            if (ac != null)
            {
                switch (ac.artPlayType)
                {
                    case "1":
                        srsa.chssa = attacker.gameObject.AddComponent<CharactorState_Attack>();
                    break;
                    case "2":
                        srsa.chssa = attacker.gameObject.AddComponent<CharactorState_Attack>();
                        srsa.chssa.moveTime = 0.2f;
                   
                    break;
                    case "3":
                        srsa.chssa = attacker.gameObject.AddComponent<CharactorState_AttackBillistic>();
                        srsa.chssa.moveTime = 1;
                    break;
                    case "4":
                    srsa.chssa = attacker.gameObject.AddComponent<CharactorState_AttackNoBillistic>();
                    break;
                    case "5":
                        srsa.chssa = attacker.gameObject.AddComponent<CharactorState_AttackLink>();
                        break;
                }
            }
            // Covers a missing AttackConst and an artPlayType that matches no case.
            if (srsa.chssa == null)
                srsa.chssa = attacker.gameObject.AddComponent<CharactorState_Attack>();
            srsa.chssa.attackState = srsa.state;
            srsa.chssa.target = srsp.charactor;
            srsa.chssa.ae = ae;
            srsa.chssa.runner = this;
            srsa.chssa.ac = ac;
        }
        else
        {
            Debug.Log("这不是普通攻击");
            CallRunOver();
        }
    }
    public void OnAttckerHit(Charactor ch, CharactorState chState)
    {
        InterveneProtect();
        // Types 2 and 11 replace the defender's hurt animation with the miss animation.
        if (chState.ae.attackType == 2||chState.ae.attackType == 11)
        {
            srsp.state = AnimState.miss;
        }
        ShowText(1);
        srsp.chsp = srsp.charactor.gameObject.AddComponent<CharactorState_Protect>();
        srsp.chsp.aks = battleLine.defencers[0];
        srsp.chsp.protectState = srsp.state;
        srsp.chsp.runner = this;
        // A target on the attacker's own team that is already at 0 hp or below is marked done at
        // once.
        if (attacker.team == defencers[0].team && defencers[0].hp <= 0)
            isDefncerBack = true;
    }



    public override void LockSwitch(Charactor ch, CharactorState chState)
    {
        
        base.LockSwitch(ch, chState);
        //如果是自己打自己
        if (srsa.charactor == srsp.charactor)
        {
            CallRunOver();
            return;
        }
        // End of the attack state applies hp. The attacker's move-back or Die marks the attacker
        // back, and the defender's protect or Die marks the defender done.
        if (ch == srsa.charactor || ch == srsp.charactor)
        {
            if (chState == srsa.chssa)
            {
                UpdateCharaState();
            }
            //攻击者完成
            else if (chState == srsa.chsmb || (srsa.charactor == ch && chState.GetType() == typeof(CharactorState_Die)))
            {
                isAttackerBack = true;
            }
            //防御者完成
            else if (srsp.chsp == chState || (srsp.charactor == ch && chState.GetType() == typeof(CharactorState_Die)))
            {
                isDefncerBack = true;
            }
        }
        // interveneOver must equal isIntervene: both false without an intervention, and both true
        // once the intervening character has returned or died.
        if (isAttackerBack && isDefncerBack && isIntervene == interveneOver)
        {
            CallRunOver();
        }
    }

    public void UpdateCharaState()
    {
        // Takes hp from the snapshot; live.UpdateChara then refreshes the characters for the whole
        // line.
        attacker.SetHp(battleLine.attacker.hp);
        live.UpdateChara(battleLine, this);
        if (attacker.IsDead())
        {
            srsa.charactor.gameObject.AddComponent<CharactorState_Die>();
            // A dead attacker gets a Die state and the run ends here, without waiting for the
            // defender.
            CallRunOver();
            return;
        }
        // Exact type test: only the plain attack state walks back, and derived attack states count
        // as already back.
        if (srsa.chssa.GetType() == typeof(CharactorState_Attack))
        {
            srsa.chsmb = srsa.charactor.gameObject.AddComponent<CharactorState_MoveBack>();
            srsa.chsmb.runner = this;
        }
        else
        {
            isAttackerBack = true;
        }
       
    }

}
