// Stand-in for Unity's coroutine types (Coroutine, YieldInstruction, WaitForSeconds); not the real engine.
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

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind;          // 0 next frame, 1 scaled time, 4 coroutine
        internal float until;
        internal Coroutine waitOn;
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

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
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
                    case Coroutine other:
                        if (other.done) continue;
                        c.kind = 4; c.waitOn = other; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    // Any other yielded value waits one frame here, so a yield instruction with
                    // its own timing in Unity, such as WaitForEndOfFrame or WaitForFixedUpdate,
                    // also just resumes after the next Update.
                    default: c.kind = 0; return;
                }
            }
        }

        // phase: 0 = after Update.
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
                    default: ready = phase == 0 && c.waitOn.done; break;
                }
                if (ready) Step(c);
            }
            all.RemoveAll(c => c.done);
        }
    }
}
