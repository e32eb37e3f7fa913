/*
 * A debug overlay whose buttons and toggles drive ground creation and rebuild, skin change, the
 * grass area setting panel, control mode, linear movement, quality and weapon choice. ViewDidLoad
 * finds the GroundManager and PlayerController in the scene once, hides the loading bar, then
 * subscribes to the global show/hide and loading-progress events. Each time the panel opens, the
 * linear and quality toggles are set again from the game setting config. The loading bar appears
 * on the first progress event and hides when progress reaches its maximum. Hiding fades the canvas
 * group and does not deactivate the object.
 */
using DG.Tweening;
using DORLABEX.EventDispacher;
using DORLABEX.UI;
using DORLABEX.Util;
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]
    public class UIDebugPanel : ViewScriptBase
    {
        private const string TAG = "UIDebugPanel";
        private GroundManager _groundManager;
        private PlayerController _playerController;
        /// <summary>
        /// True while the loading bar is shown, so only the first progress event of a run sets the
        /// bar's range.
        /// </summary>
        private bool isLoading;

        [SerializeField] protected Image _refBgRoot;
        [SerializeField] protected UIButtonProxy _refChangeSkinBtn;
        [SerializeField] protected UIButtonProxy _refCreateButton;
        [SerializeField] protected UIButtonProxy _refHideBtn;
        [SerializeField] protected Slider _refLoadingBar;
        [SerializeField] protected UIButtonProxy _refOpenAreaSetBtn;
        [SerializeField] protected UIButtonProxy _refRebirthButton;
        [SerializeField] protected CanvasGroup _refRoot;
        [SerializeField] protected Toggle _refSwitchCtrlModeTgl;
        [SerializeField] protected Toggle _refSwitchLinearModeTgl;
        [SerializeField] protected Toggle _refSwitchRecordModeTgl;
        [SerializeField] protected Toggle _refSwitchWeaponModeTgl;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Init runs before AddEvent, so the handlers already have their scene references and a
            // loading event finds the bar reset.
            Init();
            AddEvent();
        }

        private void Init()
        {
            // Searched once at load, so objects created later are not picked up and a missing
            // object leaves the field null.
            _groundManager = FindObjectOfType<GroundManager>();
            _playerController = FindObjectOfType<PlayerController>();
            ResetLoadingBar(false);
        }

        public override void ViewDidOpen()
        {
            base.ViewDidOpen();
            // Setting isOn raises onValueChanged when the value actually changes, so this also
            // passes the config value on to the player controller and to GameManager's quality
            // setting.
            refSwitchLinearModeTgl.isOn = MBSingleton<DataManager>.Instance.gameSettingConfig.defaultLinearMoveMode;
            refSwitchRecordModeTgl.isOn = MBSingleton<DataManager>.Instance.gameSettingConfig.defaultHighQuality;
        }

        private void AddEvent()
        {
            GlobalEvent.switchDebugPanelShowState.Add(SwitchShowState, 1000);
            GlobalEvent.updateLoadingBar.Add(OnLoadingBarUpdate, 1000);
            refCreateButton.button.onClick.AddListener(OnCreateBtnClick);
            refRebirthButton.button.onClick.AddListener(OnRebirthBtnClick);
            refChangeSkinBtn.button.onClick.AddListener(OnChangeSkinBtnClick);
            refOpenAreaSetBtn.button.onClick.AddListener(OnOpenAreaSetBtnClick);
            refSwitchCtrlModeTgl.onValueChanged.AddListener(OnSwitchCtrlModeToggleOn);
            refSwitchLinearModeTgl.onValueChanged.AddListener(OnSwitchLinearModeToggleOn);
            refSwitchRecordModeTgl.onValueChanged.AddListener(OnSwitchRecordModeToggleOn);
            refSwitchWeaponModeTgl.onValueChanged.AddListener(OnCarActiveTglClick);
            refHideBtn.button.onClick.AddListener(OnHidePanelBtnClick);
        }

        private void OnCreateBtnClick()
        {
            refCreateButton.individControl.dontInteract.Do();
            // The static isCreated flag guards InitGround, so clicking after the ground exists
            // does not build it again.
            if (!GroundManager.isCreated)
            {
                _groundManager.InitGround();
            }
        }

        private void OnRebirthBtnClick()
        {
            _groundManager.ReBuildGround();
        }

        private void OnSwitchCtrlModeToggleOn(bool isOn)
        {
            _playerController.SwitchCtrMode(isOn);
        }

        private void OnSwitchLinearModeToggleOn(bool isOn)
        {
            _playerController.IsLinearSpeed = isOn;
        }

        private void OnSwitchRecordModeToggleOn(bool isOn)
        {
            MBSingleton<GameManager>.Instance.SetQuality(isOn);
        }

        /// <summary>
        /// Sets the range, zeroes the value and shows or hides the bar, and isLoading follows that
        /// visibility. Called with no arguments, it shows a bar with a 0 to 1 range.
        /// </summary>
        private void ResetLoadingBar(bool show = true, float min = 0, float max = 1)
        {
            refLoadingBar.minValue = min;
            refLoadingBar.maxValue = max;
            refLoadingBar.value = 0;
            refLoadingBar.gameObject.SetActive(show);
            isLoading = show;
        }

        /// <summary>
        /// For example, events (0,100,40) then (0,100,100): the first finds isLoading false, sets
        /// the range to 0..100, shows the bar and sets it to 40. The second sets 100, meets current
        /// &gt;= max, and hides and resets the bar. The min and max of later events are ignored
        /// until the bar hides.
        /// </summary>
        private void OnLoadingBarUpdate(float min, float max, float current)
        {
            if (!isLoading)
            {
                ResetLoadingBar(true, min, max);
            }

            refLoadingBar.value = current;
            if (current >= max)
            {
                ResetLoadingBar(false);
            }
        }

        private void OnChangeSkinBtnClick()
        {
            GlobalEvent.changePlayerSkin.Emit();
        }

        private void OnOpenAreaSetBtnClick()
        {
            GameManager.OpenView<UIGrassAreaSettingPanel>(UIDirector.UILevelRoot.Common);
        }

        private void OnHidePanelBtnClick()
        {
            // Only alpha and interactability change, so the object and its listeners stay active.
            // interactable also serves as the panel's shown state for SwitchShowState.
            refRoot.interactable = false;
            refRoot.DOFade(0, 0.3f);
        }

        public void ShowDebugPanel()
        {
            refRoot.interactable = true;
            refRoot.DOFade(1, 0.3f);
        }

        private void OnCarActiveTglClick(bool isOn)
        {
            // The toggle chooses one of two WeaponName values and broadcasts it. UIMainPanel's
            // weapon toggle uses the same mapping.
            GlobalEvent.switchPlayerWeapon.Emit(isOn ? WeaponName.割草车 : WeaponName.割草机);
        }

        private void SwitchShowState(bool state)
        {
            // True shows the panel only if it is hidden. Every other case hides it, including true
            // while it is already shown, so repeated true requests toggle the panel.
            if (state && !refRoot.interactable)
            {
                ShowDebugPanel();
                return;
            }

            OnHidePanelBtnClick();
        }

        public Image refBgRoot => _refBgRoot;
        public UIButtonProxy refChangeSkinBtn => _refChangeSkinBtn;
        public UIButtonProxy refCreateButton => _refCreateButton;
        public UIButtonProxy refHideBtn => _refHideBtn;
        public Slider refLoadingBar => _refLoadingBar;
        public UIButtonProxy refOpenAreaSetBtn => _refOpenAreaSetBtn;
        public UIButtonProxy refRebirthButton => _refRebirthButton;
        public CanvasGroup refRoot => _refRoot;
        public Toggle refSwitchCtrlModeTgl => _refSwitchCtrlModeTgl;
        public Toggle refSwitchLinearModeTgl => _refSwitchLinearModeTgl;
        public Toggle refSwitchRecordModeTgl => _refSwitchRecordModeTgl;
        public Toggle refSwitchWeaponModeTgl => _refSwitchWeaponModeTgl;
    }
}
