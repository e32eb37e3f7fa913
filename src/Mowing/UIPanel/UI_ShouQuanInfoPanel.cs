/*
 * Holds one button proxy reference, exposed read-only. This class adds no click handling to it.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DORLABEX.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_ShouQuanInfoPanel : ViewScriptBase
    {
        const string TAG = "UI_ShouQuanInfoPanel";
        [SerializeField] protected UIButtonProxy _refSaleBtn;
        public UIButtonProxy refSaleBtn { get { return _refSaleBtn;} }
    }
}
