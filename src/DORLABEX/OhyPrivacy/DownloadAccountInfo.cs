/*
 * Queries account info through the SDK adapter and mails it as one "key: value" line per entry.
 * The subject uses the app_name entry when present. The error callback is empty, so a failed query
 * sends no mail.
 */
using DORLABEX.OhayooAdapter;
using DORLABEX.Util;
using System.Collections.Generic;
using UnityEngine;

namespace DORLABEX.OhyPrivacy
{
    public class DownloadAccountInfo : MonoBehaviour
    {
        public void DownloadToMail()
        {
            OhayooSdkAdapter.QueryAccountInfo((data) =>
            {
                List<string> textLines = new();
                // Fallback subject name, used when the returned data has no app_name entry.
                string appName = "古董就是玩儿";
                foreach (var kv in data)
                {
                    if (kv.Key == "app_name")
                    {
                        appName = kv.Value.ToString();
                    }
                    textLines.Add($"{kv.Key}: {kv.Value}");
                }
                NativeUtility.SendMail(appName + " 个人信息", textLines.ToArray());
            }, (errCode, errMsg) =>
            {
            });
        }
    }
}
