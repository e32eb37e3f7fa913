// Stand-in for DOTween's shortcut extensions (DG.Tweening ShortcutExtensions, DOTweenModuleUI); not the real library.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static TweenerCore<T> Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            var t = DOTween.Add(new TweenerCore<T>(getter, setter, endValue, duration));
            t.target = target;
            return t;
        }

        static Vector3 Uniform(float v) => new Vector3(v, v, v);
        static Vector3 With(Vector3 v, int axis, float f) { v[axis] = f; return v; }

        static TweenerCore<float> Axis(Transform t, int axis, float end, float duration)
            => Make(t, () => t.position[axis], x => t.position = With(t.position, axis, x), end, duration);

        /// <summary>
        /// The snapping argument is ignored in this stub and in the other move, jump and shake
        /// shortcuts here; DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make(target, () => target.position, x => target.position = x, endValue, duration);
        /// <summary>
        /// Returns a float tweener over the one axis in this stub, unlike DOTween, whose DOMoveY
        /// returns a Vector3 tweener constrained to the Y axis.
        /// </summary>
        public static TweenerCore<float> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, 1, endValue, duration);
        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
            => Make(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) => DOScale(target, Uniform(endValue), duration);

        /// <summary>Tweens euler angles: Fast takes the shortest way on each axis, FastBeyond360 turns the full difference.</summary>
        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(Make(target, () => target.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration), mode);
        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(Make(target, () => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), endValue, duration), mode);

        static TweenerCore<Vector3> Rotate(TweenerCore<Vector3> t, RotateMode mode)
        {
            if (mode == RotateMode.Fast)
            {
                t.onSetup = x =>
                {
                    Vector3 s = x.startValue, e = x.endValue;
                    x.endValue = new Vector3(s.x + Mathf.DeltaAngle(s.x, e.x), s.y + Mathf.DeltaAngle(s.y, e.y), s.z + Mathf.DeltaAngle(s.z, e.z));
                };
            }
            return t;
        }

        // Tween whose value comes from a custom curve over the start value (jump, punch, shake).
        static TweenerCore<Vector3> Custom(Transform target, bool scale, float duration, Func<Vector3, float, Vector3> curve, Ease ease)
        {
            DOGetter<Vector3> get = scale ? () => target.localScale : () => target.position;
            DOSetter<Vector3> set = scale ? x => target.localScale = x : x => target.position = x;
            var t = Make(target, get, set, Vector3.zero, duration);
            t.evaluate = e => curve(t.startValue, e);
            t.ease = ease;
            return t;
        }

        /// <summary>Moves to endValue while hopping numJumps parabolic arcs of height jumpPower.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int n = Math.Max(1, numJumps);
            var t = Custom(target, false, duration, (s, e) =>
            {
                float f = e * n - Mathf.Floor(e * n);
                if (e >= 1f) f = 0f;
                Vector3 p = s + (endValue - s) * e;
                p.y += jumpPower * 4f * f * (1f - f);
                return p;
            }, DOTween.defaultEaseType);
            var seq = DOTween.Sequence().Append(t);
            seq.target = target;
            return seq;
        }

        // Punch: vibrato half-swings around the start, fading linearly; elasticity scales the backward swings.
        static Func<Vector3, float, Vector3> PunchCurve(Vector3 punch, int vibrato, float elasticity) => (s, e) =>
        {
            if (e >= 1f) return s;
            float w = Mathf.Sin(Mathf.PI * Math.Max(1, vibrato) * e);
            if (w < 0f) w *= Mathf.Clamp01(elasticity);
            return s + punch * (w * (1f - e));
        };

        public static TweenerCore<Vector3> DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Custom(target, true, duration, PunchCurve(punch, vibrato, elasticity), Ease.Linear);

        // Shake: vibrato fixed pseudo-random offsets per second-fraction (deterministic), scaled by strength, fading when fadeOut.
        static Func<Vector3, float, Vector3> ShakeCurve(Vector3 strength, int vibrato, bool fadeOut) => (s, e) =>
        {
            if (e >= 1f) return s;
            int k = (int)(e * Math.Max(1, vibrato));
            var d = new Vector3(Mathf.Sin(k * 12.9898f + 1.3f), Mathf.Sin(k * 78.233f + 2.1f), Mathf.Sin(k * 37.719f + 0.7f));
            return s + Vector3.Scale(d, strength) * (fadeOut ? 1f - e : 1f);
        };

        /// <summary>
        /// randomness is ignored in this stub, and the offsets repeat on every run; DOTween picks
        /// random shake directions and varies each one by up to randomness degrees.
        /// </summary>
        public static TweenerCore<Vector3> DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Custom(target, false, duration, ShakeCurve(strength, vibrato, fadeOut), Ease.Linear);

        public static TweenerCore<Color> DOColor(this Material target, Color endValue, float duration)
            => Make(target, () => target.color, x => target.color = x, endValue, duration);

        /// <summary>Kills the tweens whose target is this object.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
            => ShortcutExtensions.Make(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
            => ShortcutExtensions.Make(target, () => target.color, x => target.color = x, endValue, duration);
        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
            => ShortcutExtensions.Make(target, () => target.color.a, x => { var c = target.color; c.a = x; target.color = c; }, endValue, duration);
    }
}
