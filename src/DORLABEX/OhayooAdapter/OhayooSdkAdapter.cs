using System;
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.EventDispacher;
using DORLABEX.Threading;
using DORLABEX.Config;
using DORLABEX.SimpleJSON;
using ByteDance.Union;

namespace DORLABEX.OhayooAdapter
{
    
    public sealed class OhayooSdkAdapter
    {                
        // ------------------------------------- 初始化 ------------------------------

        public static LazySignal onInitSuccess = new LazySignal();

        private static bool _initialized = false;
        private static bool _initializing = false;

        public static bool initialized
        {
            get { return _initialized; }
        }

        public static bool initializing
        {
            get { return _initializing; }
        }

        public static string deviceID
        {
            get { return LGSDKCore.AppLogService.GetDid(); }
            set { ; }
        }

        public static string ssID
        {
            get { return LGSDKCore.AppLogService.GetSsid(); }
        }

        private static void InitSuccess(LGInitSuccessInfo lGInitSuccessInfo)
        {
            ThreadHelper.QueueOnMainThread(() => 
            {
                _initializing = false;
                _initialized = true;

                if (!IsAbTestInited)
                {
                    IsAbTestInited = true;
                    _IsAbTestEnabled = true;
                    onAbTestInited.Emit(true);
                }
                onInitSuccess.Emit();
                OhayooAnalysis.OnOhayooInitSuccess();
            });
        }

        private static void InitFailed(int errCode, string errMsg)
        {
            if (-1 == errCode)
            {
                ThreadHelper.QueueOnMainThread(() => 
                {
                    LGSDKCore.Init(InitSuccess, InitFailed);
                }, 2.0f);
            }
        }

        private static void InitSdk()
        {
            if (initialized || initializing)
            {
                return;
            }

            _initializing = true;

            Singeton<LGAppLogService>.Instance.Android_registerAbConfigGetListener((bool changed, string abConfig) => 
            {
                if (!IsAbTestInited)
                {
                    IsAbTestInited = true;
                    _IsAbTestEnabled = true;
                    onAbTestInited.Emit(true);
                }
            });
            LGSDKCore.Init(InitSuccess, InitFailed);
            ApmAgent.Init();
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)] 
        private static void OnUnityStartup()
        {
            InitSdk();
        }

        public static string GetAbConfigVersion()
        {
            return null;
        }

        public static LazySignal<bool> onAbTestInited = new LazySignal<bool>();

        public static bool IsAbTestInited
        {
            get; private set;
        }

        private static bool _IsAbTestEnabled;

        public static bool IsAbTestEnabled()
        {
            return IsAbTestInited && _IsAbTestEnabled;
        }

        public static string GetAbConfig(string key, string defaultValue)
        {
            string abConfig = LGSDKCore.AppLogService.GetAbConfig(key, defaultValue);
            bool enabled = _IsAbTestEnabled && !string.IsNullOrEmpty(abConfig);
            return enabled ? abConfig : defaultValue;
        }

        public void OnIdLoaded(string did, string iid, string ssid)
        {
            
        }

        public void OnRemoteIdGet(bool changed, string oldDid, string newDid, string oldIid, string newIid,
            string oldSsid, string newSsid)
        {
            
        }

        public void OnRemoteConfigGet(bool changed, string config)
        {
            
        }

        public void OnRemoteAbConfigGet(bool enabled, string abConfig)
        {
            if (!IsAbTestInited)
            {
                IsAbTestInited = true;
                _IsAbTestEnabled = enabled;
                onAbTestInited.Emit(enabled);
            }
        }

        public void OnAbVidsChange(string s, string s1)
        {
            
        }

        public static LazySignal<OhayooLoginResult> onLoginSucess = new LazySignal<OhayooLoginResult>();
        public static LazySignal<OhayooLoginResult> onLoginFailure = new LazySignal<OhayooLoginResult>();

        private static OhayooUserInfo _loginUserInfo;

        public static OhayooUserInfo loginUserInfo
        {
            get { return _loginUserInfo; }
        }

        static OhayooLoginMethod?   _loginMethod = null;

        public static void NormalLogin()
        {
            _loginMethod = OhayooLoginMethod.Normal;
        }

        public static void SwitchAccount()
        {
            _loginMethod = OhayooLoginMethod.SwitchAccount;
        }

        public static void VisitorBindAccount()
        {
            _loginMethod = OhayooLoginMethod.VisitorBindAccount;
        }

        public static bool IsVisitorAccount()
        {
            return false;
        }

