/*
 * Deactivates its GameObject in Awake on iOS when iOS is unchecked, or on Android when Android is
 * unchecked. On any other platform, including the Editor, the object stays active.
 */
using UnityEngine;

namespace DORLABEX.OhyPrivacy
{
    public class PlatformFilter : MonoBehaviour
    {
        public bool iOS = true;

        public bool Android = true;

        void Awake()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer && !iOS)
            {
                gameObject.SetActive(false);
            }

            if (Application.platform == RuntimePlatform.Android && !Android)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
