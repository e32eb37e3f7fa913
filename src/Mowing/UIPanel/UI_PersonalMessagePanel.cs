/*
 * On each open, asks the SDK adapter whether the device is real-name verified. The button panel is
 * shown only on a successful check that reports verification, and is hidden otherwise.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DORLABEX.OhayooAdapter;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_PersonalMessagePanel : ViewScriptBase
    {
        const string TAG = "UI_PersonalMessagePanel";
        [SerializeField] protected RectTransform _refPanel_Btn;
        public RectTransform refPanel_Btn { get { return _refPanel_Btn;} }
        [SerializeField] protected TextMeshProUGUI _refInfo;
        public TextMeshProUGUI refInfo { get { return _refInfo;} }

        public override void ViewWillOpen()
        {
            OhayooSdkAdapter.CheckDeviceRealName(OnCheckDeviceRealNameSucess, OnCheckDeviceRealNameFail);
        }

        void OnCheckDeviceRealNameSucess(bool isRealNameVerified, bool isAdult)
        {
            // Only the verification flag decides visibility.
            if (isRealNameVerified)
            {
                refPanel_Btn.gameObject.SetActive(true);
            }
            else
            {
                refPanel_Btn.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// A failed check hides the button panel, the same as an unverified result.
        /// </summary>
        void OnCheckDeviceRealNameFail(int Errno, string ErrMsg)
        {
            refPanel_Btn.gameObject.SetActive(false);
        }
    }
}
