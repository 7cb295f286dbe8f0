/*
 * Drives a skill or a first-round buff for one character. Start can wait on a dialogue at guide
 * step (0,8) for model 1, or on a guide click at step (5,6). RunAnim picks the animation and
 * subscribes OnSkillBefore and OnSkill, which forward to baseSkillCost's SkillBefore and
 * SkillBallistic. artPlayType decides which of the two arms OnOver: "9" and "5" arm it at begin,
 * others at dispatch. Hit counts hits, and OnOver unhooks every handler, destroys baseSkillCost
 * and calls CallRunnerSwitch.
 */
using System;
using UnityEngine;
public class CharactorState_Skill : CharactorState
{
    public AnimState attackState;

    public BaseSkillCost baseSkillCost;

    public int hitNum = 0;
    /// <summary>
    /// The static lock is shared by every instance of this class.
    /// </summary>
    static object o = new object();
    void Start()
    {
        if (UserInstance.Guider.IsStep(0, 8) && chara.ModelId == 1)
        {
            BattleDialogueController bc = new BattleDialogueController();
            bc.onOver = delegate () {
                runner.live.isOver = true;
                RunAnim();
            };
            UIManager.instance.NextMoudle(bc);
        }
        else if(UserInstance.Guider.IsStep(5, 6))
        {
            NewbieGuideView.Open();
            NewbieGuideView.Instance.OnClick += delegate () {


                RunAnim();
            };
        }
        else
        {
            RunAnim();
        }
    }

    void RunAnim()
    {
        // Round 0 counts as the first attack, except when the attacker's roleId is 9999. That
        // case, like every later round, takes the skill branch.
        if (runner.battleLine.round == 0 && runner.battleLine.attacker.roleId != 9999)
        {
            //第一次攻击播放出招动作
            attackState = AnimState.f_Buff;
            // On the buff path OnOver is subscribed here; OnSkillBefore or OnSkill replaces this
            // subscription rather than adding a second one.
            chara.eventListener.onOver += OnOver;
            chara.eventListener.onBuff += Buff;
        }
        else
        {
            //技能表现
            attackState = AnimState.f_Skill;
            ShowSkillTips();
        }


        CrossState(attackState.ToString(), 1, 0.25f);

        chara.eventListener.onBegin += OnSkillBefore;
        chara.eventListener.onSkillDispatch += OnSkill;


        ScenePosField.Ins.SetSceneMask(true);
    }

    public void ShowSkillTips()
    {
        // Each link is checked, so a missing runner, battleLine or attacker skips only the fly
        // number; SayRoleTag and the coroutine still run.
        if (runner != null && runner.battleLine != null && runner.battleLine.attacker != null && runner.battleLine.attacker.roleId != 9999)
            FlyNumber.Create(runner.battleLine.attacker.skillId, chara.roleInfo.modelId, chara.isLeft);

        SayRoleTag();        

        // Running the coroutine on runner.live keeps it going after OnOver destroys this
        // component.
        runner.live.StartCoroutine(DieCloseup(1.2f));
    }

    /// <summary>
    /// 播放角色语音
    /// </summary>
    void SayRoleTag()
    {
        string str = "RoleTag/S" + chara.roleInfo.modelId + "_1_1";

        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(str);
    }

    void Buff()
    {
        this.runner.ShowText(1);
        //默认的buff
        GameObject buffFx;
        if(Global.BATTLE_FXS.TryGetValue("skill_c_2",out buffFx))
        {
            GameObject _au = Instantiate(buffFx, chara.transform.position, Quaternion.identity) as GameObject;
        }
    }

    void OnSkillBefore()
    {
        UnityEngine.Debug.Log(baseSkillCost);
      
        UnityEngine.Debug.Log("SC:" + baseSkillCost.sc);

        if (baseSkillCost.sc.artPlayType == "9" || baseSkillCost.sc.artPlayType == "5")
        {
            chara.eventListener.onOver -= OnOver;
            chara.eventListener.onOver += OnOver;
        }

        chara.eventListener.onBegin -= OnSkillBefore;
        chara.eventListener.onHit += Hit;


        if (this.baseSkillCost != null)
        {
            this.baseSkillCost.SkillBefore();
        }
    }

    void OnSkill()
    {
        if (baseSkillCost.sc.artPlayType != "9" && baseSkillCost.sc.artPlayType != "5")
        {
            chara.eventListener.onOver -= OnOver;
            chara.eventListener.onOver += OnOver;
        }


        if (this.baseSkillCost != null)
        {
            this.baseSkillCost.SkillBallistic();
        }
    }

    void Hit()
    {
        // Types "5", "2" and "3" ignore hits here. For other types, target 2 also calls r.OnHit.
        if (baseSkillCost.sc.artPlayType == "5")
        {
            return;
        }
        if (baseSkillCost.sc.artPlayType != "2")
        {
            if (baseSkillCost.sc.artPlayType != "3")
            {
                if (baseSkillCost.sc.target == 2)
                {
                    baseSkillCost.r.OnHit();
                }

                this.runner.ShowText(this.baseSkillCost.sc.attackNumber);

                lock (o)
                {
                    // With attackNumber 3, hitNum reaches 3 on the third hit, and only then does
                    // UpdateChara run. An attackNumber of 1 or less updates on every hit.
                    if (baseSkillCost.sc.attackNumber > 1)
                    {
                        hitNum++;
                        if (hitNum == baseSkillCost.sc.attackNumber)
                        {
                            this.runner.live.UpdateChara(runner.battleLine, this.runner, true, true);
                        }
                    }
                    else
                    {
                        this.runner.live.UpdateChara(runner.battleLine, this.runner, true, true);
                    }
                }
            }
        }
    }

    void OnOver()
    {
        UnityEngine.Debug.Log("skill is onOver");
        chara.eventListener.onSkillDispatch -= OnSkill;
        chara.eventListener.onOver -= OnOver;
        chara.eventListener.onHit -= Hit;
        chara.eventListener.onBuff -= Buff;


        // baseSkillCost is destroyed along with this state, so each skill run needs its own.
        Destroy(this.baseSkillCost);
        chara.UpdateTk2dUiPosition();
        CallRunnerSwitch();
        UnityEngine.Object.Destroy(this);
    }

    public void PlayHitSound()
    {
        // A soundEffect of "0" plays no hit sound.
        if (this.baseSkillCost != null && this.baseSkillCost.sc != null && this.baseSkillCost.sc.soundEffect != "0")
        {
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/" + this.baseSkillCost.sc.soundEffect);
        }

    }
    /// <summary>
    /// The UI position is refreshed every frame while the state exists, and once more in OnOver.
    /// </summary>
    void Update()
    {
        chara.UpdateTk2dUiPosition();
    }
}
