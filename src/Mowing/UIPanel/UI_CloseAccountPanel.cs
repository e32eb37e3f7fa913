/*
 * Account-closing confirmation panel. The Next button starts disabled and follows the confirm
 * toggle, so it is clickable only while the toggle is on. Links in the rich text are routed by
 * link id, and the unregister-protocol link opens UI_ZhuXiaoDYPanel on the Common UI layer.
 */
using DORLABEX.UI;
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_CloseAccountPanel : ViewScriptBase
    {
        const string TAG = "UI_CloseAccountPanel";
        [SerializeField] protected Button _refBT_Next;
        public Button refBT_Next { get { return _refBT_Next;} }
        [SerializeField] protected Toggle _refWriteOffToggle;
        public Toggle refWriteOffToggle { get { return _refWriteOffToggle;} }
        [SerializeField] protected TMP_LinkClickHandler _refLinkTex;
        public TMP_LinkClickHandler refLinkTex { get { return _refLinkTex;} }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            refWriteOffToggle.onValueChanged.AddListener(OnConfirmTglClick);
            refBT_Next.onClick.AddListener(OnNextBtnClick);
            // Removing before adding keeps a single OnLinkClick subscription even if ViewDidLoad
            // runs more than once.
            refLinkTex.onClickLink -= OnLinkClick;
            refLinkTex.onClickLink += OnLinkClick;
            // Disabled here because the toggle listener only fires on later changes, not for the
            // toggle's starting value.
            refBT_Next.interactable = false;
        }

        void OnConfirmTglClick(bool isOn)
        {
            refBT_Next.interactable = isOn;
        }
        void OnLinkClick(string linkId, string linkText, int linkIndex)
        {
            switch (linkId)
            {
                // Ids must match the link ids in the text exactly, including the leading #. Any
                // other id falls through to default and does nothing.
                case "#UnregisterProtocol":
                    GameManager.OpenView<UI_ZhuXiaoDYPanel>(UIDirector.UILevelRoot.Common);
                    break;

                default:
                    break;
            }
        }
        void OnNextBtnClick()
        {
        }
    }
}
