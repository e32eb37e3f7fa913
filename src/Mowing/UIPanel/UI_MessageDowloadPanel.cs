/*
 * Panel with one apply button, wired in ViewDidLoad through the button proxy's own onClick list.
 * Pressing it only writes a log line.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DORLABEX.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_MessageDowloadPanel : ViewScriptBase
    {
        const string TAG = "UI_MessageDowloadPanel";
        [SerializeField] protected UIButtonProxy _refBT_ApplyFor;
        public UIButtonProxy refBT_ApplyFor { get { return _refBT_ApplyFor;} }
        
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            refBT_ApplyFor.onClick.Add(OnDownloadBtnClick);
            
        }
        void OnDownloadBtnClick()
        {
            // Writes a fixed Chinese log message through ExtentionFun.CLog.
            ExtentionFun.CLog("申请信息下载");
        }
    }
}
