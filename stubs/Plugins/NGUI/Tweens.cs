// Stand-ins for NGUI's tweens: UITweener (a factor moved from 0 to 1 over the duration, frame by
// frame, with delay, easing, loop and ping-pong styles, then onFinished and disabling itself),
// TweenPosition, TweenScale, TweenRotation, TweenAlpha (the alpha of the widget or panel on its
// object), the AnimationOrTween enums, and TypewriterEffect (a label's text revealed over time).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public abstract partial class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;

    /// <summary>Maps the eased factor to the value's share, linear by default.</summary>
    public AnimationCurve animationCurve = LinearCurve();

    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    [NonSerialized] private bool mStarted;
    [NonSerialized] private float mStartTime;
    [NonSerialized] private float mDuration;
    [NonSerialized] private float mAmountPerDelta = 1000f;
    [NonSerialized] private float mFactor;
    [NonSerialized] private int mLastFrame = -1;

    /// <summary>The change of the factor per second: 1 / duration, negative when playing in reverse.</summary>
    public float amountPerDelta
    {
        get
        {
            if (duration <= 0f) return mAmountPerDelta < 0f ? -1000f : 1000f;
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Math.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    /// <summary>Where the tween is, from 0 (the start) to 1 (the end).</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    private void Start() { DoUpdate(); }

    private void Update() { DoUpdate(); }

    protected virtual void OnDisable() { mStarted = false; }

    /// <summary>Advances the factor by the time since the last frame, once a frame, and applies it.</summary>
    private void DoUpdate()
    {
        bool newFrame = mLastFrame != Time.frameCount;
        mLastFrame = Time.frameCount;
        float delta = !newFrame ? 0f : ignoreTimeScale ? NGUIShared.RealDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? NGUIShared.RealTime : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
            delta = 0f;
        }
        if (time < mStartTime) return;

        float apd = amountPerDelta;
        mFactor += duration <= 0f ? (apd < 0f ? -1f : 1f) : apd * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)Math.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        bool finished = style == Style.Once && (duration <= 0f || (apd > 0f && mFactor >= 1f) || (apd < 0f && mFactor <= 0f));
        if (!finished)
        {
            Sample(mFactor, false);
            return;
        }
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        enabled = false;
        RunFinished();
    }

    /// <summary>Runs onFinished with current set to this tween; one-shot delegates leave the list, the others stay for the next time.</summary>
    private void RunFinished()
    {
        UITweener before = current;
        current = this;
        try
        {
            List<EventDelegate> running = onFinished;
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(running);
            List<EventDelegate> added = onFinished;
            onFinished = running;
            foreach (EventDelegate d in added)
            {
                if (!onFinished.Contains(d)) onFinished.Add(d);
            }
        }
        finally
        {
            current = before;
        }
    }

    /// <summary>Applies the value at this factor, after the easing of method.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - (float)Math.Cos(val * Math.PI * 0.5);
                if (steeperCurves) val *= val;
                break;
            case Method.EaseOut:
                val = (float)Math.Sin(val * Math.PI * 0.5);
                if (steeperCurves) val = 1f - (1f - val) * (1f - val);
                break;
            case Method.EaseInOut:
                val = (float)(1.0 - Math.Cos(val * Math.PI)) * 0.5f;
                if (steeperCurves) val = val * val * (3f - 2f * val);
                break;
            case Method.BounceIn:
                val = 1f - Bounce(1f - val);
                break;
            case Method.BounceOut:
                val = Bounce(val);
                break;
        }
        if (animationCurve != null) val = animationCurve.Evaluate(val);
        OnUpdate(val, isFinished);
    }

    private static AnimationCurve LinearCurve() { return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)); }

    /// <summary>A ball dropped from 1 to 0 and bouncing three times, as a rise from 0 to 1.</summary>
    private static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    /// <summary>Plays from where the tween is towards its end (forward) or its start; the new value applies at once.</summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Math.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        DoUpdate();
    }

    /// <summary>Goes back to the start of the direction it plays in (the end when reversed); the delay counts again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    /// <summary>The object's tween of this kind (added when missing), set to play once from the start over duration.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUIShared.Get<T>(go) ?? go.AddComponent<T>();
        UITweener tw = comp;
        tw.mStarted = false;
        tw.duration = duration;
        tw.mFactor = 0f;
        tw.mAmountPerDelta = Math.Abs(tw.amountPerDelta);
        tw.style = Style.Once;
        tw.animationCurve = LinearCurve();
        tw.enabled = true;
        return comp;
    }
}

public partial class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public partial class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public partial class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    /// <summary>Each Euler angle goes from its from to its to value.</summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

public partial class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    [NonSerialized] private UIRect mRect;
    [NonSerialized] private float mValue = 1f;

    /// <summary>The widget or panel on the object, or else the first one below it.</summary>
    private UIRect rect
    {
        get
        {
            if (mRect == null) mRect = NGUIShared.Get<UIRect>(gameObject) ?? GetComponentInChildren<UIRect>();
            return mRect;
        }
    }

    public float value
    {
        get
        {
            UIRect r = rect;
            return r != null ? r.alpha : mValue;
        }
        set
        {
            mValue = value;
            UIRect r = rect;
            if (r != null) r.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>Reveals its label's text a character at a time, charsPerSecond a second, then runs onFinished.</summary>
[RequireComponent(typeof(UILabel))]
public partial class TypewriterEffect : MonoBehaviour
{
    /// <summary>The effect whose onFinished is running.</summary>
    public static TypewriterEffect current;

    public int charsPerSecond = 20;

    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    [NonSerialized] private UILabel mLabel;
    [NonSerialized] private string mFullText = string.Empty;
    [NonSerialized] private int mCurrentOffset;
    [NonSerialized] private float mNextChar;
    [NonSerialized] private bool mReset = true;
    [NonSerialized] private bool mActive;

    /// <summary>True while the text is still being revealed.</summary>
    public bool isActive { get { return mActive; } }

    private void OnEnable()
    {
        mReset = true;
        mActive = true;
    }

    private void OnDisable() { Finish(); }

    /// <summary>Starts revealing the label's (new) text from its first character.</summary>
    public void ResetToBeginning()
    {
        Finish();
        mReset = true;
        mActive = true;
        mNextChar = 0f;
        mCurrentOffset = 0;
        Update();
    }

    /// <summary>Shows the whole text at once and runs onFinished, when still revealing.</summary>
    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        if (!mReset && mLabel != null)
        {
            mCurrentOffset = mFullText.Length;
            mLabel.text = mFullText;
        }
        RunFinished();
    }

    private void RunFinished()
    {
        TypewriterEffect before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = before;
        }
    }

    private void Update()
    {
        if (!mActive) return;
        if (mReset)
        {
            mReset = false;
            mCurrentOffset = 0;
            mNextChar = 0f;
            mLabel = GetComponent<UILabel>();
            mFullText = mLabel.text;
        }
        float now = NGUIShared.RealTime;
        while (mCurrentOffset < mFullText.Length && mNextChar <= now)
        {
            if (mLabel.supportEncoding)
            {
                while (NGUIShared.ParseSymbol(mFullText, ref mCurrentOffset)) { }
            }
            mCurrentOffset = Math.Min(mCurrentOffset + 1, mFullText.Length);
            float delay = 1f / Math.Max(1, charsPerSecond);
            mNextChar = mNextChar == 0f ? now + delay : mNextChar + delay;
        }
        if (mCurrentOffset < mFullText.Length)
        {
            mLabel.text = mFullText.Substring(0, mCurrentOffset);
            return;
        }
        mLabel.text = mFullText;
        mActive = false;
        RunFinished();
    }
}
