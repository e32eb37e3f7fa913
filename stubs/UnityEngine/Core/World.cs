// Stand-in for Unity's object registry and script lifecycle (engine core internals); not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name; public int buildIndex;
    }

    internal static class World
    {
        internal const int DontDestroyHandle = 1, DefaultScene = 2;
        // Creation-ordered registries; destroyed entries are skipped and compacted at the end of a frame.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
        static int s_dead;
        internal static readonly Dictionary<int, SceneData> scenes = new Dictionary<int, SceneData>();
        internal static int activeScene, nextScene;
        internal static int holdDepth;   // > 0: scene build / cloning running, no messages yet
        internal static int assetDepth;  // > 0: new objects are assets (no scene)

        internal static readonly List<(MonoBehaviour mb, Invoker inv)> fixedList = new(), updateList = new(), lateList = new();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<(float time, Object obj)> delayedDestroys = new List<(float, Object)>();
        internal static bool needCompact;

        sealed class InvokeEntry { public MonoBehaviour mb; public string name; public float time, repeat; public bool dead; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        static World() => ResetAll();

        internal static void ResetAll()
        {
            foreach (var go in objects) { go.m_destroyed = true; foreach (var c in go.components) c.m_destroyed = true; }
            objects.Clear(); byType.Clear(); scenes.Clear(); s_dead = 0;
            fixedList.Clear(); updateList.Clear(); lateList.Clear(); pendingStart.Clear();
            pendingDestroys.Clear(); delayedDestroys.Clear(); invokes.Clear();
            Coroutines.all.Clear();
            holdDepth = assetDepth = 0;
            scenes[DontDestroyHandle] = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
            activeScene = DefaultScene; nextScene = 3;
            scenes[DefaultScene] = new SceneData { name = "Untitled", buildIndex = -1 };
        }

        internal static SceneData SceneInfo(int handle) => scenes.TryGetValue(handle, out var s) ? s : new SceneData { name = "", buildIndex = -1 };
        internal static int NewObjectSceneHandle() => assetDepth > 0 ? 0 : activeScene;
        internal static void MoveToScene(GameObject root, int handle) => root.sceneHandle = handle;

        // ---------- registry ----------
        internal static void Register(GameObject go) => objects.Add(go);

        internal static Component CreateComponent(Type type, GameObject go)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException($"'{type.Name}' is not a component type.");
            Component.s_constructing = go;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.s_constructing = null; }
            c.m_go = go;
            go.components.Add(c);
            AddByType(c);
            return c;
        }

        static void Unregister(Component c)
        {
            c.m_destroyed = true;
            s_dead++;
        }

        internal static bool InScene(GameObject go) => go.m_transform.root.m_go.sceneHandle != 0;
        // Not destroyed, in a loaded scene (not an asset) and active in the hierarchy.
        internal static bool IsLive(GameObject go) => !go.m_destroyed && InScene(go) && go.activeInHierarchy;

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) { var go = objects[i]; if (!go.m_destroyed && InScene(go)) yield return go; }
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
            {
                foreach (var go in LiveObjects()) if (includeInactive || go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (var kv in byType.ToArrayKeys())
                if (type.IsAssignableFrom(kv))
                    foreach (var c in new List<Component>(byType[kv]))
                        if (!c.m_destroyed && InScene(c.m_go) && (includeInactive || c.m_go.activeInHierarchy)) yield return c;
        }
        static Type[] ToArrayKeys(this Dictionary<Type, List<Component>> d) { var a = new Type[d.Count]; d.Keys.CopyTo(a, 0); return a; }

        static void AddByType(Component c)
        {
            if (!byType.TryGetValue(c.GetType(), out var list)) byType[c.GetType()] = list = new List<Component>();
            list.Add(c);
        }

        internal static List<GameObject> Roots(int handle)
        {
            var l = new List<GameObject>();
            // Roots are listed in the order the objects were created, whereas Unity lists a
            // scene's root objects in Hierarchy order, which changing a root's sibling index can
            // reorder.
            foreach (var go in objects) if (!go.m_destroyed && go.m_transform.m_parent == null && go.sceneHandle == handle) l.Add(go);
            return l;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            var stack = new Stack<Transform>();
            stack.Push(go.m_transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.m_go;
                for (int i = t.m_children.Count - 1; i >= 0; i--) stack.Push(t.m_children[i]);
            }
        }

        // Swaps a GameObject's plain Transform for a RectTransform (Unity does this when a RectTransform is added).
        internal static RectTransform MakeRect(GameObject go)
        {
            var old = go.m_transform;
            Component.s_constructing = go;
            var rt = new RectTransform();
            Component.s_constructing = null;
            rt.m_go = go;
            rt.m_localPosition = old.m_localPosition; rt.m_localRotation = old.m_localRotation; rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (var ch in old.m_children) { ch.m_parent = rt; rt.m_children.Add(ch); }
            go.components[go.components.IndexOf(old)] = rt;
            go.m_transform = rt;
            Unregister(old);
            AddByType(rt);
            return rt;
        }

        // ---------- lifecycle ----------
        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && holdDepth == 0 && IsLive(c.m_go)) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.m_awoken || mb.m_destroyed) return;
            mb.m_awoken = true;
            var t = mb.GetType();
            var inv = Messages.Get(t, "FixedUpdate", 0);
            if (inv != null) fixedList.Add((mb, inv));
            if ((inv = Messages.Get(t, "Update", 0)) != null) updateList.Add((mb, inv));
            if ((inv = Messages.Get(t, "LateUpdate", 0)) != null) lateList.Add((mb, inv));
            var awake = Messages.Get(t, "Awake", 0);
            if (awake != null) Messages.Safe(awake, mb);
            if (mb.m_enabled && !mb.m_destroyed && mb.m_go.activeInHierarchy) DoEnable(mb);
        }

        static void DoEnable(MonoBehaviour mb)
        {
            if (mb.m_enableCalled) return;
            mb.m_enableCalled = true;
            if (!mb.m_started) pendingStart.Add(mb);
            var inv = Messages.Get(mb.GetType(), "OnEnable", 0);
            if (inv != null) Messages.Safe(inv, mb);
        }

        static void DoDisable(MonoBehaviour mb)
        {
            if (!mb.m_enableCalled) return;
            mb.m_enableCalled = false;
            var inv = Messages.Get(mb.GetType(), "OnDisable", 0);
            if (inv != null) Messages.Safe(inv, mb);
        }

        // Awake/OnEnable for every active object of the subtree (pre-order).
        internal static void ActivateTree(GameObject root)
        {
            if (holdDepth > 0 || !InScene(root)) return;
            foreach (var go in new List<GameObject>(Subtree(root)))
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                    if (!go.activeInHierarchy) break;
                    if (!mb.m_awoken) Awaken(mb);
                    else if (mb.m_enabled) DoEnable(mb);
                }
            }
        }

        // OnDisable + coroutine stop for the objects of the subtree that were active.
        static void DeactivateTree(GameObject root)
        {
            foreach (var go in new List<GameObject>(Subtree(root)))
            {
                if (go != root && !ActiveUpTo(go, root)) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        DoDisable(mb);
                    }
            }
        }
        static bool ActiveUpTo(GameObject go, GameObject root)
        {
            for (var t = go.m_transform; t != null && t.m_go != root; t = t.m_parent) if (!t.m_go.m_active) return false;
            return true;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (holdDepth > 0 || !InScene(go)) return;
            if (nowActive) ActivateTree(go); else DeactivateTree(go);
        }

        internal static void ParentChanged(GameObject go, GameObject oldRoot, bool wasActive)
        {
            if (holdDepth > 0) return;
            bool was = wasActive && oldRoot.sceneHandle != 0, now = go.activeInHierarchy && InScene(go);
            if (!was && now) ActivateTree(go);
            else if (was && !now) DeactivateTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_awoken || mb.m_destroyed || holdDepth > 0 || !mb.m_go.activeInHierarchy || !InScene(mb.m_go)) return;
            if (mb.m_enabled) DoEnable(mb); else DoDisable(mb);
        }

        internal static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart;
                pendingStart = new List<MonoBehaviour>();
                foreach (var mb in list)
                {
                    if (mb.m_destroyed || mb.m_started || !mb.m_enableCalled || !mb.isActiveAndEnabled) continue;
                    mb.m_started = true;
                    var inv = Messages.Get(mb.GetType(), "Start", 0);
                    if (inv == null) continue;
                    try
                    {
                        if (inv(mb, null) is System.Collections.IEnumerator r && mb.isActiveAndEnabled) Coroutines.Start(mb, r);
                    }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        internal static void RunList(List<(MonoBehaviour mb, Invoker inv)> list)
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                var (mb, inv) = list[i];
                if (mb.m_destroyed) { needCompact = true; continue; }
                if (!mb.m_started || !mb.m_enabled || !mb.m_go.activeInHierarchy) continue;
                Messages.Safe(inv, mb);
            }
        }

        internal static void Compact()
        {
            if (s_dead > 256 && s_dead > objects.Count / 4)
            {
                s_dead = 0;
                objects.RemoveAll(g => g.m_destroyed);
                foreach (var l in byType.Values) l.RemoveAll(c => c.m_destroyed);
            }
            if (!needCompact) return;
            needCompact = false;
            fixedList.RemoveAll(m => m.mb.m_destroyed); updateList.RemoveAll(m => m.mb.m_destroyed); lateList.RemoveAll(m => m.mb.m_destroyed);
        }

        // Sends a message to every awoken script on an active object.
        internal static void Broadcast(string message, object arg)
        {
            foreach (var kv in new List<KeyValuePair<Type, List<Component>>>(byType))
            {
                if (!typeof(MonoBehaviour).IsAssignableFrom(kv.Key)) continue;
                var inv = arg != null ? Messages.Get(kv.Key, message, 1) ?? Messages.Get(kv.Key, message, 0) : Messages.Get(kv.Key, message, 0);
                if (inv == null) continue;
                foreach (MonoBehaviour mb in new List<Component>(kv.Value))
                    if (mb.m_awoken && !mb.m_destroyed && mb.m_go.activeInHierarchy && InScene(mb.m_go)) Messages.Safe(inv, mb, arg);
            }
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
        {
            if (Messages.Get(mb.GetType(), name, 0) == null) { Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{name} couldn't be called."); return; }
            invokes.Add(new InvokeEntry { mb = mb, name = name, time = Time.time + Mathf.Max(0f, delay), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var e in invokes) if (e.mb == (object)mb && (name == null || e.name == name)) e.dead = true;
            invokes.RemoveAll(e => e.dead);
        }
        internal static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.dead) continue;
                if (e.mb.m_destroyed) { e.dead = true; continue; }
                if (Time.time < e.time) continue;
                if (e.repeat > 0f) e.time += e.repeat; else e.dead = true;
                Messages.Safe(Messages.Get(e.mb.GetType(), e.name, 0), e.mb);
            }
            invokes.RemoveAll(e => e.dead);
        }

        // ---------- Destroy ----------
        internal static void ProcessDestroys()
        {
            float now = Time.time;
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (delayedDestroys[i].time <= now) { pendingDestroys.Add(delayedDestroys[i].obj); delayedDestroys.RemoveAt(i); }
            while (pendingDestroys.Count > 0)
            {
                var a = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in a) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            switch (obj)
            {
                case GameObject go:
                {
                    var all = new List<GameObject>(Subtree(go));
                    if (go.activeInHierarchy && InScene(go)) DeactivateTree(go);
                    foreach (var g in all)
                        foreach (var c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
                            {
                                var inv = Messages.Get(mb.GetType(), "OnDestroy", 0);
                                if (inv != null) Messages.Safe(inv, mb);
                            }
                    var p = go.m_transform.m_parent;
                    if (p != null) p.m_children.Remove(go.m_transform);
                    foreach (var g in all)
                    {
                        foreach (var c in g.components) { if (c is MonoBehaviour mb) mb.StopAllCoroutines(); Unregister(c); }
                        g.m_destroyed = true;
                        s_dead++;
                    }
                    needCompact = true;
                    break;
                }
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. Destroy the GameObject instead.");
                    break;
                case Component c:
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        if (mb.m_go.activeInHierarchy) DoDisable(mb);
                        if (mb.m_awoken)
                        {
                            var inv = Messages.Get(mb.GetType(), "OnDestroy", 0);
                            if (inv != null) Messages.Safe(inv, mb);
                        }
                    }
                    c.m_go.components.Remove(c);
                    Unregister(c);
                    needCompact = true;
                    break;
                }
                // Objects that are not GameObjects, components or ScriptableObjects are only
                // flagged as destroyed in this stub, whereas Unity also frees the native data
                // behind such objects.
                default:
                    if (obj is ScriptableObject)
                    {
                        Messages.Call(obj, "OnDisable", null);
                        Messages.Call(obj, "OnDestroy", null);
                    }
                    obj.m_destroyed = true;
                    break;
            }
        }

        internal static void DestroyAll()
        {
            foreach (var go in new List<GameObject>(objects))
                if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
        }
    }
}
