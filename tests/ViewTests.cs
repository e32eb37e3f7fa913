/*
 * Drives the UI layer end to end in a booted test world: the director opening, closing and finding
 * views, view lifecycle and animation states, buttons that open or toggle views, popup and press
 * animations, and the image raycast mask. Each test first calls TestWorld.Boot, then moves time
 * and input through EngineHost with Frame, Advance, Tap and PointerDown/Up, and reads results back
 * through the director, scene paths under Dir and component fields. Many assertions hold only
 * after the preceding Frame or Advance, because destruction and timed animations take effect only
 * as simulated time passes.
 */
using DORLABEX.UI;
using DORLABEX.View;
using JalriDor.UIs;
using Mowing.UIPanel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ViewTests
    {
        /// <summary>
        /// Scene path of the director object, so that paths such as "CommonRoot/UI_SetPanel/..."
        /// resolve beneath it.
        /// </summary>
        const string Dir = "MainScene/UIDirector/";

        static GameObject Go(string path) => Host.Find(Dir + path);

        /// <summary>Resource views open named under a layer root and are destroyed on close; presets are hidden and reopened.</summary>
        [Fact]
        public void DirectorOpensClosesAndFindsViews()
        {
            TestWorld.Boot();
            var ui = GameManager.UIDirector;
            // Opening onto the Forward layer parents the view under forwardRoot and names it after
            // its type, as the next asserts check.
            var set = GameManager.OpenView<UI_SetPanel>(UIDirector.UILevelRoot.Forward);
            Assert.Equal("UI_SetPanel", set.name);
            Assert.Same(ui.forwardRoot, set.transform.parent);
            Assert.Same(set, ui.FindViewInScene("UI_SetPanel"));
            Assert.Equal(ViewScriptBase.State.Opened, set.viewState);
            // Opening by name without a layer parents the view under the master canvas transform.
            Assert.Same(ui.viewMasterCanvas.transform, ui.OpenView("UI_SDKPanel").transform.parent);
            Assert.Same(set, ui.CloseView<UI_SetPanel>());
            // A frame must pass before the destroyed view compares equal to null, and Unity's
            // overloaded == is used because a destroyed object is not a C# null reference.
            EngineHost.Frame();
            Assert.True(set == null);
            Assert.Null(ui.FindViewInScene("UI_SetPanel"));
            Assert.Null(ui.OpenView("NoSuchView"));

            // The floating panel already sits in the scene, so closing it only hides it; reopening
            // onto Bg returns the same instance and moves it under bgRoot.
            var floating = ui.CloseView<UIFloatingPanel>();
            EngineHost.Frame();
            Assert.True(floating != null && !floating.gameObject.activeSelf);
            Assert.Equal(ViewScriptBase.State.Closed, floating.viewState);
            Assert.Same(floating, GameManager.OpenView<UIFloatingPanel>(UIDirector.UILevelRoot.Bg));
            Assert.True(floating.gameObject.activeSelf);
            Assert.Same(ui.bgRoot, floating.transform.parent);
            Assert.Empty(EngineHost.Exceptions);
        }

        /// <summary>Load runs once per instance, ViewWillOpen on every open; ViewAnimationBase delays open and close by one second.</summary>
        [Fact]
        public void LifecycleAndViewAnimations()
        {
            TestWorld.Boot();
            var ui = GameManager.UIDirector;
            var list = GameManager.OpenView<UI_MessageSetPanel>();
            // Each view is opened twice, first through OpenView and then through Open, so the
            // counts below reflect repeated opens on one instance.
            list.Open();
            Assert.Equal(7, list.refItemInfo.transform.parent.childCount);
            var personal = GameManager.OpenView<UI_PersonalMessagePanel>();
            personal.Open();
            EngineHost.Frame();
            // Counts recorded SDK calls by their string name and expects exactly two after the
            // double opens above.
            Assert.Equal(2, System.Linq.Enumerable.Count(EngineHost.SdkCalls, c => c == "RealName.CheckDeviceRealName"));

            var floating = ui.FindViewInScene("UIFloatingPanel");
            floating.gameObject.AddComponent<ViewAnimationClose>();
            floating.gameObject.AddComponent<ViewAnimationOpen>();
            ui.CloseView("UIFloatingPanel");
            // The two waits total 1.1 s around the one-second delay: at 0.5 s the view is still
            // Closing and active, and after 1.1 s it is hidden.
            EngineHost.Advance(0.5f);
            Assert.True(floating.gameObject.activeSelf);
            Assert.Equal(ViewScriptBase.State.Closing, floating.viewState);
            EngineHost.Advance(0.6f);
            Assert.False(floating.gameObject.activeSelf);
            ui.OpenView("UIFloatingPanel");
            Assert.Equal(ViewScriptBase.State.Opening, floating.viewState);
            // Closing and reopening while the open is still running still leaves the view Opened
            // and active 1.1 s later.
            ui.CloseView("UIFloatingPanel");
            ui.OpenView("UIFloatingPanel");
            EngineHost.Advance(1.1f);
            Assert.Equal(ViewScriptBase.State.Opened, floating.viewState);
            Assert.True(floating.gameObject.activeSelf);
        }

        /// <summary>UIViewButton opens, closes and toggles its view by name.</summary>
        [Fact]
        public void ViewButtonsOpenCloseAndToggle()
        {
            TestWorld.Boot();
            var ui = GameManager.UIDirector;
            GameManager.OpenView<UI_PrivacySetPanel>();
            EngineHost.Frame();
            var sdkBtn = Go("CommonRoot/UI_PrivacySetPanel/Panel/Btn_SDK");
            // In its default mode the SDK button opens UI_SDKPanel, and that panel's CloseBtn
            // removes it, so Go returns null after a frame.
            EngineHost.Tap(sdkBtn);
            EngineHost.Frame();
            Assert.NotNull(ui.FindViewInScene("UI_SDKPanel", true));
            EngineHost.Tap(Go("UI_SDKPanel/Panel/CloseBtn"));
            EngineHost.Frame();
            Assert.Null(Go("UI_SDKPanel"));

            // In Toggle mode the first tap opens the panel and the second closes it; as a resource
            // view it is destroyed, hence the Unity null check on view.
            sdkBtn.GetComponent<UIViewButton>().buttonMode = UIViewButton.ButtonMode.Toggle;
            EngineHost.Tap(sdkBtn);
            EngineHost.Frame();
            var view = ui.FindViewInScene("UI_SDKPanel", true);
            Assert.True(view != null && view.gameObject.activeSelf);
            EngineHost.Tap(sdkBtn);
            EngineHost.Frame();
            Assert.True(view == null);
            var floating = ui.FindViewInScene("UIFloatingPanel");
            // ToggleView returns the same preset instance each time and flips its active state.
            Assert.Same(floating, ui.ToggleView("UIFloatingPanel"));
            Assert.False(floating.gameObject.activeSelf);
            Assert.Same(floating, ui.ToggleView("UIFloatingPanel"));
            Assert.True(floating.gameObject.activeSelf);
        }

        /// <summary>The settings popup fades and scales in on enable and hides its view after the close animation.</summary>
        [Fact]
        public void PopupAnimeFadesInAndClosesItsView()
        {
            TestWorld.Boot();
            var set = GameManager.OpenView<UI_SetPanel>();
            var popup = set.transform.Find("Popup");
            // Six frames in, the fade and scale are partway, with alpha inside 0.01–0.99 and scale
            // inside 0.5–0.99; 0.5 s later both reach 1 to three decimals.
            EngineHost.Frame(6);
            Assert.InRange(popup.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
            Assert.InRange(popup.Find("Panel").localScale.x, 0.5f, 0.99f);
            EngineHost.Advance(0.5f);
            Assert.Equal(1f, popup.GetComponent<CanvasGroup>().alpha, 3);
            Assert.Equal(1f, popup.Find("Panel").localScale.x, 3);
            // SendMessage calls a CloseView method on any component of the popup object; the view
            // is still active 0.3 s later, hidden by 0.5 s, and alpha is back to 0.
            popup.gameObject.SendMessage("CloseView");
            EngineHost.Advance(0.3f);
            Assert.True(set.gameObject.activeSelf);
            EngineHost.Advance(0.2f);
            Assert.False(set.gameObject.activeSelf);
            Assert.Equal(0f, popup.GetComponent<CanvasGroup>().alpha, 3);
        }

        /// <summary>ButtonAction squeezes and springs back, shakes a disabled button, and SwitchActionState turns all off.</summary>
        [Fact]
        public void ButtonActionPressesShakesAndSwitches()
        {
            TestWorld.Boot();
            var btn = Go("UIMainPanel/SettingBtn");
            var at = btn.transform.localPosition;
            // Screen point of the button's position through the canvas camera, reused for every
            // pointer event so that each press lands on the button.
            Vector2 p = RectTransformUtility.WorldToScreenPoint(GameManager.UIDirector.viewMasterCanvas.worldCamera, btn.transform.position);
            EngineHost.PointerDown(btn, p);
            EngineHost.Advance(0.2f);
            // Held for 0.2 s, the button shrinks to 0.95; 0.3 s after release it is back at 1.
            Assert.Equal(0.95f, btn.transform.localScale.x, 3);
            EngineHost.PointerUp(btn, p);
            EngineHost.Advance(0.3f);
            Assert.Equal(1f, btn.transform.localScale.x, 3);

            // When the button is not interactable, a press moves it off its position within three
            // frames and clears isActive; 0.5 s after release it is active again and back at its
            // original position.
            btn.GetComponent<Button>().interactable = false;
            EngineHost.PointerDown(btn, p);
            EngineHost.Frame(3);
            Assert.NotEqual(at, btn.transform.localPosition);
            Assert.False(btn.GetComponent<ButtonAction>().isActive);
            EngineHost.PointerUp(btn, p);
            EngineHost.Advance(0.5f);
            Assert.True(btn.GetComponent<ButtonAction>().isActive);
            Assert.Equal(at, btn.transform.localPosition);

            btn.GetComponent<Button>().interactable = true;
            // With the static switch off, a press leaves the scale at 1; it is switched back on at
            // the end, so isActive reads true again.
            ButtonAction.SwitchActionState(false);
            Assert.False(btn.GetComponent<ButtonAction>().isActive);
            EngineHost.PointerDown(btn, p);
            EngineHost.Advance(0.2f);
            Assert.Equal(1f, btn.transform.localScale.x, 3);
            EngineHost.PointerUp(btn, p);
            ButtonAction.SwitchActionState(true);
            Assert.True(btn.GetComponent<ButtonAction>().isActive);
        }

        /// <summary>The age button shows and hides its alert through the raycast mask, which lets a blank texture through and stops transparent pixels.</summary>
        [Fact]
        public void AgeTipThroughIrregularMask()
        {
            TestWorld.Boot();
            GameManager.OpenView<UI_SetPanel>();
            EngineHost.Advance(0.5f);
            const string tip = "CommonRoot/UI_SetPanel/Popup/Panel/AgeTip/";
            var ageBtn = Go(tip + "AgeBtn");
            EngineHost.Tap(ageBtn);
            Assert.True(Go(tip + "AgeAlert").activeSelf);
            EngineHost.Tap(Go(tip + "AgeAlert/AgeCloseBtn"));
            Assert.False(Go(tip + "AgeAlert").activeSelf);

            var tex = ageBtn.GetComponent<Image>().sprite.texture;
            // Fills the sprite texture with default Color, which is fully transparent, and adds
            // one opaque white pixel in the top-right corner; the plain tap then no longer opens
            // the alert, while a press at 90% of the rect's max corner, near that pixel, is
            // accepted.
            tex.SetPixels(new Color[tex.width * tex.height]);
            tex.SetPixel(tex.width - 1, tex.height - 1, Color.white);
            EngineHost.Tap(ageBtn);
            Assert.False(Go(tip + "AgeAlert").activeSelf);
            var corner = ageBtn.transform.TransformPoint(((RectTransform)ageBtn.transform).rect.max * 0.9f);
            Assert.True(EngineHost.PointerDown(ageBtn, RectTransformUtility.WorldToScreenPoint(GameManager.UIDirector.viewMasterCanvas.worldCamera, corner)));
        }
    }
}
