/*
 * Runs a melee skill against one target. Start collects the defenders and tweens the character to
 * the first defender. OnMoveOver arms the events, plays the skill animation and calls SkillBefore.
 * OnSkill arms OnOver, fires the ballistic and attaches hitGo to the first defender. Hit plays
 * hurt reactions until the last hit, which goes to HitOver. OnOver snaps the character back to its
 * stage position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class CharactorState_Skill_CloseCombat : CharactorState_Skill
{
    /// <summary>
    /// The fields o and hitNum hide the base fields of the same name, so this class keeps its own
    /// hit count and lock.
    /// </summary>
    static object o = new object();
    GameObject hrutFxGo;
    int hitNum = 0;
    /// <summary>
    /// 移动时间 
    /// </summary>
    public float moveTime = 0.3f;

    /// <summary>
    /// Holds the intervener, when there is one, and the first entry of baseSkillCost.defens.
    /// </summary>
    List<Charactor> defents = new List<Charactor>();

    void Start()
    {
        if (runner.isIntervene)
        {
            defents.Add(runner.srIntervene.intervene);
        }


        ShowSkillTips();
        // v3 stays at the zero vector when defens is empty, so the move then ends at the world
        // origin.
        Vector3 v3 = new Vector3();

        if (this.baseSkillCost.defens != null && this.baseSkillCost.defens.Count > 0)
        {
            defents.Add(this.baseSkillCost.defens[0]);
            Charactor defent = this.baseSkillCost.defens[0];

            hrutFxGo = baseSkillCost.hitGo;

            v3 = this.baseSkillCost.defens[0].attackPosition.transform.position;
            // When the attacker's AttackDis is greater, its own attackPosition local offset is
            // mapped into the defender's space instead. With an offset of (0,0,2) and an
            // unrotated, unscaled defender at (5,0,0), v3 becomes (5,0,2).
            if (chara.AttackDis > this.baseSkillCost.defens[0].AttackDis)
            {
                Vector3 offsetPos = chara.attackPosition.transform.localPosition;
                v3 = this.baseSkillCost.defens[0].transform.TransformPoint(offsetPos);
            }
        }
        
        transform.DOMove(v3, moveTime).OnComplete(OnMoveOver).SetEase(Ease.Linear);

        CrossState(AnimState.f_Run.ToString(), 1, 0.25f);

        runner.live.StartCoroutine(DieCloseup(moveTime / 2));

        ScenePosField.Ins.SetSceneMask(true);

    }

    void OnMoveOver()
    {
        chara.eventListener.onBegin += OnSkillBefore;
        chara.eventListener.onSkillDispatch += OnSkill;

        chara.eventListener.onHit += Hit;

        CrossState(AnimState.f_Skill.ToString(), 1, 0.25f);

        if (this.baseSkillCost != null)
        {
            // SkillBefore runs here on arrival and again in OnSkillBefore when onBegin fires.
            this.baseSkillCost.SkillBefore();
        }
    }

    void OnSkillBefore()
    {
        chara.eventListener.onBegin -= OnSkillBefore;

        if (this.baseSkillCost != null)
        {
            this.baseSkillCost.SkillBefore();
        }
    }

    void OnSkill()
    {
        chara.eventListener.onOver += OnOver;
        if (this.baseSkillCost != null)
        {
            this.baseSkillCost.SkillBallistic();
        }


        if (this.baseSkillCost.hitGo != null && this.baseSkillCost.defens != null && this.baseSkillCost.defens.Count > 0)
        {
            // The hit effect is placed at HangFx of the first defender and parented to it, so it
            // follows that defender.
            GameObject _au = Instantiate(this.baseSkillCost.hitGo, this.baseSkillCost.HangFx(this.baseSkillCost.defens[0]), Quaternion.identity) as GameObject;

            _au.transform.parent = this.baseSkillCost.defens[0].transform;
        }
    }

    void Hit()
    {
        lock (o)
        {
            hitNum++;

            // With attackNumber 3, hits 1 and 2 play the hurt animation and effect on each
            // defender, and hit 3 calls HitOver and shakes the camera. With attackNumber 1, the
            // first hit goes straight to HitOver. ShowText inside the loop runs once per defender.
            if (hitNum < this.baseSkillCost.sc.attackNumber)
            {
                foreach (Charactor item in defents)
                {
                    item.animator.Play(AnimState.f_HurtOutFall.ToString(), 0, 0);
                    this.runner.ShowText(this.baseSkillCost.sc.attackNumber);
                    AddHrutFx(item);
                }
            }
            else
            {
                Runner_Skill rs = this.runner as Runner_Skill;
                if (rs != null)
                {
                    this.runner.ShowText(this.baseSkillCost.sc.attackNumber);

                    rs.HitOver();

                    this.runner.ShakeCamera();
                }
            }
        }
    }

    void AddHrutFx(Charactor item)
    {
        // 受攻击特效
        if (hrutFxGo != null)
        {

            GameObject _au = Instantiate(hrutFxGo, baseSkillCost.HangFx(item), Quaternion.identity) as GameObject;
        }
    }

    void OnOver()
    {
        chara.eventListener.onSkillDispatch -= OnSkill;
        chara.eventListener.onOver -= OnOver;
        chara.eventListener.onHit -= Hit;



        // The return to the stage position is instant, not tweened.
        chara.transform.position = this.chara.stagePosition.transform.position;
        chara.transform.LookAt(chara.lookAtTarget.transform);

        AnimatorClipInfo[] ps = anim.GetCurrentAnimatorClipInfo(0);
        UnityEngine.Debug.Log(this.GetType().Name + ":" + ps[0].clip.name);

        Destroy(this.baseSkillCost);
        chara.UpdateTk2dUiPosition();
        CallRunnerSwitch();

        UnityEngine.Object.Destroy(this);
    }

    void Update()
    {
        chara.UpdateTk2dUiPosition();
    }
}
