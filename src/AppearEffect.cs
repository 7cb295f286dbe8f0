/*
 * Describes how a UI object appears and disappears, and builds the NGUI tweens that play the
 * effect. The settings are read as a class attribute from a view's type. Find or FindForce give a
 * configured instance. TurnIn and TurnOut add a TweenAlpha or TweenScale to the target and hand it
 * back through the ref oldMb argument. The Easy variants also destroy the previous tween, start
 * the new one and remove it when it finishes, and EasyTurnOut then hides or destroys the object
 * according to autoDestroy.
 */
using UnityEngine;
using System;


public class AppearEffect : Attribute
{
    /// <summary>
    /// Zero means the effect's built-in default duration is used; see checkDefault.
    /// </summary>
    public float inDuration;
    /// <summary>
    /// Read by EasyTurnOut: true destroys the GameObject after the out effect, false only
    /// deactivates it.
    /// </summary>
    public bool autoDestroy;
    public float outDuration;
    /// <summary>
    /// When true, TurnIn plays the open-panel sound for FADE and SHRINK; NONE and MOVE return
    /// before the sound step.
    /// </summary>
    public bool withSound;

    public AppearEffect(AppearType at)
    {
        AppearType = at;
    }
    public AppearEffect(AppearType at, bool autoDestroy)
    {
        AppearType = at;
        this.autoDestroy = autoDestroy;
    }
    public AppearEffect(AppearType at, float inDuration, float outDuration)
    {
        AppearType = at;
        this.inDuration = inDuration;
        this.outDuration = outDuration;
    }


    public AppearEffect(AppearType at, float inDuration, float outDuration, bool autoDestroy)
    {
        AppearType = at;
        this.inDuration = inDuration;
        this.outDuration = outDuration;
        this.autoDestroy = autoDestroy;
    }

    public AppearEffect(AppearType at, float inDuration, float outDuration, bool autoDestroy, bool withSound)
    {
        AppearType = at;
        this.inDuration = inDuration;
        this.outDuration = outDuration;
        this.autoDestroy = autoDestroy;
        this.withSound = withSound;

    }

    public AppearType AppearType { get; set; }

    /// <summary>
    /// Returns the configured in or out duration, or defaultDuration when that field is zero. For
    /// example, a FADE turn-in with inDuration 0 lasts 0.7 seconds, while inDuration 1.2 gives 1.2.
    /// </summary>
    float checkDefault(bool isIn, float defaultDuration)
    {
        if (isIn)
        {
            if (inDuration != 0)
            {
                return inDuration;
            }
            else
            {
                return defaultDuration;
            }
        }
        else
        {
            if (outDuration != 0)
            {
                return outDuration;
            }
            else
            {
                return defaultDuration;
            }
        }
    }


    /// <summary>
    /// When the global cache strategy has no turn-in effect, this returns a NONE effect, so TurnIn
    /// and TurnOut return null and the Easy variants show or hide the object at once.
    /// </summary>
    public static AppearEffect Find(MonoBehaviour mb)
    {
        if (!Global.cacheStrategry.HasTurnInEffect())
        {
            return new AppearEffect(AppearType.NONE, 0, 0);
        }
        return FindForce(mb);
    }
    //不管缓存策略
    public static AppearEffect FindForce(MonoBehaviour mb)
    {
        // A null behaviour yields null rather than a default effect, so callers must check the
        // result before calling TurnIn.
        if (mb == null)
        {
            return null;
        }
        var att = Attribute.GetCustomAttribute(mb.GetType(), typeof(AppearEffect)) as AppearEffect;
        // Types without the attribute get a FADE effect with zero durations and no sound, so both
        // directions use the built-in durations.
        if (att == null)
        {
            return new AppearEffect(AppearType.FADE);
        }
        return att;
    }

    public UITweener TurnIn(GameObject go, ref MonoBehaviour oldMb, bool autoStart = true)
    {
        UITweener twe = null;
        if (AppearType == AppearType.FADE)
        {
            var tw = go.AddComponent<TweenAlpha>();
            tw.from = 0.1f;
            tw.to = 1f;
            tw.duration = checkDefault(true, 0.7f);
            twe = tw;
            oldMb = tw;
        }
        if (AppearType == AppearType.NONE)
        {
            return null;
        }
        if (AppearType == AppearType.MOVE)
        {
            return null;
        }
        if (AppearType == AppearType.SHRINK)
        {
            var sc = go.AddComponent<TweenScale>();
            sc.duration = checkDefault(true, 0.35f);
            sc.from = new Vector3(0.2f, 0.2f, 0.2f);
            sc.to = Vector3.one;
            // The curve runs over normalized time: scale overshoots to 1.2 of the range at 85% and
            // settles at 1, giving a bounce. With from 0.2 and to 1, the peak is about 0.2 + 0.8 ×
            // 1.2 = 1.16.
            Keyframe[] ks = new Keyframe[4];
            ks[0] = new Keyframe(0.0f, 0.0f);
            ks[1] = new Keyframe(0.4f, 0.25f);
            ks[2] = new Keyframe(0.85f, 1.2f);
            ks[3] = new Keyframe(1.0f, 1f);
            sc.animationCurve = new AnimationCurve(ks);
            twe = sc;
        }

        if (withSound)
        {
            GameTool.PlaySoundEffect("uiCommon/OpenPanel");
        }
        // Only FADE and SHRINK create a tween, and oldMb is overwritten with it. With autoStart
        // false, the caller must call PlayForward.
        if (twe != null)
        {
            if (autoStart)
            {
                twe.PlayForward();
            }
            oldMb = twe;
            return twe;
        }
        return null;
    }

