/*
 * Plays an attack that the defender dodges and then answers with a counter. Start adds the
 * attacker's attack state aimed at the first defender, using the first effect, and stores the
 * second effect for the defender. LockSwitch collects two pairs of flags. When the attack and the
 * defender's dodge have both finished, the defender either has hp applied as dead or gets a
 * counter state. The run ends when both sides are back. UpdateCharaState applies hp and sends the
 * attacker either back or into its Die state.
 */
using UnityEngine;
/// <summary>
/// 物理被反击
/// </summary>
public class Runner_Attack_Counter : Runner
{
    private SubRunner_Attacker subAttacker;
    private SubRunner_Protector subProtector;
    private bool isDodgeAtt = false;
    private bool isDodgePro = false;
    private bool isBackAtt = false;
    private bool isBackPro = false;

    private void Start()
    {
        // Needs at least two entries in battleLine.list and at least one defender.
        subAttacker = new SubRunner_Attacker();
        subAttacker.charactor = live.GetChara(battleLine.attacker);
        subAttacker.state = AnimState.f_Hit;
        subAttacker.extraSkill = null;
        subAttacker.ae = battleLine.list[0];

        subProtector = new SubRunner_Protector();
        subProtector.charactor = live.GetChara( battleLine.defencers)[0];
        // The defender's protect state plays the dodge animation.
        subProtector.state = AnimState.f_Dodge;
        subProtector.ae = battleLine.list[1];
        subProtector.aks = battleLine.defencers[0];

        subAttacker.chssa = subAttacker.charactor.gameObject.AddComponent<CharactorState_Attack>();
        subAttacker.chssa.ae = subAttacker.ae;
        subAttacker.chssa.attackState = AnimState.f_Hit;
        subAttacker.chssa.target = subProtector.charactor;
        subAttacker.chssa.runner = this;
    }
    


    public void OnAttckerHit(Charactor ch, CharactorState chState)
    {
        // The end of this state is what sets isDodgePro in LockSwitch.
        subProtector.chsp = subProtector.charactor.gameObject.AddComponent<CharactorState_Protect>();
        subProtector.chsp.protectState = subProtector.state;
        subProtector.chsp.aks = subProtector.aks;
        subProtector.chsp.runner = this;
    }
    public void OnCounterHit(Charactor ch, CharactorState chState)
    {
        // This protect state has no aks. LockSwitch does not compare against subAttacker.chsp, so
        // its end sets no flag.
        subAttacker.chsp = subAttacker.charactor.gameObject.AddComponent<CharactorState_Protect>();
        subAttacker.chsp.protectState = AnimState.f_HurtNormal;
        subAttacker.chsp.runner = this;
    }

    public override void LockSwitch(Charactor ch, CharactorState chState)
    {
        // Does not call the base LockSwitch, so intervention is not handled in this runner.
        if (ch == subAttacker.charactor)
        {
            if (chState == subAttacker.chssa)
            {
                isDodgeAtt = true;
            }
            if (chState == subAttacker.chsmb)
            {
                isBackAtt = true;
            }
            // Any exact Die state of the attacker counts as the attacker being back.
            if (chState.GetType() == typeof(CharactorState_Die))
            {
                isBackAtt = true;
            }
        }
        if (ch == subProtector.charactor)
        {
            if (chState == subProtector.chsp)
            {
                isDodgePro = true;
            }
            // The counter ending marks the defender back and applies hp, which leads to the
            // attacker's move-back or death.
            if (chState == subProtector.chssc)
            {
                isBackPro = true;
                UpdateCharaState();
            }
           
        }
        if (isDodgePro && isDodgeAtt)
        {
            // This check runs once after both flags are set; the flags are cleared so only one
            // counter state is added.
            isDodgeAtt = isDodgePro = false;
            // A dead defender gets no counter; its side is marked back and hp is applied at once.
            if (subProtector.charactor.IsDead())
            {
                isBackPro = true;
                UpdateCharaState();
                return;
            }
            subProtector.chssc = subProtector.charactor.gameObject.AddComponent<CharactorState_Counter>();
            subProtector.chssc.target = subAttacker.charactor;
            subProtector.chssc.counterState = AnimState.f_Hit;
            subProtector.chssc.runner = this;
        }
        if(isBackAtt && isBackPro)
        {
            CallRunOver();
        }
    }

    public void UpdateCharaState()
    {
        subAttacker.charactor.SetHp(battleLine.attacker.hp);
        live.UpdateChara(battleLine, this);
        if (subAttacker.charactor.IsDead())
        {
            // The Die state gets this runner, so its report sets isBackAtt.
            CharactorState_Die ccsdr = subAttacker.charactor.gameObject.AddComponent<CharactorState_Die>();
            ccsdr.runner = this;
            return;
        }
        // Its report later sets isBackAtt, and together with isBackPro that ends the run.
        subAttacker.chsmb = subAttacker.charactor.gameObject.AddComponent<CharactorState_MoveBack>();
        subAttacker.chsmb.runner = this;
    }
}
