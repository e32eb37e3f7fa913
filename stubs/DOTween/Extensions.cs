// Stand-in for DOTween's chaining and control extensions (DG.Tweening TweenSettingsExtensions, TweenExtensions); not the real library.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { if (t != null) { t.ease = ease; t.overshoot = overshoot; } return t; }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { if (t != null) { t.ease = ease; t.overshoot = amplitude; t.period = period; } return t; }
        /// <summary>-1 loops forever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.SetLoops(loops); t.loopType = loopType; } return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null) t.isRelative = isRelative; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = Mathf.Max(0f, delay); return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        /// <summary>isIndependentUpdate: advance on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.ignoreTimeScale = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween => t.SetUpdate(isIndependentUpdate);
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }

        /// <summary>Tweens from the given end value to the current one (the target jumps there now).</summary>
        public static T From<T>(this T t) where T : Tweener => t.From(true, false);
        public static T From<T>(this T t, bool isRelative) where T : Tweener => t.From(true, isRelative);
        public static T From<T>(this T t, bool setImmediately, bool isRelative) where T : Tweener { t?.FromCurrent(setImmediately, isRelative); return t; }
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
            DOTween.KillTween(t, false);
        }

        public static void Complete(this Tween t)
        {
            if (t == null || !t.active) return;
            t.DoComplete();
            if (t.autoKill) DOTween.KillTween(t, false);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.playing) { t.playing = false; t.onPause?.Invoke(); }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.playing) { t.playing = true; t.onPlay?.Invoke(); }
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            t.Rewind();
            if (!includeDelay) t.delayElapsed = t.delay;
            t.Play();
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.completed;
        public static bool IsComplete(this Tween t) => t != null && t.active && t.completed;
        public static float Duration(this Tween t, bool includeLoops = true) => t == null ? 0f : includeLoops ? t.FullDuration : t.duration;
    }
}