    public UITweener TurnIn(MonoBehaviour bv, ref MonoBehaviour oldMb, bool autoStart = true)
    {
        if (bv == null)
        {
            return null;
        }
        return TurnIn(bv.gameObject, ref oldMb, autoStart);
    }

    public UITweener TurnOut(GameObject go, ref MonoBehaviour oldMb, bool autoStart = true)
    {
        UITweener twe = null;
        if (AppearType == AppearType.FADE)
        {
            var tw = go.AddComponent<TweenAlpha>();
            tw.from = 1f;
            tw.to = 0.1f;
            tw.duration = checkDefault(false, 0.5f);
            twe = tw;
        }
        if (AppearType == AppearType.NONE)
        {
            return null;
        }
        if (AppearType == AppearType.MOVE)
        {
            return null;
        }
        Log.b("NNNNN:" + go.name);
        if (AppearType == AppearType.SHRINK)
        {
            var sc = go.AddComponent<TweenScale>();
            sc.duration = checkDefault(true, 0.25f);
            sc.to = new Vector3(0.05f, 0.05f, 0.05f);
            sc.from = Vector3.one;
            twe = sc;
            // A child named "Mask" gets its own TweenScale from 1 to 20, which destroys itself on
            // finish; it is neither returned nor stored in oldMb.
            var maskTf = go.transform.FindChild("Mask");
            if (maskTf != null)
            {
                var mask = maskTf.gameObject;
                if (mask != null)
                {
                    Log.b("Remove mask");
                    var tw = mask.AddComponent<TweenScale>();
                    tw.from = Vector3.one;
                    tw.to = new Vector3(20f, 20, 20);
                    tw.duration = checkDefault(true, 0.25f);
                    EventDelegate.Add(tw.onFinished, () => UnityEngine.Object.Destroy(tw));
                }
            }
        }

        if (twe != null)
        {
            if (autoStart)
            {
                twe.PlayForward();
            }
            oldMb = twe;
        }
        return twe;
    }

    public UITweener TurnOut(MonoBehaviour bv, ref MonoBehaviour oldMb, bool autoStart = true)
    {
        if (bv == null)
        {
            return null;
        }
        return TurnOut(bv.gameObject, ref oldMb, autoStart);
    }

    public UITweener EasyTurnIn(GameObject go)
    {
        MonoBehaviour mb = null;
        return EasyTurnIn(go, ref mb);
    }

    public UITweener EasyTurnIn(GameObject go, ref MonoBehaviour oldMb)
    {
        // Destroying the previous tween first keeps an unfinished transition from running against
        // the new one on the same object.
        if (oldMb != null)
        {
            UnityEngine.Object.Destroy(oldMb);
        }
        // Activation comes before tweening so the effect is visible; for NONE or MOVE this
        // activation is the whole transition.
        go.SetActive(true);
        // autoStart is false so the onFinished handler is attached before playback begins.
        var tw = TurnIn(go, ref oldMb, false);
        if (tw == null)
        {
            return null;
        }
        EventDelegate.Add(tw.onFinished, () => UnityEngine.Object.Destroy(tw));
        tw.PlayForward();
        return tw;
    }

    public UITweener EasyTurnOut(GameObject go)
    {
        MonoBehaviour mb = null;
        return EasyTurnOut(go, ref mb);
    }

    public UITweener EasyTurnOut(GameObject go, ref MonoBehaviour oldMb)
    {
        if (oldMb != null)
        {
            UnityEngine.Object.Destroy(oldMb);
        }
        var tw = TurnOut(go, ref oldMb, false);
        // With no tween (NONE or MOVE), the object is hidden or destroyed immediately.
        if (tw == null)
        {
            if (autoDestroy)
            {
                UnityEngine.Object.Destroy(go);
            }
            else
            {
                go.SetActive(false);
            }
            return null;
        }
        // Hiding or destruction waits until the tween finishes so the out effect stays visible;
        // the tween component is removed afterwards.
        EventDelegate.Add(tw.onFinished, () =>
        {
            if (autoDestroy)
            {
                UnityEngine.Object.Destroy(go);
            }
            else
            {
                go.SetActive(false);
            }
            UnityEngine.Object.Destroy(tw);
        });
        tw.PlayForward();
        return tw;
    }
}
