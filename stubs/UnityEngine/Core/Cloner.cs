// Stand-in for Unity's Object.Instantiate cloning and serialized-field rules (engine core); not the real engine.
#pragma warning disable SYSLIB0050 // NotSerialized/Serializable flags mirror Unity's serialization rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace UnityEngine
{
    // Serialized fields = public or [SerializeField] instance fields (base classes too), not [NonSerialized]/readonly/const,
    // of a serializable type. The same rule holds for the stand-ins' own components (assembly Stubs).
    internal static class Serial
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        internal static FieldInfo Field(Type type, string name)
        {
            var fs = Fields(type);
            for (int i = fs.Length - 1; i >= 0; i--) if (fs[i].Name == name) return fs[i];
            foreach (var f in fs)
                foreach (FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                    if (a.oldName == name) return f;
            return null;
        }

        internal static bool IsSerializable(Type t)
        {
            // Any struct passes here, even one without [Serializable], where Unity serializes only
            // custom structs that carry it; CloneValue then copies such a struct as a whole value.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return !t.IsPointer && Nullable.GetUnderlyingType(t) == null;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
            if (t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System")) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Copies serialized fields src -> dst (same type), deep for nested classes/arrays/lists, Object refs through remap.
        internal static void CopyFields(object src, object dst, Func<Object, Object> remap, int depth = 0)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, remap, f.GetValue(dst), depth));
        }

        static object CloneValue(object v, Type type, Func<Object, Object> remap, object existing, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return remap(o);
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is UnityEventBase ev)
            {
                var dst = existing as UnityEventBase ?? (UnityEventBase)New(t);
                dst.persistentCalls = new List<PersistentCall>();
                foreach (var p in ev.persistentCalls) dst.persistentCalls.Add(p.Copy(remap));
                return dst;
            }
            if (depth > 10) return null;
            if (v is Array a)
            {
                var et = t.GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), et, remap, null, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var et = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CloneValue(e, et, remap, null, depth + 1));
                return nl;
            }
            if (t.IsValueType && t.Assembly != typeof(Serial).Assembly && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsPrimitive)
            {
                var boxed = New(t);
                CopyFields(v, boxed, remap, depth + 1);
                return boxed;
            }
            if (t.IsValueType) return v;
            var n = New(t);
            CopyFields(v, n, remap, depth + 1);
            return n;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy;
                if (original is ScriptableObject)
                {
                    copy = (Object)Serial.New(original.GetType());
                    Serial.CopyFields(original, copy, x => x);
                    copy.name = original.name + "(Clone)";
                    Messages.Call(copy, "Awake", null);
                    Messages.Call(copy, "OnEnable", null);
                }
                else
                {
                    copy = original.CloneAsset();
                    copy.name = original.name + "(Clone)";
                }
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            World.holdDepth++;
            try
            {
                root = CloneTree(srcGo.m_transform, null, map);
                root.name = srcGo.name + "(Clone)";
                var rt = root.m_transform;
                if (parent == null || worldStays)
                {
                    rt.m_localPosition = srcGo.m_transform.position;
                    rt.m_localRotation = srcGo.m_transform.rotation;
                }
                if (parent != null) rt.SetParent(parent, worldStays);
                if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
                Func<Object, Object> remap = x => x != null && map.TryGetValue(x, out var y) ? y : x;
                foreach (var kv in map)
                    if (kv.Key is Component c && !(c is Transform)) Serial.CopyFields(c, kv.Value, remap);
            }
            finally { World.holdDepth--; }
            if (World.holdDepth == 0) World.ActivateTree(root);
            return map[original];
        }

        static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            var sg = src.m_go;
            var g = new GameObject(sg.name);
            if (src is RectTransform srt)
            {
                var drt = World.MakeRect(g);
                // Only size delta and pivot carry over; Unity's clone also keeps the
                // RectTransform's anchors.
                drt.m_sizeDelta = srt.m_sizeDelta; drt.m_pivot = srt.m_pivot;
            }
            var t = g.m_transform;
            g.m_active = sg.m_active; g.tag = sg.tag; g.layer = sg.layer; g.hideFlags = sg.hideFlags;
            t.m_localPosition = src.m_localPosition; t.m_localRotation = src.m_localRotation; t.m_localScale = src.m_localScale;
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            map[sg] = g; map[src] = t;
            foreach (var c in sg.components)
            {
                if (c is Transform) continue;
                var d = World.CreateComponent(c.GetType(), g);
                if (c is Behaviour b) ((Behaviour)d).m_enabled = b.m_enabled;
                map[c] = d;
            }
            foreach (var ch in src.m_children) CloneTree(ch, t, map);
            return g;
        }
    }
}
