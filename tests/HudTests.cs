/*
 * Runs the booted main scene through HUD taps, key commands, simulated frames and elapsed time,
 * then finds objects by hierarchy path to check labels, fill images, canvas groups, floating
 * popups, debug switches and the time scale. Each test calls TestWorld.Boot first and moves time
 * forward only through EngineHost.Frame or Advance, so tweens and fades are checked after enough
 * time has been advanced. Private fields are read through TestWorld.Get, so renaming such a field
 * breaks these tests without a compile error.
 */
using System.Linq;
using Mowing.UIPanel;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;
using Obj = UnityEngine.Object;

namespace Tests
{
    public class HudTests
    {
        /// <summary>
        /// Path prefixes for the HUD icons and the debug panel's buttons. Inside this class the
        /// name Debug refers to this string, not to UnityEngine.Debug.
        /// </summary>
        const string Hud = "MainScene/UIDirector/UIMainPanel/IconPanel/", Debug = "MainScene/UIDirector/UIDebugPanel/Root/BgRoot/";

        /// <summary>
        /// Takes a full scene path, not one relative to the prefixes, and returns the TextMeshPro
        /// text of that object.
        /// </summary>
        static string Text(string path) => Host.Find(path).GetComponent<TMPro.TMP_Text>().text;

        // The debug-mode icons add coins and grass (labels, punch, grass bar) and show the debug panel; the settings button opens its panel; V2 shows the level.
        [Fact]
        public void HudShowsCoinsGrassAndOpensPanels()
        {
            TestWorld.Boot();
            Commands.Run("tap " + Hud + "CoinTotal");
            Assert.Equal("1500", Text(Hud + "CoinTotal/TxtCoinTotal"));
            // The tap starts a punch tween; after three frames the icon's scale has moved away
            // from one.
            EngineHost.Frame(3);
            Assert.NotEqual(Vector3.one, Host.Find(Hud + "CoinTotal").transform.localScale);
            Commands.Run("tap " + Hud + "GrassIconBtn");
            // One tap shows 1000 grass and a fill of 0.2; four more taps take the fill to 1, where
            // it stays full and changes the bar and icon colors.
            EngineHost.Advance(0.1f);
            Assert.Equal("1000", Text(Hud + "GrassBar/TxtGrassTotal"));
            var fill = Host.Find(Hud + "GrassBar/GrassFill").GetComponent<SlicedFilledImage>();
            Assert.Equal(0.2f, fill.fillAmount, 3);
            var normal = fill.color;
            for (int i = 0; i < 4; i++) Commands.Run("tap " + Hud + "GrassIconBtn");
            EngineHost.Advance(0.1f);
            Assert.Equal(1f, fill.fillAmount, 3);
            Assert.NotEqual(normal, fill.color);
            Assert.Equal(Color.red, Host.Find(Hud + "GrassBar/FillHeadBg/FillIcon").GetComponent<Image>().color);

            // The debug panel starts hidden at alpha 0; the gold icon fades it in, which is why
            // 0.5 s is advanced before the check.
            var debugRoot = Host.Find("MainScene/UIDirector/UIDebugPanel/Root").GetComponent<CanvasGroup>();
            Assert.Equal(0f, debugRoot.alpha);
            Commands.Run("tap " + Hud + "GoldIconBtn");
            EngineHost.Advance(0.5f);
            Assert.Equal(1f, debugRoot.alpha);
            Commands.Run("tap MainScene/UIDirector/UIMainPanel/SettingBtn");
            Assert.NotNull(Obj.FindObjectOfType<UI_SetPanel>());
            Assert.Equal("Level 1", Text("MainScene/UIDirector/UIMainPanelV2/LevelBar/LevelProgressTxt"));
        }

        // Coin-get popups clone when busy, coin events before the coin stock was shown pass it by, the coin stock shows "空" then the banked coins, the fly-coin burst sends ten coins then calls back, forced hiding, following the target.
        [Fact]
        public void FloatingUiPoolsFollowsAndFliesCoins()
        {
            TestWorld.Boot();
            var panel = Obj.FindObjectOfType<UIFloatingPanel>();
            var pen = Obj.FindObjectsOfType<BreedingUnit>().First(p => p.m_animalType == AnimalType.羊);
            panel.floatCoinGetIsOn = true;
            // Takes the private popup pool and adds the template popup, marked busy by Init(true).
            // Two emits then grow the pool by exactly one clone, which shows the second value,
            // "+7".
            var pool = TestWorld.Get<System.Collections.Generic.List<UIFloatCoinGet>>(panel, "_coinGetList");
            pool.Add(panel.refFloatCoinGet.GetComponent<UIFloatCoinGet>());
            pool[^1].Init(true);
            int pooled = pool.Count;
            UIFloatingPanel.showGetCoinFloatingUI.Emit(pen.transform, 5, true);
            UIFloatingPanel.showGetCoinFloatingUI.Emit(pen.transform, 7, false);
            Assert.Equal(pooled + 1, pool.Count);
            Assert.Equal("+7", pool[^1]._labelText.text);
            // After 2 s every pooled popup, the added template included, must have hidden itself.
            EngineHost.Advance(2f);
            Assert.All(pool, p => Assert.False(p.gameObject.activeSelf));

            // These coin events come before the stock popup is shown, so it still reads "空" until
            // 800 coins arrive for the 羊 pen.
            DataManager.Instance.AddBreedingGoldCoinByData(DataManager.Instance.GetBreedingDataInfoByType(AnimalType.牛), 5);
            DataManager.Instance.CollectBreedingGoldCoinByType(AnimalType.牛);
            DataManager.Instance.SetBreedingUnlockByType(AnimalType.羊);
            var stock = panel.refFloatCoinStock.GetComponent<UIFloatCoinStock>();
            var label = TestWorld.Get<TMPro.TextMeshProUGUI>(stock, "_labelText");
            Assert.Equal("空", label.text);
            DataManager.Instance.AddBreedingGoldCoinByData(DataManager.Instance.GetBreedingDataInfoByType(AnimalType.羊), 800);
            Assert.Equal("800", label.text);
            EngineHost.Frame();
            // Projects the pen through the main camera to the screen, then into the stock's parent
            // space through the UI camera. The stock's position minus its offset must lie within
            // one unit of that point.
            var screen = RectTransformUtility.WorldToScreenPoint(Camera.main, pen.transform.position);
            var cam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)stock.transform.parent, screen, cam, out var local);
            Assert.True(((Vector2)(stock.transform.localPosition - stock.offset) - local).magnitude < 1f, $"{stock.transform.localPosition} {local}");
            // A forced quit for the FloatCoinStock type hides the stock after its 0.5 s fade.
            UIFloatingPanel.forceQuitFloatUI.Emit(FloatingUIType.FloatCoinStock);
            EngineHost.Advance(0.5f);
            Assert.False(stock.gameObject.activeSelf);

