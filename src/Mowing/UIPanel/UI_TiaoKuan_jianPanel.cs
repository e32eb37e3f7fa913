/*
 * Empty view script: a ViewScriptBase subclass holding only its log tag and nothing else.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_TiaoKuan_jianPanel : ViewScriptBase
    {
        const string TAG = "UI_TiaoKuan_jianPanel";
    }
}
