// Stand-in host controls for the ad/sign-in SDK and native-helper stand-ins (not Unity API; not the real engine).
using System.Collections.Generic;
using ByteDance.Union;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Device real-name state CheckDeviceRealName answers (default false).</summary>
        public static bool SdkRealNameVerified { get => SdkHost.realNameVerified; set => SdkHost.realNameVerified = value; }

        /// <summary>When set, CheckDeviceRealName answers this error message (errno -1) instead.</summary>
        public static string SdkRealNameError { get => SdkHost.realNameError; set => SdkHost.realNameError = value; }

        /// <summary>Adult flag CheckDeviceRealName and UnBind answer (default false).</summary>
        public static bool SdkAdult { get => SdkHost.adult; set => SdkHost.adult = value; }

        /// <summary>When set, reward video loads answer a load error (no fill) after 60 frames.</summary>
        public static bool SdkNoAdFill { get => SdkHost.noAdFill; set => SdkHost.noAdFill = value; }

        /// <summary>Account data QueryAccountInfo answers (e.g. app_name, register_time, identify_name, identify_code, open_id).</summary>
        public static Dictionary<string, object> SdkAccountInfo => SdkHost.account;

        /// <summary>Data QueryDevicePrivacyInfo answers.</summary>
        public static Dictionary<string, object> SdkDeviceInfo => SdkHost.deviceInfo;

        /// <summary>Every SDK and native call so far, in order (also printed as "[SDK] ...").</summary>
        public static IReadOnlyList<string> SdkCalls => SdkHost.calls;

        /// <summary>Pushes an anti-addiction result to the registered callback now; false if none is set.</summary>
        public static bool SdkPushAntiAddiction(bool autoPopup, int canPlayTime = 0)
        {
            SdkHost.Record("Push.AntiAddiction autoPopup=" + autoPopup + " canPlayTime=" + canPlayTime);
            var callback = LGAbsRealName.GlobalAntiAddictionCallback;
            callback?.Invoke(new LGAntiAddictionResult { AutoPopup = autoPopup, CanPlayTime = canPlayTime });
            return callback != null;
        }
    }
}
