/*
 * Plays a character's death and finishes its part in the battle. Start calls ChangeModel(false),
 * hides the hp bar and sets it to 0. It then either ends at once if the die clip is already
 * playing, or cross-fades into that clip and waits for onDie. ShowDieFx then hooks Over to onOver
 * and plays the death sound and effect. Over restores the close-up camera and time scale, removes
 * buffs, moves the top hp bar to another living teammate and returns control to the runner.
 */
using DG.Tweening;
using System.Collections;
using System.Linq;
using Assets.Script.Battle.Other.Closeup;
using UnityEngine;

public class CharactorState_Die : CharactorState
{

	public bool showDieFx = true;
	void Start()
	{
        chara.ChangeModel(false);
		anim = chara.animator;
		BattleView.ins.ShakeHead(chara);

		chara.hpBarState.SetShow(false);
		chara.hpBarState.CurrHp = 0;
		//当前已经是death
		AnimatorClipInfo[] clipinfo = anim.GetCurrentAnimatorClipInfo(0);
		// When the die clip is already playing, nothing is replayed and the state ends at once.
		if (clipinfo != null && clipinfo.Length > 0 && clipinfo[0].clip.name == AnimState.f_Die.ToString())
		{
			Over();
			return;
		}
		anim.CrossFadeInFixedTime(AnimState.f_Die.ToString(), 0.2f);
		chara.eventListener.onDie += this.ShowDieFx;
		//将视角定焦到角色身上
		if (chara.roleInfo.npcType == 1)
		{
			// Only characters with npcType 1 get this slowed close-up, and Over restores timeScale
			// to 1 for the same npcType.
			Time.timeScale = 0.25f;
            CloseupL7 c = new CloseupL7(chara);
            ScenceInit.instance.SetSpeedLine(true);
            c.Closeup1();
		}

	}
    IEnumerator UnCloseup()
    {
        yield return new WaitForSeconds(0.2f);
        if (chara.roleInfo.npcType == 1)
        {
            ScenceInit.instance.closeCamera.UnPlay();
            ScenceInit.instance.hpBarPanel.gameObject.SetActive(false);
            Time.timeScale = 1f;
            ScenceInit.instance.SetSpeedLine(false);
        }
    }
	void ShowDieFx()
	{
		chara.eventListener.onOver += this.Over;
		chara.eventListener.onDie -= this.ShowDieFx;
	    
        Log.e("show die fx"+chara.name+ "showDieFx"+showDieFx);
        if (showDieFx)
	    {
            // The clip name comes from modelId, e.g. modelId 105 plays "RoleTag/S105_2_2".
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("RoleTag/S" + chara.roleInfo.modelId + "_2_2");
            GameObject fx;
            if (Global.BATTLE_FXS.TryGetValue("fb_battle_monster_broken", out fx))
            {
                Log.e("show die fx" + chara.name);
                GameObject.Instantiate(fx, chara.transform.position, Quaternion.identity);
            }
	    }

	}

	void Over()
	{

		if (chara.roleInfo.npcType == 1)
		{
			ScenceInit.instance.closeCamera.UnPlay();
			ScenceInit.instance.hpBarPanel.gameObject.SetActive(false);
			Time.timeScale = 1f;
			ScenceInit.instance.SetSpeedLine(false);
		}

		chara.eventListener.onOver -= this.Over;
		chara.ReMoveAllBuffGo ();
        UpdateTopHpBar();
        // Destroy takes effect after this frame, so the rest of Over still runs.
        Destroy(this);
        Log.err("charatorState Die   over");
        CallRunnerSwitch();
	    // Right-team characters in PVE are removed from the scene, along with their hp bar and
	    // ready-attack marker.
	    if (!chara.isLeft && BattleInstance.instance.IsPVE())
	    {
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/Death");
            GameObject.Destroy(this.gameObject);
            GameObject.Destroy(this.chara.hpBarState.gameObject);
            GameObject.Destroy(this.chara.readyAttackGo);
	    }
	}

    private void UpdateTopHpBar()
    {
        if (BattleView.ins != null)
        {
            // Left-side characters are looked up in teams[0], all others in teams[1].
            if (chara.isLeft)
            {
                if (BattleView.ins.live.teams[0].charactors != null && BattleView.ins.live.teams[0].charactors.Count > 0)
                {
                    // Picks the first non-null, living teammate with a different roleId; if there
                    // is none, the error is logged and null is passed to ChangeChara.
                    Charactor target = BattleView.ins.live.teams[0].charactors.Where((Charactor a) => a != null && a.roleId != chara.roleId && !a.IsDead()).FirstOrDefault();
                   
                        if (target == null)
                        {
                            Log.err("roleId:" + chara.roleId);
                        }
                    BattleView.ins.ourHeadHp.ChangeChara(target);
                }
            }
            else
            {


                if (BattleView.ins.live.teams[1].charactors != null && BattleView.ins.live.teams[1].charactors.Count > 0)
                {
                    Charactor target = BattleView.ins.live.teams[1].charactors.Where((Charactor a) => a != null && a.roleId != chara.roleId && !a.IsDead()).FirstOrDefault();
                    if (target == null)
                    {
                        Log.err("roleId:" + chara.roleId);
                    }
                    BattleView.ins.enemyHeadHp.ChangeChara(target);
                }
            }
        }
    }

}
