/*
 * Relays animation events to Action fields that battle code assigns, such as the onOver callback
 * that Charactor.PlayWin clears. Each handler calls its delegate if one is set and otherwise logs
 * only when isDebug is on. The handlers are parameterless methods that Unity can invoke by name as
 * Animation Events. The component also holds the bone cache used by Charactor's lookups and can
 * replay a short idle animation on a timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharactorEventListener : MonoBehaviour
{
    public System.Action onBegin;//攻击动画开始
    public System.Action onOver;//攻击动画结束
    public System.Action onHit;//攻击点
    public System.Action onHurt;//受击结束
    public System.Action onSkillDispatch;//技能发射
    public System.Action onShifting;//变身点
    public System.Action onBuff;
    public System.Action onPose;
    public System.Action onDie;

    public bool isDebug = false;
    public bool isShowTinyIdle = false;//随机播小待机

    private Animator animator;
    /// <summary>
    /// A name-to-Transform cache, filled lazily by Charactor.FindInChild and FindInChildLike.
    /// </summary>
    public Dictionary<string, Transform> bones = new Dictionary<string, Transform>();

    void Start()
    {
        // When enabled, the first idle plays after a random 1 to 19 seconds (the integer Range
        // excludes 20) and then every 10 seconds.
        if (isShowTinyIdle)
        {
            animator = this.gameObject.GetComponent<Animator>();
            var time = UnityEngine.Random.Range(1, 20);
            InvokeRepeating("TinyIdle", time, 10f);
        }
    }

    /// <summary>
    /// animator is assigned only in Start when isShowTinyIdle is true, which is also the only case
    /// that schedules this method. A zero fade switches to the state at once.
    /// </summary>
    void TinyIdle() { animator.CrossFade(AnimState.f_TinyIdle.ToString(), 0); }

    /// <summary>
    /// This is the only public handler, so code can also call it directly.
    /// </summary>
    public void OnBegin()
    {
        if (isDebug) Debug.Log("CharactorEventListener onBegin ");
        if (onBegin != null)
            onBegin();
        else if (isDebug)
            Debug.Log("事件：onBegin 为空！");
    }
    void OnOver()
    {
        if (onOver != null)
            onOver();
        else if (isDebug)
            Debug.Log("事件：onOver 为空！");
    }
    void OnHit()
    {
        if (onHit != null)
            onHit();
        else if (isDebug)
            Debug.Log("事件：OnHit 为空！");
    }
    void OnHurt()
    {
        if (onHurt != null)
            onHurt();
        else if (isDebug)
            Debug.Log("事件：onHurtOver 为空！");
    }

    void OnSkillDispatch()
    {
        if (onSkillDispatch != null)
            onSkillDispatch();
        else if (isDebug)
            Debug.Log("事件：onSkillDispatch 为空！");
    }

    void OnBuff()
    {
        if (onBuff != null)
            onBuff();
        else if (isDebug)
            Debug.Log("事件：onBuff 为空！");
    }

    void OnShifting()
    {
        if (onShifting != null)
            onShifting();
        else if (isDebug)
            Debug.Log("事件：OnShifting 为空！");
    }

    void OnDie() {
        if(onDie != null) {
            onDie();
        }  else if (isDebug) {
            Debug.Log("事件：OnDie 为空！");
        }
    }


    void OnPose() {
        if(onPose != null) {
            onPose();
        }  else if (isDebug) {
            Debug.Log("事件：OnPose 为空！");
        }
    }

    /// <summary>
    /// Drops every subscriber from all nine events; the bone cache and the flags are left
    /// unchanged.
    /// </summary>
    public void ClearAllEvent() {
        onBegin = null;//攻击动画开始
        onOver = null;//攻击动画结束
        onHit = null;//攻击点
        onHurt = null;//受击结束
        onSkillDispatch = null;//技能发射
        onShifting = null;//变身点
        onBuff = null;
        onPose = null;
        onDie = null;
    }
}
