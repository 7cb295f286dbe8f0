// Stand-in for DOTween's chained tween settings (DG.Tweening.TweenSettingsExtensions): the
// callbacks, ease, delay and loops the game sets on a tween.
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>Waits this many seconds before starting; only before a tween that has not started.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delay = delay;
            return t;
        }

        /// <summary>Runs the tween this many cycles (-1: forever); Yoyo plays every second cycle backward.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started)
            {
                t.loops = loops;
                t.loopType = loopType;
            }
            return t;
        }
    }
}
