// Stand-in for DOTween's chaining and control extensions (DG.Tweening TweenSettingsExtensions, TweenExtensions); not the real library.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        /// <summary>-1 loops forever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.SetLoops(loops); t.loopType = loopType; } return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null) t.isRelative = isRelative; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = Mathf.Max(0f, delay); return t; }

        /// <summary>Tweens from fromValue (plus the current value if isRelative) to the end value.</summary>
        public static TweenerCore<T> From<T>(this TweenerCore<T> t, T fromValue, bool setImmediately = true, bool isRelative = false)
        {
            t?.SetFrom(fromValue, setImmediately, isRelative);
            return t;
        }
        public static TweenerCore<Vector3> From(this TweenerCore<Vector3> t, float fromValue, bool setImmediately = true, bool isRelative = false)
            => t.From(new Vector3(fromValue, fromValue, fromValue), setImmediately, isRelative);
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (after completing it when complete is true). Null or dead tweens are ignored.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.DoComplete();
            DOTween.KillTween(t);
        }

        /// <summary>Goes back to the tween's start and pauses it; works on infinite loops too.</summary>
        public static void Rewind(this Tween t)
        {
            if (t != null && t.active) { t.Rewind(); t.playing = false; }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.playing) t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.playing) t.playing = true;
            return t;
        }

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.completed;
    }
}
