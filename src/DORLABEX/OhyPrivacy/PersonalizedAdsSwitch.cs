/*
 * Stores the personalized-ads toggle state in PlayerPrefs and forwards every change to the SDK
 * adapter. A missing key reads as 1, so the toggle starts on.
 */
using DORLABEX.OhayooAdapter;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.OhyPrivacy
{
    public class PersonalizedAdsSwitch : MonoBehaviour
    {
        private const string KEY = "dl-ohy-PersonalizedAds";

        public Toggle toggle;

        void Start()
        {
            var block = PlayerPrefs.GetInt(KEY, 1) == 1;
            // This runs before AddListener, so restoring the saved state does not call OnToggle or
            // the SDK.
            toggle.isOn = block;
            toggle.onValueChanged.AddListener(OnToggle);
        }

        void OnToggle(bool block)
        {
            OhayooSdkAdapter.BlockPersonalizedAds(block);
            PlayerPrefs.SetInt(KEY, block ? 1 : 0);
        }
    }
}
