/*
 * A panel with double-experience and double-rebirth toggles whose value-change handlers are
 * subscribed once in ViewDidLoad. Both handler bodies are empty, so toggling changes no state in
 * this class.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]
    public class UIFarmHousePanel : ViewScriptBase
    {
        private const string TAG = "UIFarmHousePanel";

        [SerializeField] protected Toggle _refDoubleExpTgl;
        [SerializeField] protected Toggle _refDoubleRebirthTgl;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            refDoubleExpTgl.onValueChanged.AddListener(OnDoubleExpTglIsOn);
            refDoubleRebirthTgl.onValueChanged.AddListener(OnDoubleRebirthTglIsOn);
        }

        private void OnDoubleExpTglIsOn(bool isOn)
        {
        }

        private void OnDoubleRebirthTglIsOn(bool isOn)
        {
            
        }

        public Toggle refDoubleExpTgl => _refDoubleExpTgl;
        public Toggle refDoubleRebirthTgl => _refDoubleRebirthTgl;
    }
}
