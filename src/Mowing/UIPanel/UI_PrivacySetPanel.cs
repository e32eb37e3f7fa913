/*
 * Privacy settings hub, opened from UI_SetPanel's privacy link. It holds eight inspector-assigned
 * UIViewButton references for the advertising, message collect, download, inquire and set, SDK and
 * two TiaoKuan entries, and exposes them through read-only properties. This class registers no
 * listeners and has no logic of its own, so any navigation from these buttons happens outside this
 * class.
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
    public class UI_PrivacySetPanel : ViewScriptBase
    {
        const string TAG = "UI_PrivacySetPanel";
        [SerializeField] protected UIViewButton _refBtn_AdvertisingSet;
        public UIViewButton refBtn_AdvertisingSet { get { return _refBtn_AdvertisingSet;} }
        [SerializeField] protected UIViewButton _refBtn_MessageCollect;
        public UIViewButton refBtn_MessageCollect { get { return _refBtn_MessageCollect;} }
        [SerializeField] protected UIViewButton _refBtn_MessageDowload;
        public UIViewButton refBtn_MessageDowload { get { return _refBtn_MessageDowload;} }
        [SerializeField] protected UIViewButton _refBtn_MessageInquire;
        public UIViewButton refBtn_MessageInquire { get { return _refBtn_MessageInquire;} }
        [SerializeField] protected UIViewButton _refBtn_MessageSet;
        public UIViewButton refBtn_MessageSet { get { return _refBtn_MessageSet;} }
        [SerializeField] protected UIViewButton _refBtn_SDK;
        public UIViewButton refBtn_SDK { get { return _refBtn_SDK;} }
        [SerializeField] protected UIViewButton _refBtn_TiaoKuan_ALL;
        public UIViewButton refBtn_TiaoKuan_ALL { get { return _refBtn_TiaoKuan_ALL;} }
        [SerializeField] protected UIViewButton _refBtn_TiaoKuan_jian;
        public UIViewButton refBtn_TiaoKuan_jian { get { return _refBtn_TiaoKuan_jian;} }
    }
}
