/*
 * Holds two legacy UI Text references, for an id number and a name, exposed read-only; this class
 * does not fill them.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_RealNamePanel : ViewScriptBase
    {
        const string TAG = "UI_RealNamePanel";
        [SerializeField] protected Text _refIdNumTxt;
        public Text refIdNumTxt { get { return _refIdNumTxt;} }
        [SerializeField] protected Text _refNameTxt;
        public Text refNameTxt { get { return _refNameTxt;} }
    }
}
