/*
 * Hosts the floating HUD elements: coin-get popups, coin stock labels, an unlock button, a flying
 * coin and an amount display. Five static LazySignal events drive them. ViewDidLoad gets each
 * element's component from its serialized reference, initialises it, subscribes the handlers, and
 * then seeds the pools. Coin-get and coin-stock popups are pooled: each request reuses the first
 * inactive entry, or clones the template under the root and adds the clone to the list. The button
 * and fly-coin elements are single instances reused for every request.
 */
using System;
using System.Collections.Generic;
using DORLABEX.EventDispacher;
using DORLABEX.UI;
using DORLABEX.View;
using Mowing.DataTemplate;
using UnityEngine;
using UnityEngine.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]
    public class UIFloatingPanel : ViewScriptBase
    {
        [Header("浮动UI开关")]
        public bool floatAmountIsOn = false;
        public bool floatCoinGetIsOn = false;

        /// <summary>
        /// Static, so other code can raise these without a reference to the panel. The handlers are
        /// added in AddEvent.
        /// </summary>
        public static LazySignal<FloatingUIType> forceQuitFloatUI;
        public static LazySignal<Transform, int, bool> showGetCoinFloatingUI;
        public static LazySignal<Transform, int, Action> showUnlockButtonUI;
        public static LazySignal<Transform, BreedingDataInfo> showCoinStockFloatUI;
        public static LazySignal<Transform, Action> showFlyCoinFloatUI;
        
        /// <summary>
        /// An entry counts as free when its GameObject is inactive, so popups must deactivate
        /// themselves when done before they can be reused.
        /// </summary>
        [UnityEngine.SerializeField] private List<UIFloatCoinGet> _coinGetList = new List<UIFloatCoinGet>();
        [UnityEngine.SerializeField] private List<UIFloatCoinStock> _coinStockList = new List<UIFloatCoinStock>();
        
        private UIFloatAmount _floatAmount;
        private UIFloatCoinGet _floatCoinGet;
        private UIFloatButton _floatButton;
        private UIFloatCoinStock _floatCoinStock;
        private UIFloatFlyCoin _floatFlyCoin;
        
        private const string TAG = "UIFloatingPanel";

        [SerializeField] protected RectTransform _refFloatAmount;
        [SerializeField] protected CanvasGroup _refFloatButton;
        [SerializeField] protected CanvasGroup _refFloatCoinGet;
        [SerializeField] protected CanvasGroup _refFloatCoinStock;
        [SerializeField] protected CanvasGroup _refFloatFlyCoin;
        [SerializeField] protected RectTransform _refRoot;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            //初始化
            _floatAmount = refFloatAmount.GetComponent<UIFloatAmount>();
            _floatCoinGet = refFloatCoinGet.GetComponent<UIFloatCoinGet>();
            _floatButton = refFloatButton.GetComponent<UIFloatButton>();
            _floatCoinStock = refFloatCoinStock.GetComponent<UIFloatCoinStock>();
            _floatFlyCoin = refFloatFlyCoin.GetComponent<UIFloatFlyCoin>();
            
            _floatAmount.Init(floatAmountIsOn);
            _floatCoinGet.Init(floatCoinGetIsOn);
            _floatButton.Init();
            _floatCoinStock.Init();
            _floatFlyCoin.Init();
            
            AddEvent();
            
            // These run after Init so the templates are ready. The stock template always joins its
            // pool, but the coin-get template joins only when its switch is on.
            if (floatCoinGetIsOn)_coinGetList.Add(_floatCoinGet);
            _coinStockList.Add(_floatCoinStock);
        }

        private void AddEvent()
        {
            forceQuitFloatUI.Add(OnForceQuitFloatingUI);
            showGetCoinFloatingUI.Add(OnGetCoinShow);
            showUnlockButtonUI.Add(OnFloatButtonShow);
            showCoinStockFloatUI.Add(OnCoinStockShow);
            showFlyCoinFloatUI.Add(OnFlyCoinShow);
        }

        /// <summary>
        /// 创建浮动的金币数值
        /// </summary>
        private void OnGetCoinShow(Transform targetPos, int showCount, bool isCoin)
        {
            // An empty pool drops the request without cloning, even though _floatCoinGet exists.
            // This is how floatCoinGetIsOn takes effect unless the serialized list already holds
            // entries.
            if (_coinGetList.Count == 0)return;

            UIFloatCoinGet coinGetUI = null;

            // Takes the first inactive entry. For example, with three entries where only the
            // second is inactive, the second is reused.
            for (int i = 0; i < _coinGetList.Count; i++)
            {
                if(!_coinGetList[i].gameObject.activeSelf)
                {
                    coinGetUI = _coinGetList[i];
                    break;
                }
            }

            if (coinGetUI == null)
            {
                // All entries are busy, so a clone is parented under refRoot, initialised with the
                // switch forced on, and kept. The pool therefore grows to the most popups ever
                // shown at once, and nothing here removes entries.
                coinGetUI = Instantiate(_floatCoinGet, refRoot);
                coinGetUI.Init(true);
                _coinGetList.Add(coinGetUI);
            }
            
            coinGetUI.OnShowCoinGet(targetPos, showCount, isCoin);
        }

        private void OnFloatButtonShow(Transform targetPos, int cost, Action callback)
        {
            // Every request goes to the same button instance, so how an earlier request is
            // replaced is left to UIFloatButton.
            _floatButton.OnShowFloatButton(targetPos, cost, callback);
        }

        private void OnCoinStockShow(Transform targetPos, BreedingDataInfo breedingData)
        {
            if (_coinStockList.Count == 0) return;
            
            UIFloatCoinStock coinStockUI = null;
            
            for (int i = 0; i < _coinStockList.Count; i++)
            {
                if(!_coinStockList[i].gameObject.activeSelf)
                {
                    coinStockUI = _coinStockList[i];
                    break;
                }
            }
            
            if (coinStockUI == null)
            {
                // Unlike the coin-get clone, this one is initialised with the parameterless Init.
                coinStockUI = Instantiate(_floatCoinStock, refRoot);
                coinStockUI.Init();
                _coinStockList.Add(coinStockUI);
            }
            
            coinStockUI.OnShowCoinStock(targetPos, breedingData);
        }

        private void OnFlyCoinShow(Transform targetPos, Action callback)
        {
            _floatFlyCoin.OnShowFlyCoin(targetPos, callback);
        }

        private void OnForceQuitFloatingUI(FloatingUIType floatingUIType)
        {
            // Only FloatButton and FloatCoinStock are handled, and other values do nothing. For
            // stock, Hide(true) is called on every pooled entry, whether active or not.
            switch (floatingUIType)
            {
                case FloatingUIType.FloatButton:
                    _floatButton.Hide(true);
                    break;
                case FloatingUIType.FloatCoinStock:
                    for (int i = 0; i < _coinStockList.Count; i++)
                    {
                        _coinStockList[i].Hide(true);
                    }
                    break;
            }
        }

        public RectTransform refFloatAmount => _refFloatAmount;
        public CanvasGroup refFloatButton => _refFloatButton;
        public CanvasGroup refFloatCoinGet => _refFloatCoinGet;
        public CanvasGroup refFloatCoinStock => _refFloatCoinStock;
        public CanvasGroup refFloatFlyCoin => _refFloatFlyCoin;
        public RectTransform refRoot => _refRoot;
    }
}
