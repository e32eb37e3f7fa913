/*
 * Empty view script, opened from UI_CloseAccountPanel's unregister-protocol link; it holds only
 * its tag.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_ZhuXiaoDYPanel : ViewScriptBase
    {
        const string TAG = "UI_ZhuXiaoDYPanel";
    }
}
