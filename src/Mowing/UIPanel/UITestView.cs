/*
 * Empty view script: a ViewScriptBase subclass holding only its log tag.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UITestView : ViewScriptBase
    {
        const string TAG = "UITestView";

    }
}
