/*
 * Switches a character between models in two animation phases. Start may first wait on a guide
 * step: a guide click at step (0,6), or a battle dialogue at step (0,7), before calling RunAnim.
 * RunAnim plays f_Shift01 and waits for onBegin. Begin spawns the shift effect and arms Shifting
 * on onOver. Shifting calls ChangeModel, plays f_Shift02 and arms Over. Over restores the mask,
 * the teammates' layers and the close camera, then calls CallRunnerSwitch.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Assets.Script.Battle.Other.Closeup;

public class CharactorState_Shift : CharactorState
{
    /// <summary>
    /// 是否切换到洛璃模型
    /// </summary>
    public bool isShift;
    /// <summary>
    /// Set during guide step (0,6) so RunAnim skips the closeup.
    /// </summary>
    bool isNewbie = false;
    Assets.Script.Battle.Other.Closeup.ICloseup closeup ;
    void Start()
    {
        if (UserInstance.Guider.IsStep(0, 6))
        {
            NewbieGuideView.Open();
            if (BattleView.ins != null)
            {
                BattleView.ins.GuiderShift();
            }
            NewbieGuideView.Instance.OnClick = delegate
            {
                if (BattleView.ins != null)
                {
                    BattleView.ins.ClearGuidreGOs();
                }

                NewbieGuideView.Instance.ExecuteNext();
                RunAnim();
            };
            isNewbie = true;
        }
        else if (UserInstance.Guider.IsStep(0, 7))
        {
            BattleDialogueController bc = new BattleDialogueController();
            bc.onOver= delegate () {
                 // The dialogue branch sets live.isOver before starting the animation.
                 runner.live.isOver = true;          
                RunAnim();
            };
            UIManager.instance.NextMoudle(bc);
        }
        else
        {
            RunAnim();
        }
    }

    void RunAnim()
    {
        anim.Play(AnimState.f_Shift01.ToString());

        chara.eventListener.onBegin += Begin;




        if (!chara.IsShift)
        {
            FlyNumber.Create(chara.roleInfo.modelId, true);
            // These early returns also skip the sceneMask activation at the end of RunAnim, for
            // right-side characters and during the guide step.
            if (!this.chara.isLeft)
            {
                return;
            }
            if (isNewbie)
            {
                return;
            }
            closeup=new CloseupL3(chara);
            // The int form of Random.Range excludes its max, so when closeCameraProbability is 1
            // the draw is always 0 and the closeup plays, after which the value becomes -2. Any
            // other draw lowers the value by one and clamps it to at most 1.
            if (UnityEngine.Random.Range(0, BaseSkillCost.closeCameraProbability) == 0)
            {
                closeup.Closeup1();
                SetShowHideRole(false);
                BaseSkillCost.closeCameraProbability = -2;
            }
            else
            {
                BaseSkillCost.closeCameraProbability -= 1;
                BaseSkillCost.closeCameraProbability = UnityEngine.Mathf.Min(BaseSkillCost.closeCameraProbability, 1);
            }
        }

        CameraManager.Instance.sceneMask.SetActive(true);
    }


    private void SetShowHideRole(bool show)
    {
        // The left side uses teams[0] and the right side teams[1]. Every teammate except the
        // shifting character is moved to the fx layer or back to Default. Over always calls this
        // with true, even when no closeup hid them.
        Team team = chara.isLeft ? runner.live.teams[0] : runner.live.teams[1];
        foreach (Charactor c in team.charactors)
        {
            if (c != chara && c != null)
            {
                if (show)
                {
                    BaseSkillCost.SetLayer(c.gameObject, UnityEngine.LayerMask.NameToLayer("Default"));
                }
                else
                {
                    BaseSkillCost.SetLayer(c.gameObject, UnityEngine.LayerMask.NameToLayer("fx"));
                }
            }
        }
    }

    void Begin()
    {
        chara.eventListener.onBegin -= Begin;
        chara.eventListener.onOver += Shifting;

        GameObject shiftFx = null;
        // IsShift still holds the state from before the switch, since ChangeModel only runs in
        // Shifting. An already shifted character gets skill_c_2, and any other gets a per-model
        // effect plus a voice line.
        if (this.chara.IsShift)
        {
            Global.BATTLE_FXS.TryGetValue("skill_c_2", out shiftFx);
        }
        else
        {
            Global.BATTLE_FXS.TryGetValue("shift_" + chara.roleInfo.modelId, out shiftFx);
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("RoleTag/S" + this.chara.roleInfo.modelId + "_1_3");
        }

        if (shiftFx != null)
        {
            // The effect is parented to the character at zero local offset, so it follows the
            // character.
            GameObject _au = Instantiate(shiftFx, chara.transform.position, Quaternion.identity) as GameObject;
            _au.transform.parent = chara.transform;
            _au.transform.localPosition = Vector3.zero;
        }

        if (chara.readyShiftGo != null)
        {
            Destroy(chara.readyShiftGo);
            chara.readyShiftGo = null;
        }
    }

    void Shifting()
    {
        chara.eventListener.onOver -= Shifting;
        chara.ChangeModel(isShift);

        String audioName = string.Empty;
        if (isShift)
            audioName = "battleCommon/Shift";
        else
            audioName = "battleCommon/ShiftBack";

        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(audioName, false, 0f);

        // anim is read again after ChangeModel, so later uses of anim refer to the animator the
        // character holds after the switch.
        this.anim = chara.animator;
        chara.animator.Play(AnimState.f_Shift02.ToString());
        chara.eventListener.onOver += Over;
    }

    void Over()
    {
        CameraManager.Instance.sceneMask.SetActive(false);
        SetShowHideRole(true);

        ScenceInit.instance.closeCamera.UnPlay();

        chara.eventListener.onOver -= Over;
        chara.UpdateTk2dUiPosition();
        CallRunnerSwitch();
        UnityEngine.Object.Destroy(this);
    }
}
