// Stand-in for Unity's navigation module (UnityEngine.AI.NavMeshAgent, NavMesh): straight-line travel on XZ; not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        // The whole ground plane y = 0 counts as walkable.
    }

    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> s_all = new List<NavMeshAgent>();
        private static bool s_hooked;

        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_AngularSpeed = 120f;
        [SerializeField] private float m_StoppingDistance;
        private bool m_UpdatePosition = true, m_UpdateRotation = true, m_HasDest, m_HasPath;
        private Vector3 m_Destination, m_Velocity;

        public NavMeshAgent()
        {
            if (!s_hooked)
            {
                s_hooked = true;
                // Agents move once per frame, after LateUpdate (the loop's only per-frame hook for stand-ins).
                EngineHost.OnLateFrame += StepAll;
                EngineHost.OnReset += () => s_all.Clear();
            }
            s_all.Add(this);
        }

        public float speed { get => m_Speed; set => m_Speed = value; }
        public float stoppingDistance { get => m_StoppingDistance; set => m_StoppingDistance = value; }
        /// <summary>
        /// Always false here, because SetDestination takes the target at once; in Unity a path can
        /// still be pending for some frames after SetDestination.
        /// </summary>
        public bool pathPending => false;
        public bool hasPath => m_HasPath && isActiveAndEnabled;
        public Vector3 velocity { get => isActiveAndEnabled ? m_Velocity : Vector3.zero; set => m_Velocity = value; }

        // Distance left on XZ to the destination once one is set; 0 before.
        public float remainingDistance => m_HasDest ? Flat(m_Destination - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasDest = true;
            m_HasPath = true;
            return true;
        }

        private static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        private static void StepAll()
        {
            s_all.RemoveAll(a => a.m_destroyed);
            foreach (var a in s_all.ToArray()) a.Step(Time.deltaTime);
        }

        private void Step(float dt)
        {
            if (m_destroyed || !World.IsLive(gameObject)) return;
            if (!m_enabled)
            {
                m_HasPath = false;
                m_Velocity = Vector3.zero;
                return;
            }
            if (!m_HasPath || dt <= 0f)
            {
                if (!m_HasPath) m_Velocity = Vector3.zero;
                return;
            }
            var t = transform;
            Vector3 to = Flat(m_Destination - t.position);
            float dist = to.magnitude;
            float travel = dist - m_StoppingDistance;
            if (travel <= 1e-4f)
            {
                // Arrived: within stopping distance.
                m_HasPath = false;
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 dir = to / dist;
            // The agent moves at full speed from its first frame, with none of the acceleration or
            // braking Unity's agent applies, and it ignores every obstacle.
            float step = Math.Min(m_Speed * dt, travel);
            if (m_UpdatePosition) t.position += dir * step;
            m_Velocity = dir * (step / dt);
            if (m_UpdateRotation) t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(dir), m_AngularSpeed * dt);
            if (travel - step <= 1e-4f)
            {
                if (m_UpdatePosition && m_StoppingDistance <= 0f) t.position = new Vector3(m_Destination.x, t.position.y, m_Destination.z);
                m_HasPath = false;
                m_Velocity = Vector3.zero;
            }
        }
    }
}
