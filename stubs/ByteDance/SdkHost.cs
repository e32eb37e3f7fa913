// Stand-in for the ad/sign-in SDK's native side (ByteDance.Union): state, call log and answer queue; not the real SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// What the SDK's server/device would answer (set by tests or the host through EngineHost.Sdk*),
    /// the log of every SDK and native call, and the queue that delivers answers after the call
    /// returns: at the end of the current frame (EngineHost.OnLateFrame), or later when delayed.
    /// </summary>
    internal static class SdkHost
    {
        internal static bool realNameVerified;
        internal static bool adult;
        internal static bool noAdFill;
        internal static string realNameError;
        internal static readonly Dictionary<string, object> account = new Dictionary<string, object>();
        internal static readonly Dictionary<string, object> deviceInfo = new Dictionary<string, object>();
        internal static readonly List<string> calls = new List<string>();
        internal static Action<bool, string> abConfigListener;

        static readonly List<(int due, Action action)> s_Queue = new List<(int, Action)>();
        static int s_Tick;

        static SdkHost()
        {
            Hook();
        }

        static void Hook()
        {
            EngineHost.OnReset -= Reset;
            EngineHost.OnReset += Reset;
            EngineHost.OnLateFrame -= Pump;
            EngineHost.OnLateFrame += Pump;
        }

        internal static void Record(string call)
        {
            Hook();
            calls.Add(call);
            Debug.Log("[SDK] " + call);
        }

        /// <summary>Runs the answer after the call returns: this frame's end plus delayFrames frames.</summary>
        internal static void Post(Action action, int delayFrames = 0)
        {
            Hook();
            s_Queue.Add((s_Tick + 1 + delayFrames, action));
        }

        static void Pump()
        {
            s_Tick++;
            var due = s_Queue.FindAll(q => q.due <= s_Tick);
            s_Queue.RemoveAll(q => q.due <= s_Tick);
            foreach (var q in due)
            {
                // A callback that throws is logged, as the engine logs a script's exception.
                try { q.action(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Reset()
        {
            realNameVerified = adult = noAdFill = false;
            realNameError = null;
            account.Clear();
            deviceInfo.Clear();
            calls.Clear();
            abConfigListener = null;
            s_Queue.Clear();
            LGAbsRealName.GlobalAntiAddictionCallback = null;
            LGAbsFeedback.OnOpenSuccess = null;
            LGAbsFeedback.OnOpenFail = null;
            LGAbsFeedback.OnClose = null;
        }

        internal static string Text(object value) => value?.ToString() ?? string.Empty;
    }

    /// <summary>Lazily created service singletons, as the SDK exposes them.</summary>
    public class Singeton<T> where T : new()
    {
        static T s_Instance;

        public static T Instance => s_Instance ??= new T();
    }
}