        static bool _accountEnabled = true;

        static void OnLoginSuccess(OhayooUserInfo userInfo, OhayooLoginMethod mode)
        {
            if (_loginMethod.HasValue && _loginMethod.Value == mode)
            {
                _loginMethod = null;

                _loginUserInfo = userInfo;              

                onLoginSucess.Emit(new OhayooLoginResult()
                {
                    loginMethod = userInfo.LoginMethod,
                    userInfo = userInfo,
                });
            }
        }

        static void OnLoginFailed(int code, string msg, OhayooLoginMethod mode)
        {
            if (_loginMethod.HasValue && _loginMethod.Value == mode)
            {
                _loginMethod = null;

                onLoginFailure.Emit(new OhayooLoginResult()
                {
                    loginMethod = mode,
                    errCode = code,
                    errMsg = msg
                });
            }
        }

        static void InitAccountSystem()
        {
        }

        public static void CheckRealName()
        {
            LGSDKDevKit.RealNameService.RealNameAuth();
        }

        public static void CheckDeviceRealName(Action<bool, bool> onSuccess = null, Action<int, string> onFail = null)
        {
            LGSDKDevKit.RealNameService.CheckDeviceRealName((isRealNameVerified, isAdult) =>
            {
                onSuccess?.Invoke(isRealNameVerified, isAdult);
            }, (Errno, ErrMsg) =>
            {
                onFail?.Invoke(Errno, ErrMsg);
            });
        }

        public static void SetAntiAddictionCallback(Action<OhayooAntiAddictionResult> cb)
        {
            LGAbsRealName.GlobalAntiAddictionCallback = (LGAntiAddictionResult result) =>
            {
                cb?.Invoke(new OhayooAntiAddictionResult()
                {
                    CanPlayTime = result.CanPlayTime,
                    AutoPopup = result.AutoPopup,
                });
            };
        }

        public static void OpenUserFeedbackView(Action onOpenSuccess, Action<int, string> onOpenFailed, Action<bool> onClosed)
        {
            LGAbsFeedback.OnOpenSuccess = onOpenSuccess;
            LGAbsFeedback.OnOpenFail = onOpenFailed;
            LGAbsFeedback.OnClose = onClosed;
            LGAbsFeedback.OnClose = onClosed;
            LGSDKAccount.FeedbackService.OpenUserFeedback();
        }

        public static void OpenUserProtocol()
        {
            LGSDKDevKit.DevKitBaseService.OpenUserProtocol();
        }

        public static void OpenPrivacyProtocol()
        {
            LGSDKDevKit.DevKitBaseService.OpenPrivacyProtocol();
        }

        public static void OpenIdentifyProtocol()
        {
            LGSDKDevKit.DevKitBaseService.OpenIdentifyProtocol();
        }

        public static void QueryDevicePrivacyInfo(Action<Dictionary<string, object>> onSuccess, Action<int, string> onFail)
        {
            Singeton<LGDeviceInfoService>.Instance.QueryDevicePrivacyInfo(onSuccess, onFail);
        }

        public static void CloseDeviceInfo(Action<string> onSuccess, Action<int, string> onFail)
        {
            Singeton<LGDeviceInfoService>.Instance.CloseDeviceInfo(onSuccess, onFail);
        }

        public static void QueryAccountInfo(Action<Dictionary<string, object >> onSuccess, Action<int, string> onFail)
        {
            Singeton<LGAccountService>.Instance.QueryAccountInfo(onSuccess, onFail);
        }

        public static void CloseAccount(Action<string> onSuccess, Action<int, string> onFail)
        {
            Singeton<LGAccountService>.Instance.CloseAccount(onSuccess, onFail);
        }

        public static void UnbindDouyin(Action<OhayooUserInfo> onSuccess, Action<int, string> onFail)
        {
            Singeton<LGAccountService>.Instance.UnBind((LGUser user)=>
            {
                onSuccess.Invoke(new OhayooUserInfo()
                {
                    Token = user.Token,
                    OpenID = user.OpenID,
                    Nickname = user.NickName,
                    IsRealNameVerified = user.IsRealNameVerified,
                    IsAdult = user.IsAdult,
                    IsLogin = user.IsLogin,
                    Avatar = user.Avatar,
                });
            }, onFail);
        }

        public static void BlockPersonalizedAds(bool block)
        {
            LGSDKAd.MediationAdService.BlockPersonalizedAds(block);
        }

#if UNITY_ANDROID
        public static void ClearAccountToken()
        {
        }
#endif

    }
}
