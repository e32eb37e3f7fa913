/*
 * Empty view script: a ViewScriptBase subclass holding only its log tag and no behavior.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_MessageCollectPanel : ViewScriptBase
    {
        const string TAG = "UI_MessageCollectPanel";

    }
}
