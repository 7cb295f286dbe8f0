// Stand-in for DOTween's tween manager and its hidden runner: the live tweens, advanced every frame
// by a MonoBehaviour on a DontDestroyOnLoad GameObject that is created on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
        }

        /// <summary>Advances every live tween by dt seconds.</summary>
        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active) Step(t, dt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        private static bool TargetDestroyed(Tween t)
        {
            var o = t.target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        private static void Step(Tween t, float dt)
        {
            if (TargetDestroyed(t))
            {
                t.active = false;
                return;
            }
            t.elapsed += dt;
            if (!t.started)
            {
                if (t.elapsed < t.delay) return;
                t.started = true;
                if (!Guard(t, t.Startup)) return;
            }
            float position = t.elapsed - t.delay;
            bool done;
            float eased = EasedPosition(t, position, out done);
            if (!Guard(t, () => t.Apply(eased))) return;
            Call(t.onUpdate);
            if (done && t.active)
            {
                t.active = false;
                Call(t.onComplete);
            }
        }

        /// <summary>The eased position for a time into the tween (delay excluded); done when all loops are over.</summary>
        private static float EasedPosition(Tween t, float position, out bool done)
        {
            done = false;
            if (t.duration <= 0f)
            {
                done = true;
            }
            else
            {
                int loop = (int)Math.Floor(position / t.duration);
                if (t.loops >= 0 && loop >= Math.Max(t.loops, 1))
                {
                    done = true;
                }
                else
                {
                    float fraction = (position - loop * t.duration) / t.duration;
                    bool backward = t.loopType == LoopType.Yoyo && loop % 2 == 1;
                    return EaseFunctions.Evaluate(t.easeType, backward ? 1f - fraction : fraction);
                }
            }
            return FinalPosition(t);
        }

        /// <summary>Where a tween ends: at its end value, or back at its start after an even number of yoyo loops.</summary>
        private static float FinalPosition(Tween t)
        {
            int loops = Math.Max(t.loops, 1);
            return t.loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f;
        }

        /// <summary>Stops a tween; with complete, it first goes to its end and calls its completion.</summary>
        internal static void Kill(Tween t, bool complete)
        {
            if (!t.active) return;
            if (complete && !TargetDestroyed(t))
            {
                if (!t.started)
                {
                    t.started = true;
                    if (!Guard(t, t.Startup)) return;
                }
                float end = FinalPosition(t);
                if (!Guard(t, () => t.Apply(end))) return;
                t.active = false;
                Call(t.onComplete);
                return;
            }
            t.active = false;
        }

        /// <summary>Kills the live tweens whose target (or, with null, every tween); returns how many.</summary>
        internal static int Kill(object target, bool all, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || (!all && !Equals(t.target, target))) continue;
                Kill(t, complete);
                count++;
            }
            return count;
        }

        /// <summary>Runs a step of the tween; a failure is logged and stops the tween.</summary>
        private static bool Guard(Tween t, Action a)
        {
            try
            {
                a();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                t.active = false;
                return false;
            }
        }

        private static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>The hidden MonoBehaviour whose Update moves the tweens.</summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
