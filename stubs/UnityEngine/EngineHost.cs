// Stand-in for the Unity player itself (scene list, player loop, input, lifetime); host-facing API, not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly Dictionary<int, (string name, Action build)> s_sceneBuilders = new Dictionary<int, (string, Action)>();
        static bool s_inFrame, s_quitRequested;
        static int s_pendingLoad = -1;
        static string s_dataPath;

        // Raised by Reset (after the core world is cleared) so other stand-in parts can clear their statics.
        internal static event Action OnReset;
        // Raised every frame after LateUpdate.
        internal static event Action OnLateFrame;
        // Raised after each FixedUpdate step (physics).
        internal static event Action OnFixedStep;

        /// <summary>Every Debug line, with its [Log]/[Warning]/[Error] prefix.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Print Debug lines to the console (default true).</summary>
        public static bool PrintLog = true;
        public static bool IsQuit { get; private set; }

        public static string DataPath
        {
            get => s_dataPath ??= Path.Combine(Path.GetTempPath(), "standin-persistent-data");
            set => s_dataPath = value;
        }

        public static void RegisterScene(int buildIndex, string name, Action build) => s_sceneBuilders[buildIndex] = (name, build);

        /// <summary>Runs [RuntimeInitializeOnLoadMethod]s (BeforeSceneLoad first), loads scene 0, runs the AfterSceneLoad ones and the first frame.</summary>
        public static void Boot()
        {
            var methods = InitMethods();
            foreach (var (m, t) in methods) if (t != RuntimeInitializeLoadType.AfterSceneLoad) Run(m);
            if (s_sceneBuilders.ContainsKey(0)) LoadNow(0);
            foreach (var (m, t) in methods) if (t == RuntimeInitializeLoadType.AfterSceneLoad) Run(m);
            Frame();
        }

        static void Run(MethodInfo m)
        {
            try { m.Invoke(null, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        static List<(MethodInfo, RuntimeInitializeLoadType)> InitMethods()
        {
            var list = new List<(MethodInfo, RuntimeInitializeLoadType)>();
            foreach (var a in GameAssemblies().OrderBy(a => a.GetName().Name, StringComparer.Ordinal))
                foreach (var t in SafeTypes(a).OrderBy(t => t.FullName, StringComparer.Ordinal))
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (at != null && m.GetParameters().Length == 0) list.Add((m, at.loadType));
                    }
            // AfterAssembliesLoaded and BeforeSplashScreen fall to the same rank as AfterSceneLoad
            // here, so in Boot they run after the BeforeSceneLoad methods, whereas Unity runs them
            // before BeforeSceneLoad.
            int Rank(RuntimeInitializeLoadType t) => t switch
            {
                RuntimeInitializeLoadType.SubsystemRegistration => 0, RuntimeInitializeLoadType.BeforeSceneLoad => 3, _ => 4
            };
            return list.OrderBy(x => Rank(x.Item2)).ToList();
        }

        internal static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        // The loaded assemblies that use the stand-ins (Stubs itself included); loads the references of the program first.
        static List<Assembly> s_gameAsm;
        static int s_asmCount;
        internal static List<Assembly> GameAssemblies()
        {
            int count = AppDomain.CurrentDomain.GetAssemblies().Length;
            if (s_gameAsm != null && count == s_asmCount) return s_gameAsm;
            var stubs = typeof(EngineHost).Assembly;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            var entry = Assembly.GetEntryAssembly();
            if (entry != null) queue.Enqueue(entry);
            while (queue.Count > 0)
            {
                var a = queue.Dequeue();
                if (!seen.Add(a.FullName) || IsSystem(a.GetName().Name)) continue;
                foreach (var r in a.GetReferencedAssemblies())
                    if (!IsSystem(r.Name) && !seen.Contains(r.FullName))
                        try { queue.Enqueue(Assembly.Load(r)); } catch { }
            }
            var sn = stubs.GetName().Name;
            var all = AppDomain.CurrentDomain.GetAssemblies();
            s_asmCount = all.Length;
            return s_gameAsm = all.Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == sn)).ToList();
        }
        static bool IsSystem(string n) => n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("xunit");

        // ---------- frames ----------
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count && !IsQuit; i++) OneFrame();
        }

        /// <summary>Runs whole 1/60 s frames until `seconds` of UNSCALED time have passed (so it also ends while timeScale is 0).</summary>
        public static void Advance(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Time.FrameDelta - 1e-4);
            Frame(Math.Max(n, 0));
        }

        static void OneFrame()
        {
            s_inFrame = true;
            try
            {
                Time.s_frameCount++;
                Time.s_unscaledDeltaTime = Time.FrameDelta;
                Time.s_unscaledTime += Time.FrameDelta;
                Time.s_deltaTime = Time.FrameDelta * Time.s_timeScale;
                Time.s_time += Time.s_deltaTime;
                Input.Update();
                World.RunStarts();
                while (Time.s_fixedTime + Time.s_fixedDeltaTime <= Time.s_time + 1e-7)
                {
                    Time.s_fixedTime += Time.s_fixedDeltaTime;
                    Time.s_inFixed = true;
                    try
                    {
                        World.RunList(World.fixedList);
                        OnFixedStep?.Invoke();
                    }
                    finally { Time.s_inFixed = false; }
                }
                World.RunStarts();
                World.RunList(World.updateList);
                World.RunInvokes();
                Coroutines.Run(0);
                World.RunList(World.lateList);
                OnLateFrame?.Invoke();
                World.ProcessDestroys();
                World.Compact();
            }
            finally { s_inFrame = false; }
            if (s_pendingLoad >= 0) { int i = s_pendingLoad; s_pendingLoad = -1; LoadNow(i); }
            if (s_quitRequested) DoQuit();
        }

        // ---------- scenes ----------
        internal static void RequestLoad(int index)
        {
            if (index < 0) return;
            if (!s_sceneBuilders.ContainsKey(index)) { Debug.LogError($"Scene with build index {index} couldn't be loaded: not registered."); return; }
            if (s_inFrame) s_pendingLoad = index; else LoadNow(index);
        }

        static void LoadNow(int index)
        {
            var (name, build) = s_sceneBuilders[index];
            int old = World.activeScene, h = World.nextScene++;
            // Objects made before the first scene (e.g. by BeforeSceneLoad methods) join it, as in Unity; later loads destroy the old scene.
            foreach (var root in World.Roots(old))
                if (old == World.DefaultScene) root.sceneHandle = h; else World.DestroyNow(root);
            World.scenes.Remove(old);
            World.scenes[h] = new SceneData { name = name, buildIndex = index };
            World.activeScene = h;
            World.holdDepth++;
            try { build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { World.holdDepth--; }
            foreach (var root in World.Roots(h)) if (!root.m_destroyed) World.ActivateTree(root);
        }

        // ---------- input / app events ----------
        /// <summary>The key is down during the next frame only (up the frame after).</summary>
        public static void PressKey(KeyCode key) => Input.s_pending.Add(key);
        public static void SetPause(bool paused) => World.Broadcast("OnApplicationPause", paused);
        public static void SetFocus(bool focus) => World.Broadcast("OnApplicationFocus", focus);
        public static void Quit() => Application.Quit();

        internal static void RequestQuit()
        {
            if (s_inFrame) s_quitRequested = true; else DoQuit();
        }

        static void DoQuit()
        {
            if (IsQuit) return;
            s_quitRequested = false;
            World.Broadcast("OnApplicationQuit", null);
            World.DestroyAll();
            IsQuit = true;
        }

        internal static void AddLog(string line)
        {
            Log.Add(line);
            if (PrintLog) Console.WriteLine(line);
        }

        /// <summary>Destroys everything without messages and clears scenes, time, input, caches, logs; then raises OnReset.</summary>
        public static void Reset()
        {
            World.ResetAll();
            Time.ResetAll();
            Input.ResetAll();
            PlayerPrefs.ResetAll();
            Resources.ResetAll();
            s_sceneBuilders.Clear();
            s_inFrame = s_quitRequested = false;
            s_pendingLoad = -1;
            IsQuit = false;
            Application.targetFrameRate = -1;
            Log.Clear(); Exceptions.Clear(); OpenedUrls.Clear();
            OnReset?.Invoke();
        }
    }
}
