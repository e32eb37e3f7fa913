// Stand-in for Unity's UnityEngine.Resources (asset loading from JSON files); not the real engine.
//
// Asset format: <AppContext.BaseDirectory>/Resources/<path>.json, cached per path.
//  ScriptableObject:  {"type": "GrassConfig", "fields": { ... }}
//  GameObject tree:   node = {"name", "active", "tag", "layer", "pos": [x,y,z], "rot": [euler x,y,z], "scale": [x,y,z] (all local),
//                     "rect": {"size": [w,h], "pivot": [x,y]} (makes a RectTransform),
//                     "components": [{"type": "T", "enabled": true, "fields": {...}}], "children": [node...]}; all but "name" optional.
//  Field values: number/string/bool; enum by name or number; Vector2/3/4, Color (0..1), Color32 (0..255), Rect as arrays
//    (any struct: its constructor taking that many numbers); Quaternion as euler [x,y,z] (or [x,y,z,w]); nested [Serializable]
//    class/struct as an object of its fields; arrays and List<T> as arrays; null.
//  References: {"ref": "Child/Grandchild", "type": "T"} (path from this file's root, "" = root; no type = the GameObject);
//    {"asset": "Prefabs/X", "type": "T"} (another resource file); {"new": "Material", "fields": {...}} (a blank object of that type).
//  UnityEvent fields: {"calls": [{"target": <ref>, "method": "Name", "arg": value}]} (persistent listeners).
//  A key naming no serialized field sets the public settable property of that name instead.
//  Type names: short name, or full name when ambiguous; looked up across loaded assemblies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var root = LoadRoot(path);
            return root == null ? null : Pick(root, systemTypeInstance);
        }

        internal static void ResetAll() => s_cache.Clear();

        static Object Pick(Object root, Type t)
        {
            if (t == null || t.IsInstanceOfType(root)) return root;
            if (root is GameObject g)
            {
                if (typeof(Transform).IsAssignableFrom(t)) return t.IsInstanceOfType(g.transform) ? g.transform : null;
                if (typeof(Component).IsAssignableFrom(t) || t.IsInterface) return g.GetComponent(t);
            }
            if (root is Component c && t == typeof(GameObject)) return c.gameObject;
            return null;
        }

        sealed class Ctx { public GameObject root; public string path; }

        static Object LoadRoot(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (s_cache.TryGetValue(path, out var cached)) return cached;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (Exception e) { Debug.LogError($"Resources: '{path}' is not valid JSON: {e.Message}"); return null; }
            using (doc)
            {
                var el = doc.RootElement;
                var ctx = new Ctx { path = path };
                string shortName = Path.GetFileName(path);
                World.assetDepth++;
                try
                {
                    if (el.TryGetProperty("type", out var tp) && !el.TryGetProperty("components", out _))
                    {
                        var type = FindType(tp.GetString());
                        if (type == null) return null;
                        var so = (Object)Serial.New(type);
                        so.name = shortName;
                        // Cached before its fields are applied, so an "asset" reference to this
                        // same path inside them gets this object back instead of loading the file
                        // again.
                        s_cache[path] = so;
                        if (el.TryGetProperty("fields", out var f)) ApplyFields(so, f, ctx);
                        Messages.Call(so, "Awake", null);
                        Messages.Call(so, "OnEnable", null);
                        return so;
                    }
                    var pending = new List<(object, JsonElement)>();
                    ctx.root = BuildNode(el, null, pending, shortName);
                    // Fields are applied only after the whole tree exists and is cached, so a
                    // "ref" may name any node, later siblings included, and an "asset" reference
                    // back to this path returns this root.
                    s_cache[path] = ctx.root;
                    foreach (var (target, fields) in pending) ApplyFields(target, fields, ctx);
                    return ctx.root;
                }
                finally { World.assetDepth--; }
            }
        }

        static GameObject BuildNode(JsonElement n, Transform parent, List<(object, JsonElement)> pending, string defaultName)
        {
            var go = new GameObject(n.TryGetProperty("name", out var nm) ? nm.GetString() : defaultName);
            if (n.TryGetProperty("rect", out var rect))
            {
                var rt = World.MakeRect(go);
                if (rect.TryGetProperty("size", out var sz)) rt.m_sizeDelta = (Vector2)Convert(sz, typeof(Vector2), null, null);
                if (rect.TryGetProperty("pivot", out var pv)) rt.m_pivot = (Vector2)Convert(pv, typeof(Vector2), null, null);
            }
            var t = go.m_transform;
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            if (n.TryGetProperty("active", out var a)) go.m_active = a.GetBoolean();
            if (n.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (n.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (n.TryGetProperty("pos", out var pos)) t.m_localPosition = (Vector3)Convert(pos, typeof(Vector3), null, null);
            if (n.TryGetProperty("rot", out var rot)) t.m_localRotation = (Quaternion)Convert(rot, typeof(Quaternion), null, null);
            if (n.TryGetProperty("scale", out var sc)) t.m_localScale = (Vector3)Convert(sc, typeof(Vector3), null, null);
            if (n.TryGetProperty("components", out var comps))
            {
                var claimed = new HashSet<Component>();
                foreach (var ce in comps.EnumerateArray())
                {
                    var type = FindType(ce.GetProperty("type").GetString());
                    if (type == null) continue;
                    Component c = null;
                    if (typeof(Transform).IsAssignableFrom(type)) c = type == typeof(RectTransform) && !(go.m_transform is RectTransform) ? World.MakeRect(go) : go.m_transform;
                    else
                    {
                        // An unclaimed component of the exact type already on the object is
                        // reused, but each only once, so a second entry of that type adds another
                        // component.
                        foreach (var ex in go.components) if (ex.GetType() == type && !claimed.Contains(ex)) { c = ex; break; }
                        c ??= go.AddComponentInternal(type, false);
                    }
                    if (c == null) continue;
                    claimed.Add(c);
                    if (ce.TryGetProperty("enabled", out var en))
                    {
                        if (c is Behaviour b) b.m_enabled = en.GetBoolean();
                        else c.GetType().GetProperty("enabled")?.SetValue(c, en.GetBoolean());
                    }
                    if (ce.TryGetProperty("fields", out var f)) pending.Add((c, f));
                }
            }
            if (n.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray()) BuildNode(ch, go.m_transform, pending, "GameObject");
            return go;
        }

        static void ApplyFields(object target, JsonElement fields, Ctx ctx)
        {
            var type = target.GetType();
            foreach (var p in fields.EnumerateObject())
            {
                var f = Serial.Field(type, p.Name);
                try
                {
                    // The current value goes to Convert so a reference-type nested object or a
                    // UnityEvent is filled in place rather than replaced.
                    if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, ctx, f.GetValue(target))); continue; }
                    var prop = Prop(type, p.Name);
                    if (prop != null && prop.CanWrite)
                    {
                        var existing = prop.CanRead ? prop.GetValue(target) : null;
                        prop.SetValue(target, Convert(p.Value, prop.PropertyType, ctx, existing));
                        continue;
                    }
                    if (prop != null && prop.CanRead && typeof(UnityEventBase).IsAssignableFrom(prop.PropertyType))
                    {
                        Convert(p.Value, prop.PropertyType, ctx, prop.GetValue(target));
                        continue;
                    }
                    Debug.LogWarning($"Resources '{ctx?.path}': {type.Name} has no serialized field or settable property '{p.Name}'.");
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Debug.LogError($"Resources '{ctx?.path}': can't set {type.Name}.{p.Name}: {e.InnerException?.Message ?? e.Message}");
                }
            }
        }

        // Most derived public instance property of that name (a `new` property hides the base one).
        static PropertyInfo Prop(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (p.Name == name && p.GetIndexParameters().Length == 0) return p;
            return null;
        }

        static object Convert(JsonElement e, Type t, Ctx ctx, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Ref(e, t, ctx);
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
                return e.ValueKind == JsonValueKind.String
                    ? System.Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture)
                    : System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                var ev = existing as UnityEventBase ?? (UnityEventBase)Serial.New(t);
                if (e.TryGetProperty("calls", out var calls))
                    foreach (var c in calls.EnumerateArray())
                    {
                        var pc = new PersistentCall { target = (Object)Ref(c.GetProperty("target"), typeof(Object), ctx), method = c.GetProperty("method").GetString() };
                        if (c.TryGetProperty("arg", out var arg)) { pc.hasArg = true; pc.arg = Loose(arg, ctx); }
                        ev.persistentCalls.Add(pc);
                    }
                return ev;
            }
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var arr = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (var x in e.EnumerateArray()) arr.SetValue(Convert(x, et, ctx, null), i++);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray()) list.Add(Convert(x, et, ctx, null));
                return list;
            }
            if (e.ValueKind == JsonValueKind.Array)
            {
                var nums = new List<double>();
                foreach (var x in e.EnumerateArray()) nums.Add(x.GetDouble());
                if (t == typeof(Quaternion))
                    return nums.Count == 4 ? new Quaternion((float)nums[0], (float)nums[1], (float)nums[2], (float)nums[3])
                        : Quaternion.Euler((float)nums[0], (float)nums[1], nums.Count > 2 ? (float)nums[2] : 0f);
                // Uses the first constructor found whose parameter count equals the number count
                // and whose parameters are all primitive, converting each number to its
                // parameter's type.
                foreach (var ctor in t.GetConstructors())
                {
                    var ps = ctor.GetParameters();
                    if (ps.Length != nums.Count || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive)) continue;
                    var args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++) args[i] = System.Convert.ChangeType(nums[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                    return ctor.Invoke(args);
                }
                throw new FormatException($"no constructor of {t.Name} takes {nums.Count} numbers");
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                var obj = existing != null && !t.IsValueType ? existing : Serial.New(t);
                ApplyFields(obj, e, ctx);
                return obj;
            }
            return JsonSerializer.Deserialize(e.GetRawText(), t);
        }

        // A persistent call's fixed argument: Object reference, number (double), string or bool.
        static object Loose(JsonElement e, Ctx ctx) => e.ValueKind switch
        {
            JsonValueKind.Number => e.GetDouble(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            JsonValueKind.Object => Ref(e, typeof(Object), ctx),
            _ => null
        };

        static object Ref(JsonElement e, Type t, Ctx ctx)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (e.ValueKind != JsonValueKind.Object) throw new FormatException($"expected a reference object for {t.Name}");
            string typeName = e.TryGetProperty("type", out var tn) ? tn.GetString() : null;
            Object found;
            if (e.TryGetProperty("ref", out var r))
            {
                var path = r.GetString();
                var tr = string.IsNullOrEmpty(path) ? ctx.root.m_transform : ctx.root.m_transform.Find(path);
                if (tr == null) { Debug.LogWarning($"Resources '{ctx.path}': no object at '{path}'."); return null; }
                found = tr.gameObject;
            }
            else if (e.TryGetProperty("asset", out var a))
            {
                found = LoadRoot(a.GetString());
                if (found == null) { Debug.LogWarning($"Resources '{ctx?.path}': asset '{a.GetString()}' not found."); return null; }
            }
            else if (e.TryGetProperty("new", out var nw))
            {
                var type = FindType(nw.GetString());
                if (type == null) return null;
                var o = (Object)NewAsset(type);
                o.name = nw.GetString();
                if (e.TryGetProperty("fields", out var f)) ApplyFields(o, f, ctx);
                return o;
            }
            else throw new FormatException("reference needs 'ref', 'asset' or 'new'");
            // The optional "type" narrows first and logs when nothing matches; Pick then narrows
            // to the field's own type, where a mismatch gives null without a warning.
            if (typeName != null && typeName != "GameObject")
            {
                var type = FindType(typeName);
                if (type == null) return null;
                found = Pick(found, type);
                if (found == null) { Debug.LogWarning($"Resources '{ctx?.path}': no {typeName} at {e.GetRawText()}."); return null; }
            }
            return Pick(found, t);
        }

        static object NewAsset(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return Serial.New(type);
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            // Without a parameterless constructor, each constructor is tried with zeros for value
            // types and null otherwise, skipping any that throws; if all throw, Serial.New makes
            // it.
            foreach (var c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var ps = c.GetParameters();
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                try { return c.Invoke(args); } catch (TargetInvocationException) { }
            }
            return Serial.New(type);
        }

        internal static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out var t)) return t;
            var hits = new List<Type>();
            foreach (var a in EngineHost.GameAssemblies())
                foreach (var x in EngineHost.SafeTypes(a))
                    if (x.FullName == name) { hits.Clear(); hits.Add(x); goto done; }
                    else if (x.Name == name && !x.IsGenericTypeDefinition) hits.Add(x);
            done:
            if (hits.Count == 0) { Debug.LogError($"Resources: unknown type '{name}'."); return null; }
            if (hits.Count > 1)
            {
                var objs = hits.FindAll(h => typeof(Object).IsAssignableFrom(h));
                if (objs.Count >= 1) hits = objs;
                if (hits.Count > 1) Debug.LogWarning($"Resources: type name '{name}' is ambiguous; using {hits[0].FullName} (write the full name).");
            }
            return s_types[name] = hits[0];
        }
    }
}
