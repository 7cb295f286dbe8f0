// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions): the Transform tweens the game
// calls (move, local move, one-axis moves, look-at, shake, punch) and DOKill.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// Each shortcut builds a TweenerCore whose startup reads the start value when the tween
        /// begins and whose evaluate turns progress into a value, then hands it to TweenManager.
        /// Shakes always fade out, because this stub has no fadeOut argument like DOTween's.
        /// </summary>
        private static readonly System.Random random = new System.Random();

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        /// <summary>Turns the transform until it faces towards (a world position), keeping the world up.</summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            // DOTween's DOLookAt also takes an axis constraint and an up vector; this stub has
            // neither and always turns about all axes with the world up.
            var t = new TweenerCore<Quaternion, Quaternion, TweenOptions>
            {
                target = target,
                duration = duration,
                getter = () => target.rotation,
                setter = q => target.rotation = q,
                startup = c =>
                {
                    c.startValue = c.getter();
                    c.endValue = Quaternion.LookRotation(towards - target.position, Vector3.up);
                },
                evaluate = (a, b, p, o) => Quaternion.Lerp(a, b, p)
            };
            TweenManager.Add(t);
            return t;
        }

        /// <summary>Shakes the local position in random directions, vibrato shakes a second, growing weaker, and ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            return Path(target, duration, snapping, origin => ShakePath(origin, duration, strength, vibrato, randomness));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping);
        }

        /// <summary>Pushes the local position towards punch and lets it swing back, elasticity being how far it swings past the start.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Path(target, duration, snapping, origin => PunchPath(origin, duration, punch, vibrato, elasticity));
        }

        /// <summary>Kills the tweens of this component; with complete they first end and call their completion.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            if (ReferenceEquals(target, null)) return 0;
            return TweenManager.Kill(target, false, complete);
        }

        // ---- the tweeners the shortcuts build --------------------------------------------------

        internal static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            var t = new TweenerCore<float, float, TweenOptions>
            {
                target = target,
                duration = duration,
                getter = getter,
                setter = setter,
                endValue = endValue,
                plugOptions = new TweenOptions { snapping = snapping },
                startup = c => c.startValue = c.getter(),
                evaluate = (a, b, p, o) => Snap(a + (b - a) * p, o.snapping)
            };
            TweenManager.Add(t);
            return t;
        }

        private static Tweener Vector(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            var t = new TweenerCore<Vector3, Vector3, TweenOptions>
            {
                target = target,
                duration = duration,
                getter = getter,
                setter = setter,
                endValue = endValue,
                plugOptions = new TweenOptions { snapping = snapping },
                startup = c => c.startValue = c.getter(),
                evaluate = (a, b, p, o) => Snap(a + (b - a) * p, o.snapping)
            };
            TweenManager.Add(t);
            return t;
        }

        /// <summary>A linear run through waypoints (local positions) made from the start position.</summary>
        private static Tweener Path(Transform target, float duration, bool snapping, Func<Vector3, Vector3[]> waypoints)
        {
            var t = new TweenerCore<Vector3, Vector3[], TweenOptions>
            {
                target = target,
                duration = duration,
                easeType = Ease.Linear,
                getter = () => target.localPosition,
                setter = v => target.localPosition = v,
                plugOptions = new TweenOptions { snapping = snapping },
                startup = c =>
                {
                    c.startValue = waypoints(c.getter());
                    c.endValue = c.startValue;
                },
                evaluate = (path, unused, p, o) => Snap(AlongPath(path, p), o.snapping)
            };
            TweenManager.Add(t);
            return t;
        }

        private static Vector3 AlongPath(Vector3[] path, float p)
        {
            int segments = path.Length - 1;
            float at = Mathf.Clamp01(p) * segments;
            int i = Math.Min((int)at, segments - 1);
            return Vector3.Lerp(path[i], path[i + 1], at - i);
        }

        private static int Segments(float duration, int vibrato)
        {
            return Math.Max(2, (int)(vibrato * duration));
        }

        private static Vector3[] ShakePath(Vector3 origin, float duration, Vector3 strength, int vibrato, float randomness)
        {
            int n = Segments(duration, vibrato);
            var path = new Vector3[n + 1];
            path[0] = origin;
            Vector3 direction = RandomDirection();
            for (int i = 1; i < n; i++)
            {
                float decay = (n - i) / (float)n;
                path[i] = origin + Vector3.Scale(direction, strength) * decay;
                // The next shake goes back the other way, turned by up to randomness degrees.
                Quaternion turn = Quaternion.AngleAxis(RandomRange(-randomness, randomness), RandomDirection());
                direction = (turn * -direction).normalized;
            }
            path[n] = origin;
            return path;
        }

        private static Vector3[] PunchPath(Vector3 origin, float duration, Vector3 punch, int vibrato, float elasticity)
        {
            int n = Segments(duration, vibrato);
            var path = new Vector3[n + 1];
            path[0] = origin;
            for (int i = 1; i < n; i++)
            {
                float decay = (n - i) / (float)n;
                // Elasticity is used as given. For example, with elasticity 2, punch (1,0,0) and n
                // 10, the point at i 2 is origin plus (-1.6,0,0), which is further back than the
                // punch goes forward. DOTween clamps elasticity to 0 through 1.
                path[i] = origin + punch * (decay * (i % 2 == 1 ? 1f : -elasticity));
            }
            path[n] = origin;
            return path;
        }

        private static Vector3 RandomDirection()
        {
            Vector3 v;
            do
            {
                v = new Vector3(RandomRange(-1f, 1f), RandomRange(-1f, 1f), RandomRange(-1f, 1f));
            }
            while (v.sqrMagnitude < 1e-4f || v.sqrMagnitude > 1f);
            return v.normalized;
        }

        private static float RandomRange(float min, float max)
        {
            lock (random) return min + (float)random.NextDouble() * (max - min);
        }

        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }
    }
}
