// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction); not the real engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // A listener set up in an asset: method (any access level) on a target object, with an optional fixed argument.
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string method;
        public object arg;
        public bool hasArg;

        internal void Invoke(object[] eventArgs)
        {
            if (target == null) return;
            object[] args = hasArg ? new[] { arg } : eventArgs;
            var t = target.GetType();
            MethodInfo best = null;
            for (var bt = t; bt != null && best == null; bt = bt.BaseType)
                foreach (var m in bt.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == args.Length) { best = m; break; }
                    if (n == 0 && best == null) best = m;
                }
            if (best == null) { Debug.LogError($"UnityEvent: method '{method}' not found on {target}"); return; }
            var ps = best.GetParameters();
            var callArgs = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) callArgs[i] = Convert(args[i], ps[i].ParameterType);
            try { best.Invoke(best.IsStatic ? null : target, callArgs); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        }

        static object Convert(object v, Type to)
        {
            if (v == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(v)) return v;
            if (to.IsEnum) return v is string s ? Enum.Parse(to, s) : Enum.ToObject(to, v);
            if (to == typeof(string)) return v.ToString();
            return System.Convert.ChangeType(v, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal PersistentCall Copy(Func<Object, Object> remap) => new PersistentCall { target = remap(target), method = method, arg = arg is Object o ? remap(o) : arg, hasArg = hasArg };
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        internal void AddDelegate(Delegate d) { if (d != null) listeners.Add(d); }
        internal void RemoveDelegate(Delegate d)
        {
            // Only the last matching listener is removed in this stub, whereas Unity's
            // RemoveListener removes every added listener with the same target and method.
            int i = listeners.LastIndexOf(d);
            if (i >= 0) listeners.RemoveAt(i);
        }

        internal void InvokeAll(object[] args, Action<Delegate> call)
        {
            foreach (var p in persistentCalls.ToArray()) p.Invoke(args);
            foreach (var d in listeners.ToArray()) call(d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke() => InvokeAll(Array.Empty<object>(), d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1));
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll(new object[] { arg0, arg1, arg2 }, d => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2));
    }
}
