// Stand-in for Unity's UnityEngine.Camera and Screen (perspective/orthographic math only, no rendering); not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public static class Screen
    {
        /// <summary>
        /// Fixed 1080 by 1920 portrait size here; Unity reports the real window or display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> s_all = new List<Camera>();
        private static bool s_hooked;

        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClip = 0.3f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Depth;
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public Camera()
        {
            if (!s_hooked)
            {
                s_hooked = true;
                EngineHost.OnReset += () => s_all.Clear();
            }
            s_all.Add(this);
        }

        // The first enabled camera tagged MainCamera on an active object of a loaded scene.
        public static Camera main
        {
            get
            {
                s_all.RemoveAll(c => c.m_destroyed);
                foreach (var c in s_all) if (c.m_enabled && World.IsLive(c.gameObject) && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public float nearClipPlane { get => m_NearClip; set => m_NearClip = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float depth { get => m_Depth; set => m_Depth = value; }
        public CameraClearFlags clearFlags { get => m_ClearFlags; set => m_ClearFlags = value; }
        /// <summary>
        /// Always the whole screen here; Unity's pixel size shrinks with the camera's viewport
        /// rect.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // View-space half sizes at distance z (camera looks along its transform's +Z).
        private void HalfSize(float z, out float hw, out float hh)
        {
            hh = m_Orthographic ? m_OrthographicSize : z * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f);
            hw = hh * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
            HalfSize(v.z, out float hw, out float hh);
            if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, v.z);
            return new Vector3(v.x / hw * 0.5f + 0.5f, v.y / hh * 0.5f + 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var t = transform;
            HalfSize(position.z, out float hw, out float hh);
            var v = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return t.position + t.rotation * v;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
    }
}
