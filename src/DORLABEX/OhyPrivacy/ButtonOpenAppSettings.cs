/*
 * Adds a click listener to targetButton in Start that opens the app's settings page through
 * NativeUtility; if targetButton is unassigned, no listener is added.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.OhyPrivacy
{
    [RequireComponent(typeof(Button))]
    public class ButtonOpenAppSettings : MonoBehaviour
    {
        public Button targetButton = default;

        void Start()
        {
            if (null != targetButton)
            {
                targetButton.onClick.AddListener(OnClicked);
            }
        }

        void OnClicked()
        {
            DORLABEX.Util.NativeUtility.OpenAppSettings();
        }
    }
}
