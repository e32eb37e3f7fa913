/*
 * Tests the settings, privacy and account screens under the UI director by tapping objects and
 * clicking TextMeshPro links, then checks which views are active and what the host recorded: log
 * lines, SDK calls, opened URLs and exceptions. Tap and Link each run two frames after the input,
 * so a view opened by the click is active before the assert. Some tests open views directly
 * through GameManager.UIDirector, and the SDK stubs (real-name result, account data) must be set
 * before the view opens, since what it shows depends on them. All helper paths are relative to the
 * UIDirector object.
 */
using System.Linq;
using DORLABEX.UI;
using Mowing.UIPanel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Every path below is relative to this prefix, so nested panels such as
        /// UI_MessageInquirePanel are addressed from the director's root, not from CommonRoot.
        /// </summary>
        const string Dir = "MainScene/UIDirector/";

        static GameObject Go(string path) => Host.Find(Dir + path);

        static void Tap(string path)
        {
            // A wrong path fails here with an ArgumentException naming the path, instead of
            // failing inside EngineHost.Tap.
            EngineHost.Tap(Go(path) ?? throw new System.ArgumentException(path));
            EngineHost.Frame(2);
        }

        static void Link(string path, string id)
        {
            // Clicks the link with the given id in that text, whether an anchor such as
            // "#PrivacySettings" or a URL.
            EngineHost.ClickLink(Go(path).GetComponent<TMP_Text>(), id);
            EngineHost.Frame(2);
        }

        /// <summary>
        /// The comparison with true turns a missing object into false, so a path that does not
        /// exist reads as not shown.
        /// </summary>
        static bool Shown(string view) => Go(view)?.activeInHierarchy == true;

        /// <summary>
        /// The privacy screen is reached only through the link in the settings panel, so settings
        /// has to be opened first.
        /// </summary>
        static void OpenPrivacy()
        {
            Tap("UIMainPanel/SettingBtn");
            Link("CommonRoot/UI_SetPanel/Popup/Panel/LinkText", "#PrivacySettings");
        }

        /// <summary>Settings toggles fade their backgrounds, account buttons run, links open privacy, user protocol and account closure, whose toggle gates next.</summary>
        [Fact]
        public void SettingsPanel()
        {
            TestWorld.Boot();
            Tap("UIMainPanel/SettingBtn");
            const string p = "CommonRoot/UI_SetPanel/Popup/Panel/";
            // Each toggle starts with a transparent background; one tap fades it to full alpha
            // within 0.2 s and a second tap fades it back, leaving the toggle as it began.
            foreach (var tgl in new[] { "TglMusic", "TglSFX", "TglShake" })
            {
                var bg = Go(p + tgl + "/Background").GetComponent<Image>();
                Tap(p + tgl);
                EngineHost.Advance(0.2f);
                Assert.Equal(1f, bg.color.a, 3);
                Tap(p + tgl);
                EngineHost.Advance(0.2f);
                Assert.Equal(0f, bg.color.a, 3);
            }
            Tap(p + "Btn_AccountSwitches");
            Tap(p + "Btn_AaccountBinding");
            // The two account buttons only write log lines; the last two entries must be these, in
            // tap order.
            Assert.Equal(new[] { "[Log] [CLOG] 账号切换", "[Log] [CLOG] 账号绑定" }, EngineHost.Log.TakeLast(2));
            Link(p + "LinkText", "#UserAgreement");
            Assert.Contains("DevKit.OpenUserProtocol", EngineHost.SdkCalls);
            Link(p + "LinkText", "#PrivacySettings");
            Assert.True(Shown("CommonRoot/UI_PrivacySetPanel"));
            Link(p + "LinkText", "#CloseAccount");
            const string c = "CommonRoot/UI_CloseAccountPanel/Panel/";
            // The next button stays disabled until the write-off toggle is on, and turning the
            // toggle off disables it again.
            var next = Go(c + "BT_Next").GetComponent<Button>();
            Assert.False(next.interactable);
            Tap(c + "WriteOffToggle");
            Assert.True(next.interactable);
            Tap(c + "WriteOffToggle");
            Assert.False(next.interactable);
            Link(c + "LinkTex", "#UnregisterProtocol");
            Assert.True(Shown("CommonRoot/UI_ZhuXiaoDYPanel"));
            // Checked last so that an exception thrown by any of the taps or links above fails the
            // test.
            Assert.Empty(EngineHost.Exceptions);
        }

        /// <summary>Each privacy and inquiry button opens its panel; terms show the platform's text only; a URL link opens the URL.</summary>
        [Fact]
        public void PrivacyButtonsOpenTheirPanels()
        {
            TestWorld.Boot();
            OpenPrivacy();
            // Each pair names the privacy button suffix and the view it must open; the view name
            // is passed as the assert message so a failure shows which panel did not open.
            foreach (var (btn, view) in new[] { ("AdvertisingSet", "UI_AdvertisingSetPanel"), ("MessageCollect", "UI_MessageCollectPanel"),
                ("MessageDowload", "UI_MessageDowloadPanel"), ("MessageInquire", "UI_MessageInquirePanel"), ("MessageSet", "UI_MessageSetPanel"),
                ("SDK", "UI_SDKPanel"), ("TiaoKuan_ALL", "UI_TiaoKuan_quanPanel"), ("TiaoKuan_jian", "UI_TiaoKuan_jianPanel") })
            {
                Tap("CommonRoot/UI_PrivacySetPanel/Panel/Btn_" + btn);
                Assert.True(Shown(view), view);
            }
            Tap("UI_MessageInquirePanel/Panel/Btn_PersonalMessage");
            Assert.True(Shown("UI_PersonalMessagePanel"));
            Tap("UI_MessageInquirePanel/Panel/Btn_ShouQuan");
            Tap("UI_ShouQuanPanel/Panel/Btn_CalenderMessage_DouYin");
            Assert.True(Shown("UI_ShouQuanInfoPanel"));

            // Only the Android variants are shown: the text, the content object, and the scroll
            // view's content, which must reference the Android object itself.
            Assert.False(Shown("UI_TiaoKuan_jianPanel/Panel/IosText"));
            Assert.True(Shown("UI_TiaoKuan_jianPanel/Panel/AndroidText"));
            var terms = Go("UI_TiaoKuan_quanPanel").GetComponent<UI_TiaoKuan_quanPanel>();
            Assert.Same(terms.refAndroidContent, terms.refScrollView.content);
            Assert.False(terms.refIosContent.gameObject.activeSelf);
            Assert.True(terms.refAndroidContent.gameObject.activeSelf);

            // A link whose id is a URL must open exactly that one URL and nothing else.
            Link("UI_SDKPanel/Panel/Content", "https://example.com/sdk");
            Assert.Equal(new[] { "https://example.com/sdk" }, EngineHost.OpenedUrls);
        }

        /// <summary>Personal data buttons follow the device real-name check on each open: verified, not verified, SDK error.</summary>
        [Fact]
        public void PersonalDataButtonsNeedRealName()
        {
            TestWorld.Boot();
            var ui = GameManager.UIDirector;
            // Cases are verified and error in, button row expected out. The row shows only when
            // verified with no error; an SDK error hides it even when verified.
            foreach (var (verified, error, shown) in new[] { (true, (string)null, true), (false, null, false), (true, "offline", false) })
            {
                // The stubs are set before each open, because the check runs each time the view
                // opens.
                EngineHost.SdkRealNameVerified = verified;
                EngineHost.SdkRealNameError = error;
                ui.OpenView("UI_PersonalMessagePanel");
                EngineHost.Frame(2);
                Assert.Equal(shown, Go("UI_PersonalMessagePanel/Panel/Panel_Btn").activeSelf);
            }
        }

        /// <summary>Six permission rows from the template; open-settings buttons call the device.</summary>
        [Fact]
        public void PermissionListAndAppSettings()
        {
            TestWorld.Boot();
            GameManager.UIDirector.OpenView("UI_MessageSetPanel");
            EngineHost.Frame();
            // The list keeps its template ItemInfo inactive, so only active children are counted
            // as rows.
            var list = Go("UI_MessageSetPanel/Panel/List").transform;
            var rows = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i)).Where(r => r.gameObject.activeSelf).ToList();
            Assert.Equal(6, rows.Count);
            Assert.False(Go("UI_MessageSetPanel/Panel/List/ItemInfo").activeSelf);
            Assert.Equal("访问精准定位", rows[0].GetComponent<PersonInfoItem>().lable_Title.text);
            Assert.Equal("应用软件列表", rows[5].GetComponent<PersonInfoItem>().lable_Title.text);
            // One call comes from the panel's own button and one from the button in the fourth
            // row, giving two calls to OpenAppSettings.
            Tap("UI_MessageSetPanel/Panel/Btn_OpenSettings");
            EngineHost.Tap(rows[3].Find("Btn_Set").gameObject);
            Assert.Equal(2, EngineHost.SdkCalls.Count(c => c == "Native.OpenAppSettings"));
        }

        /// <summary>The personalised ads switch starts on, stores its state and sends it to the SDK, and restores it silently.</summary>
        [Fact]
        public void PersonalisedAdsSwitch()
        {
            TestWorld.Boot();
            var ui = GameManager.UIDirector;
            ui.OpenView("UI_AdvertisingSetPanel");
            EngineHost.Frame();
            var tgl = Go("UI_AdvertisingSetPanel/Panel/AdsTgl").GetComponent<Toggle>();
            // The switch starts on when nothing is stored, because the stored value defaults to 1.
            Assert.True(tgl.isOn);
            Tap("UI_AdvertisingSetPanel/Panel/AdsTgl");
            // Turning the switch off sends False to the SDK and stores 0 under the preference key.
            Assert.Contains("MediationAd.BlockPersonalizedAds False", EngineHost.SdkCalls);
            Assert.Equal(0, PlayerPrefs.GetInt("dl-ohy-PersonalizedAds", 1));
            EngineHost.Advance(0.2f);
            Assert.Equal(1f, Go("UI_AdvertisingSetPanel/Panel/AdsTgl/Background").GetComponent<Image>().color.a, 3);
            ui.CloseView("UI_AdvertisingSetPanel");
            EngineHost.Frame();
            // Reopening must restore the off state from storage without any new SDK call, so the
            // call count is taken before the view opens.
            int calls = EngineHost.SdkCalls.Count;
            ui.OpenView("UI_AdvertisingSetPanel");
            EngineHost.Frame();
            Assert.False(Go("UI_AdvertisingSetPanel/Panel/AdsTgl").GetComponent<Toggle>().isOn);
            Assert.Equal(calls, EngineHost.SdkCalls.Count);
        }

        /// <summary>Account data fills the mail, the authorization and the real-name screens; missing keys keep the prefixes.</summary>
        [Fact]
        public void AccountQueryFillsScreensAndMail()
        {
            TestWorld.Boot();
            var ui = GameManager.UIDirector;
            ui.OpenView("UI_ShouQuanInfoPanel");
            EngineHost.Frame(2);
            // With no account data yet, the app-name line keeps only its prefix.
            Assert.Equal("授权应用: ", Go("UI_ShouQuanInfoPanel/Panel/DyInfo/AppName").GetComponent<TMP_Text>().text);
            ui.CloseView("UI_ShouQuanInfoPanel");
            var acc = EngineHost.SdkAccountInfo;
            acc["app_name"] = "Farm";
            // The registration time is a Unix timestamp in seconds and is shown as a
            // year-month-day date after the "授权时间: " prefix.
            acc["register_time"] = "1700049600";
            acc["identify_name"] = "Li";
            acc["identify_code"] = "1101";
            ui.OpenView("UI_MessageDowloadPanel");
            EngineHost.Frame();
            Tap("UI_MessageDowloadPanel/Panel/BT_ApplyFor");
            // The mail call must contain the subject built from the app name and every key as
            // "key: value", joined by escaped newlines in insertion order.
            Assert.Contains(EngineHost.SdkCalls, c => c.StartsWith("Native.SendMail") && c.Contains("Farm 个人信息")
                && c.Contains("app_name: Farm\\nregister_time: 1700049600\\nidentify_name: Li\\nidentify_code: 1101"));
            ui.OpenView("UI_ShouQuanInfoPanel");
            // Both views are opened, then three frames run, so each has filled in its account
            // fields before the checks.
            ui.OpenView("UI_RealNamePanel");
            EngineHost.Frame(3);
            Assert.Equal("授权应用: Farm", Go("UI_ShouQuanInfoPanel/Panel/DyInfo/AppName").GetComponent<TMP_Text>().text);
            Assert.Equal("授权时间: 2023-11-15", Go("UI_ShouQuanInfoPanel/Panel/DyInfo/Time").GetComponent<TMP_Text>().text);
            Assert.Equal("Li", Go("UI_RealNamePanel/Panel/NameTxt").GetComponent<Text>().text);
            Assert.Equal("1101", Go("UI_RealNamePanel/Panel/IdNumTxt").GetComponent<Text>().text);
        }

        /// <summary>Six clicks each within 0.2 s raise ContinuousClicks; a slow click restarts the run as its first click.</summary>
        [Fact]
        public void SixQuickClicks()
        {
            TestWorld.Boot();
            GameManager.OpenView<UI_SetPanel>();
            EngineHost.Advance(0.5f);
            var id = Go("CommonRoot/UI_SetPanel/Popup/Panel/TxtUserId");
            int fired = 0;
            id.GetComponent<ContinuousClicks>().onClick += () => fired++;
            // Each click is followed by one frame, so consecutive clicks land one frame apart,
            // well within 0.2 s.
            void Clicks(int n) { for (int i = 0; i < n; i++) { EngineHost.Tap(id); EngineHost.Frame(); } }
            Clicks(5);
            // The 0.3 s gap breaks the run of five, so the next click counts as the first of a new
            // run.
            EngineHost.Advance(0.3f);
            Clicks(1);
            Assert.Equal(0, fired);
            // Four more quick clicks make five in the new run, one short of firing; the sixth
            // raises the event once.
            Clicks(4);
            Assert.Equal(0, fired);
            Clicks(1);
            Assert.Equal(1, fired);
        }
    }
}
