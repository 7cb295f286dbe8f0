/*
 * Drives one skill action of a battle line. The action picks the acting character, adds a cost
 * component chosen by the skill's art play type, builds a protecter entry for each affected
 * defender and attaches a skill state to the attacker. OnHit counts hits until HitOver gives
 * defenders their reaction and asks live to update characters. LockSwitch counts defenders and the
 * attacker as their states end.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
public class Runner_Skill : Runner
{

    public SubRunner_SkillDispatcher subRunSkilDis;
    public List<SubRunner_SkillProtecter> subRunSkilProList = new List<SubRunner_SkillProtecter>();
    private bool isAttackerRunBack;
    private int protectOver;
    private int attackSlef;
    private BaseSkillCost skillCost;
    private SkillConst sc;

    /// <summary>
    /// hit的num
    /// </summary>
    private int hitNum;
    void Start()
    {
        // When intervention is pending, PlayAttacker is stored as the ReadyInterveneOver callback
        // instead of running now.
        InitIntervene();

        if (isIntervene)
        {
            this.ReadyInterveneOver = PlayAttacker;
        }
        else { PlayAttacker(); }
    }
    /// <summary>
    /// Static, so one lock is shared by every Runner_Skill instance for the hit and return
    /// counters.
    /// </summary>
    private static object o = new object();
    void PlayAttacker()
    {
        subRunSkilDis = new SubRunner_SkillDispatcher();
        // When the attacker role id is 9999 in round 0 and live holds a summon character, the
        // summon acts; otherwise the attacker is looked up from the line.
        if (battleLine != null && battleLine.attacker.roleId == 9999 && battleLine.round == 0 && live.summonChara != null)
        {
            subRunSkilDis.charactor = live.summonChara;
        }
        else
        {
            subRunSkilDis.charactor = live.GetChara(battleLine.attacker);
        }


        sc = XmlSysConfig.SkillList.Where(a => a.id == battleLine.attacker.skillId).FirstOrDefault();

        if (sc != null)
        {
            // The art play type string selects the cost component; "6", "8" and unrecognised types
            // all use the plain BaseSkillCost.
            if (sc.artPlayType == "1" ||
                sc.artPlayType == "4"
                )
            {
                skillCost = gameObject.AddComponent<NotBallisticSkillCost>();
            }
            else if (sc.artPlayType == "5")
            {
                skillCost = gameObject.AddComponent<PluralBallisticSkillCost>();
            }
            else if (sc.artPlayType == "6" || sc.artPlayType == "8")
            {
                skillCost = gameObject.AddComponent<BaseSkillCost>();
            }else if (sc.artPlayType == "7")
            {
                skillCost = gameObject.AddComponent<LineBaillsticSkillCost>();
            }
            else if (sc.artPlayType == "9")
            {
                skillCost = gameObject.AddComponent<RepeateSkillCost>();
            }
            else if (sc.artPlayType == "2" ||
                sc.artPlayType == "3"
              )
            {
                skillCost = gameObject.AddComponent<BallisticSkillCost>();
            }
            else
            {
                skillCost = gameObject.AddComponent<BaseSkillCost>();
            }

            if (skillCost!=null)
            {
                skillCost.Init(sc, this);
            }
            else
            {
                Debug.Log("没有此技能：技能id:" + sc.id);
            }

            
        }
        else
        {
            Debug.Log("没有此技能：技能id:" + battleLine.attacker.skillId);
        }
        // Without a skill config the element defaults to 1, which GetHurtAnim maps to the fall-out
        // hurt animation.
        var type = sc != null ? sc.element : 1;
        var hurtAnim = ConfigClass.GetHurtAnim(type);
        foreach (var aks in battleLine.defencers)
        {
            var srsp = new SubRunner_SkillProtecter();
            srsp.charactor = live.GetChara(aks);
            srsp.aks = aks;
            // The acting character is never added as its own protecter, even when it appears among
            // the defenders.
            if (srsp.charactor == subRunSkilDis.charactor) { continue; }
            var atks = battleLine.list.Where(a => a.defenceRoleId == aks.roleId && a.defencerLeft == aks.isLeft).ToList();
            
            var losList = new List<int>();
            bool isAttack = true;
            // The scan stops at the first entry whose attack type is 1, 3, 4 or 50 and keeps the
            // defender, and damages holds only the hp lists of entries scanned before it. If every
            // entry has another type the defender is skipped. A defender with no entries is kept
            // with empty damages.
            foreach (var item in atks)
            {
                Log.b(item.attackType);
                if (item.attackType != 1 && item.attackType != 3 && item.attackType != 4 && item.attackType != 50)
                {
                    isAttack = false;
                }
                else
                {
                    isAttack = true;
                    break;
                }
                losList.AddRange(item.hp);
            }
            if (!isAttack)
            {
                continue;
            }
            srsp.damages = losList;

            // A defender that was not hurt gets the miss state instead of the hurt animation.
            if (aks.isHurt)
            {
                srsp.state = hurtAnim;
            }
            else
            {
                srsp.state = AnimState.miss;
            }
            subRunSkilProList.Add(srsp);
        }

        //加入技能状态
        if (sc != null && sc.artPlayType == "6")
        {
            // Art play types "6" and "8" use close-combat skill states and all others the basic
            // skill state. The chosen state receives the cost component and this runner.
            subRunSkilDis.chsss = subRunSkilDis.charactor.gameObject.AddComponent<CharactorState_Skill_CloseCombat>();
        }
        else if (sc != null && sc.artPlayType == "8")
        {
            subRunSkilDis.chsss = subRunSkilDis.charactor.gameObject.AddComponent<CharactorState_Skill_CloseCombatMore>();
        }
        else
        {
            subRunSkilDis.chsss = subRunSkilDis.charactor.gameObject.AddComponent<CharactorState_Skill>();
        }
        subRunSkilDis.chsss.attackState = subRunSkilDis.state;
        subRunSkilDis.chsss.baseSkillCost = skillCost;
        subRunSkilDis.chsss.runner = this;
    }

    public void OnHit()
    {
        lock (o)
        {
            //mist物品攻击抖动相机
            if (sc != null && sc.target == 2)
            {
                ShakeCamera();
            }
            // For multi-hit skills HitOver runs only on the hit whose count equals attackNumber.
            // With attackNumber 3 it fires on the third OnHit and not on later ones.
            if (sc.attackNumber > 1)
            {
                hitNum++;
                if (hitNum == sc.attackNumber)
                {
                    HitOver();
                }
            }
            else
            {
                HitOver();
            }
        }
    }
    public void HitOver()
    {

        // Art play type "5" returns here, before any defender reaction and before
        // live.UpdateChara.
        if (sc.artPlayType == "5")
        {
            return;
        }

        //自己给自己加buff状态动作
        if (sc.target == 1)
        {
            // Target type 1 plays the buff animation directly on each protecter from time 0. Other
            // target types get a CharactorState_Protect carrying their reaction state and
            // snapshot.
            for (int i = 0; i < subRunSkilProList.Count; i++)
            {
                var suskp = subRunSkilProList[i];
                suskp.charactor.animator.Play(AnimState.f_Buff.ToString(), 0, 0);
            }
        }
        else
        {
            for (int i = 0; i < subRunSkilProList.Count; i++)
            {
                var suskp = subRunSkilProList[i];
                suskp.chsp = suskp.charactor.gameObject.AddComponent<CharactorState_Protect>();
                suskp.chsp.protectState = suskp.state;
                suskp.chsp.aks = suskp.aks;
                suskp.chsp.isShakeCamera = true;
            }
        }

        
        Log.e("------------------------------HitOver");
        live.UpdateChara(battleLine, this, true, true);

    }

    /// <summary>
    /// Linear search by reference; on a match the entry is written back through srsp.
    /// </summary>
    private bool IsProtecter(Charactor ch, ref SubRunner_SkillProtecter srsp)
    {
        for (int i = 0; i < subRunSkilProList.Count; i++)
        {
            if (ch == subRunSkilProList[i].charactor)
            {
                srsp = subRunSkilProList[i];
                return true;
            }
        }

        return false;
    }
    public override void LockSwitch(Charactor ch, CharactorState chState)
    {
        // A protecter's return raises protectOver under the shared lock, and the attacker's return
        // sets isAttackerRunBack. CallRunOver is called after these counters are updated.
        base.LockSwitch(ch, chState);
        SubRunner_SkillProtecter srsp = null;
        if (IsProtecter(ch, ref srsp))
        {
            lock (o)
            {
                protectOver++;
            }
        }
        if (ch == subRunSkilDis.charactor)
        {
            isAttackerRunBack = true;
        }
        Log.w("现在回返：" + ch.gameObject.name + "号人:" + "      :" + protectOver + "/" + (subRunSkilProList.Count - attackSlef));


        if (protectOver >= subRunSkilProList.Count - attackSlef && isAttackerRunBack && interveneOver == interveneOver)
        {
            Log.e("protectOver:" + protectOver + "    subRunSkilProList.Count:" + subRunSkilProList.Count + "   attackSlef:" + attackSlef);
        }
        CallRunOver();
    }
}
