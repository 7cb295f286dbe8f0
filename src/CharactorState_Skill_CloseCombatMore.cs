/*
 * Runs a melee skill against the opposing side as a whole. The character tweens to that side's
 * fixed close position, and the hit effect spawns at its fixed skill point rather than on a
 * defender. Each hit shakes the camera when the runner is a Runner_Skill, and every hit calls
 * r.OnHit. Hits before the last replay the hurt animation on the defenders, and the last calls
 * HitOver. The scene mask is switched through CameraManager at the start and in OnOver.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CharactorState_Skill_CloseCombatMore : CharactorState_Skill
{
    /// <summary>
    /// o and hitNum hide the base fields of the same name, so the count here is independent.
    /// </summary>
    static object o = new object();
    GameObject hrutFxGo;
    int hitNum=0;
    /// <summary>
    /// 移动时间 
    /// </summary>
    public float moveTime = 0.3f;

    List<Charactor> defents = new List<Charactor>();

	void Start()
    {
        // Only the intervener is added, so the hurt loop in Hit acts on it alone, and does nothing
        // when there is no intervention.
        if (runner.isIntervene)
        {
            defents.Add(runner.srIntervene.intervene);
        }

        ShowSkillTips();
        Vector3 v3 = new Vector3();

        // A left-side character moves to the right close position and a right-side one to the
        // left.
        if (chara.isLeft)
        {
            v3 = ScenePosField.Ins.rightSkillClosePos.position;
        }
        else
        {
            v3 = ScenePosField.Ins.leftSkillClosePos.position;
        }

        hrutFxGo = baseSkillCost.hitGo;
        transform.DOMove(v3, moveTime).OnComplete(OnMoveOver).SetEase(Ease.Linear);

        CrossState(AnimState.f_Run.ToString(), 1, 0.25f);

        runner.live.StartCoroutine(DieCloseup(moveTime / 2));

        CameraManager.Instance.sceneMask.SetActive(true);
	}

	void OnMoveOver()
    {
        chara.eventListener.onBegin += OnSkillBefore;
        chara.eventListener.onSkillDispatch += OnSkill;

        chara.eventListener.onHit += Hit;

        CrossState(AnimState.f_Skill.ToString(), 1, 0.25f);

        // SkillBefore runs here and again when onBegin reaches OnSkillBefore.
        if (this.baseSkillCost != null)
        {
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
        if ( this.baseSkillCost != null)
        {
            this.baseSkillCost.SkillBallistic();
        }

        Vector3 v3 = new Vector3();

        if (chara.isLeft)
        {
            v3 = ScenePosField.Ins.rightSkillPos.position;
        }
        else
        {
            v3 = ScenePosField.Ins.leftSkillPos.position;
        }
        // The hit effect spawns at the fixed skill point of the opposing side, when hrutFxGo is
        // set.
        if (hrutFxGo != null)
        {
            GameObject _au = Instantiate(hrutFxGo, v3, Quaternion.identity) as GameObject;
        }

    }

    void Hit()
    {
        lock(o)
        {
            hitNum++;
        
            if (this.runner != null && this.runner is Runner_Skill)
            {
                this.runner.ShakeCamera();
                this.runner.ShowText(this.baseSkillCost.sc.attackNumber);
            }

            // r.OnHit is called on every hit, whatever the attackNumber.
            baseSkillCost.r.OnHit();

            // With attackNumber 2, the first hit replays the hurt animation and the second calls
            // HitOver.
            if (hitNum < this.baseSkillCost.sc.attackNumber)
            {
                foreach (Charactor item in defents)
                {
                    item.animator.Play(AnimState.f_HurtOutFall.ToString(), 0, 0);
                    this.runner.ShowText(this.baseSkillCost.sc.attackNumber);
                }
            }
            else
            {
                Runner_Skill rs = this.runner as Runner_Skill;
                if (rs != null)
                {
                    rs.HitOver();
                }
            }
        }
    }

    void AddHrutFx(Charactor item)
    {
    }

    void OnOver()
    {

        CameraManager.Instance.sceneMask.SetActive(false);
        chara.eventListener.onSkillDispatch -= OnSkill;
        chara.eventListener.onOver -= OnOver;
        chara.eventListener.onHit -= Hit;

        // The character snaps back to its stage position and faces lookAtTarget.
        chara.transform.position = this.chara.stagePosition.transform.position;
        chara.transform.LookAt(chara.lookAtTarget.transform);

        AnimatorClipInfo[] ps = anim.GetCurrentAnimatorClipInfo(0);
        UnityEngine.Debug.Log(this.GetType().Name + ":" + ps[0].clip.name);

        Destroy(this.baseSkillCost);
        chara.UpdateTk2dUiPosition();
        CallRunnerSwitch();

        Destroy(this);
    }

    void Update()
    {
        chara.UpdateTk2dUiPosition();
    }
}
