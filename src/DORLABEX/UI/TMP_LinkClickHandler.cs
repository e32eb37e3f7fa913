using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DORLABEX.UI
{
    public class TMP_LinkClickHandler : MonoBehaviour, IPointerClickHandler
    {
        public delegate void OnClickLink(string linkId, string linkText, int linkIndex);
        public event OnClickLink onClickLink;

        private TMP_Text m_TextComponent;
        private Camera m_Camera;
        private Canvas m_Canvas;

        void Awake()
        {
            // Get a reference to the text component.
            m_TextComponent = gameObject.GetComponent<TMP_Text>();
            // Only UGUI text takes its camera from the parent canvas, and an overlay canvas needs
            // a null camera for the intersection test. Other TMP_Text types use Camera.main.
            if (m_TextComponent.GetType() == typeof(TextMeshProUGUI))
            {
                // Get a reference to the canvas in parent
                m_Canvas = gameObject.GetComponentInParent<Canvas>();
                // Get a reference to the camera if Canvas Render Mode is not ScreenSpace Overlay.
                if (m_Canvas != null)
                {
                    if (m_Canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                        m_Camera = null;
                    else
                        m_Camera = m_Canvas.worldCamera;
                }
            }
            else
            {
                m_Camera = Camera.main;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Vector3 pos = new Vector3(eventData.position.x, eventData.position.y, 0);
            // Check if we are interacting with a link.
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(m_TextComponent, pos, m_Camera);
            // FindIntersectingLink returns -1 when the click hits no link.
            if (linkIndex != -1) // was a link clicked?
            {
                // Info on the link the user clicked.
                TMP_LinkInfo linkInfo = m_TextComponent.textInfo.linkInfo[linkIndex];
                HandleLinkClick(linkInfo.GetLinkID(), linkInfo.GetLinkText(), linkIndex);
            }
        }

        void HandleLinkClick(string inLinkID, string inLinkText, int inLinkIndex)
        {
            Debug.LogFormat("TMP_LinkClickHandler.HandleLinkClick(): Link ID #\"{0}\" clicked", inLinkID);
            if (string.IsNullOrEmpty(inLinkID))
            {
                return;
            }

            // IDs starting with "#" are raised as onClickLink events and do nothing without a
            // subscriber. Any other non-empty ID is opened as a URL.
            if(inLinkID.StartsWith("#"))
            {
                if(null != onClickLink)
                {
                    onClickLink(inLinkID, inLinkText, inLinkIndex);
                }
            }
            else
            {
                // for url links
                Application.OpenURL(inLinkID);
            }
        }
    }
}
