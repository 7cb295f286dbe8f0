/*
 * Stages one caster's battle skill visuals and sounds. Init reads the skill config and battle line
 * to collect real defenders, the caster's magic order and effect prefabs from Global.BATTLE_FXS.
 * AddEvent then hooks SkillBefore and SkillBallistic to the caster's onBegin and onSkillDispatch
 * events, so Init must run first. SkillBefore plays the wind-up sound and effects, SkillBallistic
 * launches the attack, and SkillHit spawns hit effects and text. A random close-up, with odds kept
 * in static fields shared by all instances, hides bystanders and buffs until a timed coroutine
 * restores them. Subclasses deliver the attack by line, instantly, by per-bone projectiles, or by
 * repeated volleys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Battle.Other.Closeup;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 弹道（魔法）施法器
/// </summary>
public class BaseSkillCost : MonoBehaviour
{
 
    /// <summary>
    /// beforeGo, sbListGo, ballisticGos, hitGo and pluralBallistGos are prefabs found by
    /// GetAllFxGo. Each stays null, or its list shorter, when its config key is missing from
    /// Global.BATTLE_FXS.
    /// </summary>
    public GameObject beforeGo;
    public List<SkillBone> sbListGo;

    public List<GameObject> ballisticGos;
    public GameObject hitGo;

    public Runner_Skill r;
    public SkillConst sc;
    public Charactor chara;
    /// <summary>
    /// Characters that really take the hit, as chosen by FindRealAttacked. ShowHideAllRole keeps
    /// them visible, and the hit code spawns effects on them.
    /// </summary>
    public List<Charactor> defens;

    /// <summary>
    /// Every character named by a battle-line entry whose magicId equals this skill's id, in list
    /// order and with repeats. PluralBallisticSkillCost aims its n-th projectile at the n-th entry.
    /// </summary>
    public List<Charactor> ballisticAttackSequence;

    public List<SkillBone> pluralBallistGos;

    /// <summary>
    /// 前摇时间
    /// </summary>
    public float flyTime = 0.2f;

    #region 拉近摄像头
    /// <summary>                                                                                             
    /// 概率几率
    /// </summary>
    public static int closeCameraProbability = 1;
    /// <summary>
    /// Both odds fields are static, so every left-side caster shares one close-up counter across
    /// the battle. RandomCloseup shows how they change.
    /// </summary>
    public static int closeCameraTotal = 5;
    protected bool isCloseCamera = false;
    #endregion

    #region 特写配置
    /// <summary>
    /// Cast to CloseupBase in SkillBefore and SkillBallistic, so any value assigned must derive
    /// from CloseupBase. When it is null, the close-up still starts its restore coroutine.
    /// </summary>
    public ICloseup closeup;
    #endregion

    /// <summary>
    /// Fills sc, r, chara, flyTime, defens and ballisticAttackSequence, which every handler reads.
    /// A null sc logs an error and returns with all of them unset.
    /// </summary>
    public void Init(SkillConst sc, Runner_Skill r)
    {
        // Sets DOTween's global default ease, so every later tween without an explicit ease runs
        // linearly, including the projectile moves in PluralBallisticSkillCost.
        DOTween.defaultEaseType = Ease.Linear;
        if (sc == null)
        {
            Debug.LogError("没有此技能");
            return;
        }
        this.sc = sc;
        this.r = r;
        this.chara = r.subRunSkilDis.charactor;
        // artTime is in milliseconds, so 350 gives a flyTime of 0.35 seconds. flyTime is used for
        // projectile flights and for the delayed SkillHit.
        this.flyTime = sc.artTime / 1000f;
        defens = new List<Charactor>();

        // Maps defender snapshots to live Charactor objects. If no defender has a real attack
        // entry, all listed defenders are used.
        List<AttackerSnap> list = FindRealAttacked(r.battleLine);
        foreach (var defAks in list)
        {
            defens.Add(r.live.GetChara(defAks));
        }

        ballisticAttackSequence = new List<Charactor>();
        foreach (var item in r.battleLine.list)
        {
            if (item.magicId == sc.id)
            {
                ballisticAttackSequence.Add(r.live.GetChara(item));
            }
        }
         
        RandomCloseup();
        GetAllFxGo(sc);
        SetCloseup();
    }

    #region 拉近镜头
    /// <summary>
    /// 随机开启拉近镜头
    /// </summary>
    private void RandomCloseup()
    {
        // Only left-side casters after round 0 can get a close-up. Otherwise the method returns
        // without changing isCloseCamera or the shared odds.
        if (!chara.isLeft || r.battleLine.round == 0)
        {
            return;
        }
        // The test flag forces the close-up and leaves the shared odds untouched.
        if (TestRoleSkill.isCloseup)
        {
            isCloseCamera = true;
            return;
        }


        //最后一回合不开启
        if (BattleView.ins != null && BattleView.ins.live != null && BattleView.ins.live.IsLastRound)
        {
            // The last round never zooms, and it also leaves the odds unchanged.
            isCloseCamera = false;
            return;
        }

        // Random.Range with int bounds excludes the max, so while closeCameraProbability is 1 the
        // roll is always 0. From the defaults: the roll of 1 hits, the total becomes 7 and the
        // odds 7, so the next roll hits one time in 7. A miss lowers the odds to 6, and Mathf.Min
        // then caps them at 1, so the roll after that hits again.
        int b = UnityEngine.Random.Range(0, closeCameraProbability);
        if (b == 0)
        {
            if (closeCameraProbability < 0)
            {
                isCloseCamera = false;
            }
            else
            {
                isCloseCamera = true;
            }

            // Each hit widens the next roll by 2, so the totals run 7, 9, 11 and so on.
            closeCameraTotal += 2;
            closeCameraProbability = closeCameraTotal;
        }
        else
        {
            closeCameraProbability--;
            closeCameraProbability = Mathf.Min(closeCameraProbability, 1);
        }
    }

    /// <summary>
    /// 设置特写状态
    /// </summary>
    private void SetCloseup()
    {
        if (!isCloseCamera)
        {
            return;
        }
    }
    #endregion


    /// <summary>
    /// Loads every effect prefab through the instance TryLoadSkill. A key missing from the table
    /// leaves the matching field null or the list shorter, rather than raising an error.
    /// </summary>
    protected void GetAllFxGo(SkillConst sc)
    {
        TryLoadSkill(sc.artEffectA, out beforeGo);
        TryLoadSkill(sc.artEffectC, out hitGo);
        ballisticGos = new List<GameObject>();
        if (sc.artEffectB != null)
        {
            // Only a comma after the first character splits the list. "fxB1,fxB2" loads two
            // prefabs in order, while a string that starts with a comma is looked up whole.
            if (sc.artEffectB.IndexOf(',') > 0)
            {
                string[] strs = sc.artEffectB.Split(',');
                foreach (var item1 in strs)
                {
                    GameObject go = null;
                    TryLoadSkill(item1, out go);
                    if (go != null)
                    {
                        ballisticGos.Add(go);
                    }
                }
            }
            else
            {
                GameObject go = null;
                TryLoadSkill(sc.artEffectB, out go);
                if (go != null)
                {
                    ballisticGos.Add(go);
                }
            }
        }
        sbListGo = new List<SkillBone>();
        // artEffectABone holds ';'-separated "suffix,bone" pairs. With artEffectA "fxA", the value
        // "1,hand;2,head" loads "fxA_1" for bone hand and "fxA_2" for bone head. Pairs with fewer
        // than two fields or an unknown key are skipped, and a string with no comma is ignored.
        if (!string.IsNullOrEmpty(sc.artEffectABone) && sc.artEffectABone.IndexOf(',') >= 0)
        {
            string[] strs = sc.artEffectABone.Split(';');
            if (strs.Length > 0)
            {
                foreach (var item1 in strs)
                {
                    string[] item2 = item1.Split(',');
                    if (item2.Length > 1)
                    {
                        GameObject go = null;
                        if (TryLoadSkill(sc.artEffectA + "_" + item2[0], out go))
                        {
                            SkillBone skillBone = new SkillBone();
                            skillBone.skillFxGo = go;
                            skillBone.boneName = item2[1];
                            sbListGo.Add(skillBone);
                        }
                    }
                }
            }
        }


        PluralBallisticInit();
    }


    /// <summary>
    /// Reads artEffectBBone as ';'-separated "bone,key" pairs, the reverse field order of
    /// artEffectABone, and looks up each key as given, with no prefix. "hand,fxB1;head,fxB2" yields
    /// two entries in that order, and PluralBallisticSkillCost fires one per dispatch.
    /// </summary>
    private void PluralBallisticInit()
    {
        pluralBallistGos = new List<SkillBone>();
        if (!string.IsNullOrEmpty(sc.artEffectBBone) && sc.artEffectBBone.IndexOf(',') >= 0)
        {
            string[] strs = sc.artEffectBBone.Split(';');
            if (strs.Length > 0)
            {
                foreach (var item1 in strs)
                {
                    string[] temp = item1.Split(',');
                    if (temp.Length > 1)
                    {
                        GameObject go = null;
                        if (TryLoadSkill(temp[1], out go))
                        {
                            SkillBone skillBone = new SkillBone();
                            skillBone.skillFxGo = go;
                            skillBone.boneName = temp[0];
                            pluralBallistGos.Add(skillBone);

                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Pairs an effect prefab with the name of the caster bone it attaches to or launches from.
    /// </summary>
    public class SkillBone
    {
        public GameObject skillFxGo;
        public string boneName;

        /// <summary>
        /// Parses the same "suffix,bone" pairs as GetAllFxGo. The key is main, then "_shift" when
        /// isSkill and isShift are both true, then "_" and the suffix: main "fx" with "3,hand"
        /// gives "fx_shift_3" or "fx_3". Lookups go through SkillBone.TryLoadSkill, because that
        /// nested method hides the outer one here.
        /// </summary>
        public static List<SkillBone> GetSkillBone(string str, string main, bool isSkill, bool isShift)
        {
            List<SkillBone> sbListGo = new List<SkillBone>();
            string artEffectABone = str;
            string[] strs = artEffectABone.Split(';');
            if (strs.Length > 0)
            {
                foreach (var item1 in strs)
                {
                    string[] item2 = item1.Split(',');
                    if (item2.Length > 1)
                    {
                        GameObject go = null;
                        string name = main + ((isSkill && isShift) ? "_shift" : string.Empty) + "_" + item2[0];
                        if (TryLoadSkill(name, out go))
                        {
                            SkillBone skillBone = new SkillBone();
                            skillBone.skillFxGo = go;
                            skillBone.boneName = item2[1];
                            sbListGo.Add(skillBone);
                        }

                    }
                }
            }

            return sbListGo;
        }

        /// <summary>
        /// Returns the keys GetSkillBone would try, built the same way, without loading anything.
        /// Entries with no comma are skipped.
        /// </summary>
        public static List<string> GetBoneStr(string str, string main, bool isSkill, bool isShift)
        {
            List<string> sbListGo = new List<string>();
            string artEffectABone = str;
            string[] strs = artEffectABone.Split(';');
            if (strs.Length > 0)
            {
                foreach (var item1 in strs)
                {
                    string[] item2 = item1.Split(',');
                    if (item2.Length > 1)
                    {
                        string name = main + ((isSkill && isShift) ? "_shift" : string.Empty) + "_" + item2[0];
                        sbListGo.Add(name);
                    }
                }
            }

            return sbListGo;
        }

        public static bool TryLoadSkill(string name, out GameObject go)
        {
            go = null;
            return true;
        }
    }





    /// <summary>
    /// 尝试加载
    /// </summary>
    public bool TryLoadSkill(string name, out GameObject go)
    {
        go = null;
        // A null name returns false and leaves go null. Otherwise the result of the
        // Global.BATTLE_FXS dictionary lookup is returned as is.
        if (name != null)
        {
            return Global.BATTLE_FXS.TryGetValue(name, out go);

        }
        return false;
    }





    /// <summary>
    /// Subscribes with +=, so calling this twice runs each handler twice per event. chara must
    /// already be set by Init.
    /// </summary>
    public virtual void AddEvent()
    {
        chara.eventListener.onBegin += SkillBefore;
        chara.eventListener.onSkillDispatch += SkillBallistic;
    }
    /// <summary>
    /// 开始前摇
    /// </summary>
    public virtual void SkillBefore()
    {
        Debug.Log("SkillBefore 施法前摇");

        // The wind-up sound key is "Skill/J_" plus the skill id, for example "Skill/J_1001" for id
        // 1001.
        string name = "Skill/J_" + sc.id;
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(name);
        if (beforeGo != null)
        {
            Debug.Log("SkillBefore 施法前摇 beforeGo != null");
            // The wind-up effect follows the caster as a child and is destroyed after 5 seconds.
            GameObject go = Instantiate(beforeGo, chara.transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = chara.transform;
            go.transform.localRotation = Quaternion.identity;
            Destroy(go, 5);
        }

        if (sbListGo != null && sbListGo.Count > 0)
        {
            foreach (var item in sbListGo)
            {
                // Each bone effect spawns at the caster's root. If the bone is found, the effect
                // is parented to it and snapped to its origin; if FindBone returns null, it stays
                // unparented at the root position.
                GameObject go = Instantiate(item.skillFxGo, chara.transform.position, Quaternion.identity) as GameObject;
                Transform tranform = chara.FindBone(item.boneName);
                if (tranform != null)
                {
                    go.transform.parent = tranform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                }
            }
        }


        // Close-up phase 1 zooms in, optionally turns on speed lines, and hides bystanders and
        // buffs. CloseCameraWaite undoes the hiding later.
        if (isCloseCamera)
        {
            Debug.Log("SkillBefore 施法前摇 isCloseCamera");

            if (closeup != null)
            {
                closeup.Closeup1();
                if (sc.speedLineA == 1)
                {
                    ScenceInit.instance.SetSpeedLine(true);
                }
                if (((CloseupBase)closeup).hideRole)
                {
                    ShowHideAllRole(false);
                }
                if (sc.hideBuff == 1)
                {
                    HideShowBuff(false);
                }
            }
        }
    }


    /// <summary>
    /// Hiding moves the renderers of the caster's teammates to the fx layer, skipping the caster
    /// and anyone in defens, and leaves the opposing team alone. Showing first puts every character
    /// in ScenceInit's teams back on Default. It then runs the same loop, which changes nothing
    /// when show is true.
    /// </summary>
    public void ShowHideAllRole(bool show)
    {
        if (show)
        {
            foreach (var item in ScenceInit.instance.l.teams)
            {
                foreach (var charactor in item.charactors)
                {
                    if (charactor != null)
                    {
                        SetLayer(charactor.gameObject, LayerMask.NameToLayer("Default"));
                    }
                }
            }

        }

        // This null check comes after the show branch, so restoring still runs when r or its teams
        // are missing.
        if (r == null || r.live == null || r.live.teams == null)
        {
            Debug.LogError("r is null ShowHideAllRole");
            return;
        }

        Team team = chara.isLeft ? r.live.teams[0] : r.live.teams[1];
        foreach (var item in team.charactors)
        {
            Charactor tempChara = item;
            Charactor defensChara = defens.Find(a => a == tempChara);
            if (item != chara && item != null && !show && defensChara == null)
            {
                SetLayer(item.gameObject, LayerMask.NameToLayer("fx"));
            }
        }
    }

    /// <summary>
    /// Toggles the buff objects of every character on the caster's team only, chosen by
    /// chara.isLeft: teams[0] for left, teams[1] for right.
    /// </summary>
    public void HideShowBuff(bool flag)
    {
        Team team = chara.isLeft ? r.live.teams[0] : r.live.teams[1];
        foreach (var item in team.charactors)
        {
            foreach (var item1 in item.buffGoList)
            {
                item1.gameObject.SetActive(flag);
            }

        }
    }


    /// <summary>
    /// Changes the layer only of GameObjects that own a Renderer, found with
    /// GetComponentsInChildren's default of active objects only. The root and any non-rendering
    /// children keep their layer.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        Renderer[] renders = go.GetComponentsInChildren<Renderer>();
        foreach (var item in renders)
        {
            item.gameObject.layer = layer;
        }
    }



    /// <summary>
    /// 实施召唤（攻击方才有，射弹）
    /// </summary>
    public virtual void SkillBallistic()
    {
        // Each call adds another PlayHitSound subscription to onHit. Subclasses that dispatch
        // repeatedly therefore call this only once and then remove the subscription.
        AddPlayHitSoundEvent();
        if (isCloseCamera)
        {
            float time = 1f;
            if (closeup != null)
            {
                closeup.Closeup2();
                if (sc.speedLineC == 1)
                {
                    ScenceInit.instance.SetSpeedLine(true);
                }
                else
                {
                    ScenceInit.instance.SetSpeedLine(false);
                }
                time = ((CloseupBase)closeup).closeup2Time;
            }

            // When sc is set, cShowTime in milliseconds overrides closeup2Time; for example, 1500
            // keeps the close-up for 1.5 seconds. closeup2Time applies only when sc is null.
            if (sc != null)
            {
                time = sc.cShowTime / 1000f;
            }
            // Runs on r.live, so the coroutine belongs to that MonoBehaviour rather than this one.
            // It is started even when closeup is null.
            r.live.StartCoroutine(CloseCameraWaite(time));
        }

    }

    /// <summary>
    /// 拉近镜头后，一群爆炸将镜头还原
    /// </summary>
    public IEnumerator CloseCameraWaite(float f)
    {
        // After the wait, ends the close-up camera and shows buffs and roles again, reversing the
        // hiding done in SkillBefore.
        yield return new WaitForSeconds(f);


        ScenceInit.instance.closeCamera.UnPlay();
        HideShowBuff(true);
        ShowHideAllRole(true);
    }




    /// <summary>
    /// 攻击命中
    /// </summary>
    public virtual void SkillHit()
    {
        // Shows the HP bar only for sc.target 1, and only when the first battle-line entry has
        // hp[0] above zero.
        if (sc != null && sc.target == 1 && r != null && r.battleLine != null && r.battleLine.list != null && r.battleLine.list.Count > 0 && r.battleLine.list[0].hp[0] > 0)
        {
            ScenceInit.instance.hpBarPanel.SetActive(true);
            BattleView.ins.showHp.Value = true;
        }

        if (hitGo != null)
        {
            // Play types "1", "2", "7" and "9" put one hit effect on each real defender at the
            // HangFx point. Each effect follows its defender as a child for 5 seconds.
            if (sc.artPlayType == 2.ToString() || sc.artPlayType == 1.ToString() || sc.artPlayType == "9" || sc.artPlayType == "7")
            {
                foreach (var item in defens)
                {
                    GameObject go = Instantiate(hitGo, HangFx(item), Quaternion.identity) as GameObject;
                    go.transform.parent = item.transform;
                    go.transform.localRotation = Quaternion.identity;
                    Destroy(go, 5);
                }
            }
            //飘眼
            else if (sc.artPlayType == "4" || sc.artPlayType == "8")
            {
                // Types "4" and "8" spawn a single effect at the fixed skill anchor on the first
                // defender's side. It is parented only to copy the anchor's pose, then unparented
                // so it stays put if the anchor moves.
                Transform trans = r.battleLine.defencers[0].isLeft ? ScenePosField.Ins.leftSkillPos : ScenePosField.Ins.rightSkillPos;
                GameObject go = Instantiate(hitGo, trans.position, Quaternion.identity) as GameObject;
                go.transform.parent = trans;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.parent = null;
                Destroy(go, 5);
            }
            else
            { Debug.Log("没有定义的弹道类型"); }
        }

        // Type "3" uses per-magic hit effects from CustomHit. Types "2" and "3" also show floating
        // text through r.ShowText(1).
        if (sc.artPlayType == 3.ToString())
        {
            CustomHit();
        }

        if (sc.artPlayType == 2.ToString() || sc.artPlayType == 3.ToString())
        {
            r.ShowText(1); 
        }
    }

    /// <summary>
    /// 打击效果自定义
    /// </summary>
    private void CustomHit()
    {
        // For each defender, takes the first battle-line entry on it, matched by role id and side,
        // whose hp[0] is negative. It then spawns the prefab keyed artEffectC + "_" + magicId, so
        // "hitX" with magicId 12 loads "hitX_12". Defenders with no such entry get nothing.
        foreach (var item in defens)
        {
            // This local chara shadows the caster field inside the loop.
            Charactor chara = item;
            AttackEffect temp = r.battleLine.list.Find(a => a.defenceRoleId == chara.roleId && a.defencerLeft == chara.isLeft && a.hp != null && a.hp.Count > 0 && a.hp[0] < 0);
            if (temp != null)
            {
                string name = sc.artEffectC + "_" + temp.magicId;
                GameObject go;
                if (TryLoadSkill(name, out go))
                {
                    GameObject temp1 = Instantiate(go, HangFx(chara), Quaternion.identity) as GameObject;
                    temp1.transform.parent = chara.transform;
                    temp1.transform.localRotation = Quaternion.identity;
                    Destroy(temp1, 5);
                }
            }
        }
    }

    /// <summary>
    /// Maps sc.artEffectCPos 0, 1 and 2 to skillPos1, skillPos2 and skillPos3. Any other value uses
    /// the character's root position.
    /// </summary>
    public Vector3 HangFx(Charactor chara)
    {
        switch (sc.artEffectCPos)
        {
            case 2:
                return chara.skillPos3.position;
            case 1:
                return chara.skillPos2.position;
            case 0:
                return chara.skillPos1.position;
            default:
                return chara.transform.position;
        }
    }

    /// <summary>
    /// 负责搜索真正的受攻击者
    /// </summary>
    /// <param name="bl"></param>
    /// <returns></returns>
    public List<AttackerSnap> FindRealAttacked(BattleLine bl)
    {
        // Keeps a defender when some entry matches its role id and side and IsRealDefencer accepts
        // that entry. If none qualifies, the battle line's own defencers list is returned rather
        // than a copy, so callers must not modify the result.
        List<AttackerSnap> defCare = new List<AttackerSnap>();
        foreach (var defAks in bl.defencers)
        {
            AttackEffect temp = bl.list.Find(a => a.defenceRoleId == defAks.roleId && a.defencerLeft == defAks.isLeft && IsRealDefencer(a));
            if (temp != null)
            {
                defCare.Add(defAks);
            }
        }

        if (defCare.Count == 0)
        {
            return bl.defencers;
        }
        else
        {
            return defCare;
        }

    }

    /// <summary>
    /// 判断是否是真正的受攻击者ok
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static bool IsRealDefencer(AttackEffect item)
    {
        // Only attackType 1, 3, 4 and 50 count as a real hit, and a null entry never does.
        if (item == null) return false;
        return item.attackType == 1 || item.attackType == 3 || item.attackType == 4 || item.attackType == 50;
    }

    public void PlayHitSound()
    {
        // A soundEffect of "0" means no hit sound. Any other value is prefixed with
        // "battleCommon/".
        if (sc.soundEffect != "0")
        {
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/" + sc.soundEffect);
        }
    }
    public void AddPlayHitSoundEvent()
    {
        if (chara != null)
        {
            chara.eventListener.onHit += PlayHitSound;
        }
    }
    public void UnPlayHitSoundEvent()
    {
        if (chara != null)
        {
            chara.eventListener.onHit -= PlayHitSound;
        }
    }

    /// <summary>
    /// Removes the PlayHitSound subscription so the caster's onHit event stops calling into this
    /// component once it is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        UnPlayHitSoundEvent();
    }


}

/// <summary>
/// 区域线
/// </summary>
public class LineBaillsticSkillCost : BaseSkillCost
{
    /// <summary>
    /// 实施召唤（攻击方才有）
    /// </summary>
    public override void SkillBallistic()
    {
        base.SkillBallistic();

        // For play type "7", instantiates the first ballistic prefab at the origin. Every
        // LineRenderer in it then runs from the caster's intervenePos to the first defender's
        // skillPos2, so defens must not be empty.
        if (ballisticGos != null && ballisticGos.Count > 0 && ballisticGos[0] != null && sc.artPlayType == "7")
        {
            GameObject go = Instantiate(ballisticGos[0], Vector3.zero, Quaternion.identity) as GameObject; 
            LineRenderer[] lrs = go.GetComponentsInChildren<LineRenderer>();
            foreach (var item in lrs)
            {
                item.SetPosition(0, chara.intervenePos.transform.position);
                item.SetPosition(1, defens[0].skillPos2.position);
            }
        }

        // Invoke finds SkillHit by name, so the override runs flyTime seconds after dispatch.
        // Renaming the method would stop this call from finding it.
        Invoke("SkillHit", flyTime);

    }

    /// <summary>
    /// 攻击命中
    /// </summary>
    public override void SkillHit()
    {
        base.SkillHit();
    }



}


/// <summary>
/// 无弹道
/// </summary>
public class NotBallisticSkillCost : BaseSkillCost
{
    public override void AddEvent()
    {
        chara.eventListener.onBegin += SkillBefore;
        chara.eventListener.onSkillDispatch += SkillBallistic;
    }

    public override void SkillBallistic()
    {
        base.SkillBallistic();
        // With no projectile, the hit resolves in the same frame as the dispatch, without waiting
        // flyTime.
        SkillHit();
    }
}


/// <summary>
/// 多弹道
/// </summary>
public class PluralBallisticSkillCost : BaseSkillCost
{
    /// <summary>
    /// The lock object is static, so all instances of this class share it. num counts launched
    /// projectiles, backNum counts arrivals, and totalNum is the number of bone entries, set at
    /// wind-up.
    /// </summary>
    static object o = new object();
    int num = 0;
    int backNum = 0;
    int totalNum = 0;
    private bool isSame = true;
    public override void SkillBefore()
    {
        // totalNum fixes how many arrivals BallisticBack waits for before SkillHit, so it must be
        // set before the first dispatch.
        totalNum = pluralBallistGos.Count;
        IsSame();
        base.SkillBefore();
    }

    /// <summary>
    /// isSame stays true when ballisticAttackSequence has at most one entry or every entry is the
    /// same character. A single different entry makes it false.
    /// </summary>
    private void IsSame()
    {
        if (ballisticAttackSequence.Count > 1)
        {
            for (int i = 0; i < ballisticAttackSequence.Count; i++)
            {
                if (ballisticAttackSequence[i] != ballisticAttackSequence[0])
                {
                    isSame = false;
                    break;
                }
            }

        }
    }


    public override void SkillBallistic()
    {
        lock (o)
        {
            // Only the first dispatch runs the base close-up logic. Its hit-sound subscription is
            // removed at once, because BallisticBack plays the sound on each arrival.
            if (num == 0)
            {
                base.SkillBallistic();

                UnPlayHitSoundEvent();
            }
            // Each dispatch fires entry num of pluralBallistGos from its bone toward
            // ballisticAttackSequence[num], or toward entry 0 when there are more bones than
            // targets. With 3 bones and targets [A, B], the projectiles go to A, B, A.
            if (pluralBallistGos != null && pluralBallistGos.Count > num && ballisticAttackSequence != null && ballisticAttackSequence.Count > 0)
            {
                SkillBone skill = pluralBallistGos[num];
                Transform t = chara.FindBone(skill.boneName);
                if (t != null)
                {
                    GameObject go = Instantiate(pluralBallistGos[num].skillFxGo, t.transform.position, Quaternion.identity) as GameObject;
                    Charactor tempChara = num >= ballisticAttackSequence.Count ? ballisticAttackSequence[0] : ballisticAttackSequence[num];
                    if (tempChara != null)
                    {
                        go.transform.DOMove(tempChara.skillPos2.position, flyTime).OnComplete(() =>
                        {
                            BallisticBack();
                            Destroy(go);
                        });
                        go.transform.LookAt(tempChara.skillPos2);

                        // num advances only after a launch, so a missing bone or a null target
                        // makes the next dispatch retry the same entry.
                        num++;
                    }
                }


            }
        }
    }

    /// <summary>
    /// Called on each arrival. backNum picks the target the same way num did when launching.
    /// </summary>
    public void BallisticBack()
    {
        lock (o)
        {
            PlayHitSound();

            Charactor tempChara = backNum >= ballisticAttackSequence.Count ? ballisticAttackSequence[0] : ballisticAttackSequence[backNum];
            // The snapshot is matched on roleId only, taking the first match in defencers.
            AttackerSnap attackerSnap = r.battleLine.defencers.Where(a => a.roleId == tempChara.roleId).FirstOrDefault();
            if (tempChara != null)
            {

                var component = tempChara.gameObject.AddComponent<CharactorState_Protect>();


                component.isShakeCamera = true;
                // When every projectile hits one target, only the last arrival, at backNum equal
                // to totalNum - 1, gets the aks snapshot. With several targets, every arrival gets
                // one. For 3 projectiles on A, aks is set on the third only.
                if (isSame)
                {
                    if (backNum == totalNum - 1)
                    {
                        component.aks = attackerSnap;
                    }
                }
                else
                {
                    component.aks = attackerSnap;
                }
                
                component.protectState = ConfigClass.GetHurtAnim(sc.element);

                r.ShowText(attackerSnap);

                if (hitGo != null)
                {
                    GameObject go = Instantiate(hitGo, HangFx(tempChara), Quaternion.identity) as GameObject;
                    go.transform.parent = tempChara.transform;
                    Destroy(go, 5);
                }
            }
            // The attacker's text shows once, on the first arrival.
            if (backNum == 0)
            {
                r.ShowText(r.battleLine.attacker);
            }
            Debug.Log("backNum:" + backNum + "num:" + num + "totalNum:" + totalNum);

            backNum++;

            // SkillHit runs when arrivals reach totalNum, that is, after the last projectile
            // lands.
            if (backNum == totalNum)
            {
                SkillHit();
                Debug.Log("end");

            }
        }



    }










}


/// <summary>
/// 重复技能
/// </summary>
public class RepeateSkillCost : BaseSkillCost
{

    /// <summary>
    /// num counts dispatches, hitNum counts resolved volleys, and isHitOver stops HitCallBack's hit
    /// work after the last volley. The lock object is static and shared across instances.
    /// </summary>
    private int num;
    private int hitNum;
    private bool isHitOver = false;
    static object o = new object();
    public override void SkillBallistic()
    {
        // On the first dispatch only, runs the base close-up logic and then unsubscribes the hit
        // sound, because HitCallBack plays it per volley. This step runs outside the lock.
        if (num == 0)
        {
            base.SkillBallistic();
            UnPlayHitSoundEvent();
        }

        lock (o)
        {
            
            // Up to sc.attackNumber dispatches fire the ballistic prefab from the caster's
            // skillPos2 at each defender, easing in over flyTime. Later dispatches, or a missing
            // prefab, fall back to the bone-launched pluralBallistGos[0]. Failing that,
            // HitCallBack simply runs after flyTime.
            num++;
            if (num <= sc.attackNumber && ballisticGos != null && ballisticGos.Count > 0 && ballisticGos[0] != null)
            {
                foreach (var item in defens)
                {
                    GameObject go = Instantiate(ballisticGos[0], chara.skillPos2.position, Quaternion.identity) as GameObject;
                    go.transform.DOLookAt(item.skillPos2.position, flyTime);
                    go.transform.DOMove(item.skillPos2.position, flyTime).OnComplete(() =>
                    {
                       
                        Destroy(go);
                        // Only the first defender's projectile calls back, so hitNum rises once
                        // per volley.
                        if (item == defens[0]) HitCallBack();

                    }).SetEase(Ease.InQuart);
                    // The Destroy component removes the projectile 0.2 seconds after its flight
                    // should end, as a second removal path alongside the tween callback.
                    go.AddComponent<Destroy>().lifetime = flyTime + 0.2f;
                }
            }
            else if (pluralBallistGos != null && pluralBallistGos.Count > 0 && pluralBallistGos[0] != null)
            {
                foreach (var item in defens)
                {
                    Vector3 temp = (chara.FindBone(pluralBallistGos[0].boneName)).position;
                    GameObject go = Instantiate(pluralBallistGos[0].skillFxGo, temp, Quaternion.identity) as GameObject;
                    go.transform.DOLookAt(item.skillPos2.position, flyTime);
                    go.transform.DOMove(item.skillPos2.position, flyTime).OnComplete(() =>
                    {
                        
                        Destroy(go);
                        if (item == defens[0]) HitCallBack();
                    }).SetEase(Ease.InQuart);
                    go.AddComponent<Destroy>().lifetime = flyTime + 0.2f;
                }
            }
            else
            {
                Invoke("HitCallBack", flyTime);
            }
        }


    }
    void HitCallBack()
    {
        // The sound plays on every callback, even after isHitOver is set.
        PlayHitSound();
        lock (o)
        {
            if (!isHitOver)
            {


                foreach (var item in defens)
                {
                    Charactor tempChara = item;
                    AttackerSnap attackerSnap = r.battleLine.defencers.Where(a => a.roleId == tempChara.roleId).FirstOrDefault();

                    CharactorState_Protect component = tempChara.gameObject.AddComponent<CharactorState_Protect>();
                    // Only the final volley, at hitNum equal to attackNumber - 1, attaches the aks
                    // snapshot; earlier volleys add the hurt state without it. With attackNumber
                    // 3, volleys 0 and 1 leave aks unset and volley 2 sets it.
                    if (hitNum == sc.attackNumber - 1)
                    {
                        component.aks = attackerSnap;
                    }
                    component.protectState = ConfigClass.GetHurtAnim(sc.element);
                    r.ShowText(attackerSnap);

                    if (hitGo != null)
                    {
                        GameObject go = Instantiate(hitGo, HangFx(tempChara), Quaternion.identity) as GameObject;
                        go.transform.parent = tempChara.transform;
                        Destroy(go, 5);
                    }
                }

                hitNum++;
                // After attackNumber volleys, SkillHit runs once, and isHitOver makes later
                // callbacks skip the hit work.
                if (hitNum == sc.attackNumber)
                {
                    SkillHit();
                    isHitOver = true;
                }
            }
        }


    }

    public override void SkillHit()
    {
        base.SkillHit();

    }

}
