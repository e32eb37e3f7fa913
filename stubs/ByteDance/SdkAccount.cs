// Stand-in for the ad/sign-in SDK's dev kit, real-name, anti-addiction, feedback and account services (ByteDance.Union); not the real SDK.
using System;
using System.Collections.Generic;

namespace ByteDance.Union
{
    public class LGAntiAddictionResult
    {
        public bool AutoPopup;
        public int CanPlayTime;
    }

    public abstract class LGAbsRealName
    {
        /// <summary>Receives what the anti-addiction server pushes (EngineHost.SdkPushAntiAddiction).</summary>
        public static Action<LGAntiAddictionResult> GlobalAntiAddictionCallback;
    }

    public class LGRealNameService : LGAbsRealName
    {
        /// <summary>Would open the SDK's real-name form; here only recorded.</summary>
        public void RealNameAuth()
        {
            SdkHost.Record("RealName.RealNameAuth");
        }

        /// <summary>Answers the device's real-name state set by the test or host (default: no, no).</summary>
        public void CheckDeviceRealName(Action<bool, bool> onSuccess, Action<int, string> onFail)
        {
            SdkHost.Record("RealName.CheckDeviceRealName");
            bool verified = SdkHost.realNameVerified;
            bool adult = SdkHost.adult;
            string error = SdkHost.realNameError;
            if (error != null) SdkHost.Post(() => onFail?.Invoke(-1, error));
            else SdkHost.Post(() => onSuccess?.Invoke(verified, adult));
        }
    }

    public class LGDevKitBaseService
    {
        public void OpenUserProtocol() => SdkHost.Record("DevKit.OpenUserProtocol");

        public void OpenPrivacyProtocol() => SdkHost.Record("DevKit.OpenPrivacyProtocol");

        public void OpenIdentifyProtocol() => SdkHost.Record("DevKit.OpenIdentifyProtocol");
    }

    public static class LGSDKDevKit
    {
        public static LGRealNameService RealNameService => Singeton<LGRealNameService>.Instance;
        public static LGDevKitBaseService DevKitBaseService => Singeton<LGDevKitBaseService>.Instance;
    }

    public abstract class LGAbsFeedback
    {
        public static Action OnOpenSuccess;
        public static Action<int, string> OnOpenFail;
        public static Action<bool> OnClose;
    }

    public class LGFeedbackService : LGAbsFeedback
    {
        /// <summary>The feedback view "opens" (OnOpenSuccess); nothing closes it by itself.</summary>
        public void OpenUserFeedback()
        {
            SdkHost.Record("Feedback.OpenUserFeedback");
            SdkHost.Post(() => OnOpenSuccess?.Invoke());
        }
    }

    public static class LGSDKAccount
    {
        public static LGFeedbackService FeedbackService => Singeton<LGFeedbackService>.Instance;
    }

    public class LGUser
    {
        public string Token;
        public string OpenID;
        public string NickName;
        public string Avatar;
        public bool IsRealNameVerified;
        public bool IsAdult;
        public bool IsLogin;
    }

    /// <summary>Account answers come from EngineHost.SdkAccountInfo (default: empty).</summary>
    public class LGAccountService
    {
        public void QueryAccountInfo(Action<Dictionary<string, object>> onSuccess, Action<int, string> onFail)
        {
            SdkHost.Record("Account.QueryAccountInfo");
            var data = new Dictionary<string, object>(SdkHost.account);
            SdkHost.Post(() => onSuccess?.Invoke(data));
        }

        /// <summary>Closing the account empties the account data.</summary>
        public void CloseAccount(Action<string> onSuccess, Action<int, string> onFail)
        {
            SdkHost.Record("Account.CloseAccount");
            SdkHost.account.Clear();
            SdkHost.Post(() => onSuccess?.Invoke(string.Empty));
        }

        /// <summary>Answers the user built from the account data keys open_id, token, nickname, avatar.</summary>
        public void UnBind(Action<LGUser> onSuccess, Action<int, string> onFail)
        {
            SdkHost.Record("Account.UnBind");
            var acc = SdkHost.account;
            var user = new LGUser
            {
                OpenID = SdkHost.Text(acc.GetValueOrDefault("open_id")),
                Token = SdkHost.Text(acc.GetValueOrDefault("token")),
                NickName = SdkHost.Text(acc.GetValueOrDefault("nickname")),
                Avatar = SdkHost.Text(acc.GetValueOrDefault("avatar")),
                IsRealNameVerified = SdkHost.realNameVerified,
                IsAdult = SdkHost.adult,
            };
            user.IsLogin = user.OpenID.Length > 0;
            SdkHost.Post(() => onSuccess?.Invoke(user));
        }
    }
}
