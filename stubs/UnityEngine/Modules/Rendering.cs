// Stand-in for Unity's rendering types (Renderer, Mesh, Material, Shader, Texture, Sprite, Graphics, Gizmos, Light, QualitySettings, SystemInfo); draws nothing; not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();

        public bool isSupported => true;

        // Ids stay stable for the whole process (callers keep them in static fields).
        public static int PropertyToID(string name)
        {
            lock (s_ids)
            {
                if (!s_ids.TryGetValue(name, out int id)) s_ids[name] = id = s_ids.Count + 1;
                return id;
            }
        }

        public static Shader Find(string name)
        {
            if (!s_found.TryGetValue(name, out var s) || s == null) s_found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private int m_RenderQueue = -1;
        private readonly Dictionary<int, object> m_Props = new Dictionary<int, object>();
        private static readonly int ColorId = Shader.PropertyToID("_Color"), MainTexId = Shader.PropertyToID("_MainTex");

        public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            name = source.name;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }

        private Material() { }

        public Shader shader { get => m_Shader; set => m_Shader = value; }
        public int renderQueue { get => m_RenderQueue; set => m_RenderQueue = value; }
        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }
        public Texture mainTexture { get => GetTexture(MainTexId); set => SetTexture(MainTexId, value); }

        private T Get<T>(int id, T def) => m_Props.TryGetValue(id, out var v) && v is T t ? t : def;

        public bool HasProperty(int id) => m_Props.ContainsKey(id);
        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));
        public void SetColor(int id, Color v) { m_Props[id] = v; }
        public void SetColor(string name, Color v) { SetColor(Shader.PropertyToID(name), v); }
        public Color GetColor(int id) => m_Props.TryGetValue(id, out var v) ? v is Color c ? c : v is Vector4 w ? (Color)w : default : id == ColorId ? Color.white : default;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public void SetVector(int id, Vector4 v) { m_Props[id] = v; }
        public void SetVector(string name, Vector4 v) { SetVector(Shader.PropertyToID(name), v); }
        public Vector4 GetVector(int id) => m_Props.TryGetValue(id, out var v) ? v is Vector4 w ? w : v is Color c ? (Vector4)c : default : default;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public void SetFloat(int id, float v) { m_Props[id] = v; }
        public void SetFloat(string name, float v) { SetFloat(Shader.PropertyToID(name), v); }
        public float GetFloat(int id) => m_Props.TryGetValue(id, out var v) ? v is float f ? f : v is int i ? i : 0f : 0f;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public void SetInt(int id, int v) { m_Props[id] = (float)v; }
        public void SetInt(string name, int v) { SetInt(Shader.PropertyToID(name), v); }
        public int GetInt(int id) => (int)GetFloat(id);
        public int GetInt(string name) => GetInt(Shader.PropertyToID(name));
        public void SetTexture(int id, Texture t) { m_Props[id] = t; }
        public void SetTexture(string name, Texture t) { SetTexture(Shader.PropertyToID(name), t); }
        public Texture GetTexture(int id) => Get<Texture>(id, null);
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.m_Props) m_Props[kv.Key] = kv.Value; }
    }

    public class Texture : Object
    {
        [SerializeField] private int m_Width = 4;
        [SerializeField] private int m_Height = 4;
        [SerializeField] private FilterMode m_FilterMode = FilterMode.Bilinear;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get => m_FilterMode; set => m_FilterMode = value; }
        public virtual bool isReadable => true;
    }

    public class Texture2D : Texture
    {
        [SerializeField] private bool m_IsReadable = true;
        private Color[] m_Pixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        private Texture2D() { }

        public override bool isReadable => m_IsReadable;

        // A blank texture reads white; SetPixel/SetPixels store real values.
        public Color GetPixel(int x, int y)
        {
            if (!m_IsReadable) throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
            if (m_Pixels == null || width <= 0 || height <= 0) return Color.white;
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public Color GetPixelBilinear(float u, float v) { return GetPixel(Mathf.FloorToInt(u * width), Mathf.FloorToInt(v * height)); }

        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Ensure();
            m_Pixels[y * width + x] = c;
        }

        public Color[] GetPixels()
        {
            var r = new Color[width * height];
            for (int i = 0; i < r.Length; i++) r[i] = m_Pixels != null ? m_Pixels[i] : Color.white;
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            Ensure();
            Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { if (makeNoLongerReadable) m_IsReadable = false; }

        private void Ensure()
        {
            if (m_Pixels != null && m_Pixels.Length == width * height) return;
            m_Pixels = new Color[Math.Max(0, width * height)];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        private RenderTexture() { }

        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private float m_PixelsPerUnit = 100f;
        [SerializeField] private Vector4 m_Border;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };
        }

        public Texture2D texture => m_Texture;
        // A zero rect means the whole texture.
        public Rect rect => m_Rect.width > 0f || m_Rect.height > 0f || m_Texture == null ? m_Rect : new Rect(0f, 0f, m_Texture.width, m_Texture.height);
        public Rect textureRect => rect;
        public Vector2 pivot => new Vector2(m_Pivot.x * rect.width, m_Pivot.y * rect.height);
        public float pixelsPerUnit => m_PixelsPerUnit;
        public Vector4 border => m_Border;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / m_PixelsPerUnit, rect.height / m_PixelsPerUnit, 0f));
    }

    public class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private int[] m_Triangles = new int[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private Bounds m_Bounds;

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = (int[])(value ?? new int[0]).Clone(); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])(value ?? new Color[0]).Clone(); }
        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

        public void Clear()
        {
            m_Vertices = new Vector3[0]; m_Triangles = new int[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0]; m_Colors = new Color[0];
            m_Bounds = default;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = default; return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private bool m_ReceiveShadows = true;
        [SerializeField] private int m_SortingOrder;
        private bool m_Instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public bool receiveShadows { get => m_ReceiveShadows; set => m_ReceiveShadows = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = false;
            }
        }

        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); m_Instanced = false; } }

        // Like Unity: first access gives this renderer its own copies of the shared materials.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[] { null };
                Instance();
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); m_Instanced = true; }
        }

        private void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                var src = m_Materials[i];
                m_Materials[i] = src != null ? new Material(src) { name = src.name + " (Instance)" } : new Material((Shader)null) { name = "Default-Material (Instance)" };
            }
        }

        internal virtual Mesh BoundsMesh => GetComponent<MeshFilter>()?.sharedMesh;

        // World box: the mesh bounds (or a unit cube) scaled by lossyScale around the transform position; rotation ignored.
        public Bounds bounds
        {
            get
            {
                var t = transform;
                var m = BoundsMesh;
                Bounds local = m != null && m.bounds.size != Vector3.zero ? m.bounds : new Bounds(Vector3.zero, Vector3.one);
                Vector3 s = t.lossyScale;
                Vector3 size = Vector3.Scale(local.size, s);
                return new Bounds(t.position + Vector3.Scale(local.center, s), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        internal override Mesh BoundsMesh => m_Mesh;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    // Keeps its play state only; emits nothing.
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Looping = true;
        [SerializeField] private float m_Duration = 5f;
        private bool m_Playing, m_Paused;
        private int m_Particles;

        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        public bool isStopped => !m_Playing && !m_Paused;
        public bool isEmitting => m_Playing && !m_Paused;
        public int particleCount => m_Particles;
        public MainModule main => new MainModule(this);

        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, p => { p.m_Playing = true; p.m_Paused = false; }); }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            ForEach(withChildren, p =>
            {
                p.m_Playing = p.m_Paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.m_Particles = 0;
            });
        }
        public void Pause(bool withChildren = true) { ForEach(withChildren, p => { if (p.m_Playing) p.m_Paused = true; }); }
        public void Clear(bool withChildren = true) { ForEach(withChildren, p => p.m_Particles = 0); }
        public void Emit(int count) { m_Particles += count; }
        public bool IsAlive(bool withChildren = true) => isPlaying;

        private void ForEach(bool withChildren, Action<ParticleSystem> a)
        {
            if (!withChildren) { a(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_Ps;
            internal MainModule(ParticleSystem ps) { m_Ps = ps; }
            public bool loop { get => m_Ps.m_Looping; set => m_Ps.m_Looping = value; }
            public float duration { get => m_Ps.m_Duration; set => m_Ps.m_Duration = value; }
            public bool playOnAwake { get => m_Ps.m_PlayOnAwake; set => m_Ps.m_PlayOnAwake = value; }
        }
    }

    public class Light : Behaviour
    {
        [SerializeField] private LightType m_Type = LightType.Directional;
        [SerializeField] private LightShadows m_Shadows = LightShadows.None;
        [SerializeField] private float m_Intensity = 1f;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private float m_Range = 10f;
        [SerializeField] private float m_ShadowStrength = 1f;

        public LightType type { get => m_Type; set => m_Type = value; }
        public LightShadows shadows { get => m_Shadows; set => m_Shadows = value; }
        public float intensity { get => m_Intensity; set => m_Intensity = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public float range { get => m_Range; set => m_Range = value; }
        public float shadowStrength { get => m_ShadowStrength; set => m_ShadowStrength = value; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        public static void Blit(Texture source, Material mat, int pass = -1) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
    }

    public static class QualitySettings
    {
        private const int DefaultLevel = 5;
        private static int s_level = DefaultLevel;

        static QualitySettings()
        {
            EngineHost.OnReset += () => { s_level = DefaultLevel; shadows = ShadowQuality.All; };
        }

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int vSyncCount { get; set; }

        public static int GetQualityLevel() => s_level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
        public static string deviceModel => "Stand-in Device";
        public static string deviceName => "Stand-in";
        public static string operatingSystem => "Android OS (stand-in)";
        public static int systemMemorySize => 4096;
        public static string graphicsDeviceName => "Stand-in GPU";
    }
}
