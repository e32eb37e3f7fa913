/*
 * Settings panel. Three toggles (music, sound effects, shake) each fade their own background
 * image. Two account buttons only write log lines. A rich-text link handler routes link ids to the
 * privacy panel, the SDK's user protocol, or the close-account panel. Awake caches each toggle's
 * image, and ViewDidLoad attaches the listeners that use them.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DORLABEX.UI;
using DG.Tweening;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_SetPanel : ViewScriptBase
    {
        const string TAG = "UISetPanel";
        [SerializeField] protected UIButtonProxy _refBtn_AaccountBinding;
        public UIButtonProxy refBtn_AaccountBinding { get { return _refBtn_AaccountBinding;} }
        [SerializeField] protected UIButtonProxy _refBtn_AccountSwitches;
        public UIButtonProxy refBtn_AccountSwitches { get { return _refBtn_AccountSwitches;} }
        [SerializeField] protected TMP_LinkClickHandler _refLinkText;
        public TMP_LinkClickHandler refLinkText { get { return _refLinkText;} }
        [SerializeField] protected Toggle _refTglMusic;
        public Toggle refTglMusic { get { return _refTglMusic;} }
        [SerializeField] protected Toggle _refTglSFX;
        public Toggle refTglSFX { get { return _refTglSFX;} }
        [SerializeField] protected Toggle _refTglShake;
        public Toggle refTglShake { get { return _refTglShake;} }
        [SerializeField] protected TextMeshProUGUI _refTxtUserId;
        public TextMeshProUGUI refTxtUserId { get { return _refTxtUserId;} }
        
        /// <summary>
        /// Each field is the first Image found on or under its toggle, filled once in Awake.
        /// </summary>
        Image musicTglBg;
        Image SfxTglBg;
        Image shakeTglBg;
        void Awake()
        {
            musicTglBg = refTglMusic.GetComponentInChildren<Image>();
            SfxTglBg = refTglSFX.GetComponentInChildren<Image>();
            shakeTglBg = refTglShake.GetComponentInChildren<Image>();
        }
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            refTglMusic.onValueChanged.AddListener(OnMusicTglIsOn);
            refTglSFX.onValueChanged.AddListener(OnSfxTglIsOn);
            refTglShake.onValueChanged.AddListener(OnShakeTglIsOn);
            refBtn_AccountSwitches.onClick.Add(OnAccountSwitchBtnClick);
            refBtn_AaccountBinding.onClick.Add(OnAccountBindingBtnClick);
            // Removing before adding keeps a single subscription if ViewDidLoad runs again.
            refLinkText.onClickLink -= OnSecretSettingLinkClick;
            refLinkText.onClickLink += OnSecretSettingLinkClick;
        }

        void OnMusicTglIsOn(bool isOn)
        {
            SetTglState(musicTglBg, isOn);
        }
        void OnSfxTglIsOn(bool isOn)
        {
            SetTglState(SfxTglBg, isOn);
        }
        void OnShakeTglIsOn(bool isOn)
        {
            SetTglState(shakeTglBg, isOn);
        }
        void SetTglState(Image bg, bool isOn)
        {
            // Alpha goes to 0 when on and to 1 when off, over 0.1 s, so the background hides while
            // the toggle is on.
            bg.DOFade(isOn?0:1, 0.1f);
        }
        void OnAccountSwitchBtnClick()
        {
            // These two account handlers only log a fixed Chinese message.
            ExtentionFun.CLog("账号切换");
        }
        void OnAccountBindingBtnClick()
        {
            ExtentionFun.CLog("账号绑定");
        }
        void OnSecretSettingLinkClick(string linkId, string linkText, int linkIndex)
        {
            // Ids must match the link ids in the text, including the leading #. Unknown ids fall
            // through and do nothing.
            switch (linkId)
            {
                // Both panels open on the Common UI layer, and the user agreement goes to the SDK
                // adapter instead of a local view.
                case "#PrivacySettings":
                    GameManager.OpenView<UI_PrivacySetPanel>(UIDirector.UILevelRoot.Common);
                    break;
                case "#UserAgreement":
                    DORLABEX.OhayooAdapter.OhayooSdkAdapter.OpenUserProtocol();
                    break;
                case "#CloseAccount":
                    GameManager.OpenView<UI_CloseAccountPanel>(UIDirector.UILevelRoot.Common);
                    break;
                default:
                    break;
            }
        }
    }
}
