// Stand-in for Unity's UnityEngine.GameObject (engine core); not the real engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true;
        internal int sceneHandle;   // meaningful on roots: 0 = asset (no scene)
        string m_tag = "Untagged";

        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            SetName(name);
            sceneHandle = World.NewObjectSceneHandle();
            World.Register(this);
            AddComponentInternal(typeof(Transform), false);
            if (components != null)
                foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        int m_layer;
        // Unity rejects a layer outside 0..31 with an error and keeps the old one.
        public int layer { get => m_layer; set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else m_layer = value; } }
        /// <summary>
        /// Any string is taken and null becomes Untagged; Unity rejects a tag missing from the
        /// project's tag list with an error.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        /// <summary>
        /// An undefined tag just gives false; Unity reports it as an error.
        /// </summary>
        public bool CompareTag(string tag) => m_tag == tag;
        public bool activeSelf => m_active;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_go.m_active) return false;
                return true;
            }
        }
        public Scene scene => new Scene(m_transform.root.gameObject.sceneHandle);

        public void SetActive(bool value)
        {
            if (m_active == value || m_destroyed) return;
            bool wasActive = activeInHierarchy;
            m_active = value;
            if (wasActive != activeInHierarchy) World.ActiveChanged(this, !wasActive);
        }

        // ---------- components ----------
        public Component AddComponent(Type componentType) => AddComponentInternal(componentType, true);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponentInternal(Type type, bool awake)
        {
            if (m_transform != null && typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) return World.MakeRect(this);
                return m_transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0 })
                    if (rt != null && GetComponent(rt) == null) AddComponentInternal(rt, awake);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                Debug.LogWarning($"Can't add component '{type.Name}' to {name}: it disallows multiple components.");
                return null;
            }
            var c = World.CreateComponent(type, this);
            if (c is Transform tr) m_transform = tr;
            if (awake) World.OnComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => Cast<T>(Collect(typeof(T), false, false, false));

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var l = Collect(type, true, false, includeInactive);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Cast<T>(Collect(typeof(T), true, false, includeInactive));

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            var l = Collect(type, false, true, includeInactive);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        static T[] Cast<T>(List<Component> l)
        {
            var a = new T[l.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
            return a;
        }

        List<Component> Collect(Type type, bool children, bool parents, bool includeInactive)
        {
            var list = new List<Component>();
            if (!children && !parents)
            {
                foreach (var c in components) if (type.IsInstanceOfType(c)) list.Add(c);
                return list;
            }
            if (parents)
            {
                for (var t = m_transform; t != null; t = t.m_parent)
                    if (includeInactive || t.m_go.activeInHierarchy)
                        foreach (var c in t.m_go.components) if (type.IsInstanceOfType(c)) list.Add(c);
                return list;
            }
            if (!includeInactive && !activeInHierarchy) return list;
            CollectDown(m_transform, type, includeInactive, list);
            return list;
        }

        static void CollectDown(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            foreach (var c in t.m_go.components) if (type.IsInstanceOfType(c)) list.Add(c);
            foreach (var ch in t.m_children)
                if (includeInactive || ch.m_go.m_active) CollectDown(ch, type, includeInactive, list);
        }

        // ---------- messages ----------
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // Sends a message (by name, any access level) to every MonoBehaviour of this object; used by physics.
        internal void SendMessageAll(string name, object arg) => Messages.Send(this, name, arg);

        // ---------- find ----------
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just gives null here, where Unity throws.
            foreach (var go in World.LiveObjects()) if (go.m_tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
