// Stand-in for Unity's rendering types (Renderer, Mesh, Material, Shader, Texture, Sprite, Graphics, Gizmos, Light, QualitySettings, SystemInfo); draws nothing; not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();

        /// <summary>
        /// The stub reports every shader as supported, unlike Unity, where isSupported depends on
        /// whether the shader can run on the current graphics hardware.
        /// </summary>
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

        /// <summary>
        /// Any name gets a new Shader here, which is cached per name and never null, unlike Unity,
        /// which returns null when no shader of that name is found.
        /// </summary>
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
        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }

        private T Get<T>(int id, T def) => m_Props.TryGetValue(id, out var v) && v is T t ? t : def;

        public void SetColor(int id, Color v) { m_Props[id] = v; }
        public Color GetColor(int id) => m_Props.TryGetValue(id, out var v) ? v is Color c ? c : v is Vector4 w ? (Color)w : default : id == ColorId ? Color.white : default;
        public void SetVector(int id, Vector4 v) { m_Props[id] = v; }
        public void SetVector(string name, Vector4 v) { SetVector(Shader.PropertyToID(name), v); }
        public Vector4 GetVector(int id) => m_Props.TryGetValue(id, out var v) ? v is Vector4 w ? w : v is Color c ? (Vector4)c : default : default;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public void SetFloat(int id, float v) { m_Props[id] = v; }
        public void SetFloat(string name, float v) { SetFloat(Shader.PropertyToID(name), v); }
        public void SetTexture(int id, Texture t) { m_Props[id] = t; }
        public void SetTexture(string name, Texture t) { SetTexture(Shader.PropertyToID(name), t); }
        public Texture GetTexture(int id) => Get<Texture>(id, null);
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
    }

    public class Texture : Object
    {
        [SerializeField] private int m_Width = 4;
        [SerializeField] private int m_Height = 4;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public class Texture2D : Texture
    {
        [SerializeField] private bool m_IsReadable = true;
        private Color[] m_Pixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        private Texture2D() { }


        // A blank texture reads white; SetPixel/SetPixels store real values.
        public Color GetPixel(int x, int y)
        {
            if (!m_IsReadable) throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
            if (m_Pixels == null || width <= 0 || height <= 0) return Color.white;
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Ensure();
            m_Pixels[y * width + x] = c;
        }

        public void SetPixels(Color[] colors)
        {
            Ensure();
            Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        }

        private void Ensure()
        {
            if (m_Pixels != null && m_Pixels.Length == width * height) return;
            m_Pixels = new Color[Math.Max(0, width * height)];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
        }
    }

    public class RenderTexture : Texture
    {
        private RenderTexture() { }
    }

    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Texture2D texture => m_Texture;
        // A zero rect means the whole texture.
        public Rect rect => m_Rect.width > 0f || m_Rect.height > 0f || m_Texture == null ? m_Rect : new Rect(0f, 0f, m_Texture.width, m_Texture.height);
        public Rect textureRect => rect;
    }

    public class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private int[] m_Triangles = new int[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private Bounds m_Bounds;

        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        /// <summary>
        /// The stub hands back the shared mesh itself, unlike Unity, where reading mesh gives the
        /// filter its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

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
            // Unity's world bounds enclose the rotated mesh, so for a rotated object this box can
            // be smaller than Unity's or placed differently.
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

        internal override Mesh BoundsMesh => m_Mesh;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    // Keeps its play state only; emits nothing.
    public class ParticleSystem : Component
    {
        private bool m_Playing, m_Paused;

        public bool isPlaying => m_Playing && !m_Paused;

        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, p => { p.m_Playing = true; p.m_Paused = false; }); }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        /// <summary>
        /// The stub ignores stopBehavior and has no particles to clear, so StopEmittingAndClear and
        /// StopEmitting both only reset the play and pause flags.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            ForEach(withChildren, p =>
            {
                p.m_Playing = p.m_Paused = false;
            });
        }

        private void ForEach(bool withChildren, Action<ParticleSystem> a)
        {
            if (!withChildren) { a(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }
    }

    public class Light : Behaviour
    {
        [SerializeField] private LightShadows m_Shadows = LightShadows.None;
        [SerializeField] private Color m_Color = Color.white;

        public LightShadows shadows { get => m_Shadows; set => m_Shadows = value; }
    }

    public static class Graphics
    {
        /// <summary>
        /// The body is empty, unlike Unity, which renders source into dest through the material, so
        /// dest keeps whatever it held before.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Every Gizmos draw call here does nothing, unlike Unity, which draws the shape in the
        /// Scene view using the current color.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class QualitySettings
    {
        private const int DefaultLevel = 5;
        private static int s_level = DefaultLevel;

        static QualitySettings()
        {
            EngineHost.OnReset += () => { s_level = DefaultLevel; shadows = ShadowQuality.All; };
        }

        /// <summary>
        /// The stub returns a fixed list of six levels, unlike Unity, which takes the level names
        /// from the project's quality settings; SetQualityLevel clamps against this list.
        /// </summary>
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;

        public static int GetQualityLevel() => s_level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }
}
