/*
 * Base component for a character's animation states, attached to the same GameObject as its
 * Charactor. Awake caches the character and its animator, then destroys every other CharactorState
 * on that object, so one state is active at a time and the newest one wins. Subclasses play clips
 * through CrossState, react to animator events on the character's eventListener, and hand control
 * back with CallRunnerSwitch before destroying themselves.
 */
using UnityEngine;
using System.Collections;
//各个角色动画状态脚本的基类
public class CharactorState : MonoBehaviour
{
	protected Animator anim;
	//各个动画脚本的生命周期都是特别的短，所以在awake的时候就可以删除了
	protected Charactor chara;
	public Runner runner;
	public AttackEffect ae;
	#region Test

	/// <summary>
	/// Shared by all instances, so RemoveOtherState calls run one at a time.
	/// </summary>
	static  object o = new object();
	#endregion



	void Awake()
	{
		chara = gameObject.GetComponent<Charactor>();
		anim = chara.animator;
		
		RemoveOtherState();
	}
	/// <summary>
	/// 这个脚本和其他的CharactorState是不可以同时存在的所以这里需要删除掉其他脚本
	/// 除非两个脚本是相同的类型
	/// </summary>
	protected virtual void RemoveOtherState()
	{

		//这里引用了自己，是为了删除掉其他脚本之后，还能留下自己（类型一样时不删除）
		lock(o){
            string log = "当前添加的state:"+this.ToString()+"已经有的state:";
			CharactorState[] states = gameObject.GetComponents<CharactorState>();
			// Between them, the two branches destroy every component except this one, so only the
			// component just added survives.
			foreach (CharactorState a in states)
			{
			    log+=a.ToString()+",";
				if (a.GetType() != GetType())	//析构其他脚本,如果当前类型是CharactorState_Die,那么把其他脚本全部删除，这样Charactor上就只存在当前类
				{
					DestroyState(a);
				}
				else if (a != this)//析构除了当前脚本为外的所有脚本,如果类型相同但是不是当前类型，说明已经有Charactor_Die存在，不需要过多的Charactor_Die脚本了，再次析构
				{
					DestroyState(a);
				}
			}
		}
	}

	public void DestroyState(CharactorState state)
	{
		// Clears the character's shared listener, so the removed state's handlers stop firing.
		state.chara.eventListener.ClearAllEvent();
		Destroy(state);
	}

	public void CrossState(string stateName, float speed = 1f, float duration = 0.25f)
	{
	    if (anim == null)
	    {
            Charactor charactor = gameObject.GetComponent<Charactor>();
	        if (charactor != null)
	        {
	            anim = charactor.animator;
	        }
	    }
        
		AnimatorClipInfo[] clipinfo = anim.GetCurrentAnimatorClipInfo(0);
		// Asking for the clip that is already playing restarts it from time 0 instead of
		// cross-fading into itself.
		if (clipinfo != null && clipinfo.Length > 0 && clipinfo[0].clip.name == stateName)
		{
			//播放同一个动画
			anim.Play(stateName, 0, 0f);
		}
		else
		{
			anim.CrossFade(stateName, 0f);
		}

		// The animator speed stays at this value until the next CrossState call, which defaults it
		// back to 1.
		anim.speed = speed;
	}
	public void CallRunnerSwitch()
	{
		if (runner != null)
		{
			runner.Switch(chara, this);
		}
		else
		{
			Log.b("runner is null");
		}
	}
	public virtual void Update()
	{
		chara.UpdateTk2dUiPosition();
	}



    public IEnumerator DieCloseup(float time)
    {
        if (runner != null && runner.IsDieCloseup())
        {
            // Waits half of the given time, then slows the game to a tenth until other code resets
            // timeScale.
            yield return new WaitForSeconds(time*0.5f);
            Time.timeScale = 0.1f;
            Assets.Script.Battle.Other.Closeup.CloseupL7 c = new Assets.Script.Battle.Other.Closeup.CloseupL7(runner.dyingChara);

            ScenceInit.instance.SetSpeedLine(true);
            c.Closeup1();
        }
    }
}
