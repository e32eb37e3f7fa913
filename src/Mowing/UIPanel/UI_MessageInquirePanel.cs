/*
 * Holds two inspector-assigned UIViewButton references and exposes them read-only; this class adds
 * no listeners or logic to them.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DORLABEX.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_MessageInquirePanel : ViewScriptBase
    {
        const string TAG = "UI_MessageInquirePanel";
        [SerializeField] protected UIViewButton _refBtn_PersonalMessage;
        public UIViewButton refBtn_PersonalMessage { get { return _refBtn_PersonalMessage;} }
        [SerializeField] protected UIViewButton _refBtn_ShouQuan;
        public UIViewButton refBtn_ShouQuan { get { return _refBtn_ShouQuan;} }
    }
}
