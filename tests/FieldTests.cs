/*
 * Checks joystick movement, grass mowing and field building in the booted game. The UI is driven
 * through EngineHost pointer, tap and typing calls while time is advanced. Touch turns a unit
 * stick direction into a screen drag measured against the radius of the joystick background.
 * ShowDebugPanel opens the debug panel, whose buttons rebuild grass or fields. Most tests first
 * advance 1 s, by which time field loading has finished, and they read grass state from private
 * fields such as _currentHp and _selfRenderer.
 */
using System.Collections.Generic;
using System.Linq;
using Mowing.UIPanel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FieldTests
    {
        static GameObject Go(string path) => Host.Find(path);
        /// <summary>
        /// Returns the angle in degrees between two vectors. The dot product is clamped so that
        /// rounding can't push acos out of range.
        /// </summary>
        static float Angle(Vector3 a, Vector3 b) => (float)(System.Math.Acos(System.Math.Clamp(Vector3.Dot(a.normalized, b.normalized), -1f, 1f)) * 180 / System.Math.PI);
        static PlayerController Player => Go("GameFlowManager/Player").GetComponent<PlayerController>();
        static GrassManager[] Fields => Go("GameFlowManager/GroundManager").GetComponentsInChildren<GrassManager>();
        /// <summary>
        /// Finds a child of the debug panel's background root by name.
        /// </summary>
        static GameObject Debug(string name) => Go("MainScene/UIDirector/UIDebugPanel/Root/BgRoot/" + name);

        // Touches the joystick at its resting centre and drags by dir (1 = the background's radius); returns the touch point.
        static (VariableJoystick, Vector2, float) Touch(Vector2 dir)
        {
            var stick = Object.FindObjectOfType<VariableJoystick>();
            var bg = TestWorld.Get<RectTransform>(stick, "background");
            var cam = stick.GetComponentInParent<Canvas>().worldCamera;
            // Both points are projected to screen space through the canvas camera. The edge lies
            // half the background width right of the centre, so r is the radius in pixels.
            Vector2 centre = RectTransformUtility.WorldToScreenPoint(cam, bg.position);
            Vector2 edge = RectTransformUtility.WorldToScreenPoint(cam, bg.TransformPoint(new Vector3(bg.rect.width / 2, 0, 0)));
            // The press must land on the stick for the drag to count.
            Assert.True(EngineHost.PointerDown(stick.gameObject, centre));
            var r = (edge - centre).magnitude;
            // A dir longer than 1 drags past the edge, and the stick clamps it.
            EngineHost.PointerDrag(stick.gameObject, centre + dir * r);
            return (stick, centre, r);
        }

        static void ShowDebugPanel()
        {
            // The gold icon button opens the debug panel, and 0.5 s lets it show.
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanel/IconPanel/GoldIconBtn"));
            EngineHost.Advance(0.5f);
        }

        // The stick moves the player along its direction turned 45 deg at an eased speed of 5, the camera follows, and release glides to a stop.
        [Fact]
        public void JoystickMovesPlayerTurnedAndGlidesToStop()
        {
            TestWorld.Boot();
            EngineHost.Advance(1f);
            var player = Player;
            // With the stick pushed left, the player should move along world (-1, 0, 1), which is
            // the stick direction turned 45 degrees.
            var (stick, at, _) = Touch(new Vector2(-1, 0));
            EngineHost.Advance(1f);
            var pos = player.transform.position;
            EngineHost.Advance(0.2f);
            // The position is sampled 0.2 s apart after 1 s of running. By then the player is past
            // -2 on x and 2 on z, heading within 2 degrees of that line and facing along it.
            Assert.True(pos.x < -2 && pos.z > 2 && Angle(player.transform.position - pos, new Vector3(-1, 0, 1)) < 2f);
            Assert.True(Angle(player.transform.forward, new Vector3(-1, 0, 1)) < 2f);
            // Speed eases up toward 5 and must sit between 4.8 and 5 after 1 s.
            Assert.InRange(player.FinalMoveSpeed, 4.8f, 5f);
            var cam = Go("MainCamera").transform;
            // The camera keeps the player centred to within half a degree.
            Assert.True(Angle(cam.forward, player.transform.position - cam.position) < 0.5f);
            EngineHost.PointerUp(stick.gameObject, at);
            EngineHost.Frame();
            // Releasing stops input at once, but the player still glides more than 0.3 over 2 s
            // until MoveSpeed is near 0, and then stays put.
            Assert.False(player.CanMove);
            var released = player.transform.position;
            EngineHost.Advance(2f);
            var stopped = player.transform.position;
            Assert.True((stopped - released).magnitude > 0.3f);
            Assert.True(player.MoveSpeed <= 0.01f);
            EngineHost.Advance(0.5f);
            Assert.Equal(stopped, player.transform.position);
        }

        // The direction is clamped to length 1, kept to the axis option and zeroed on release; a small tilt runs at least 2, squared tilt only in linear mode.
        [Fact]
        public void JoystickDirectionLimitsAndSpeedFloor()
        {
            TestWorld.Boot();
            EngineHost.Advance(1f);
            var player = Player;
            var (stick, at, r) = Touch(new Vector2(3, 4));
            // (3, 4)·r drags 5 radii out, and the direction is clamped to length 1, giving (0.6,
            // 0.8).
            Assert.Equal(1f, stick.Direction.magnitude, 3);
            Assert.Equal(0.6f, stick.Direction.x, 3);
            Assert.True(player.CanMove);
            EngineHost.PointerDrag(stick.gameObject, at + new Vector2(0, -0.5f * r));
            // A drag inside the radius is taken as it is: half a radius down gives (0, -0.5).
            Assert.Equal(new Vector2(0, -0.5f), stick.Direction);
            EngineHost.PointerUp(stick.gameObject, at);
            // Release zeroes the direction and stops movement.
            Assert.Equal(Vector2.zero, stick.Direction);
            Assert.False(player.CanMove);

            // With Horizontal axes the y part is dropped, leaving (-0.3, 0).
            stick.axisOptions = AxisOptions.Horizontal;
            (stick, at, r) = Touch(new Vector2(-0.3f, 0.3f));
            Assert.Equal(-0.3f, stick.Direction.x, 3);
            Assert.Equal(0f, stick.Direction.y);
            EngineHost.Advance(0.5f);
            // At a tilt of 0.3, a full speed of 5 scaled by the tilt falls below 2, so the floor
            // of 2 is what runs.
            Assert.Equal(2f, player.FinalMoveSpeed, 3);
            player.IsLinearSpeed = false;
            EngineHost.Advance(1f);
            // With IsLinearSpeed off, the tilt no longer holds the speed down. It climbs past 4.5
            // within 1 s, and the final speed equals MoveSpeed.
            Assert.True(player.FinalMoveSpeed > 4.5f);
            Assert.Equal(player.MoveSpeed, player.FinalMoveSpeed);
        }

        // A player standing in the grass cuts the patches around the weapon head (3 hits, 1 s apart): +1 grass, +2 exp each, hidden, fx pooled, reborn after 5 s.
        [Fact]
        public void StandingInGrassMowsAndRebirths()
        {
            TestWorld.Boot();
            EngineHost.Advance(1f);
            // The player is placed inside the field, and 2.5 s leaves room for the three hits.
            Player.transform.position = new Vector3(5, 0, 5);
            EngineHost.Advance(2.5f);
            var data = DataManager.Instance.PlayerData;
            // A cut patch has both its collider and its private renderer off.
            var dead = Object.FindObjectsOfType<GrowthGrass>().Where(g => !g.GetComponent<Collider>().enabled && !TestWorld.Get<MeshRenderer>(g, "_selfRenderer").enabled).ToList();
            Assert.NotEmpty(dead);
            // Each cut adds 1 grass and 2 exp, so both totals follow the cut count.
            Assert.Equal(dead.Count, data.grassAmount);
            Assert.Equal(2 * dead.Count, data.playerExp);
            var head = Player.CurrentWeapon.weaponHead.position;
            // Every cut patch lies within 1.6 of the weapon head on the ground plane (x, z).
            Assert.All(dead, g => Assert.True((new Vector2(g.transform.position.x, g.transform.position.z) - new Vector2(head.x, head.z)).magnitude <= 1.6f));
            // Playing cut effects sit at height 0.4. Once the player has left, they are parked
            // below -100.
            var fx = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying && p.transform.position.y == 0.4f).ToList();
            Assert.NotEmpty(fx);
            Player.transform.position = new Vector3(-5, 0, -5);
            EngineHost.Advance(1.2f);
            Assert.All(fx, p => Assert.True(p.transform.position.y < -100));
            // 5 s later every cut patch is back with hp 3, and the rebirth leaves grassAmount
            // unchanged.
            EngineHost.Advance(5f);
            Assert.All(dead, g => Assert.True(g.GetComponent<Collider>().enabled && TestWorld.Get<int>(g, "_currentHp") == 3));
            Assert.Equal(dead.Count, data.grassAmount);

            // A living patch keeps some height, with a larger hp and after a rebirth.
            var tall = Object.Instantiate(Resources.Load<GameObject>("Prefabs/GrassPatch")).GetComponent<GrowthGrass>();
            Host.Set(tall, "_hp", 5);
            // Host.Set writes the private _hp before InitGrass. Four hits then leave 1 hp, and the
            // mesh must stay taller than 0.1 both before and after Rebirth.
            tall.InitGrass();
            var mesh = TestWorld.Get<MeshRenderer>(tall, "_selfRenderer").transform;
            for (int i = 0; i < 4; i++) tall.Damage();
            var first = mesh.localScale.y;
            tall.Rebirth();
            for (int i = 0; i < 4; i++) tall.Damage();
            Assert.True(first > 0.1f && mesh.localScale.y > 0.1f);
        }
            // Walking cuts within 1.6 of the hand mower's head, driving within 3.8 of the car's head, in every field.
        [Fact]
        public void CutRadiusWalkingVersusDriving()
        {
            TestWorld.Boot();
            EngineHost.Advance(1f);
            var player = Player;
            // Each field cuts around obstacles[0], which starts as the hand mower's head.
            Assert.All(Fields, f => Assert.True(f.effectRadius == 1.6f && f.obstacles[0] == player.CurrentWeapon.weaponHead));
            player.transform.position = new Vector3(10, 0, 10);
            // The car toggle switches to driving. Every field then takes the car's head and the
            // 3.8 range from grassConfig.
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanel/ActiveCarTgl"));
            Assert.True(player.IsDriving);
            Assert.All(Fields, f => Assert.True(f.effectRadius == 3.8f && f.obstacles[0] == player.CurrentWeapon.weaponHead));
            Assert.Equal(3.8f, DataManager.Instance.grassConfig.m_DefaultAtkRange);
            // Two frames let the first hit land. In field 0 a patch is damaged exactly when it
            // lies within 3.8 of the head.
            EngineHost.Frame(2);
            var head = player.CurrentWeapon.weaponHead.position;
            foreach (var g in Fields[0].GetComponentsInChildren<GrowthGrass>())
            {
                var d = (new Vector2(g.transform.position.x, g.transform.position.z) - new Vector2(head.x, head.z)).magnitude;
                Assert.Equal(d <= 3.8f, TestWorld.Get<int>(g, "_currentHp") < 3);
            }
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanel/ActiveCarTgl"));
            EngineHost.Frame();
            // Toggling back restores the 1.6 range and the hand mower head.
            Assert.All(Fields, f => Assert.True(f.effectRadius == 1.6f && f.obstacles[0].parent.name == "HandMower"));
        }

        // The debug rebirth button brings back cut grass at once (no second rebirth later); exp at 20000 turns into a level on the next gain.
        [Fact]
        public void RebirthButtonAndLevelFromExp()
        {
            TestWorld.Boot();
            EngineHost.Advance(1f);
            ShowDebugPanel();
            var data = DataManager.Instance.PlayerData;
            // Exp starts one short of 20000, so the first cut crosses it.
            data.playerExp = 19999;
            Player.transform.position = new Vector3(8, 0, 8);
            EngineHost.Advance(2.2f);
            Player.transform.position = new Vector3(-5, 0, -5);
            EngineHost.Frame();
            // The patches at hp 0 are the ones cut during the 2.2 s.
            var dead = Object.FindObjectsOfType<GrowthGrass>().Where(g => TestWorld.Get<int>(g, "_currentHp") == 0).ToList();
            Assert.True(dead.Count > 2);
            Assert.Equal(2, data.playerLevel);
            // Level 2 is reached, and the leftover exp is positive and no more than the 2 per cut
            // that was earned.
            Assert.InRange(data.playerExp, 1, 2 * dead.Count);
            EngineHost.Tap(Debug("RebirthButton"));
            // The debug rebirth restores the hp, renderer and collider of every cut patch within
            // one frame.
            EngineHost.Frame();
            Assert.All(dead, g => Assert.True(TestWorld.Get<int>(g, "_currentHp") == 3 && TestWorld.Get<MeshRenderer>(g, "_selfRenderer").enabled));
            Assert.DoesNotContain(Object.FindObjectsOfType<GrowthGrass>(), g => !g.GetComponent<Collider>().enabled);
        }

        // The fields load one after another with the weapon off, land 20 apart with levels 2 and 3 off; create works once; the area panel applies typed values to the next fields and closes.
        [Fact]
        public void GroundBuildsFieldsAndAreaPanelSetsNextOnes()
        {
            TestWorld.Boot();
            var mower = Go("GameFlowManager/Player/WeaponRoot/HandMower").GetComponent<Collider>();
            // Fields are still loading right after boot and are done 1 s later.
            Assert.True(GroundManager.isCreating);
            EngineHost.Advance(1f);
            Assert.False(GroundManager.isCreating);
            // There are three fields, 20 apart on x, each with 400 patches, and levels 2 and 3
            // keep their blocking colliders on.
            Assert.Equal(new[] { 12f, 32f, 52f }, Fields.Select(f => f.transform.position.x));
            Assert.All(Fields, f => Assert.Equal(400, f.GetComponentsInChildren<GrowthGrass>().Length));
            Assert.True(Go("Bars/BarLevel2").GetComponent<BarManager>().levelCollider.enabled && Go("Bars/BarLevel3").GetComponent<BarManager>().levelCollider.enabled);
            ShowDebugPanel();
            // Create after loading adds no field and leaves its button disabled.
            EngineHost.Tap(Debug("CreateButton"));
            EngineHost.Advance(1.5f);
            Assert.Equal(3, Fields.Length);
            Assert.False(Debug("CreateButton").GetComponent<Button>().interactable);

            EngineHost.Tap(Debug("OpenAreaSetBtn"));
            EngineHost.Frame();
            var panel = "MainScene/UIDirector/CommonRoot/UIGrassAreaSettingPanel/Panel/";
            EngineHost.Type(Go(panel + "GrassAreaWidthInput"), "4");
            // Width 4, an unparsable density and height 2.5 are typed, and the density falls back
            // to 1.
            EngineHost.Type(Go(panel + "GrassDensityInput"), "abc");
            EngineHost.Type(Go(panel + "GrassHeightInput"), "2.5");
            EngineHost.Tap(Go(panel + "SetBtn"));
            EngineHost.Frame();
            // The mower collider is off while the new fields build and back on after 1.5 s, by
            // which time the panel has been destroyed.
            Assert.False(mower.enabled);
            EngineHost.Advance(1.5f);
            Assert.True(mower.enabled);
            Assert.Null(Go("MainScene/UIDirector/CommonRoot/UIGrassAreaSettingPanel"));
            var added = Fields.Skip(3).ToList();
            Assert.Equal(3, added.Count);
            // Three more fields have width 4, length 20, density 1 and height 2.5, which makes
            // 4·20·1 = 80 patches each, scaled to 2.5 in y.
            Assert.All(added, f => Assert.True(f.grassAreaWidth == 4 && f.grassAreaLength == 20 && f.grassDensity == 1 && f.grassHeight == 2.5f));
            Assert.All(added, f => Assert.Equal(80, f.GetComponentsInChildren<GrowthGrass>().Length));
            Assert.Equal(new Vector3(1, 2.5f, 1), added[0].GetComponentInChildren<GrowthGrass>().transform.localScale);
        }

        // Each field reports rows built to the debug loading bar (0..total), which hides when a field is done.
        [Fact]
        public void LoadingProgressReachesTheLoadingBar()
        {
            TestWorld.Boot();
            var bar = Debug("LoadingBar").GetComponent<Slider>();
            // Samples the bar's value and visibility every frame, for at most 90 frames, until
            // loading ends.
            var seen = new List<(float, bool)>();
            for (int i = 0; i < 90 && GroundManager.isCreating; i++)
            {
                EngineHost.Frame();
                seen.Add((bar.value, bar.gameObject.activeSelf));
                // While shown, the bar's maximum is a field's 400 patches. When hidden, it is
                // reset to 1.
                Assert.Equal(bar.gameObject.activeSelf ? 400 : 1, bar.maxValue);
            }
            Assert.False(GroundManager.isCreating);
            // While visible, the value moves in steps of 20 and never shows 0 or 400, so the last
            // visible value is 380. A hidden bar at 0 must also appear.
            Assert.Contains((380f, true), seen);
            Assert.Contains((0f, false), seen);
            Assert.All(seen.Where(v => v.Item2), v => Assert.True(v.Item1 % 20 == 0 && v.Item1 > 0 && v.Item1 < 400));
            Assert.False(bar.gameObject.activeSelf);
        }
    }
}
