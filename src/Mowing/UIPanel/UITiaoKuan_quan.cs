/*
 * Empty view script: a ViewScriptBase subclass with only a log tag and no behavior.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UITiaoKuan_quan : ViewScriptBase
    {
        const string TAG = "UITiaoKuan_quan";

    }
}
