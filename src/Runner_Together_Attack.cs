/*
 * Runs a combined attack in which the line's attacker and every sub-attacker hit the first
 * defender together. Start builds one attacker entry per character with an attack state chosen
 * from the attack config, plus a protector entry for the defender. OnAttckerHit attaches the
 * defender's protect state once all attackers have hit. LockSwitch sends each attacker back and
 * ends the run once all have returned and the defender or intervention is done.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class Runner_Together_Attack : Runner
{
    private List<SubRunner_Attacker> srsa = new List<SubRunner_Attacker>();
    public Script_Together_Attack sc;
    private SubRunner_Protector srsp;
    private float totalDamge;
    int hited;
    private int goBack;
    private bool isProtectorBack;

    void Start()
    {
        // Without an attacker or a sub-attacker list nothing is set up, so no states are attached.
        if (battleLine.attacker == null || battleLine.subAttacker == null || battleLine.subAttacker.Count < 0)
        {
            Debug.Log("不满足合击条件");
            return;
        }
        InitIntervene();

        if (CheckIntervene())
        {
            for (int i = 0; i < battleLine.defencers.Count; i++)
            {
                Debug.Log("battleLine.defencers[" + i + "]:" + battleLine.defencers[i].roleId);
            }
        }

        var temp = new SubRunner_Attacker();
        temp.charactor = live.GetChara(battleLine.attacker);
        temp.state = AnimState.f_Hit;
        srsa.Add(temp);
        foreach (var item in battleLine.subAttacker)
        {
            var temp1 = new SubRunner_Attacker();
            temp1.charactor = live.GetChara(item);
            temp1.state = AnimState.f_Hit;
            srsa.Add(temp1);
        }

        srsp = new SubRunner_Protector();
        // Only the first defender is targeted, even when the line lists more.
        srsp.charactor = live.GetChara(battleLine.defencers[0]);
        srsp.state = AnimState.f_HurtNormal;

        // Sums every hp value of the line entries aimed at the first defender on its side; entries
        // with hp [30, 20] and [50] give 100.
        totalDamge = GetTotalDamge();
        for (int i = 0; i < srsa.Count; i++)
        {

            // The config row must match both the model id and the shift flag, which is read as 1
            // when shifted and 0 otherwise.
            var attackConst = XmlSysConfig.AttackConstList.Where(a => a.id == srsa[i].charactor.roleInfo.modelId && a.shift == (srsa[i].charactor.IsShift ? 1 : 0)).FirstOrDefault();
            // For an unknown artPlayType, or a missing config, the plain attack state is used.
            if (attackConst != null)
            {
                switch (attackConst.artPlayType)
                {
                    case "1":
                        srsa[i].chssa = srsa[i].charactor.gameObject.AddComponent<CharactorState_Attack>();
                        break;
                    case "2":
                        srsa[i].chssa = srsa[i].charactor.gameObject.AddComponent<CharactorState_Attack>();
                        // Art play type "2" uses the plain attack state with a 0.1 move time, and
                        // "3" uses the ballistic state with a move time of 1.
                        srsa[i].chssa.moveTime = 0.1f;
                        break;
                    case "3":
                        srsa[i].chssa = srsa[i].charactor.gameObject.AddComponent<CharactorState_AttackBillistic>();
                        srsa[i].chssa.moveTime = 1f;
                        break;
                    case "4":
                        srsa[i].chssa = srsa[i].charactor.gameObject.AddComponent<CharactorState_AttackNoBillistic>();
                        break;
                    case "5":
                        srsa[i].chssa = srsa[i].charactor.gameObject.AddComponent<CharactorState_AttackLink>();
                        break;

                    default:
                        break;
                }
            }
            if (srsa[i].chssa == null)
            {
                srsa[i].chssa = srsa[i].charactor.gameObject.AddComponent<CharactorState_Attack>();
            }
            srsa[i].chssa.target = srsp.charactor;
            srsa[i].chssa.attackState = srsa[i].state;
            srsa[i].chssa.runner = this;
            // ac is assigned even when no config row was found, so the state can receive null.
            srsa[i].chssa.ac = attackConst;
        }
    }

    private int GetTotalDamge()
    {
        int total = 0;
        foreach (var item in battleLine.list)
        {
            if (item.defenceRoleId == battleLine.defencers[0].roleId && item.defencerLeft == battleLine.defencers[0].isLeft)
            {
                foreach (var item1 in item.hp)
                {
                    total += item1;
                }
            }
        }

        return total;
    }

    private static object o = new object();
    public void OnAttckerHit(Charactor ch, CharactorState chState)
    {
        lock (o)
        {
            hited++;
        }
        // Only the hit that brings the count to the number of attackers triggers the defender's
        // reaction; with 3 attackers that is the third call.
        if (hited == srsa.Count)
        {
            ShowText(1);
            InterveneProtect();
            var temp = battleLine.list.Where(a => a.defenceRoleId == srsp.charactor.roleId && a.defencerLeft == srsp.charactor.isLeft).ToList();
            var los = new List<int>();
            foreach (var item in temp)
            {
                los.AddRange(item.hp);
            }
            srsp.chsp = srsp.charactor.gameObject.AddComponent<CharactorState_Protect>();
            srsp.chsp.protectState = srsp.state;
            srsp.chsp.aks = battleLine.defencers[0];
            srsp.chsp.runner = this;
            // A defender that is already dead counts as returned at once.
            if (!battleLine.defencers[0].isAlive)
            {
                isProtectorBack = true;
            }
        }
    }

    /// <summary>
    /// The parameter shares the field's name, so the field is reached through this; on a match the
    /// entry is written back through the ref.
    /// </summary>
    private bool IsAttacker(Charactor ch, ref SubRunner_Attacker srsa)
    {
        for (int i = 0; i < this.srsa.Count; i++)
        {
            if (ch == this.srsa[i].charactor)
            {
                srsa = this.srsa[i];
                return true;
            }
        }
        return false;
    }

    public override void LockSwitch(Charactor ch, CharactorState chState)
    {
        base.LockSwitch(ch, chState);
        SubRunner_Attacker srsa = null;
        if (IsAttacker(ch, ref srsa))
        {
            // An attacker finishing its attack state gets a move-back state, and finishing that
            // move-back counts it as returned.
            if (chState == srsa.chssa)
            {
                srsa.chsmb = srsa.charactor.gameObject.AddComponent<CharactorState_MoveBack>();
                srsa.chsmb.runner = this;
            }
            else if (chState == srsa.chsmb)
            {
                goBack++;
            }
        }
        else if (chState == srsp.chsp || chState.GetType() == typeof(CharactorState_Die))
        {
            // For a character that is not an attacker, any ending CharactorState_Die also marks
            // the defender as back.
            isProtectorBack = true;
        }

        // With 3 attackers the run ends only after the third return. Even then it ends only if the
        // defender is back or intervention is over.
        if (goBack == this.srsa.Count)
        {
            if (isProtectorBack || interveneOver)
            {
                CallRunOver();
            }
        }

    }


}
