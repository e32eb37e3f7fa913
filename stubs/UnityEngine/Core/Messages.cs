// Stand-in for Unity's script message dispatch (Awake, Update, SendMessage ... found by name); not the real engine.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal delegate object Invoker(object target, object arg);

    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), Invoker> s_cache = new Dictionary<(Type, string, int), Invoker>();

        // Finds a method by name (any access level, base types too) taking no parameter (argCount 0) or one (argCount 1), compiled once.
        internal static Invoker Get(Type type, string name, int argCount)
        {
            if (s_cache.TryGetValue((type, name, argCount), out var inv)) return inv;
            MethodInfo mi = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { mi = m; break; }
                if (mi != null) break;
            }
            if (mi != null)
            {
                var target = Expression.Parameter(typeof(object), "t");
                var arg = Expression.Parameter(typeof(object), "a");
                var args = argCount == 0 ? Array.Empty<Expression>() : new Expression[] { ArgExpr(arg, mi.GetParameters()[0].ParameterType) };
                Expression call = Expression.Call(Expression.Convert(target, mi.DeclaringType), mi, args);
                call = mi.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : Expression.Convert(call, typeof(object));
                inv = Expression.Lambda<Invoker>(call, target, arg).Compile();
            }
            s_cache[(type, name, argCount)] = inv;
            return inv;
        }

        static Expression ArgExpr(ParameterExpression arg, Type pt)
        {
            if (!pt.IsValueType) return Expression.Convert(arg, pt);
            // null or mismatched value -> default(pt)
            return Expression.Condition(Expression.TypeIs(arg, pt), Expression.Convert(arg, pt), Expression.Default(pt));
        }


        // Calls a message on one object; arg picks the one-parameter form first when given. Returns the method's result.
        internal static object Call(object target, string name, object arg)
        {
            var t = target.GetType();
            var inv = arg != null ? Get(t, name, 1) ?? Get(t, name, 0) : Get(t, name, 0) ?? Get(t, name, 1);
            return inv?.Invoke(target, arg);
        }

        // Unity-style message: call, log exceptions, go on.
        internal static void Safe(Invoker inv, object target, object arg = null)
        {
            try { inv(target, arg); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Sends a message to every MonoBehaviour of the object; true if any had the method.
        internal static bool Send(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                var t = c.GetType();
                var inv = arg != null ? Get(t, name, 1) ?? Get(t, name, 0) : Get(t, name, 0) ?? Get(t, name, 1);
                if (inv == null) continue;
                any = true;
                Safe(inv, c, arg);
            }
            return any;
        }
    }
}
