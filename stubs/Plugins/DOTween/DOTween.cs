// Stand-in for DOTween's static entry point (DG.Tweening.DOTween): the default ease, the generic
// float tween To, and killing tweens by target or all at once.
namespace DG.Tweening
{
    public static partial class DOTween
    {
        /// <summary>The ease given to tweens created from now on.</summary>
        public static Ease defaultEaseType = Ease.OutQuad;

        /// <summary>A tween that calls setter with values from startValue to endValue over duration seconds.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return ShortcutExtensions.Float(null, () => startValue, setter, endValue, duration, false);
        }

        /// <summary>Kills the tweens of a target; with complete they first end and call their completion.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            return TweenManager.Kill(targetOrId, false, complete);
        }

        public static int KillAll(bool complete = false)
        {
            return TweenManager.Kill(null, true, complete);
        }
    }
}
