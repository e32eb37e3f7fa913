/*
 * Holds one button proxy reference, exposed read-only. This class registers no listener on it.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DORLABEX.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_ShouQuanPanel : ViewScriptBase
    {
        const string TAG = "UI_ShouQuanPanel";
        [SerializeField] protected UIButtonProxy _refBtn_CalenderMessage_DouYin;
        public UIButtonProxy refBtn_CalenderMessage_DouYin { get { return _refBtn_CalenderMessage_DouYin;} }
    }
}
