/*
 * Runs two-stage battle camera close-ups. Each CloseupL* class and CloseupWin implements ICloseup.
 * Closeup1 usually frames the performer with ScenceInit.instance.closeCamera and calls SetSuspend.
 * Closeup2 reframes on the defender, on a side skill position chosen by GetPos, or on a look point
 * of the performer. CloseupBase supplies the shared helpers and closeup2Time, which several
 * constructors change. The boss (L8) and victory (CloseupWin) variants also hide HP bars and the
 * current UI view, and tween a separate or main camera with DOTween. CloseupL8 saves the battle
 * speed in Closeup1 and restores it in Closeup2, so its two stages must run in that order.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Battle.Other.Closeup
{
    /// <summary>
    /// Abstract base that holds a performer and three stage methods. The ICloseup classes below do
    /// not derive from it.
    /// </summary>
    public abstract class Closeup
    {
        public Charactor chara;//当前表演者

        public abstract void Closeup1();

        public abstract void Closeup2();

        public abstract void UnPlay();
    }

    public class CloseupBase
    {
        public bool hideRole = true;
        /// <summary>
        /// Stage length exposed to callers, 1 second by default. The L3 constructor sets it to 1.5,
        /// L6 to 1.2, and L9, L11 and L12 to 0.5.
        /// </summary>
        public float closeup2Time = 1f;
        //来自己方队员的攻击,前躺，触发并暂停游戏(攻击完成位置)
        public void CloseupForBefore(Charactor chara)
        {
            // Starts the close camera on the performer and then calls ClearPasue through
            // SetSuspend. L1, L2, L4, L5, L9, L10 and L11 use this as their first stage.
            ScenceInit.instance.closeCamera.Play(chara, 0, 0, 2f, 0.5f);
            SetSuspend();
        }

        public void SetSuspend()
        {
            // Guarded, so SetSuspend does nothing when no BattleView instance exists.
            if (BattleView.ins != null)
            {
                BattleView.ins.ClearPasue();
            }
        }

        //获得特写位置(技能特写位置)
        public Transform GetPos(Charactor chara, SkillConst sc)
        {
            // Target 1 means the performer's own side and target 2 the opposite side. For example,
            // a right-side performer with target 2 gets leftSkillPos. Any other target leaves t
            // null. Callers read t.position directly, so they need target to be 1 or 2.
            Transform t = null;
            //左边的人
            if (chara.isLeft)
            {
                if (sc.target == 1)
                {
                    t = ScenePosField.Ins.leftSkillPos;
                }
                else if (sc.target == 2)
                {
                    t = ScenePosField.Ins.rightSkillPos;
                }
            }
            else
            {
                if (sc.target == 1)
                {
                    t = ScenePosField.Ins.rightSkillPos;
                }
                else if (sc.target == 2)
                {
                    t = ScenePosField.Ins.leftSkillPos;
                }
            }
            return t;
        }
    }

    //点击技能特写
    public class CloseupL1 : CloseupBase, ICloseup
    {
        Charactor chara;
        SkillConst sc;
        public CloseupL1(Charactor chara, SkillConst sc)
        {
            this.chara = chara;
            this.sc = sc;
        }

        public void Closeup1()
        {
            CloseupForBefore(chara);
        }

        public void Closeup2()
        {
            Transform t = GetPos(this.chara, sc);
            Vector3 pos = t.position;
            pos.y += 0.5f;
            // The close camera aims at the chosen skill position raised by 0.5 units.
            ScenceInit.instance.closeCamera.Play(t, pos, 0, 0.7f, 1.6f);
        }
    }

    //来自敌方队员的攻击(第一个攻击点亮),近战普通,近战施法,远程普通
    public class CloseupL2 : CloseupBase, ICloseup
    {
        Charactor chara;
        Charactor defent;
        public CloseupL2(Charactor chara, Charactor defent)
        {
            this.chara = chara;
            this.defent = defent;
        }

        public void Closeup1()
        {
            CloseupForBefore(chara);
        }

        public void Closeup2()
        {
            ScenceInit.instance.closeCamera.Play(defent, 0, 0, 2f, 0.5f);
        }
    }

    //来自队员对自己的buff
    public class CloseupL3 : CloseupBase, ICloseup
    {
        Charactor chara;
        public CloseupL3(Charactor chara)
        {
            this.chara = chara;
            // Closeup2 is empty, so this whole close-up is the single Closeup1 shot, held for the
            // longer 1.5 second stage.
            this.closeup2Time = 1.5f;
        }

        public void Closeup1()
        {
            Vector3 pos = chara.transform.position;
            pos.y += 0.35f;
            // Frames the character's own transform at a point 0.35 above its feet, then clears the
            // pause like the other first stages.
            ScenceInit.instance.closeCamera.Play(chara.transform, pos, 0, pos.y, 0.9f);
            SetSuspend();
        }

        public void Closeup2()
        {
        }
    }

    //近战|远程|冲刺，闪避技能1-2-2-3
    public class CloseupL4 : CloseupBase, ICloseup
    {
        Charactor chara;
        SkillConst sc;
        /// <summary>
        /// Used both for the camera rise in Closeup1 and the raised target in Closeup2, so both
        /// stages share one height offset.
        /// </summary>
        float jumpHeight = 0.2f;
        public CloseupL4(Charactor chara, SkillConst sc)
        {
            this.chara = chara;
            this.sc = sc;
        }

        public void Closeup1()
        {
            CloseupForBefore(chara);
            Transform t = ScenceInit.instance.closeCamera.closeCamera.transform;
            // After CloseupForBefore starts the shot, the close camera is lifted by jumpHeight
            // over 0.5 seconds, starting after a 0.5 second delay.
            t.DOMoveY(t.position.y + jumpHeight, 0.5f).SetDelay(0.5f);
        }

        public void Closeup2()
        {
            Transform t = GetPos(this.chara, sc);
            Vector3 pos = t.position;
            pos.y += jumpHeight;
            // Aims from the performer toward the side skill position raised by jumpHeight, with
            // 140 passed where CloseupForBefore passes 0.
            ScenceInit.instance.closeCamera.Play(chara.transform, pos, 140, chara.transform.position.y + 0.5f, 0.6f);
        }
    }
    
    //近战技能2-1,
    public class CloseupL5 : CloseupBase, ICloseup
    {
        Charactor chara;
        float jumpHeight = 0.2f;
        public CloseupL5(Charactor chara)
        {
            this.chara = chara;
        }
        public void Closeup1()
        {
            CloseupForBefore(chara);
            Transform t = ScenceInit.instance.closeCamera.closeCamera.transform;
            t.DOMoveY(t.position.y + jumpHeight, 0.5f).SetDelay(0.5f);
        }
        public void Closeup2()
        {
            Vector3 pos = chara.closeLookPos.position;
            pos.y += jumpHeight;
            // Same rise as L4, but the second shot targets the performer's closeLookPos instead of
            // a side skill position.
            ScenceInit.instance.closeCamera.Play(chara.transform, pos, 150, pos.y + 0.1f, 1f);
        }
    }

    //混爆狗腿,暂停游戏
    public class CloseupL6 : CloseupBase, ICloseup
    {
        Charactor chara;
        public CloseupL6(Charactor chara)
        {
            this.chara = chara;
            this.closeup2Time = 1.2f;
        }

        public void Closeup1()
        {
            // Same call shape as CloseupForBefore, but with 20 in the second argument instead of
            // 0.
            ScenceInit.instance.closeCamera.Play(chara, 20, 0, 2f, 0.5f);
            SetSuspend();
        }

        public void Closeup2()
        {
            Vector3 pos = chara.closeLookPos.position;
            pos.y += 0.2f;
            // Second shot at the performer's closeLookPos raised 0.2, held for the 1.2 second
            // stage set in the constructor.
            ScenceInit.instance.closeCamera.Play(chara.transform, pos, 135, 0.2f, 0.7f);
        }

      
    }

    //超级必杀,
    public class CloseupL7 : CloseupBase, ICloseup
    {
        Charactor chara;
        /// <summary>
        /// Never changed here, so Closeup2 always sets the battle speed to 1.
        /// </summary>
        float currSpeed = 1;
        public CloseupL7(Charactor chara)
        {
            this.chara = chara;
        }

        public void Closeup1()
        {
            // Only Closeup1 is guarded. Closeup2 still runs ReSetSpeed when chara is null.
            if (chara == null)
            {
                return;
            }
            Vector3 pos = chara.closeLookPos2.position;
            ScenceInit.instance.closeCamera.Play(pos, chara.transform, 20, 1000, 4f, pos.y, 1.3f);
            // Raises the close camera 0.5 units over 3 seconds. LookAt runs on every tween update
            // so the camera keeps facing the captured look point while it rises.
            ScenceInit.instance.closeCamera.transform.DOMoveY(ScenceInit.instance.closeCamera.transform.position.y + 0.5f, 3f).OnUpdate(() =>
            {
                ScenceInit.instance.closeCamera.transform.LookAt(pos);
            });
           
        }

        public void Closeup2()
        {
            BattleView.ins.ReSetSpeed(currSpeed);
        }
    }

    //boos特写
    public class CloseupL8 : CloseupBase, ICloseup
    {
        Charactor chara;
        bool isShowHp;
        /// <summary>
        /// Camera travel time in seconds. Closeup1 can replace it with boosFeatureTime / 30; for
        /// example, 90 gives 3 seconds.
        /// </summary>
        public float moveTime = 2;
        float waitTime = 3;
        float currSpeed = 1;
        BossApperaController bac = new BossApperaController();

        public CloseupL8(Charactor chara)
        {
            this.chara = chara;
        }

        /// <summary>
        /// Total hold time, moveTime + waitTime. With the defaults that is 2 + 3 = 5 seconds.
        /// </summary>
        public float WaitOverTime
        {
            get
            {
                return moveTime + waitTime;
            }
        }

        
        public void Closeup1()
        {
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/BOSSShow", false, 1f);
            UIManager.instance.LoadAudioSoundEffect("SceneBGM/Scene_6", true);
            SetSuspend();
            Vector3 pos = chara.attackPosition.transform.localPosition;
            // Saves the current battle speed before forcing 1x, so Closeup2 can restore it.
            currSpeed = BattleView.ins.CurrSpeed;
            BattleView.ins.ReSetSpeed(1f);
            AttackConst ac = XmlSysConfig.AttackConstList.Find(a => { return a.id == this.chara.roleInfo.modelId; });
            if (ac != null)
            {
                //如果有值，则转换位重新赋值。
                if (ac.boosFeatureTime > 0)
                {
                    moveTime = ac.boosFeatureTime / 30f;
                }
            }

            // The camera target is built in attackPosition's local space: 1 forward, 2 to the
            // side, and a height taken from closeLookPos plus 0.5. TransformPoint then converts it
            // to world space.
            pos.z += 1;
            pos.y = chara.closeLookPos.transform.position.y;
            pos.y += 0.5f;
            pos.x -= 2;
            pos = chara.attackPosition.transform.TransformPoint(pos);
            Camera bossCamera = ScenceInit.instance.closeCamera.bossCloseup;
            // The boss camera starts at the main camera's position, so its flight begins from the
            // current view.
            bossCamera.transform.position = CameraManager.Instance.MainCamera.transform.position;
            bossCamera.gameObject.SetActive(true);
            // Flies the boss camera to the target over moveTime, facing closeLookPos on every
            // update. On completion it freezes the animator, schedules ResetSpeed and opens the
            // boss appearance module.
            bossCamera.transform.DOMove(pos, moveTime).OnUpdate(() =>
            {
                bossCamera.transform.LookAt(chara.closeLookPos);
            }).OnComplete(() =>
            {
                chara.animator.speed = 0;
                this.chara.eventListener.StartCoroutine(ResetSpeed());
                NpcRole temp = XmlSysConfig.NcpRoleList.Find(a => { return a.modelId == this.chara.roleInfo.modelId; });
                if (temp != null)
                {
                    bac.name = temp.name;
                }
                bac.name = this.chara.roleInfo.name;
                bac.chara = chara.gameObject;
                UIManager.instance.NextMoudle(bac);
            });
            // PlaySkill starts at the same time as the camera flight, on ScenceInit.instance.l.
            ScenceInit.instance.l.StartCoroutine(PlaySkill());
        }

        IEnumerator PlaySkill()
        {
            // After 0.1 seconds, saves the HP toggle, hides the HP bars and the current UI view,
            // and restarts the f_Skill animation from frame 0.
            yield return new WaitForSeconds(0.1f);
            if (ScenceInit.instance != null && ScenceInit.instance.hpBarPanel != null)
            {
                // If ScenceInit or its hpBarPanel is missing, isShowHp keeps its default false,
                // and Closeup2 writes that value back.
                isShowHp = BattleView.ins.showHp.value;
                BattleView.ins.showHp.value = false;
                ScenceInit.instance.hpBarPanel.gameObject.SetActive(false);
            }
            UIManager.instance.getCurrUIController().GetView().gameObject.SetActive(false);
            chara.animator.Play(AnimState.f_Skill.ToString(), 0, 0);
        }

        /// <summary>
        /// Waits waitTime, 3 seconds, after the flight ends, then unfreezes the animator and
        /// returns it to idle from frame 0.
        /// </summary>
        IEnumerator ResetSpeed()
        {
            yield return new WaitForSeconds(waitTime);
            chara.animator.speed = 1;
            chara.animator.Play(AnimState.f_Idle.ToString(), 0, 0);
        }

        public void Closeup2()
        {
            // Restores the HP toggle and battle speed that Closeup1 and PlaySkill saved. It then
            // plays the boss view's particle and calls ClickBack on that view.
            BattleView.ins.showHp.value = isShowHp;
            BattleView.ins.ReSetSpeed(currSpeed);

            //加动特效
            bac.view.PlayParticle();
            bac.GetView().ClickBack();
        }
    }

    //鬼神降临特效
    public class CloseupL9 : CloseupBase, ICloseup
    {
        Charactor chara;
        SkillConst sc;
        float jumpHeight = 0.2f;
        public CloseupL9(Charactor chara, SkillConst sc)
        {
            this.chara = chara;
            this.sc = sc;
            this.closeup2Time = 0.5f;
        }

        public void Closeup1()
        {
            CloseupForBefore(chara);
            Transform t = ScenceInit.instance.closeCamera.closeCamera.transform;
            // Same as L4, except the camera rise waits 1.1 seconds before starting.
            t.DOMoveY(t.position.y + jumpHeight, 0.5f).SetDelay(1.1f);
        }

        public void Closeup2()
        {
            Transform t = GetPos(this.chara, sc);
            Vector3 pos = t.position;
            pos.y += jumpHeight;
            ScenceInit.instance.closeCamera.Play(chara.transform, pos, 140, chara.transform.position.y + 0.5f, 0.6f);
        }
    }

    //铁骨柔情特写
    public class CloseupL10 : CloseupBase, ICloseup
    {
        Charactor chara;
        Charactor defent;
        public CloseupL10(Charactor chara, Charactor defent)
        {
            this.chara = chara;
            this.defent = defent;
        }

        public void Closeup1()
        {
            CloseupForBefore(chara);
        }

        public void Closeup2()
        {
            // Reframes on the defender with -30 and 220 and a 0.8 duration, instead of L2's 0, 0
            // and 0.5.
            ScenceInit.instance.closeCamera.Play(defent, -30, 220, 2f, 0.8f);
        }
    }

    //爆炸技能特写
    public class CloseupL11 : CloseupBase, ICloseup
    {
        Charactor chara;
        SkillConst sc;
        float jumpHeight = 0.2f;
        public CloseupL11(Charactor chara, SkillConst sc)
        {
            this.chara = chara;
            this.sc = sc;
            this.closeup2Time = 0.5f;
        }

        public void Closeup1()
        {
            CloseupForBefore(chara);
        }

        public void Closeup2()
        {
            // The second shot returns to the performer, with 140 in the second argument.
            ScenceInit.instance.closeCamera.Play(chara, 140, 0, 2, 0.5f);
        }
    }

    public class CloseupL12 : CloseupBase, ICloseup
    {
        Charactor chara;
        SkillConst sc;
        float jumpHeight = 0.2f;
        public CloseupL12(Charactor chara, SkillConst sc)
        {
            this.chara = chara;
            this.sc = sc;
            this.closeup2Time = 0.5f;
        }

        public void Closeup1()
        {
            // The first stage only clears the pause and leaves the camera where it is.
            SetSuspend();
        }

        public void Closeup2()
        {
            Transform t = GetPos(this.chara, sc);
            Vector3 pos = t.position;
            pos.y += 0.5f;
            // Same shot as CloseupL1.Closeup2: the side skill position raised 0.5.
            ScenceInit.instance.closeCamera.Play(t, pos, 0, 0.7f, 1.6f);
        }
    }

    public class CloseupWin : CloseupBase, ICloseup
    {
        /// <summary>
        /// Duration of the main camera move, exposed to callers as TotalTime.
        /// </summary>
        float slewTime = 1;
        public float TotalTime
        {
            get
            {
                return slewTime;
            }
        }

        public void Closeup1()
        {
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("Fight_Victory", false, 0f);
            Singleton.GetInstance().BGMScurce.Stop();
            SetSuspend();
            // Marks the battle's Live as over, if one exists, before the camera move starts.
            if (BattleView.ins != null && BattleView.ins.live)
            {
                BattleView.ins.live.isOver = true;
            }

            // The main camera travels to a point offset from rightSkillClosePos while facing a
            // point offset from leftSkillClosePos.
            Vector3 lookPos = ScenePosField.Ins.leftSkillClosePos.position;
            lookPos.y += 0.3f;
            lookPos.x += 0.3f;
            Vector3 pos = ScenePosField.Ins.rightSkillClosePos.position;
            pos.z += 0.5f;
            pos.y += 0.2f;
            pos.x += 0.8f;

            BattleView.ins.showHp.value = false;
            ScenceInit.instance.hpBarPanel.SetActive(false);
            UIManager.instance.getCurrUIController().GetView().gameObject.SetActive(false);
            // The UI panel is fully transparent during the move. MoveOver sets its alpha back to
            // 1.
            UIManager.instance.gameObject.GetComponent<UIPanel>().alpha = 0;
            CameraManager.Instance.MainCamera.transform.DOMove(pos, slewTime).OnUpdate(() =>
            {
                CameraManager.Instance.MainCamera.transform.LookAt(lookPos);
            }).OnComplete(MoveOver);
        }
        void MoveOver()
        {
            //清除特效
            foreach (Transform item in UIManager.instance.transform)
            {
                if (item.CompareTag("tk2d"))
                {
                    UnityEngine.Object.Destroy(item.gameObject);
                }
            }
            UIManager.instance.gameObject.GetComponent<UIPanel>().alpha = 1;
            // The winners (teams[0]) get anger 0 and the buff animation. The other team's
            // characters are deactivated.
            foreach (Charactor chara in ScenceInit.instance.l.teams[0].charactors)
            {
                chara.anger=0;
                chara.animator.Play(AnimState.f_Buff.ToString(), 0, 0);
            }
            foreach (Charactor chara in ScenceInit.instance.l.teams[1].charactors)
            {
                chara.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each call adds 1 to anger. Once anger passes 2 (for example 0→1→2→3), onOver is cleared,
        /// so the third call from zero is the last one triggered through that listener.
        /// </summary>
        void PlayBuff(Charactor c)
        {
            c.anger++;
            if (c.anger > 2)
            {
                c.eventListener.onOver = null;
            }
            c.animator.Play(AnimState.f_Buff.ToString(), 0, 0);
        }

        public void Closeup2()
        {
        }
    }
}
