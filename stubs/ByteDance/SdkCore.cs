// Stand-in for the ad/sign-in SDK's core, app log and APM (ByteDance.Union); not the real SDK.
using System;
using System.Collections.Generic;

namespace ByteDance.Union
{
    public class LGInitSuccessInfo
    {
    }

    public static class LGSDKCore
    {
        public static LGAppLogService AppLogService => Singeton<LGAppLogService>.Instance;

        /// <summary>Always succeeds, answering on the frame loop.</summary>
        public static void Init(Action<LGInitSuccessInfo> onSuccess, Action<int, string> onFail)
        {
            SdkHost.Record("LGSDKCore.Init");
            SdkHost.Post(() => onSuccess?.Invoke(new LGInitSuccessInfo()));
        }
    }

    public class LGAppLogService
    {
        public string GetDid()
        {
            SdkHost.Record("AppLog.GetDid");
            return string.Empty;
        }

        public string GetSsid()
        {
            SdkHost.Record("AppLog.GetSsid");
            return string.Empty;
        }

        /// <summary>No AB config comes from a server here: answers the default.</summary>
        public string GetAbConfig(string key, string defaultValue)
        {
            SdkHost.Record("AppLog.GetAbConfig " + key);
            return defaultValue;
        }

        public void OnEventV3(string eventName, string paramsJson)
        {
            SdkHost.Record("AppLog.OnEventV3 " + eventName + " " + paramsJson);
        }

        public void Android_registerAbConfigGetListener(Action<bool, string> listener)
        {
            SdkHost.Record("AppLog.Android_registerAbConfigGetListener");
            SdkHost.abConfigListener = listener;
        }
    }

    public class LGDeviceInfoService
    {
        public void QueryDevicePrivacyInfo(Action<Dictionary<string, object>> onSuccess, Action<int, string> onFail)
        {
            SdkHost.Record("DeviceInfo.QueryDevicePrivacyInfo");
            var data = new Dictionary<string, object>(SdkHost.deviceInfo);
            SdkHost.Post(() => onSuccess?.Invoke(data));
        }

        public void CloseDeviceInfo(Action<string> onSuccess, Action<int, string> onFail)
        {
            SdkHost.Record("DeviceInfo.CloseDeviceInfo");
            SdkHost.deviceInfo.Clear();
            SdkHost.Post(() => onSuccess?.Invoke(string.Empty));
        }
    }

    public static class ApmAgent
    {
        public static void Init()
        {
            SdkHost.Record("ApmAgent.Init");
        }
    }
}
