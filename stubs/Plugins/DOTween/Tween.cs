// Stand-in for DOTween's tween classes (DG.Tweening.Tween, Tweener, Ease, LoopType, the callback
// delegates): a tween holds its duration, delay, loops, ease and callbacks, and is moved frame by
// frame by TweenManager.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The eases the game names, plus the library's default (OutQuad).</summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InQuart
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract partial class Tween
    {
        /// <summary>The object the tween works on (a Transform for the shortcuts); null for DOTween.To.</summary>
        internal object target;
        internal float duration;
        internal float delay;
        /// <summary>Number of cycles; -1 repeats forever.</summary>
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        /// <summary>False once the tween was killed or completed.</summary>
        internal bool active = true;
        internal bool started;
        /// <summary>Time since the tween was created, its delay included.</summary>
        internal float elapsed;

        /// <summary>Takes the values the tween starts from (called once, when the delay is over).</summary>
        internal abstract void Startup();

        /// <summary>Sets the target's value at the eased position (0 = start, 1 = end).</summary>
        internal abstract void Apply(float easedPosition);
    }

    public abstract partial class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Core
{
    using System;

    /// <summary>Options a value tween applies to what it sets.</summary>
    public partial struct TweenOptions
    {
        /// <summary>Rounds the values set to whole numbers.</summary>
        public bool snapping;
    }

    /// <summary>
    /// A tweener of a value of type T1 between a start and an end value of type T2, with options of
    /// type TPlugOptions. The shortcuts build one with a getter/setter pair, a startup that takes the
    /// start (and, where it depends on the start, the end) from the target, and an evaluation from
    /// start, end and the eased position.
    /// </summary>
    public partial class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 startValue;
        internal T2 endValue;
        internal TPlugOptions plugOptions;
        internal Action<TweenerCore<T1, T2, TPlugOptions>> startup;
        internal Func<T2, T2, float, TPlugOptions, T1> evaluate;

        internal override void Startup()
        {
            if (startup != null) startup(this);
        }

        internal override void Apply(float easedPosition)
        {
            setter(evaluate(startValue, endValue, easedPosition, plugOptions));
        }
    }
}
