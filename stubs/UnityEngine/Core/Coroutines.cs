// Stand-in for Unity's coroutine types (Coroutine, WaitForSeconds ... CustomYieldInstruction); not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_until) return true;
                m_until = -1f;
                return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind;          // 0 next frame, 1 scaled time, 2 end of frame, 3 fixed, 4 coroutine, 5 custom
        internal float until;
        internal Coroutine waitOn;
        internal IEnumerator custom;
        internal int readyFrame;

        internal Coroutine() { }

        internal void Stop()
        {
            if (done) return;
            done = true;
            owner?.m_coroutines?.Remove(this);
        }
    }

    // Runs coroutines; called by the player loop.
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, root = routine, methodName = method };
            c.stack.Push(routine);
            (owner.m_coroutines ??= new List<Coroutine>()).Add(c);
            all.Add(c);
            Step(c);
            return c;
        }

        // Advances the coroutine until it yields something to wait on, or ends.
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner == null || c.owner.m_destroyed) { c.Stop(); return; }
                var it = c.stack.Peek();
                bool more;
                try { more = it.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                var y = it.Current;
                c.readyFrame = Time.frameCount + 1;
                switch (y)
                {
                    case null: c.kind = 0; return;
                    case WaitForSeconds w: c.kind = 1; c.until = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.kind = 2; return;
                    case WaitForFixedUpdate _: c.kind = 3; return;
                    case Coroutine other:
                        if (other.done) continue;
                        c.kind = 4; c.waitOn = other; return;
                    case CustomYieldInstruction cy:
                        if (!cy.keepWaiting) continue;
                        c.kind = 5; c.custom = cy; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.kind = 0; return;
                }
            }
        }

        // phase: 0 = after Update, 2 = end of frame, 3 = after a fixed step.
        internal static void Run(int phase)
        {
            int n = all.Count;
            for (int i = 0; i < n && i < all.Count; i++)
            {
                var c = all[i];
                if (c.done) continue;
                bool ready;
                switch (c.kind)
                {
                    case 0: ready = phase == 0 && Time.frameCount >= c.readyFrame; break;
                    case 1: ready = phase == 0 && Time.frameCount >= c.readyFrame && Time.time >= c.until; break;
                    case 2: ready = phase == 2; break;
                    case 3: ready = phase == 3; break;
                    case 4: ready = phase == 0 && c.waitOn.done; break;
                    default: ready = phase == 0 && Time.frameCount >= c.readyFrame && !((CustomYieldInstruction)c.custom).keepWaiting; break;
                }
                if (ready) Step(c);
            }
            all.RemoveAll(c => c.done);
        }
    }
}
