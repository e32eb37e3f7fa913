/*
 * Tests the game's helper code: DLUtils and ExtentionFun extensions, MonoPool, circle and AES
 * helpers, GrassConfig material sync, small scene components, two image effects and TLog. Each
 * test starts with TestWorld.Fresh, so objects and statics from earlier tests are gone, and builds
 * a small hierarchy with Make. EngineHost.Frame or Advance is called wherever a result waits for a
 * frame, for Destroy to complete or for time to pass. Near compares vectors to within 0.001, since
 * positions come out of camera and canvas math.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using DORLABEX.Logging;
using DUCK.Crypto;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Creates the object with the given components. SetParent with false keeps local values,
        /// so a child starts at local origin under its parent.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, params Type[] types)
        {
            var go = new GameObject(name, types);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

        // DLUtils time formats, unique random ints (range lifted when too small), shuffle and hex colour.
        [Fact]
        public void DLUtilsFormatsRandomShuffleAndHex()
        {
            TestWorld.Fresh();
            // 3725 s is 1 h 2 min 5 s. The MM_SS form does not wrap hours into the minutes, so it
            // shows 62 minutes.
            Assert.Equal("01:02:05", DLUtils.FormatTimeHH_MM_SS(3725));
            Assert.Equal("62:05", DLUtils.FormatTime_MM_SS(3725));
            // Five distinct values cannot come from 1 to 3, so the upper bound is raised and the
            // result is exactly 1 to 5.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, DLUtils.GetRandomIntArr(5, 1, 3).OrderBy(v => v));
            // With enough room, the 6 picks are distinct and stay within 10 to 20 inclusive.
            var picks = DLUtils.GetRandomIntArr(6, 10, 20);
            Assert.Equal(6, picks.Distinct().Count());
            Assert.All(picks, v => Assert.InRange(v, 10, 20));
            var list = Enumerable.Range(1, 10).ToList();
            DLUtils.shuffle(ref list);
            Assert.Equal(Enumerable.Range(1, 10), list.OrderBy(v => v));
            // A one-item list stays as it is.
            var one = new List<int> { 7 };
            DLUtils.shuffle(ref one);
            Assert.Equal(new[] { 7 }, one);
            // Each hex byte becomes channel / 255, so 80 gives 128/255. Alpha is 1 for six digits.
            Assert.Equal(new Color(1f, 128f / 255f, 0f, 1f), DLUtils.HexToColor("FF8000"));
        }

        // DLUtils layer change (active subtree only, unknown layer rejected) and world/screen to UI conversions.
        [Fact]
        public void DLUtilsLayersAndWorldToUi()
        {
            TestWorld.Fresh();
            var root = Make("Root");
            var child = Make("Child", root.transform);
            var hidden = Make("Hidden", root.transform);
            hidden.SetActive(false);
            // "UI" is layer 5 here. The inactive child keeps layer 0, so only the active part of
            // the tree changes.
            DLUtils.ChangeLayer(root.transform, "UI");
            Assert.Equal(new[] { 5, 5, 0 }, new[] { root.layer, child.layer, hidden.layer });
            // An unknown layer name leaves every layer as it was.
            DLUtils.ChangeLayer(root.transform, "NoSuchLayer");
            Assert.Equal(5, child.layer);

            var camGo = Make("Main Camera", null, typeof(Camera));
            camGo.tag = "MainCamera";
            camGo.transform.position = new Vector3(0f, 0f, -10f);
            var cam = camGo.GetComponent<Camera>();
            var canvasGo = Make("Canvas", null, typeof(RectTransform), typeof(Canvas));
            canvasGo.transform.position = new Vector3(540f, 960f, 0f);
            var canvas = canvasGo.GetComponent<Canvas>();
            var target = Make("Target");
            // With the target at the world origin this overload returns Vector2.zero.
            Assert.Equal(Vector2.zero, DLUtils.ConvertWorldPosToUICameraPos(target.transform, canvas));
            target.transform.position = new Vector3(1f, 2f, 0f);
            // The expected UI position is the camera's screen point minus the canvas position
            // (540, 960).
            Vector3 screen = cam.WorldToScreenPoint(target.transform.position);
            var expected = new Vector2(screen.x - 540f, screen.y - 960f);
            Assert.True((expected - DLUtils.ConvertWorldPosToUICameraPos(cam, target.transform, canvas)).magnitude < 1e-3f);
            var panel = Make("Panel", canvasGo.transform, typeof(RectTransform)).GetComponent<RectTransform>();
            panel.anchoredPosition = new Vector2(100f, 0f);
            // When a panel is passed, the result is relative to it, so its anchored x of 100 is
            // subtracted as well.
            Assert.True((expected - new Vector2(100f, 0f) - DLUtils.ConvertWorldPosToUICameraPos(target.transform, cam, null, panel)).magnitude < 1e-3f);
            // With no canvas camera set, the screen point comes back unchanged.
            Near(new Vector3(10f, 20f, 0f), DLUtils.ScreenToUGUIPoint(canvas, new Vector3(10f, 20f, 0f)));
            canvas.worldCamera = cam;
            // Once the canvas has a camera, screen point zero maps to world z -9, one unit in
            // front of the camera at z -10.
            Near(new Vector3(0f, 0f, -9f), DLUtils.UIScreenToWorldPoint(canvas, Vector3.zero, cam));
        }

        // FormatEx (also past 50 characters), ColorFormat of long text, CLog's tag and colour, IconFormat, ToInt/ToFloat, PageCount and HDR colour decomposition.
        [Fact]
        public void ExtentionFunFormatsAndNumbers()
        {
            TestWorld.Fresh();
            Assert.Equal("Lv 3: 2.5/10", "Lv {0}: {1}/{2}".FormatEx(3, 2.5f, 10));
            // Arguments longer than 50 characters are not cut.
            Assert.Equal(new string('x', 51), "{0}".FormatEx(new string('x', 51)));
            // The colour is written as eight-digit RGBA hex, so red is FF0000FF.
            Assert.Equal("<color=#FF0000FF>hi</color>", "hi".ColorFormat(Color.red));
            Assert.Equal("<color=#FF0000FF>" + new string('y', 30) + "</color>", new string('y', 30).ColorFormat(Color.red));
            "hi".CLog(Color.red, "T");
            // CLog logs as [Log] [tag] followed by the coloured text.
            Assert.Equal("[Log] [T] <color=#FF0000FF>hi</color>", EngineHost.Log.Last());
            // The icon enum value becomes the sprite index put in place of {0}; 金币 has index 1.
            Assert.Equal("x<sprite index=1>", "x{0}".IconFormat(ExtentionFun.IconIndex.金币));
            Assert.Equal(12, "12".ToInt());
            // ToInt throws on non-integer text, while ToFloat returns 0 for text it cannot read.
            Assert.Throws<FormatException>(() => "1.5".ToInt());
            Assert.Equal(1.5f, "1.5".ToFloat());
            Assert.Equal(0f, "abc".ToFloat());
            // PageCount rounds up: 25 items at 10 per page need 3 pages, 20 need exactly 2. A page
            // size of 0 divides by zero.
            Assert.Equal(3, ExtentionFun.PageCount(25, 10));
            Assert.Equal(2, ExtentionFun.PageCount(20, 10));
            Assert.Throws<DivideByZeroException>(() => ExtentionFun.PageCount(1, 0));
            // With no channel above 1 the colour is kept as bytes (0.2 gives 51) and the exposure
            // is 0.
            ExtentionFun.DecomposeHdrColor(new Color(0.2f, 0.4f, 0f, 1f), out Color32 ldr, out float ev);
            Assert.Equal((51, 102, 0, 0f), (ldr.r, ldr.g, ldr.b, ev));
            // For HDR input the exposure is log2(255 / 95.5), about 1.42. Each channel is divided
            // by 2 to that power and scaled by 255, so 2 gives 191, 1 gives 96 and 0.5 gives 48.
            ExtentionFun.DecomposeHdrColor(new Color(2f, 1f, 0.5f, 1f), out Color32 hdr, out ev);
            Assert.Equal((191, 96, 48), (hdr.r, hdr.g, hdr.b));
            Assert.Equal(Math.Log(255.0 / 95.5, 2), ev, 3);
        }

        // Parent and child lookups, transform reset, deferred child clearing.
        [Fact]
        public void ExtentionFunHierarchyHelpers()
        {
            TestWorld.Fresh();
            var a = Make("A", null, typeof(BoxCollider));
            var b = Make("B", a.transform);
            var c = Make("C", b.transform);
            var d = Make("D", a.transform);
            b.tag = "Player";
            // FindOfParent searches ancestors only, never the object itself, and throws when none
            // matches.
            Assert.Same(a.transform, c.transform.FindOfParent("A"));
            Assert.ThrowsAny<Exception>(() => c.transform.FindOfParent("X"));
            Assert.ThrowsAny<Exception>(() => a.transform.FindOfParent("A"));
            // The tag lookup includes the object itself and returns null when nothing up the chain
            // has the tag. The generic form finds A's collider starting from C; Unity null is
            // checked with ==.
            Assert.Same(b.transform, c.transform.RootParent("Player"));
            Assert.Same(b.transform, b.transform.RootParent("Player"));
            Assert.Null(a.transform.RootParent("Player"));
            Assert.Same(a.GetComponent<BoxCollider>(), c.transform.RootParent<BoxCollider>());
            Assert.True(c.transform.RootParent<Rigidbody>() == null);
            var all = new List<Transform>();
            // The root comes first, then its descendants depth first: A, B, C, D.
            a.transform.GetAllComponents(all);
            Assert.Equal(new[] { "A", "B", "C", "D" }, all.Select(t => t.name));
            c.transform.localPosition = new Vector3(1f, 2f, 3f);
            c.transform.localRotation = Quaternion.Euler(0f, 45f, 0f);
            c.transform.localScale = new Vector3(2f, 2f, 2f);
            // Reset sets local position to zero, rotation to identity and scale to one.
            c.transform.Reset();
            Assert.Equal((Vector3.zero, Quaternion.identity, Vector3.one), (c.transform.localPosition, c.transform.localRotation, c.transform.localScale));
            // ClearAllChild destroys the children, which Unity carries out at the end of the
            // frame, so both still count until EngineHost.Frame runs.
            a.transform.ClearAllChild();
            Assert.Equal(2, a.transform.childCount);
            EngineHost.Frame();
            Assert.Equal(0, a.transform.childCount);
            Assert.True(b == null && d == null);
        }

        // Animator clip length, scale from renderers (skinned first) and NavMesh arrival.
        [Fact]
        public void ExtentionFunAnimatorRenderersAndAgent()
        {
            TestWorld.Fresh();
            var animator = Make("Anim", null, typeof(Animator)).GetComponent<Animator>();
            // With no controller the lookup throws. A null Animator returns 0, and so does a clip
            // name the controller lacks.
            Assert.Throws<NullReferenceException>(() => animator.GetAnimatorClipLength("Run"));
            animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Run", length = 0.8f } } };
            Assert.Equal(0.8f, animator.GetAnimatorClipLength("Run"));
            Assert.Equal(0f, animator.GetAnimatorClipLength("Jump"));
            Assert.Equal(0f, ((Animator)null).GetAnimatorClipLength("Run"));

            var model = Make("Model");
            var body = Make("Body", model.transform, typeof(MeshRenderer));
            body.transform.localPosition = new Vector3(0f, 1f, 0f);
            body.transform.localScale = new Vector3(3f, 1f, 2f);
            // With only a MeshRenderer, its largest scale axis, 3, becomes the uniform scale, and
            // top is 1.5 for a body at y 1 with y scale 1.
            Assert.Equal(new Vector3(3f, 3f, 3f), ExtentionFun.GetScaleFromRender(model, out float top));
            Assert.Equal(1.5f, top);
            // Once a SkinnedMeshRenderer exists it takes precedence, giving scale one and top 2. A
            // null model gives scale one and top negative infinity.
            var skin = Make("Skin", model.transform, typeof(SkinnedMeshRenderer));
            skin.transform.localScale = new Vector3(0.5f, 4f, 0.5f);
            Assert.Equal(Vector3.one, ExtentionFun.GetScaleFromRender(model, out top));
            Assert.Equal(2f, top);
            Assert.Equal(Vector3.one, ExtentionFun.GetScaleFromRender(null, out top));
            Assert.Equal(float.NegativeInfinity, top);

            var agent = Make("Agent", null, typeof(NavMeshAgent)).GetComponent<NavMeshAgent>();
            agent.SetDestination(new Vector3(10f, 0f, 0f));
            // The target is 10 units away, so the agent has not arrived at first but has after 4
            // s.
            Assert.False(agent.IsArriveDestination());
            EngineHost.Advance(4f);
            Assert.True(agent.IsArriveDestination());
            // With a stopping distance of 2, a destination 1 unit away counts as reached while a
            // path exists. A disabled agent never counts as arrived.
            agent.stoppingDistance = 2f;
            agent.SetDestination(new Vector3(11f, 0f, 0f));
            Assert.True(agent.hasPath && agent.IsArriveDestination());
            agent.enabled = false;
            Assert.False(agent.IsArriveDestination());
        }

        // MonoPool allocates by prefab name, reuses pushed objects, destroys renamed or unknown ones, clears idle ones.
        [Fact]
        public void MonoPoolAllocatePushClear()
        {
            TestWorld.Fresh();
            var prefab = Resources.Load<GameObject>("Prefabs/DeadFx");
            // Allocate names the instance after the prefab and parents it under the pool object.
            var a = MonoPool.Allocate(prefab);
            Assert.Equal("DeadFx", a.name);
            Assert.Equal("pool", a.transform.parent.name);
            // Push parks the object at y -1000, and the next Allocate of the same prefab returns
            // it.
            a.Push();
            Assert.Equal(new Vector3(0f, -1000f, 0f), a.transform.position);
            Assert.Same(a, MonoPool.Allocate(prefab));
            var holder = Make("Holder");
            // The typed overload places and parents the object and returns the requested
            // component, or null when the prefab has none.
            var b = MonoPool.Allocate<ParticleSystem>(prefab, new Vector3(1f, 2f, 3f), Quaternion.identity, holder.transform);
            Assert.Equal((new Vector3(1f, 2f, 3f), holder.transform), (b.transform.position, b.transform.parent));
            Assert.Null(MonoPool.Allocate<Camera>(prefab));
            var counter = MonoPool._pool.GetComponent<ShowChildCount>();
            // The count stays 0 until RefreshShow, which reports 3.
            Assert.Equal(0, counter.Count);
            counter.RefreshShow();
            Assert.Equal(3, counter.Count);
            // b no longer carries its prefab name, and Stranger was never allocated. After the
            // pushes and both Clear calls, one frame later all four objects are gone.
            b.name = "Renamed";
            b.gameObject.Push();
            var stranger = Make("Stranger");
            MonoPool.Push(stranger);
            a.Push();
            MonoPool.Clear();
            var c = MonoPool.Allocate(prefab);
            MonoPool.Clear();
            c.Push();
            EngineHost.Frame();
            Assert.True(b == null && stranger == null && a == null && c == null);
        }

        // CircleTest XZ intersection (touching counts, y ignored) and DUCK.Crypto AES round trips.
        [Fact]
        public void CircleIntersectionAndAesRoundTrip()
        {
            TestWorld.Fresh();
            var c1 = new CircleTest();
            // Only X and Z count: the centres are 5 apart (3 and 4) and radii 2 and 3 just touch,
            // which counts as intersecting. With radius 2.9 they miss, and the y of 50 is ignored.
            c1.UpdatCircle(Vector3.zero, 2f);
            var c2 = new CircleTest { center = new Vector3(3f, 50f, 4f), radius = 3f };
            Assert.True(c1.intersects(c2));
            c2.radius = 2.9f;
            Assert.False(c1.intersects(c2));

            const string text = "存档 gameData 123";
            // The output differs from the UTF-8 input. Decrypting with another password throws
            // CryptographicException.
            var cipher = AESEncryption.AESEncrypt(text, "secret");
            Assert.NotEqual(Encoding.UTF8.GetBytes(text), cipher);
            Assert.Equal(text, Encoding.UTF8.GetString(AESEncryption.AESDecrypt(cipher, "secret")));
            Assert.ThrowsAny<CryptographicException>(() => AESEncryption.AESDecrypt(cipher, "other"));
            // Characters after the 32nd key character are not used, so keys that share the first
            // 32 decrypt alike.
            var sealedText = SimpleAESEncryption.Encrypt(text, new string('k', 40));
            Assert.Equal(text, SimpleAESEncryption.Decrypt(sealedText, new string('k', 32) + "zz"));
        }

        // GrassConfig.SyncMat sets the map on all grass materials and the vectors' xyz, keeping w; a zero vector sets maps only.
        [Fact]
        public void GrassConfigSyncMat()
        {
            TestWorld.Fresh();
            var cfg = Resources.Load<GrassConfig>("Config/GrassConfig");
            // The w components get known values so the test can show SyncMat keeps them.
            cfg.m_grassFxMat.SetVector("_float", new Vector4(0f, 0f, 0f, 5f));
            cfg.m_grassMat.SetVector("_TexST", new Vector4(9f, 9f, 9f, 7f));
            var map = new Texture2D(4, 4);
            // A zero vector sets the textures only, and _TexST keeps 9, 9, 9, 7.
            cfg.SyncMat(map, Vector3.zero);
            Assert.Same(map, cfg.m_grassMat.GetTexture("_SampleTex"));
            Assert.All(new[] { cfg.m_grassFxMat1, cfg.m_grassFxMat, cfg.m_grassAreaMat, cfg.m_grassRootMat }, m => Assert.Same(map, m.GetTexture("_MainTex")));
            Assert.Equal(new Vector4(9f, 9f, 9f, 7f), cfg.m_grassMat.GetVector("_TexST"));
            // A non-zero vector writes its xyz into _float of the four effect materials and _TexST
            // of the grass material. Each keeps its w (5 and 7).
            cfg.SyncMat(map, new Vector3(1f, 2f, 3f));
            Assert.All(new[] { cfg.m_grassFxMat1, cfg.m_grassFxMat, cfg.m_grassAreaMat, cfg.m_grassRootMat }, m => Assert.Equal(new Vector4(1f, 2f, 3f, 5f), m.GetVector("_float")));
            Assert.Equal(new Vector4(1f, 2f, 3f, 7f), cfg.m_grassMat.GetVector("_TexST"));
        }

        // RadiusCtrl scales x/z, EasyWheelController turns both wheels to the world heading, MeshCtrl toggles direct children's renderers.
        [Fact]
        public void RadiusWheelAndMeshControls()
        {
            TestWorld.Fresh();
            var ring = Make("Ring", null, typeof(RadiusCtrl));
            ring.transform.localScale = new Vector3(1f, 2f, 1f);
            // Radius sets the x and z scale and leaves y at 2.
            ring.GetComponent<RadiusCtrl>().Radius = 3f;
            Assert.Equal(new Vector3(3f, 2f, 3f), ring.transform.localScale);

            var car = Make("Car", null, typeof(EasyWheelController));
            car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var wheels = car.GetComponent<EasyWheelController>();
            wheels.m_leftWheel = Make("L", car.transform).transform;
            wheels.m_rightWheel = Make("R", car.transform).transform;
            // Heading (-1, 0, 0) is world yaw 270. Both wheels are set to that world rotation
            // despite the car's own 90 degree yaw, and CurrentAngle reports 270.
            wheels.SetWheelAngle(new Vector3(-1f, 0f, 0f));
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 270f, 0f), wheels.m_leftWheel.rotation) < 0.01f);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 270f, 0f), wheels.m_rightWheel.rotation) < 0.01f);
            Assert.Equal(270f, wheels.CurrentAngle.y, 2);

            var meshes = Make("Meshes", null, typeof(MeshRenderer), typeof(MeshCtrl));
            var child = Make("Child", meshes.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            var grand = Make("Grand", child.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            Make("Empty", meshes.transform);
            // Only renderers on direct children are switched, so the grandchild and the object's
            // own renderer stay on. A child without a renderer is skipped.
            meshes.SendMessage("HideAllMesh");
            Assert.Equal((false, true, true), (child.enabled, grand.enabled, meshes.GetComponent<MeshRenderer>().enabled));
            meshes.SendMessage("ShowAllMesh");
            Assert.True(child.enabled);
        }

        // FramerateCounter averages over its window, image effects disable without a usable shader and rebuild their material, TLog calls drop out unless a symbol keeps them, and then log at their level.
        [Fact]
        public void FramerateImageEffectsAndTLog()
        {
            TestWorld.Fresh();
            var fps = Make("Fps", null, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(FramerateCounter));
            fps.GetComponent<FramerateCounter>().uiText = fps.GetComponent<TextMeshProUGUI>();
            fps.GetComponent<TextMeshProUGUI>().text = "-";
            // The text is unchanged for the first 20 frames, and after 31 frames in all the
            // average shows as 60.
            EngineHost.Frame(20);
            Assert.Equal("-", fps.GetComponent<TextMeshProUGUI>().text);
            EngineHost.Frame(11);
            Assert.Equal("60", fps.GetComponent<TextMeshProUGUI>().text);

            var gray = Make("GrayCam", null, typeof(Camera), typeof(GrayscaleEffect)).GetComponent<GrayscaleEffect>();
            var ramp = Make("RampCam", null, typeof(Camera)).AddComponent<ColorCorrectionEffect>();
            // The grayscale effect has no shader assigned and disables itself on the first frame,
            // while the ramp effect with shader and texture stays enabled.
            ramp.shader = Shader.Find("Hidden/ColorCorrection");
            ramp.textureRamp = new Texture2D(2, 2);
            EngineHost.Frame();
            Assert.False(gray.enabled);
            Assert.True(ramp.enabled);
            // The private OnRenderImage is invoked with null textures so the effect builds its
            // material from the shader and ramp texture.
            typeof(ColorCorrectionEffect).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ramp, new object[] { null, null });
            var mat = TestWorld.Get<Material>(ramp, "m_Material");
            Assert.Equal((ramp.shader, ramp.textureRamp), (mat.shader, mat.GetTexture("_RampTex")));
            // Disabling the effect destroys that material.
            ramp.enabled = false;
            Assert.True(mat == null);

            int n = 0;
            int logs = EngineHost.Log.Count;
            // Calls to these conditional methods are removed at compile time, arguments included,
            // so ++n never runs and nothing is logged.
            TLog.Info("T", ++n);
            TLog.Error("T", ++n);
            Assert.Equal((0, logs), (n, EngineHost.Log.Count));
            // Calls made through reflection are not removed. WarningFormat logs at warning level
            // with its tag and formatted text, and Exception reaches the engine's exception list.
            typeof(TLog).GetMethod("WarningFormat").Invoke(null, new object[] { "T", "w{0}", new object[] { 3 } });
            typeof(TLog).GetMethod("Exception").Invoke(null, new object[] { "T", new InvalidOperationException("x") });
            Assert.Equal("[Warning] [WARNING]#T# w3", EngineHost.Log[logs]);
            Assert.IsType<InvalidOperationException>(Assert.Single(EngineHost.Exceptions));
        }
    }
}
