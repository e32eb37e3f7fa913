// Stand-in for Unity's physics module (UnityEngine.Collider, Rigidbody, CharacterController, Physics, Collision); not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        // World shape of the last physics step (axis-aligned box; sphere for sphere colliders).
        internal Vector3 wMin, wMax, wCenter;
        internal float wRadius = -1f;
        // Physics cache: hierarchy chain and shape seen when the world shape was last computed.
        internal Transform[] chainT = new Transform[0];
        internal Vector3[] chainP = new Vector3[0], chainS = new Vector3[0];
        internal Quaternion[] chainR = new Quaternion[0];
        internal Vector3 shapeC, shapeH;
        internal float shapeR;
        internal int bodyVersion = -1, stamp;
        internal Rigidbody body;
        internal bool mover, live, inGrid, huge;
        internal int gx0, gz0, gx1, gz1;

        public Collider() { PhysicsWorld.Register(this); }

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody attachedRigidbody => PhysicsWorld.BodyOf(transform);

        // Local half-extents and center; radius >= 0 marks a sphere.
        internal virtual void LocalShape(out Vector3 center, out Vector3 half, out float radius)
        {
            center = Vector3.zero;
            half = new Vector3(0.5f, 0.5f, 0.5f);
            radius = -1f;
        }

        internal void ComputeShape(Vector3 pos, Quaternion rot, Vector3 scale)
        {
            LocalShape(out var c, out var h, out var rad);
            wCenter = pos + rot * Vector3.Scale(c, scale);
            Vector3 s = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
            if (rad >= 0f)
            {
                wRadius = rad * Math.Max(s.x, Math.Max(s.y, s.z));
                h = new Vector3(wRadius, wRadius, wRadius);
            }
            else
            {
                wRadius = -1f;
                h = Vector3.Scale(h, s);
                // Extents of the rotated box.
                Vector3 ax = rot * Vector3.right, ay = rot * Vector3.up, az = rot * Vector3.forward;
                h = new Vector3(
                    Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                    Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                    Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
            }
            wMin = wCenter - h;
            wMax = wCenter + h;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        internal override void LocalShape(out Vector3 c, out Vector3 half, out float radius)
        {
            c = m_Center;
            half = m_Size * 0.5f;
            radius = -1f;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override void LocalShape(out Vector3 c, out Vector3 half, out float radius)
        {
            c = m_Center;
            half = Vector3.zero;
            radius = Math.Abs(m_Radius);
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        internal override void LocalShape(out Vector3 c, out Vector3 half, out float radius)
        {
            c = m_Center;
            // The capsule is kept as the box around it, so its rounded ends count as square
            // corners; Unity tests the true capsule.
            half = PhysicsWorld.CapsuleHalf(m_Radius, m_Height, m_Direction);
            radius = -1f;
        }
    }

    public class CharacterController : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        private bool m_Grounded;
        private Vector3 m_Velocity;
        private CollisionFlags m_Flags;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        public float height { get => m_Height; set => m_Height = value; }
        public bool isGrounded => m_Grounded;

        // Moves by motion and keeps the capsule's bottom on or above the ground plane y = 0.
        public CollisionFlags Move(Vector3 motion)
        {
            var t = transform;
            Vector3 start = t.position, p = start + motion;
            float bottom = p.y + (m_Center.y - Math.Max(m_Height * 0.5f, m_Radius)) * Math.Abs(t.lossyScale.y);
            m_Flags = CollisionFlags.None;
            // Only the ground plane stops the motion: colliders never block it, and Sides or Above
            // are never reported, while Unity's controller stops and slides against any collider
            // it meets.
            if (bottom <= 1e-4f)
            {
                p.y -= bottom;
                m_Flags = CollisionFlags.Below;
            }
            m_Grounded = m_Flags == CollisionFlags.Below;
            t.position = p;
            float dt = Time.deltaTime;
            m_Velocity = dt > 0f ? (p - start) / dt : Vector3.zero;
            return m_Flags;
        }

        internal override void LocalShape(out Vector3 c, out Vector3 half, out float radius)
        {
            c = m_Center;
            half = PhysicsWorld.CapsuleHalf(m_Radius, m_Height, 1);
            radius = -1f;
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        private Vector3 m_Velocity, m_AngularVelocity;
        internal Vector3 forceAcc, torqueAcc;

        public Rigidbody() { PhysicsWorld.Register(this); }

        public float mass { get => m_Mass; set => m_Mass = Math.Max(value, 1e-7f); }
        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }

        // A kinematic body keeps no velocity.
        public bool isKinematic
        {
            get => m_IsKinematic;
            set
            {
                m_IsKinematic = value;
                if (value)
                {
                    m_Velocity = m_AngularVelocity = forceAcc = torqueAcc = Vector3.zero;
                }
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Apply(ref m_Velocity, ref forceAcc, force, mode); }
        // Unit inertia per unit mass.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Apply(ref m_AngularVelocity, ref torqueAcc, torque, mode); }

        private void Apply(ref Vector3 vel, ref Vector3 acc, Vector3 f, ForceMode mode)
        {
            if (m_IsKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: acc += f / m_Mass; break;
                case ForceMode.Acceleration: acc += f; break;
                case ForceMode.Impulse: vel += f / m_Mass; break;
                default: vel += f; break;
            }
        }

        internal void Integrate(float dt)
        {
            if (m_IsKinematic) return;
            m_Velocity += (forceAcc + (m_UseGravity ? Physics.gravity : Vector3.zero)) * dt;
            m_AngularVelocity += torqueAcc * dt;
            forceAcc = torqueAcc = Vector3.zero;
            m_Velocity *= Math.Max(0f, 1f - m_Drag * dt);
            m_AngularVelocity *= Math.Max(0f, 1f - m_AngularDrag * dt);
            var c = m_Constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) m_Velocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) m_Velocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) m_Velocity.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) m_AngularVelocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) m_AngularVelocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) m_AngularVelocity.z = 0f;
            var t = transform;
            if (m_Velocity != Vector3.zero) t.position += m_Velocity * dt;
            float w = m_AngularVelocity.magnitude;
            if (w > 1e-6f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, m_AngularVelocity) * t.rotation;
        }
    }

    public class Collision
    {
        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
    }

    public static class Physics
    {
        internal static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get; set; } = DefaultGravity;
    }

    // Each fixed step: integrates bodies, finds overlapping collider pairs (at least one side moving), sends the messages.
    // Static colliders sit in a persistent grid and are recomputed only when their hierarchy chain or shape changed.
    internal static class PhysicsWorld
    {
        private const float Cell = 4f;
        private static readonly List<Collider> s_colliders = new List<Collider>();
        private static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
        private static readonly List<Collider> s_movers = new List<Collider>();
        private static readonly List<Collider> s_huge = new List<Collider>();
        private static readonly Dictionary<long, List<Collider>> s_grid = new Dictionary<long, List<Collider>>();
        private static List<Contact> s_contacts = new List<Contact>();
        private static Dictionary<(int, int), Contact> s_contactMap = new Dictionary<(int, int), Contact>();
        private static int s_bodyVersion, s_stamp;
        private static bool s_hooked;

        private class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        private static void Hook()
        {
            if (s_hooked) return;
            s_hooked = true;
            EngineHost.OnFixedStep += Step;
            EngineHost.OnReset += () =>
            {
                s_colliders.Clear();
                s_bodies.Clear();
                s_movers.Clear();
                s_huge.Clear();
                s_grid.Clear();
                s_contacts.Clear();
                s_contactMap.Clear();
                Physics.gravity = Physics.DefaultGravity;
            };
        }

        internal static void Register(Collider c)
        {
            Hook();
            s_colliders.Add(c);
            if (c is CharacterController) s_bodyVersion++;
        }
        internal static void Register(Rigidbody b) { Hook(); s_bodies.Add(b); s_bodyVersion++; }

        internal static Vector3 CapsuleHalf(float radius, float height, int dir)
        {
            float r = Math.Abs(radius), h = Math.Max(Math.Abs(height) * 0.5f, r);
            return new Vector3(dir == 0 ? h : r, dir == 1 ? h : r, dir == 2 ? h : r);
        }

        internal static Rigidbody BodyOf(Transform t)
        {
            for (; t != null; t = t.m_parent)
                foreach (var c in t.m_go.components)
                    if (c is Rigidbody rb && !rb.m_destroyed) return rb;
            return null;
        }

        // A CharacterController on the object or a parent makes its colliders move too.
        private static bool HasController(Transform t)
        {
            for (; t != null; t = t.m_parent)
                foreach (var c in t.m_go.components)
                    if (c is CharacterController && !c.m_destroyed) return true;
            return false;
        }

        // World position, rotation and lossy scale in one walk up the hierarchy.
        internal static void Pose(Transform t, out Vector3 pos, out Quaternion rot, out Vector3 scale)
        {
            pos = t.m_localPosition;
            rot = t.m_localRotation;
            scale = t.m_localScale;
            for (var p = t.m_parent; p != null; p = p.m_parent)
            {
                pos = p.m_localPosition + p.m_localRotation * Vector3.Scale(p.m_localScale, pos);
                rot = p.m_localRotation * rot;
                scale = Vector3.Scale(p.m_localScale, scale);
            }
        }

        private static bool Live(Component c) => !c.m_destroyed && c.m_go != null && World.IsLive(c.m_go);
        private static bool Same(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        private static bool Same(Quaternion a, Quaternion b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;

        // One walk up: false when not live; `changed` when the chain or its local values differ from the cache.
        private static bool Check(Collider c, out bool changed)
        {
            changed = false;
            var ct = c.chainT;
            int n = 0;
            Transform last = null;
            for (var t = c.m_go.m_transform; t != null; t = t.m_parent, n++)
            {
                if (!t.m_go.m_active) return false;
                if (!changed && (n >= ct.Length || ct[n] != t || !Same(c.chainP[n], t.m_localPosition) || !Same(c.chainR[n], t.m_localRotation) || !Same(c.chainS[n], t.m_localScale)))
                    changed = true;
                last = t;
            }
            if (n != ct.Length) changed = true;
            if (last.m_go.sceneHandle == 0) return false;
            c.LocalShape(out var sc, out var sh, out var sr);
            if (!Same(sc, c.shapeC) || !Same(sh, c.shapeH) || sr != c.shapeR) changed = true;
            return true;
        }

        private static void Recompute(Collider c)
        {
            var l = new List<Transform>();
            for (var t = c.m_go.m_transform; t != null; t = t.m_parent) l.Add(t);
            int n = l.Count;
            c.chainT = l.ToArray();
            c.chainP = new Vector3[n];
            c.chainR = new Quaternion[n];
            c.chainS = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                c.chainP[i] = l[i].m_localPosition;
                c.chainR[i] = l[i].m_localRotation;
                c.chainS[i] = l[i].m_localScale;
            }
            c.LocalShape(out c.shapeC, out c.shapeH, out c.shapeR);
            Pose(c.m_go.m_transform, out var pos, out var rot, out var scale);
            c.ComputeShape(pos, rot, scale);
        }

        private static void Cells(Collider c, out int x0, out int z0, out int x1, out int z1)
        {
            x0 = (int)Math.Floor(Clamp(c.wMin.x) / Cell);
            z0 = (int)Math.Floor(Clamp(c.wMin.z) / Cell);
            x1 = (int)Math.Floor(Clamp(c.wMax.x) / Cell);
            z1 = (int)Math.Floor(Clamp(c.wMax.z) / Cell);
        }

        private static float Clamp(float v) => float.IsNaN(v) ? 0f : Math.Max(-1e7f, Math.Min(1e7f, v));
        private static bool IsHuge(int x0, int z0, int x1, int z1) => (long)(x1 - x0 + 1) * (z1 - z0 + 1) > 1024;
        private static long Key(int x, int z) => ((long)x << 32) ^ (uint)z;

        private static void GridAdd(Collider c)
        {
            Cells(c, out c.gx0, out c.gz0, out c.gx1, out c.gz1);
            c.inGrid = true;
            c.huge = IsHuge(c.gx0, c.gz0, c.gx1, c.gz1);
            if (c.huge) { s_huge.Add(c); return; }
            for (int x = c.gx0; x <= c.gx1; x++)
                for (int z = c.gz0; z <= c.gz1; z++)
                {
                    if (!s_grid.TryGetValue(Key(x, z), out var list)) s_grid[Key(x, z)] = list = new List<Collider>();
                    list.Add(c);
                }
        }

        private static void GridRemove(Collider c)
        {
            if (!c.inGrid) return;
            c.inGrid = false;
            if (c.huge) { s_huge.Remove(c); return; }
            for (int x = c.gx0; x <= c.gx1; x++)
                for (int z = c.gz0; z <= c.gz1; z++)
                    if (s_grid.TryGetValue(Key(x, z), out var list)) list.Remove(c);
        }

        private static void Step()
        {
            float dt = Time.fixedDeltaTime;
            if (s_bodies.RemoveAll(b => b.m_destroyed) > 0 || s_colliders.Exists(c => c.m_destroyed && c is CharacterController)) s_bodyVersion++;
            foreach (var b in s_bodies.ToArray()) if (Live(b)) b.Integrate(dt);

            // Refresh colliders: movers every step, statics only when changed.
            s_movers.Clear();
            bool holding = World.holdDepth > 0;
            for (int i = 0; i < s_colliders.Count; i++)
            {
                var c = s_colliders[i];
                if (c.m_destroyed || c.m_go == null || c.m_go.m_destroyed)
                {
                    GridRemove(c);
                    c.live = false;
                    s_colliders.RemoveAt(i--);
                    continue;
                }
                bool changed = false;
                c.live = !holding && c.enabled && Check(c, out changed);
                if (!c.live) { GridRemove(c); continue; }
                if (c.bodyVersion != s_bodyVersion)
                {
                    c.bodyVersion = s_bodyVersion;
                    c.body = BodyOf(c.m_go.m_transform);
                    bool m = c.body != null || HasController(c.m_go.m_transform);
                    if (m != c.mover) changed = true;
                    c.mover = m;
                }
                if (c.mover)
                {
                    GridRemove(c);
                    Recompute(c);
                    s_movers.Add(c);
                }
                else if (changed || !c.inGrid)
                {
                    GridRemove(c);
                    Recompute(c);
                    GridAdd(c);
                }
            }

            var now = new List<Contact>();
            var nowMap = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < s_movers.Count; i++)
            {
                var a = s_movers[i];
                int stamp = ++s_stamp;
                for (int j = i + 1; j < s_movers.Count; j++) Test(a, s_movers[j], now, nowMap);
                Cells(a, out int x0, out int z0, out int x1, out int z1);
                if (IsHuge(x0, z0, x1, z1))
                {
                    foreach (var b in s_colliders) if (b.live && !b.mover) Test(a, b, now, nowMap);
                    continue;
                }
                for (int x = x0; x <= x1; x++)
                    for (int z = z0; z <= z1; z++)
                        if (s_grid.TryGetValue(Key(x, z), out var list))
                            foreach (var b in list)
                                if (b.stamp != stamp)
                                {
                                    b.stamp = stamp;
                                    Test(a, b, now, nowMap);
                                }
                foreach (var b in s_huge) Test(a, b, now, nowMap);
            }
            now.Sort((p, q) => p.a.GetInstanceID() != q.a.GetInstanceID() ? p.a.GetInstanceID().CompareTo(q.a.GetInstanceID()) : p.b.GetInstanceID().CompareTo(q.b.GetInstanceID()));

            var old = s_contacts;
            var oldMap = s_contactMap;
            s_contacts = now;
            s_contactMap = nowMap;

            // Ends: a pair that stopped touching while both stay live and enabled (Unity sends nothing for disabled ones).
            foreach (var o in old)
            {
                if (nowMap.TryGetValue(Key(o.a, o.b), out var n) && n.trigger == o.trigger) continue;
                if (!o.a.enabled || !o.b.enabled || !Live(o.a) || !Live(o.b)) continue;
                if (o.trigger) SendPair(o.a, o.b, "OnTriggerExit", false);
                else SendPair(o.a, o.b, "OnCollisionExit", true);
            }
            // Only Enter and Exit messages are sent; Unity also sends OnTriggerStay and
            // OnCollisionStay on each step a pair stays in contact.
            foreach (var n in now)
            {
                if (oldMap.TryGetValue(Key(n.a, n.b), out var o) && o.trigger == n.trigger) continue;
                if (n.a.m_destroyed || n.b.m_destroyed) continue;
                if (n.trigger) SendPair(n.a, n.b, "OnTriggerEnter", false);
                else SendPair(n.a, n.b, "OnCollisionEnter", true);
            }
        }

        private static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        private static void Test(Collider a, Collider b, List<Contact> now, Dictionary<(int, int), Contact> nowMap)
        {
            // Parts of one body do not touch each other.
            if (a == b || (a.body != null && a.body == b.body)) return;
            if (!Overlap(a, b)) return;
            bool trigger = a.isTrigger || b.isTrigger;
            if (!trigger && !Dynamic(a.body) && !Dynamic(b.body)) return;
            var key = Key(a, b);
            if (nowMap.ContainsKey(key)) return;
            var ct = new Contact { a = a, b = b, trigger = trigger };
            now.Add(ct);
            nowMap[key] = ct;
            if (!trigger) Resolve(a, b);
        }

        private static bool Dynamic(Rigidbody b) => b != null && !b.isKinematic;

        private static bool Overlap(Collider a, Collider b)
        {
            if (a.wMin.x > b.wMax.x || a.wMax.x < b.wMin.x || a.wMin.y > b.wMax.y || a.wMax.y < b.wMin.y || a.wMin.z > b.wMax.z || a.wMax.z < b.wMin.z) return false;
            if (a.wRadius >= 0f && b.wRadius >= 0f) return (a.wCenter - b.wCenter).sqrMagnitude <= (a.wRadius + b.wRadius) * (a.wRadius + b.wRadius);
            // A sphere is measured against the axis-aligned bounds of a box rather than its
            // rotated faces, unlike Unity's exact test.
            if (a.wRadius >= 0f) return SphereBox(a, b);
            if (b.wRadius >= 0f) return SphereBox(b, a);
            // Two boxes count as touching whenever their world axis-aligned bounds meet, so
            // rotated boxes collide before their faces do; Unity tests the exact oriented shapes.
            return true;
        }

        private static bool SphereBox(Collider s, Collider box)
        {
            Vector3 q = Vector3.Max(box.wMin, Vector3.Min(box.wMax, s.wCenter));
            return (q - s.wCenter).sqrMagnitude <= s.wRadius * s.wRadius;
        }

        // Pushes a dynamic body out of a solid that is not dynamic, along the axis of least overlap.
        private static void Resolve(Collider a, Collider b)
        {
            if (Dynamic(b.body) && !Dynamic(a.body)) { var t = a; a = b; b = t; }
            // Two dynamic bodies are left overlapping. A pushed body keeps its velocity along the
            // surface, with no bounce or friction. Unity's solver separates both bodies and
            // applies their physic materials.
            if (!Dynamic(a.body) || Dynamic(b.body)) return;
            Vector3 push = Vector3.zero;
            float best = float.MaxValue;
            for (int k = 0; k < 3; k++)
            {
                float up = b.wMax[k] - a.wMin[k], down = a.wMax[k] - b.wMin[k];
                float d = up < down ? up : -down;
                if (Math.Abs(d) < best) { best = Math.Abs(d); push = Vector3.zero; push[k] = d; }
            }
            var body = a.body;
            body.transform.position += push;
            Vector3 v = body.velocity;
            for (int k = 0; k < 3; k++) if (push[k] != 0f && v[k] * push[k] < 0f) v[k] = 0f;
            body.velocity = v;
            a.wMin += push;
            a.wMax += push;
            a.wCenter += push;
        }

        private static void SendPair(Collider a, Collider b, string msg, bool collision)
        {
            Send(a, b, msg, collision);
            Send(b, a, msg, collision);
        }

        // To the collider's own object and to its body's object when that is another one.
        private static void Send(Collider self, Collider other, string msg, bool collision)
        {
            if (self.m_destroyed || other.m_destroyed) return;
            object arg = other;
            if (collision)
            {
                Vector3 va = self.attachedRigidbody != null ? self.attachedRigidbody.velocity : Vector3.zero;
                Vector3 vb = other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector3.zero;
                arg = new Collision(other, vb - va);
            }
            var go = self.gameObject;
            go.SendMessageAll(msg, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != go && !body.m_destroyed) body.gameObject.SendMessageAll(msg, arg);
        }
    }
}
