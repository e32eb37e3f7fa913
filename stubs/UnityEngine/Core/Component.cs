// Stand-in for Unity's UnityEngine.Component/Behaviour/MonoBehaviour/ScriptableObject (engine core); not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_constructing;
        internal GameObject m_go;
        internal bool m_awoken, m_enableCalled, m_started;

        public Component() { m_go = s_constructing; s_constructing = null; }

        internal override string GetName() => m_go != null ? m_go.name : base.GetName();
        internal override void SetName(string value) { if (m_go != null) m_go.name = value; else base.SetName(value); }

        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;
        /// <summary>
        /// An undefined tag just compares false here; Unity reports it as an error.
        /// </summary>
        public bool CompareTag(string tag) => m_go.CompareTag(tag);

        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_go.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName) => m_go.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                World.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => m_enabled && m_go != null && !m_destroyed && m_go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> m_coroutines;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (m_go == null || !m_go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopAllCoroutines()
        {
            if (m_coroutines == null) return;
            foreach (var c in m_coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) => World.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => World.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => World.CancelInvoke(this, methodName);
    }

    /// <summary>
    /// No members, so unlike Unity's ScriptableObject there is no CreateInstance.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}
