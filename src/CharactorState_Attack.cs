/*
 * Drives a melee attack: the attacker runs to the target, plays its attack clip, applies the hit
 * and then hands control back to the runner. Start goes through Guider, which may hold the attack
 * behind a newbie-guide click or a battle dialogue before RunAnim. RunAnim creates the
 * BaseAttackConst and tweens toward the target; on arrival OnMoveOnAttackPosition plays
 * attackState and hooks Hit to onHit, and Hit hooks Over to onOver, so the clip's own events
 * finish the state.
 */
using UnityEngine;
using DG.Tweening;

//人物的攻击动画
public class CharactorState_Attack : CharactorState
{
	public Charactor target;
	public AnimState attackState;
	public BaseAttackConst bac;
	public AttackConst ac;
	/// <summary>
	/// Duration, in seconds, of the DOMove run to the attack position.
	/// </summary>
	public float moveTime = 0.3f;
	public float defaultTime = 0.3f;
    public float billisticTime = 0.2f;

	public void GetBac()
	{
		bac = gameObject.AddComponent<BaseAttackConst>();
		bac.Init(chara, ac);
	}
	void Start()
	{
	    Debug.Log("CharactorState_Attack Start ");
		Guider();
		
	}
	public void Guider()
	{
		// During guide step (3,7) the attack waits for a click, and it only runs if that click
		// moves the guide to step (4,0).
		if (UserInstance.Guider.IsStep(3, 7))
		{
			if (BattleView.ins != null)
			{
				BattleView.ins.GuiderFristAttack();
			}
			NewbieGuideView.Open();
			NewbieGuideView.Instance.OnClick = () =>
			{
				if (BattleView.ins != null)
				{
					BattleView.ins.ClearGuidreGOs();
				}
				NewbieGuideView.Instance.ExecuteNext();

				if (BattleView.ins != null)
				{
					BattleView.ins.GuiderAttackInfo();
				}
				if (UserInstance.Guider.IsStep(4, 0))
				{
					if (BattleView.ins != null)
					{
						BattleView.ins.ClearGuidreGOs();
					}
					RunAnim();
				}
			};
		}
		else if (UserInstance.Guider.IsStep(0, 7))
		{
			BattleDialogueController bc = new BattleDialogueController();
			bc.onOver = () =>
			{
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
	public virtual void RunAnim()
	{
		Vector3 oldPos = target.attackPosition.transform.position;
		GetBac();
		// An attacker with the longer reach stops at its own attackPosition offset, mapped into
		// the target's space, instead of at the target's attackPosition.
		if (chara.AttackDis > target.AttackDis)
		{
			Vector3 bp = chara.attackPosition.transform.localPosition; ;
			oldPos = target.transform.TransformPoint(bp);
		}
		CrossState(AnimState.f_Run.ToString());
		// Before is called once per attack: here for artPlayType "2", otherwise on arrival in
		// OnMoveOnAttackPosition.
		if (bac.attackConst != null && bac.attackConst.artPlayType == "2")
		{
			bac.Before();
		}
        gameObject.transform.DOMove(oldPos, moveTime).OnComplete(OnMoveOnAttackPosition);

        ActtackDieCloseup();
	}

    
    public void ActtackDieCloseup()
    {
       
    }
	void OnMoveOnAttackPosition()
	{
        Debug.Log("OnMoveOnAttackPosition ");
        
        chara.transform.LookAt(target.transform.position);
        target.transform.LookAt(chara.transform.position);
	   
		CrossState(attackState.ToString());
        Debug.Log("CrossState " + attackState.ToString());
		if (bac.attackConst == null || bac.attackConst.artPlayType != "2")
		{
            Debug.Log("bac.attackConst.artPlayType != 2 ");
			bac.Before();
		}
		chara.eventListener.onHit += this.Hit;
		
	}

	//这里就是扣血的地方
	public void Hit()
	{
		// Over is hooked only after the hit, so the clip's end event is what finishes the state.
		chara.eventListener.onOver += this.Over;

		//特效
		GameObject go = null;
        if (Global.BATTLE_FXS.TryGetValue("hurt2", out go))
		{
            // bac.hitGo replaces the default effect, but only when the "hurt2" entry exists.
            if(bac.hitGo!=null)
            {
                go = bac.hitGo;
            }
			GameObject goff = GameObject.Instantiate(go, bac.GetHrutPos(target), Quaternion.identity) as GameObject;

			goff.transform.parent = target.transform;
			GameObject.Destroy(goff, 3f);
		}
        if (ac != null)
        {
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/" + ac.soundEffect);
        }
		
		if (runner != null)
		{
			// Runner types are matched exactly, so a subclass of these runners is not notified.
			if (runner.GetType() == typeof(Runner_Attack))
			{
				Runner_Attack ra = (Runner_Attack)runner;
				ra.OnAttckerHit(chara, this);
			}
			else if (runner.GetType() == typeof(Runner_Together_Attack))
			{
				Runner_Together_Attack ra = (Runner_Together_Attack)runner;
				ra.OnAttckerHit(chara, this);
			}
		    // Counter runners are notified here only for non-ballistic attacks.
		    if (this.GetType() != typeof(CharactorState_AttackBillistic))
		    {
                //非投递型的伤害发生
                if (runner.GetType() == typeof(Runner_Attack_Counter))
                {
                    Runner_Attack_Counter ra = (Runner_Attack_Counter)runner;
                    ra.OnAttckerHit(chara, this);
                }
		    }
		   
			
		}
	}
	public void Over()
	{
        Debug.Log("CharactorState_Attack onOver ");
		chara.eventListener.onHit -= this.Hit;
		chara.eventListener.onOver -= this.Over;
		CallRunnerSwitch();
		chara.UpdateTk2dUiPosition();
		// The BaseAttackConst and this state are removed only after control has passed back to the
		// runner.
		Destroy(bac);

		Destroy(this);

	}

	void Update()
	{
		chara.UpdateTk2dUiPosition();
	}
}
