/*
 * Drives the main game HUD: a level label, a cash counter that pulses when cash is collected, a
 * progress slider, a toggle that equips or clears the player's weapon, and a star button that asks
 * for the debug panel. ViewDidLoad caches transforms, wires the toggle and star button, and starts
 * a repeating CheckUpdate poll. ViewWillOpen subscribes to the cash-collect event and resets the
 * label and slider. UpdateProgress handles a full slider by advancing the global level and
 * broadcasting the change. The panel reads and writes GlobalParameters and talks to the rest of
 * the game only through GlobalEvent.
 */
using DG.Tweening;
using DORLABEX.View;
using DORLABEX.EventDispacher;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]
    public class UIMainPanelV2 : ViewScriptBase
    {
        const string TAG = "UIMainPanelV2";
        int _currentProgressTotal;
        int _currentProgress;
        /// <summary>
        /// Static handle to the cash icon's transform, set in ViewDidLoad; it is null until a panel
        /// has loaded, and the most recently loaded instance overwrites it.
        /// </summary>
        public static Transform cashTrans;
        /// <summary>
        /// Parent of the cash text; the whole group is punch-scaled, not just the number.
        /// </summary>
        Transform cashAmountRoot;
        /// <summary>
        /// Kept so a new punch can end the previous one before starting.
        /// </summary>
        Tween _punchTween;
        Vector3 punchScale = new Vector3(0.2f, 0.2f, 0.2f);
        [SerializeField] protected Toggle _refActiveCarTgl;
        public Toggle refActiveCarTgl { get { return _refActiveCarTgl; } }
        [SerializeField] protected TextMeshProUGUI _refCashAmount;
        public TextMeshProUGUI refCashAmount { get { return _refCashAmount; } }
        [SerializeField] protected Image _refCashIcon;
        public Image refCashIcon { get { return _refCashIcon; } }
        [SerializeField] protected TextMeshProUGUI _refLevelProgressTxt;
        public TextMeshProUGUI refLevelProgressTxt { get { return _refLevelProgressTxt; } }
        [SerializeField] protected Slider _refProgress;
        public Slider refProgress { get { return _refProgress; } }
        [SerializeField] protected TextMeshProUGUI _refStarAmount;
        public TextMeshProUGUI refStarAmount { get { return _refStarAmount; } }
        [SerializeField] protected Button _refStarIcon;
        public Button refStarIcon { get { return _refStarIcon; } }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            cashTrans = refCashIcon.transform;
            cashAmountRoot = refCashAmount.transform.parent;
            refActiveCarTgl.onValueChanged.AddListener(OnCarActiveTglClick);
            refStarIcon.onClick.AddListener(OnStarIconClick);
            // Called by method name with no delay, then every 0.05 s (20 times a second); renaming
            // CheckUpdate without updating this string stops the poll silently.
            InvokeRepeating("CheckUpdate", 0, 0.05f);
        }
        public override void ViewWillOpen()
        {
            base.ViewWillOpen();
            // Adds RefreshCashInfo on every open, so the counter and pulse follow each
            // cash-collect event.
            GlobalEvent.onCollectCash.Add(RefreshCashInfo);
            InitView();
        }
        void InitView()
        {
            RefreshLevelInfo();
            UpdateTotalCount();
            // Set after the label refresh, so each open shows an empty bar for the current level.
            refProgress.value = 0;
        }
        void UpdateProgressTotal(int total)
        {
        }
        void CheckUpdate()
        {
        }
        void UpdateProgress()
        {
            // A value of 1 or more counts as a full bar. The level is incremented before both
            // events fire, so their listeners see the new level number.
            if (refProgress.value >= 1)
            {
                GlobalParameters.CurrentLevel++;
                GlobalEvent.setLevelActiveState.Emit(GlobalParameters.CurrentLevel, true);
                GlobalEvent.onLevelComplete.Emit();
                RefreshLevelInfo();
            }
            UpdateTotalCount();
        }
        void RefreshLevelInfo()
        {
            refLevelProgressTxt.text = "Level " + GlobalParameters.CurrentLevel;
        }
        void RefreshCashInfo()
        {
            refCashAmount.text = GlobalParameters.CurrentCash.ToString();
            // Kill(true) completes the running punch before discarding it, so its scale is back at
            // rest before a new punch starts from it.
            if (_punchTween != null) _punchTween.Kill(true);
            // Punch of 0.2 on each axis for 0.2 s with vibrato 2.
            _punchTween = cashAmountRoot.DOPunchScale(punchScale, 0.2f, 2);
        }
        void UpdateTotalCount()
        {
        }
        void OnCarActiveTglClick(bool isOn)
        {
            // On equips the named weapon, off emits WeaponName.Null.
            GlobalEvent.switchPlayerWeapon.Emit(isOn?WeaponName.割草车: WeaponName.Null);
        }
        void OnStarIconClick()
        {
            GlobalEvent.switchDebugPanelShowState.Emit(true);
        }
    }
}
