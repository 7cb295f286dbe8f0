/*
 * Drives the playback of one battle line. Subclasses add CharactorState components to characters
 * and give each one this runner, and each finished state comes back through Switch, which takes a
 * static lock and calls the overridable LockSwitch. Shared state is the battleLine data, the live
 * scene that maps snapshots to Charactor objects, and the intervention data in srIntervene. When a
 * line holds both a type 201 and a type 200 effect, InitIntervene moves the intervening character
 * to the protected one's intervenePos, InterveneProtect later gives it a protect state, and
 * LockSwitch adds its move-back and marks the intervention over. ShowText builds floating text
 * from each snapshot's buffs and effects, and CallRunOver tells live the run is done and removes
 * this component.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using DG.Tweening;

/// <summary>
/// 剪辑类
/// </summary>
public class Runner : MonoBehaviour
{
    /// <summary>
    /// Effects of this clip: list holds the AttackEffect entries, and attacker and defencers hold
    /// the snapshots that those entries are matched against by role id and side.
    /// </summary>
    public BattleLine battleLine;
    /// <summary>
    /// Set only by CheckIntervene. Subclass LockSwitch methods wait until it equals interveneOver,
    /// so a run without intervention finishes with both still false.
    /// </summary>
    public bool isIntervene = false;
    /// <summary>
    /// Set by the base LockSwitch when the intervening character's move-back, or a Die state of
    /// that character, reports back.
    /// </summary>
    public bool interveneOver = false;
    /// <summary>
    /// Runner_Attack stores PlayAttacker here instead of calling it directly when an intervention
    /// is present.
    /// </summary>
    public Action ReadyInterveneOver = null;
    public Charactor dyingChara = null;
    /// <summary>
    /// Replaced with a new instance on every CheckIntervene call, so data from any earlier call is
    /// dropped.
    /// </summary>
    public SubRuner_Intervene srIntervene;
    /// <summary>
    /// Maps snapshots and effects to Charactor objects through GetChara, and is told through
    /// OnScriptRunnOver when this runner ends.
    /// </summary>
    public Live live;
    public bool isShake = true;
    /// <summary>
    /// Pairs a character with the text entries that ShowText passes to FlyNumber.Create.
    /// </summary>
    public class CharaText
    {
        public Charactor chara;
        public List<TextType> texts;
    }
    /// <summary>
    /// 是否加入了援助角色
    /// </summary>
    /// <returns></returns>
    public bool CheckIntervene()
    {
        // A 201 entry supplies the intervening character and its matching defender snapshot, and a
        // 200 entry supplies the protected character. The counter does not track which type was
        // seen, so two 201 entries also reach 2. A later entry of the same type overwrites an
        // earlier one.
        srIntervene = new SubRuner_Intervene();
        int checkCount = 0;
        foreach (var ae in battleLine.list)
        {
            if (ae.attackType == 201)
            {
                srIntervene.intervene = live.GetChara(ae);
                // Matches both role id and side, and gives null when no defender snapshot matches.
                srIntervene.aks = battleLine.defencers.Where(a => a.roleId == ae.defenceRoleId && a.isLeft == ae.defencerLeft).FirstOrDefault();
                checkCount++;
            }
            if (ae.attackType == 200)
            {
                srIntervene.beIntervene = live.GetChara(ae);
                checkCount++;
            }
        }
        // A false result leaves isIntervene as it was.
        if (checkCount >= 2)
        {
            isIntervene = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 初始化援助角色
    /// </summary>
    public void InitIntervene()
    {
        //如果有援助则添加 插入角色
        if (CheckIntervene())
        {
            // Reads the world position of intervenePos at this moment, so if the protected
            // character moves later, the target does not change.
            srIntervene.moveTo = srIntervene.intervene.gameObject.AddComponent<CharactorState_MoveTo>();
            srIntervene.moveTo.toPos = srIntervene.beIntervene.intervenePos.transform.position;
            srIntervene.moveTo.runner = this;
        }
    }
    /// <summary>
    /// 援助角色进入保护被援助者状态
    /// </summary>
    public bool InterveneProtect()
    {
        if (isIntervene)
        {
            // Every call while isIntervene is true adds another protect component. The aks stored
            // by CheckIntervene tells the protect state which snapshot it shows.
            srIntervene.protect = srIntervene.intervene.gameObject.AddComponent<CharactorState_Protect>();
            srIntervene.protect.protectState = AnimState.f_HurtNormal;
            srIntervene.protect.aks = srIntervene.aks;
            srIntervene.protect.runner = this;
        }
        return isIntervene;
    }

    /// <summary>
    /// 获取自己承受的所有伤害
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public List<int> GetSlefDamages(int roleId, bool isLeft)
    {
        // Type 7 entries are skipped, so their hp never counts as damage taken. The side is
        // matched too, since the same role id can exist on each side.
        List<AttackEffect> aes = battleLine.list.Where(a => a.defenceRoleId == roleId && a.defencerLeft == isLeft).ToList();
        List<int> damages = new List<int>();
        foreach (var ae in aes)
        {
            if (ae.attackType != 7)
                damages.AddRange(ae.hp);
        }
        // Gives an empty list when no entry matches.
        return damages;
    }
    /// <summary>
    /// 震动
    /// </summary>
    public void ShakeCamera()
    {
        if (!isShake)
            return;
        // Tweens are killed and the camera is put back at currCamerPos before shaking. A shake cut
        // off mid-way would otherwise leave the camera offset, and the next shake would start from
        // that offset.
        CameraManager.Instance.MainCamera.transform.DOKill();
        CameraManager.Instance.MainCamera.transform.position = ScenceInit.instance.currCamerPos.position;
        // Shakes for 0.8 s with strength 0.2 on x and y, vibrato 30 and randomness 90.
        CameraManager.Instance.MainCamera.transform.DOShakePosition(0.8f, new Vector3(0.2f, 0.2f), 30, 90);
    }
    /// <summary>
    /// 获取播放特效的位置
    /// </summary>
    public Vector3 GetFxPos(Vector3 v3, int z =40)
    {
        return v3;
    }
    public virtual void Switch(Charactor ch, CharactorState chState)
    {
        // o is static, so calls that come through this method are serialized across all runners,
        // not only within this instance.
        lock (o)
        {
            LockSwitch(ch, chState);
        }
    }
    public virtual void LockSwitch(Charactor ch, CharactorState chState)
    {
       
        // Reacts only to states of the intervening character. Its end of protect adds a move-back,
        // whose own report later arrives here and sets interveneOver. Subclasses call this first,
        // so interveneOver is current before they compare it. The type test is exact, so states
        // that derive from CharactorState_Die do not count.
        if (isIntervene && (srIntervene.intervene == ch))
        {
            Debug.Log("LockSwitch");
            if (ch == srIntervene.intervene)
            {
                if (chState == srIntervene.back || chState.GetType() == typeof(CharactorState_Die))
                {
                    interveneOver = true;
                    Debug.Log("CharactorState_Die");
                    return;
                }
                if (srIntervene.protect == chState)
                {
                    srIntervene.back = srIntervene.intervene.gameObject.AddComponent<CharactorState_MoveBack>();
                    Debug.Log("CharactorState_MoveBack");
                    srIntervene.back.runner = this;
                }
            }
        }
    }
    public void CallRunOver()
    {
        // Unity defers Destroy until the end of the frame, so callers still run the code that
        // follows the call.
        live.OnScriptRunnOver();
        Destroy(this);
    }


    private static object o = new object();

    /// <summary>
    /// 判断是否死亡只有一个角色则进入全屏特写
    /// </summary>
    /// <returns></returns>
    public bool IsDieCloseup()
    {
        return false;
    }
    
    public void ShowText(int count =1)
    {
        // With count 2, an hp of 150 shows as 75, because every hp figure is divided by count.
        List<CharaText> charaTexts = new List<CharaText>();
        // The attacker gets its own list only when it is present, and then each defender snapshot
        // gets one.
        if (battleLine.attacker != null)
        {
            CharaText ct = new CharaText();
            ct.chara = live.GetChara(battleLine.attacker);
            ct.texts =  GetCharaList(battleLine.attacker,count);
            charaTexts.Add(ct);
        }
        foreach (var aks in battleLine.defencers)
        {
            CharaText ct = new CharaText();
            ct.chara = live.GetChara(aks);
            ct.texts = GetCharaList(aks,count);
            charaTexts.Add(ct);
        }
        foreach (var ct in charaTexts)
        {
            FlyNumber.Create(ct.chara, ct.texts, ScenceInit.instance);
        }
    }
    public void ShowText(AttackerSnap aks)
    {
        // Same as the count version, but for one snapshot, with hp shown undivided.
        List<CharaText> charaTexts = new List<CharaText>();
       
        CharaText ct = new CharaText();
        ct.chara = live.GetChara(aks);
        ct.texts = GetCharaList(aks);
        charaTexts.Add(ct);
        foreach (var ch in charaTexts)
        {
            FlyNumber.Create(ch.chara, ch.texts, ScenceInit.instance);
        }
    }
    /// <summary>
    /// Builds text in this order: the snapshot's buff texts, then for each matching effect its type
    /// label, its buff texts and its hp figures, and finally the attack text if no hp line carried
    /// it.
    /// </summary>
    private List<TextType> GetCharaList(AttackerSnap aks, int count = 1)
    {
        List<TextType> texts = new List<TextType>();
        string attckText = string.Empty;
        bool isAttackType = false;
        // Attack text is looked up only when the attacker's role id and side both differ from the
        // snapshot's.
        if (battleLine.attacker != null && battleLine.attacker.roleId != aks.roleId && battleLine.attacker.isLeft != aks.isLeft)
        {
            attckText = ConfigClass.GetAttckText(battleLine, live.bf, aks);
        }
        // Unlike GetSlefDamages, this keeps type 7 entries, so their hp still shows as text.
        List<AttackEffect> aes = battleLine.list.Where(a => a.defenceRoleId == aks.roleId &&a.defencerLeft == aks.isLeft).ToList();
        List<TextType> rbt = null;
        foreach (RoleBuffEffectSnap rbes in aks.buff)
        {
            rbt = ConfigClass.GetBuffText(rbes);
            if (rbt != null && rbt.Count > 0)
                texts.AddRange(rbt);
        }
        foreach (var ae in aes)
        {
            string str;
            if(ConfigClass.AttackTypeText.TryGetValue(ae.attackType,out str))
            {
                // For this label, each non-zero hp is shown as "value,label" flying in parallel.
                // The continue skips the buff and hp loops below, so those values are not shown
                // twice.
                if (str == "吸伤3")
                {
                    foreach (var hp in ae.hp)
                    {
                        if (hp == 0)
                            continue;
                        // The cast truncates toward zero: hp 101 with count 2 gives 50, and hp
                        // -101 gives -50.
                        string hpStr = (int)(hp / (count*1.0f)) + "," + str;
                        texts.Add(new TextType(hpStr, FlyType.PARALLEL));
                    }

                    continue;
                }
                // This one label flies with NONE, and every other label flies with PRESHOW.
                if (str == "暴2击2")
                {
                    texts.Add(new TextType(str, FlyType.NONE));
                }
                else
                {
                    texts.Add(new TextType(str, FlyType.PRESHOW));
                }
            }
            foreach (RoleBuffEffect re in ae.buff)
            {
                var tt = ConfigClass.GetBuffText(re);
                if (tt != null)
                    texts.Add(tt);
            }
            foreach (var hp in ae.hp)
            {
                string hpStr = ((int)(hp / (count * 1.0f))).ToString();
                // Values that become 0 after division are dropped, for example hp 1 with count 2.
                if (hpStr == string.Empty || hpStr == "0")
                    continue;
                FlyType f = FlyType.BLOOD;
                // When there is attack text, it is appended after a comma to each hp line, which
                // then flies PARALLEL. isAttackType records that it was shown.
                if (attckText != string.Empty)
                {
                    isAttackType = true;
                    hpStr += "," + attckText;
                    f = FlyType.PARALLEL;
                }
                texts.Add(new TextType(hpStr, f));
            }
           
        }
        // If no hp line carried the attack text, it is added once on its own so it still appears.
        if (!isAttackType && attckText != string.Empty)
        {
            texts.Add(new TextType(attckText,FlyType.NONE));
        }
        return texts;
    }
}

/// <summary>
/// These holder classes group, for one role in a clip, the character, its effect, its animation
/// state and the state components added to it, so that LockSwitch can compare reports against them.
/// </summary>
public class SubRunner
{
    public Charactor charactor;
    public AttackEffect ae;
    public AnimState state;
}
public class SubRunner_Attacker : SubRunner
{
    public StructorSkill extraSkill;
    public CharactorState_Attack chssa;
    public CharactorState_MoveBack chsmb;
    public CharactorState_Protect chsp;
}

public class SubRunner_Protector : SubRunner
{
    public float damage;
    public List<int> damages;
    public AnimState counterState;
    public AttackerSnap aks;
    public float counterDamage;
    public CharactorState_Counter chssc;
    public CharactorState_Protect chsp;
}
public class SubRunner_SkillDispatcher : SubRunner
{
    public CharactorState_Skill chsss;
    public CharactorState_MoveBack chsmb;
}
public class SubRunner_SkillProtecter : SubRunner
{
    public List<int> damages;
    public float damage;
    public CharactorState_Protect chsp;
    public AttackerSnap aks;
}
public class SubRunner_BuffProtector : SubRunner
{
    public SkillType buffType;
    public bool isLastRound;
    public float buffValue;
    public CharactorState_Protect chsp;
}
/// <summary>
/// Filled in stages: CheckIntervene sets the characters and aks, InitIntervene sets moveTo,
/// InterveneProtect sets protect, and the base LockSwitch sets back.
/// </summary>
public class SubRuner_Intervene : SubRunner
{
   
    public Charactor intervene;
    public Charactor beIntervene;
    public List<int> damages;
    public AttackerSnap aks;
    public CharactorState_MoveTo moveTo;
    public CharactorState_MoveBack back;
    public CharactorState_Protect protect;
}