            int called = 0;
            var fly = panel.refFloatFlyCoin.GetComponent<UIFloatFlyCoin>();
            UIFloatingPanel.showFlyCoinFloatUI.Emit(pen.transform, () => called++);
            EngineHost.Frame(12);
            // Counts active child images other than the root; twelve frames are enough for all ten
            // coins to show.
            Assert.Equal(10, fly.GetComponentsInChildren<Image>().Count(i => i.gameObject != fly.gameObject && i.gameObject.activeSelf));
            // The callback runs once, only after the burst has finished.
            EngineHost.Advance(2.3f);
            Assert.Equal(1, called);
        }

        // Debug panel shown from the HUD; rebirth, skin, control and linear mode, quality, hide with a fade.
        [Fact]
        public void DebugPanelDrivesGameSettings()
        {
            TestWorld.Boot();
            var root = Host.Find("MainScene/UIDirector/UIDebugPanel/Root").GetComponent<CanvasGroup>();
            Commands.Run("tap " + Hud + "GoldIconBtn");
            EngineHost.Advance(0.5f);
            Assert.True(root.interactable && root.alpha == 1f);
            var player = Obj.FindObjectOfType<PlayerController>();
            var skins = TestWorld.Get<GameObject[]>(player, "_skinList");
            // The skin button moves to the next index and wraps, so with three skins index 2 goes
            // back to 0.
            int skin = System.Array.FindIndex(skins, s => s.activeSelf);
            Commands.Run("tap " + Debug + "ChangeSkinBtn");
            Assert.Equal((skin + 1) % skins.Length, System.Array.FindIndex(skins, s => s.activeSelf));
            // The first toggle moves the first child to the origin; the second puts it back at z
            // -1.45.
            Commands.Run("tap " + Debug + "SwitchCtrlModeTgl");
            Assert.Equal(new Vector3(0, 0, 0), player.transform.GetChild(0).localPosition);
            Commands.Run("tap " + Debug + "SwitchCtrlModeTgl");
            Assert.Equal(-1.45f, player.transform.GetChild(0).localPosition.z, 3);
            Commands.Run("tap " + Debug + "SwitchLinearModeTgl");
            Assert.False(player.IsLinearSpeed);
            // Record mode drops quality to 2 with hard shadows and no post-processing; a second
            // tap restores 4 with soft shadows. FindObjectOfType checks only the first light
            // found.
            Commands.Run("tap " + Debug + "SwitchRecordModeTgl");
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(LightShadows.Hard, Obj.FindObjectOfType<Light>().shadows);
            Assert.False(Camera.main.GetComponent<PostProcessLayer>().enabled);
            Commands.Run("tap " + Debug + "SwitchRecordModeTgl");
            Assert.Equal(4, QualitySettings.GetQualityLevel());
            Assert.Equal(LightShadows.Soft, Obj.FindObjectOfType<Light>().shadows);

            Commands.Run("joy 0 1 1.5");
            // First throws if no bar is dead, so the joystick run must have killed at least one.
            var bar = Obj.FindObjectsOfType<BaseBar>().First(b => TestWorld.Get<bool>(b, "_isDead"));
            Commands.Run("tap " + Debug + "RebirthButton");
            Assert.False(TestWorld.Get<bool>(bar, "_isDead"));

            // Hiding turns interaction off at once; the alpha reaches 0 only after the fade.
            Commands.Run("tap " + Debug + "HideBtn");
            Assert.False(root.interactable);
            EngineHost.Advance(0.5f);
            Assert.Equal(0f, root.alpha);
        }

        // Time-scale keys: = adds 0.2 without bound, - stops above zero, Backspace restores 1.
        [Fact]
        public void TimeScaleKeysKeepBounds()
        {
            TestWorld.Boot();
            // Each "=" adds 0.2 with no cap: 1 + 6 × 0.2 = 2.2.
            for (int i = 0; i < 6; i++) Commands.Run("key =");
            Assert.Equal(2.2f, Time.timeScale, 3);
            Commands.Run("key Backspace");
            Assert.Equal(1f, Time.timeScale);
            // From 1, "-" gives 0.8, 0.6, 0.4, 0.2 and stops there, so the fifth and sixth presses
            // change nothing.
            for (int i = 0; i < 6; i++) Commands.Run("key -");
            Assert.Equal(0.2f, Time.timeScale, 3);
            Commands.Run("key Backspace");
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
