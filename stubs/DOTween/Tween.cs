// Stand-in for the DOTween tweening library (DG.Tweening: Tween, TweenerCore, Sequence, DOTween, DOVirtual); not the real library.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only Restart and Yoyo exist in this stub; DOTween also has Incremental, which adds the
    /// start-to-end difference again on each loop.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// This stub has only Fast and FastBeyond360; DOTween also has WorldAxisAdd and LocalAxisAdd,
    /// which add the given rotation to the current one.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>
    /// Base of tweens. Timeline: delay, then duration x loops; Render(e) shows the state e seconds after the delay.
    /// Autoplays; start values are taken when the delay has passed (first update).
    /// </summary>
    public abstract class Tween
    {
        public TweenCallback onComplete;
        public object target;
        public bool isRelative;
        internal float duration, delay, delayElapsed, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = DOTween.defaultEaseType;
        internal float overshoot = 1.70158f;
        internal bool ignoreTimeScale, playing = true, active = true, started, completed;
        internal Sequence sequenceParent;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal void Startup()
        {
            if (started) return;
            started = true;
            Setup();
        }

        // Takes the start values.
        internal abstract void Setup();
        // Shows the state at local time (0..duration) of loop loopIdx, time already reversed for yoyo.
        internal abstract void Apply(float time, int loopIdx);

        internal void Render(float e)
        {
            Startup();
            elapsed = e;
            if (e >= FullDuration || (duration <= 0f && loops < 0))
            {
                int last = loops < 0 ? 0 : Math.Max(loops - 1, 0);
                if (loops > 0) completedLoops = loops;
                Show(duration, last);
                if (!completed && loops >= 0)
                {
                    completed = true;
                    onComplete?.Invoke();
                }
                return;
            }
            int idx = duration > 0f ? (int)(e / duration) : 0;
            for (; completedLoops < idx; completedLoops++)
            {
                OnLoop();
            }
            completedLoops = idx;
            Show(e - idx * duration, idx);
        }

        internal virtual void OnLoop() { }

        internal void Show(float local, int loopIdx)
        {
            bool back = loopType == LoopType.Yoyo && loopIdx % 2 == 1;
            Apply(back ? duration - local : local, loopIdx);
        }

        // Goes to the end (Yoyo infinite loops: back to the start) and calls onComplete once.
        internal void DoComplete()
        {
            if (!active || completed) return;
            if (loops >= 0) { delayElapsed = delay; Render(FullDuration); return; }
            Startup();
            if (loopType == LoopType.Yoyo) Show(0f, 0); else Show(duration, completedLoops);
            completed = true;
            onComplete?.Invoke();
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
        }

        internal void Rewind()
        {
            delayElapsed = 0f;
            completed = false;
            completedLoops = 0;
            elapsed = 0f;
            if (started) Show(0f, 0);
        }

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        readonly List<Item> m_Items = new List<Item>();
        float m_LastAppendAt;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { m_LastAppendAt = duration; return Insert(duration, t); }
        public Sequence Join(Tween t) => Insert(m_LastAppendAt, t);
        public Sequence Insert(float atPosition, Tween t)
        {
            if (!Adopt(t)) return this;
            Add(new Item { at = atPosition, tween = t });
            duration = Mathf.Max(duration, atPosition + ChildDuration(t));
            return this;
        }
        public Sequence AppendInterval(float interval) { m_LastAppendAt = duration; duration += Mathf.Max(0f, interval); return this; }
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Item { at = atPosition, callback = callback });
            duration = Mathf.Max(duration, atPosition);
            return this;
        }

        void Add(Item item)
        {
            int i = m_Items.Count;
            while (i > 0 && m_Items[i - 1].at > item.at) i--;
            m_Items.Insert(i, item);
        }

        bool Adopt(Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null || t == this) return false;
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            return true;
        }

        static float ChildDuration(Tween t) => t.delay + t.FullDuration;

        internal override void Setup() { }

        internal override void OnLoop()
        {
            foreach (var i in m_Items)
            {
                i.done = false;
                if (i.tween != null) i.tween.Rewind();
            }
        }

        /// <summary>
        /// The sequence's own ease is never applied in this stub, so SetEase on a Sequence changes
        /// nothing; DOTween eases the whole sequence timeline.
        /// </summary>
        internal override void Apply(float time, int loopIdx)
        {
            foreach (var i in m_Items.ToArray())
            {
                if (!active) return;
                if (i.done || time < i.at) continue;
                if (i.callback != null) { i.done = true; i.callback(); continue; }
                var t = i.tween;
                if (t.TargetDestroyed) t.DoKill();
                if (!t.active) { i.done = true; continue; }
                float local = time - i.at - t.delay;
                if (local < 0f) continue;
                t.Render(Mathf.Min(local, t.FullDuration));
                if (t.completed) i.done = true;
            }
        }

        internal void KillChildren()
        {
            foreach (var i in m_Items) i.tween?.DoKill();
        }
    }

    /// <summary>Global settings and the tween list, advanced once per frame after LateUpdate.</summary>
    public static class DOTween
    {
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            Hook();
            s_Tweens.Add(t);
            return t;
        }

        static void Hook()
        {
            EngineHost.OnLateFrame -= Update;
            EngineHost.OnLateFrame += Update;
            EngineHost.OnReset -= Clear;
            EngineHost.OnReset += Clear;
        }

        static void Clear()
        {
            s_Tweens.Clear();
            timeScale = 1f;
        }

        /// <summary>
        /// This stub advances tweens once per frame after LateUpdate; DOTween's default update type
        /// advances them during Update, so the timing differs within a frame.
        /// </summary>
        static void Update()
        {
            if (s_Tweens.Count == 0) return;
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.active || !t.playing || t.sequenceParent != null) continue;
                if (t.TargetDestroyed) { KillTween(t); continue; }
                float dt = (t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale;
                if (t.delayElapsed < t.delay)
                {
                    t.delayElapsed += dt;
                    if (t.delayElapsed < t.delay) continue;
                    dt = t.delayElapsed - t.delay;
                    t.delayElapsed = t.delay;
                }
                try
                {
                    if (t.active && !t.completed) t.Render(t.elapsed + dt);
                    if (t.active && t.completed) KillTween(t);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a failing tween or callback is logged and killed.
                    Debug.LogException(e);
                    KillTween(t);
                }
            }
            s_Tweens.RemoveAll(x => !x.active);
        }

        internal static void KillTween(Tween t)
        {
            if (t is Sequence s) s.KillChildren();
            t.DoKill();
        }

        internal static IEnumerable<Tween> Active()
        {
            foreach (var t in s_Tweens.ToArray()) if (t.active && t.sequenceParent == null) yield return t;
        }

        public static Sequence Sequence() => Add(new Sequence());

        static int ForEach(Func<Tween, bool> match, Action<Tween> act)
        {
            int n = 0;
            foreach (var t in Active()) if (match(t)) { act(t); n++; }
            return n;
        }

        public static int PauseAll() => ForEach(t => t.playing, t => t.Pause());
        /// <summary>Kills the tweens whose target is targetOrId.</summary>
        public static int Kill(object targetOrId, bool complete = false)
            => ForEach(t => Equals(t.target, targetOrId), t => t.Kill(complete));
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds (unscaled time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.onComplete = callback;
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Value arithmetic for the tweened types.
    internal interface IMath<T> { T Add(T a, T b); T Sub(T a, T b); T Mul(T a, float f); }

    internal sealed class ValueMath : IMath<float>, IMath<Vector3>, IMath<Color>
    {
        public float Add(float a, float b) => a + b;
        public float Sub(float a, float b) => a - b;
        public float Mul(float a, float f) => a * f;
        public Vector3 Add(Vector3 a, Vector3 b) => a + b;
        public Vector3 Sub(Vector3 a, Vector3 b) => a - b;
        public Vector3 Mul(Vector3 a, float f) => a * f;
        public Color Add(Color a, Color b) => a + b;
        public Color Sub(Color a, Color b) => a - b;
        public Color Mul(Color a, float f) => a * f;
        internal static readonly ValueMath Instance = new ValueMath();
    }

    /// <summary>Tweens a value from its start to endValue through getter/setter (or a custom evaluator).</summary>
    public class TweenerCore<T> : Tween
    {
        /// <summary>
        /// This stub has arithmetic only for float, Vector3 and Color, so any other T leaves M
        /// null; DOTween's plugins also tween types such as Vector2, Quaternion and strings.
        /// </summary>
        static readonly IMath<T> M = ValueMath.Instance as IMath<T>;
        internal readonly DOGetter<T> getter;
        internal readonly DOSetter<T> setter;
        public T startValue, endValue;
        internal bool hasStart;
        // Custom value at eased progress (jump, punch, shake); start values are in startValue.
        internal Func<float, T> evaluate;
        // Called once the start value is known (e.g. shortest-way rotation).
        internal Action<TweenerCore<T>> onSetup;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Mathf.Max(0f, duration);
        }

        internal void SetFrom(T from, bool setImmediately, bool relative = false)
        {
            startValue = relative ? M.Add(getter(), from) : from;
            hasStart = true;
            if (setImmediately) setter(startValue);
        }

        internal override void Setup()
        {
            if (!hasStart)
            {
                startValue = getter();
                if (isRelative && evaluate == null) endValue = M.Add(startValue, endValue);
            }
            hasStart = true;
            onSetup?.Invoke(this);
        }

        internal override void Apply(float time, int loopIdx)
        {
            float e = EaseCalc.Evaluate(ease, duration > 0f ? time / duration : 1f, overshoot);
            if (evaluate != null) { setter(evaluate(e)); return; }
            setter(M.Add(startValue, M.Mul(M.Sub(endValue, startValue), e)));
        }
    }
}
