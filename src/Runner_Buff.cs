/*
 * Plays the per-round effect of the buffs listed in sc.sssb. Start builds one holder per entry and
 * then acts by type: poison entries get a protect state and are counted, while freeze and chaos
 * entries return the character to idle on their last round. Switch, overridden here, counts
 * reports from any listed character and ends the run when the count reaches the number of poison
 * entries. Freeze and chaos end the run from Start when they are the last entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// buff
/// 1. runner 控制buffer，buff者
/// 2. charactor 播放statue
/// 
/// runner -> 播放statue -> 回掉logic 处理charator state 状态
/// </summary>
public class Runner_Buff : Runner
{
    public Script_Buff sc;
    private List<SubRunner_BuffProtector> srbp;

    private static object o = new object();
    private int bufferCount = 0;
    private int poisonCount = 0;
    private void Start()
    {
        srbp = new List<SubRunner_BuffProtector>();
        for (int i = 0; i < sc.sssb.Count; i++)
        {
            SubScript_Buff ss = sc.sssb[i];
            SubRunner_BuffProtector sr = new SubRunner_BuffProtector();
            // teamIndex and charactorIndex index into live.teams, not into battleLine.
            sr.charactor = live.teams[ss.teamIndex].charactors[ss.charactorIndex];
            sr.state = ss.state;
            sr.buffValue = ss.buffValue;
            sr.isLastRound = ss.isLastRound;
            sr.buffType = ss.buffType;
            srbp.Add(sr);
        }
        for (int i = 0; i < srbp.Count; i++)
        {
            SubRunner_BuffProtector srr = srbp[i];
            switch(srr.buffType)
            {
                case SkillType.poison:
                    srr.chsp = srr.charactor.gameObject.AddComponent<CharactorState_Protect>();
                    srr.chsp.protectState = srr.state;
                    srr.chsp.runner = this;
                    poisonCount++;
                    break;
                case SkillType.freeze:
                    if (srr.isLastRound)
                    {
                        srr.charactor.gameObject.AddComponent<CharactorState_Idle>();
                    }
                    // The run ends from Start only when this entry is the last one in the list.
                    if(i == srbp.Count - 1)
                    {
                        CallRunOver();
                        Destroy(this);
                    }
                    break;
                case SkillType.chaos:
                    if (srr.isLastRound)
                    {
                        srr.charactor.gameObject.AddComponent<CharactorState_Idle>();
                    }
                    if (i == srbp.Count - 1)
                    {
                        CallRunOver();
                        Destroy(this);
                    }
                    break;
            }
        }
    }

   
    /// <summary>
    /// Gives the first holder whose character matches through the ref. On false, the ref is left as
    /// passed in.
    /// </summary>
    private bool IsProtector(Charactor ch, ref SubRunner_BuffProtector srbp)
    {
        for (int i = 0; i < this.srbp.Count; i++)
        {
            if (ch == this.srbp[i].charactor)
            {
                srbp = this.srbp[i];
                return true;
            }
        }
        return false;
    }
    public override void Switch(Charactor ch, CharactorState chState)
    {
        SubRunner_BuffProtector srbp = null;
        // Reports from characters that are not in the list are ignored, and the base LockSwitch is
        // never reached.
        if (IsProtector(ch, ref srbp))
        {
            lock (o)
            {
                // Every callback from any buffed character counts, so the runner ends after as
                // many callbacks as there are poison entries, which may not be one per character.
                bufferCount++;
            }
            // With no poison entries, poisonCount is 0 and this test is never true, because
            // bufferCount is at least 1 here.
            if(bufferCount == poisonCount)
            {
                CallRunOver();
                Destroy(this);
            }
           
        }
    }
}
