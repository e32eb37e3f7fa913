using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace DORLABEX.Threading
{
    /// <summary>
    /// Runs actions on the main thread: any thread may queue, and one dispatcher object (made on
    /// the first call from the main thread, kept across scenes) runs them in its Update, in queue
    /// order. Delays are in unscaled seconds, so a stopped time scale does not hold them.
    /// </summary>
    public class ThreadHelper : MonoBehaviour
    {
        private struct Delayed
        {
            public Action action;
            public float dueTime;
        }

        private static readonly object _lock = new object();
        private static readonly List<Action> _queue = new List<Action>();
        private static readonly List<Delayed> _delayed = new List<Delayed>();
        private static ThreadHelper _dispatcher;
        private static int _mainThreadId;

        private readonly List<Action> _running = new List<Action>();

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void PinMainThread()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public static void QueueOnMainThread(Action action)
        {
            QueueOnMainThread(action, 0f);
        }

        public static void QueueOnMainThread(Action action, float delaySeconds)
        {
            if (action == null)
            {
                return;
            }
            lock (_lock)
            {
                if (delaySeconds > 0f)
                {
                    // The delay starts when the dispatcher first sees the entry (main thread clock).
                    _delayed.Add(new Delayed { action = action, dueTime = -delaySeconds });
                }
                else
                {
                    _queue.Add(action);
                }
            }
            EnsureDispatcher();
        }

        /// <summary>
        /// The main thread is pinned at startup, or else by the first call.
        /// </summary>
        private static void EnsureDispatcher()
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            if (_mainThreadId != 0 && _mainThreadId != threadId)
            {
                return;
            }
            _mainThreadId = threadId;
            if (_dispatcher == null)
            {
                var go = new GameObject("<<ThreadHelper>>");
                DontDestroyOnLoad(go);
                _dispatcher = go.AddComponent<ThreadHelper>();
            }
        }

        private void Update()
        {
            var now = Time.unscaledTime;
            lock (_lock)
            {
                for (var i = 0; i < _delayed.Count; i++)
                {
                    var d = _delayed[i];
                    if (d.dueTime < 0f)
                    {
                        d.dueTime = now - d.dueTime;
                        _delayed[i] = d;
                    }
                    else if (d.dueTime <= now)
                    {
                        _queue.Add(d.action);
                        _delayed.RemoveAt(i--);
                    }
                }
                _running.AddRange(_queue);
                _queue.Clear();
            }
            foreach (var action in _running)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            _running.Clear();
        }
    }
}
