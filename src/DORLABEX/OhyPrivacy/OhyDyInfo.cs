/*
 * Shows the authorized app name and the authorization date. Start first sets both labels to their
 * bare prefixes, and the account query callback fills them in later. Nothing changes unless both
 * app_name and register_time are returned.
 */
using DORLABEX.OhayooAdapter;
using DORLABEX.Util;
using TMPro;
using UnityEngine;

namespace DORLABEX.OhyPrivacy
{
    public class OhyDyInfo : MonoBehaviour
    {
        public TextMeshProUGUI time;
        public TextMeshProUGUI appName;

        private void Start()
        {
            appName.text = "授权应用: ";
            time.text = "授权时间: ";
            OhayooSdkAdapter.QueryAccountInfo((data) =>
            {
                if (data.TryGetValue("app_name", out var appNameObj) && data.TryGetValue("register_time", out var registerTimeObj))
                {
                    appName.text = "授权应用: " + appNameObj;

                    // The date label updates only if register_time parses as a long; otherwise it
                    // keeps its bare prefix. Month and day are not zero-padded.
                    if (long.TryParse(registerTimeObj.ToString(), out var rt))
                    {
                        System.DateTime t = TimeUtil.ConvertLongToDateTime(rt);
                        time.text = $"授权时间: {t.Year}-{t.Month}-{t.Day}";
                    }
                }
            }, (errCode, errMsg) =>
            {
            });
        }
    }
}
