/*
 * The in-level HUD, showing coin and grass totals, a grass-bag fill bar that switches to the full
 * colours once the bag reaches capacity, a weapon toggle and a settings button. ViewDidLoad caches
 * the fill image and player data, publishes the gold icon's transform through the static
 * UIRoot_Coin, wires the controls and subscribes to global coin and bag events. It then starts
 * polling and draws the initial state. The grass amount is polled every 0.05 seconds, and the bar
 * is redrawn only when the value changes. Coin events refresh the coin text with a punch-scale
 * effect.
 */
using DG.Tweening;
using DORLABEX.UI;
using DORLABEX.Util;
using DORLABEX.View;
using Mowing.DataTemplate;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]
    public class UIMainPanel : ViewScriptBase
    {
        private const string TAG = "UIMainPanel";
        /// <summary> 不饱和状态进度条颜色 </summary>
        public Color normalColor;
        /// <summary> 饱和状态进度条颜色 </summary>
        public Color fullColor;
        /// <summary> 进度条头部背景颜色 </summary>
        public Color fillBgColor;
        private SlicedFilledImage _progressImg;
        private int _currentProgressCapacity;
        private int _currentProgress;
        private PlayerDataTemplate _playerData;

        /// <summary>
        /// Static, so other code can reach the gold icon's transform without a panel reference. The
        /// most recently loaded panel overwrites it.
        /// </summary>
        public static Transform UIRoot_Coin;

        private Vector3 _punchForce = new Vector3(0.2f, 0.2f, 0.2f);
        /// <summary>
        /// Kept so that a new coin change completes the running punch before starting another,
        /// which stops punches from stacking scale.
        /// </summary>
        private Tween _punchTween;

        [SerializeField] protected UIButtonProxy _refActiveCarBtn;
        [SerializeField] protected Toggle _refActiveCarTgl;
        [SerializeField] protected Button _refCoinTotal;
        [SerializeField] protected UIButtonProxy _refDisableCarBtn;
        [SerializeField] protected Image _refFillHeadBg;
        [SerializeField] protected Image _refFillIcon;
        [SerializeField] protected Button _refGoldIconBtn;
        [SerializeField] protected RectTransform _refGrassFill;
        [SerializeField] protected Button _refGrassIconBtn;
        [SerializeField] protected Image _refIconPanel;
        [SerializeField] protected UIButtonProxy _refSettingBtn;
        [SerializeField] protected TextMeshProUGUI _refTxtCoinTotal;
        [SerializeField] protected TextMeshProUGUI _refTxtGrassTotal;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            _progressImg = refGrassFill.GetComponent<SlicedFilledImage>();
            _playerData = MBSingleton<DataManager>.Instance.PlayerData;
            UIRoot_Coin = refGoldIconBtn.transform;
            
            refActiveCarTgl.onValueChanged.AddListener(OnCarActiveTglClick);
            refSettingBtn.button.onClick.AddListener(OnSettingBtnClick);
            // The three debug shortcuts are wired only when debugMode is on.
            if (MBSingleton<DataManager>.Instance.gameSettingConfig.debugMode)
            {
                refGoldIconBtn.onClick.AddListener(OnGoldBtnClick);
                refCoinTotal.onClick.AddListener(OnGoldTotalBtnClick);
                refGrassIconBtn.onClick.AddListener(OnGrassBtnClick);    
            }
            
            GlobalEvent.setSaveGrassState.Add(ResetBag);
            GlobalEvent.onPlayerGetCoin.Add(OnGetCoin);
            GlobalEvent.onPlayerConsumeCoin.Add(OnGetCoin);
            // CheckUpdate is invoked by its name string, so renaming the method stops the polling
            // without a compile error. It first runs immediately and then every 0.05 seconds.
            InvokeRepeating("CheckUpdate",0f,0.05f);
            InitView();
        }

        //打开局内MainPanel执行
        private void InitView()
        {
            OnGetCoin();
            UpdateTotalCount();
            #region 收集能量初始化

            // The bar starts empty and _currentProgress starts at 0, so if grass is already above
            // zero, the first poll redraws the bar.
            _progressImg.fillAmount = 0;
            ResetBag(true);

            #endregion
        }

        private void CheckUpdate()
        {
            if (MBSingleton<DataManager>.Instance.PlayerData.grassAmount!= _currentProgress)
            {
                _currentProgress = MBSingleton<DataManager>.Instance.PlayerData.grassAmount;
                UpdateProgress();
            }
        }

        /// <summary>
        /// Acts only when passed true, so the default and any setSaveGrassState event carrying
        /// false leave the bar untouched. When true, it re-enables the current weapon, re-reads
        /// capacity and restores the normal colours, but it leaves fillAmount as it is.
        /// </summary>
        private void ResetBag(bool state = false)
        {
            if(!state)return;
            GlobalEvent.setCurrentWeaponActiveState.Emit(true);
            _currentProgressCapacity = MBSingleton<DataManager>.Instance.PlayerData.grassCapacity;
            _progressImg.color = normalColor;
            refFillHeadBg.color = fillBgColor;
            refFillIcon.color = Color.white;
        }

        private void UpdateProgress()
        {
            // Fill is amount divided by the capacity cached by the last ResetBag(true). For
            // example, capacity 200 with amount 150 gives 0.75, and amount 200 gives 1.0 and the
            // full colours. The full colours stay until ResetBag(true), even if the amount drops.
            _progressImg.fillAmount = (1f / _currentProgressCapacity) * MBSingleton<DataManager>.Instance.PlayerData.grassAmount;
            if (_progressImg.fillAmount >= 1.0f)
            {
                _progressImg.color = fullColor;
                refFillHeadBg.color = fullColor;
                refFillIcon.color = Color.red;
            }
            UpdateTotalCount();
        }
        
        private void OnGetCoin(int getAmount = 0)
        {
            // Bound to both the get and consume events. The amount argument is ignored and the
            // total is read from PlayerData.
            refTxtCoinTotal.text = MBSingleton<DataManager>.Instance.PlayerData.goldCoin.ToString();
            _punchTween?.Kill(true);
            _punchTween = refCoinTotal.transform.DOPunchScale(_punchForce, 0.2f, 2);
        }

        private void UpdateTotalCount()
        {
            refTxtGrassTotal.text = MBSingleton<DataManager>.Instance.PlayerData.grassAmount.ToString();
        }

        private void OnCarActiveTglClick(bool isOn)
        {
            GlobalEvent.switchPlayerWeapon.Emit(isOn ? WeaponName.割草车 : WeaponName.割草机);
        }

        private void SetCarTglActive(bool show)
        {
            //回家
            GameManager.OpenView<UISettlePanel>(UIDirector.UILevelRoot.Common);
        }

        private void OnGoldBtnClick()
        {
            // Because UIDebugPanel hides an already visible panel on a true request, repeated
            // clicks toggle the debug panel.
            GlobalEvent.switchDebugPanelShowState.Emit(true);
        }

        private void OnGoldTotalBtnClick()
        {
            // Debug shortcut that adds a fixed 1500 coins through DataManager. The grass button
            // below adds 1000 grass the same way.
            MBSingleton<DataManager>.Instance.AddPlayerCurrentCoin(1500);
        }

        private void OnGrassBtnClick()
        {
            MBSingleton<DataManager>.Instance.AddPlayerCurrentGrass(1000);
        }

        private void OnSettingBtnClick()
        {
            "打开设置界面".CLog();
            GameManager.OpenView<UI_SetPanel>(UIDirector.UILevelRoot.Common);
        }

        public UIButtonProxy refActiveCarBtn => _refActiveCarBtn;
        public Toggle refActiveCarTgl => _refActiveCarTgl;
        public Button refCoinTotal => _refCoinTotal;
        public UIButtonProxy refDisableCarBtn => _refDisableCarBtn;
        public Image refFillHeadBg => _refFillHeadBg;
        public Image refFillIcon => _refFillIcon;
        public Button refGoldIconBtn => _refGoldIconBtn;
        public RectTransform refGrassFill => _refGrassFill;
        public Button refGrassIconBtn => _refGrassIconBtn;
        public Image refIconPanel => _refIconPanel;
        public UIButtonProxy refSettingBtn => _refSettingBtn;
        public TextMeshProUGUI refTxtCoinTotal => _refTxtCoinTotal;
        public TextMeshProUGUI refTxtGrassTotal => _refTxtGrassTotal;
    }
}
