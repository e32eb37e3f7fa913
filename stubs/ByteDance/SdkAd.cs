// Stand-in for the ad/sign-in SDK's mediation reward video ads (ByteDance.Union); not the real SDK.
using System;

namespace ByteDance.Union
{
    public class LGRewardVideoAdRequestParams
    {
        public string android_AdId;
        public string ios_AdId;
        public int videoPlayOrientation;
        public bool isExpressAd;
        public string userID;
        public string rewardName;
        public int rewardAmount;
        public string mediaExtra;
    }

    public static class LGSDKAd
    {
        public static LGMediationAdService MediationAdService => Singeton<LGMediationAdService>.Instance;
    }

    public class LGMediationAdService
    {
        public LGAbsRewardVideoAd CreateRewardVideoAd()
        {
            SdkHost.Record("MediationAd.CreateRewardVideoAd");
            return new LGAbsRewardVideoAd();
        }

        public void BlockPersonalizedAds(bool block)
        {
            SdkHost.Record("MediationAd.BlockPersonalizedAds " + block);
        }
    }

    /// <summary>
    /// One reward video. A load answers loaded then cached at the frame's end, or (no fill) a load
    /// error one second of frames later; a show answers show, reward verify (watched to the end)
    /// and close. Handlers are read when the answer runs; nothing answers after Dispose.
    /// </summary>
    public class LGAbsRewardVideoAd
    {
        public const int NoFillCode = 20001;

        public Action<int, string> OnLoadError;
        public Action OnRewardAdLoaded;
        public Action OnRewardAdCached;
        public Action OnAdShow_Interaction;
        public Action OnAdClose_Interaction;
        public Action OnVideoError_Interaction;
        public Action<bool, float, string> OnRewardAdVerify_Interaction;
        public Action Android_OnSkippedVideo_Interaction;

        LGRewardVideoAdRequestParams _params;
        bool _cached;
        bool _disposed;

        public void LoadRewardAd(LGRewardVideoAdRequestParams param)
        {
            SdkHost.Record("RewardVideoAd.LoadRewardAd " + param?.android_AdId);
            _params = param;
            if (SdkHost.noAdFill)
            {
                SdkHost.Post(() => Answer(() => OnLoadError?.Invoke(NoFillCode, "no ad to fill")), 60);
                return;
            }
            SdkHost.Post(() => Answer(() =>
            {
                _cached = true;
                OnRewardAdLoaded?.Invoke();
                OnRewardAdCached?.Invoke();
            }));
        }

        public void ShowRewardAd()
        {
            SdkHost.Record("RewardVideoAd.ShowRewardAd");
            if (!_cached)
            {
                SdkHost.Post(() => Answer(() =>
                {
                    OnVideoError_Interaction?.Invoke();
                    OnAdClose_Interaction?.Invoke();
                }));
                return;
            }
            _cached = false;
            SdkHost.Post(() => Answer(() =>
            {
                OnAdShow_Interaction?.Invoke();
                OnRewardAdVerify_Interaction?.Invoke(true, _params?.rewardAmount ?? 0, _params?.rewardName);
                OnAdClose_Interaction?.Invoke();
            }));
        }

        public void Dispose()
        {
            SdkHost.Record("RewardVideoAd.Dispose");
            _disposed = true;
        }

        void Answer(Action action)
        {
            if (!_disposed)
            {
                action();
            }
        }
    }
}
