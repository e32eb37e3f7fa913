/*
 * Adapts the ByteDance mediation SDK's reward video to IAdPlayerAdapter and reports each step to
 * AdService. Initialize clears a bit in initialCriteria once the SDK is ready, and reaching zero
 * announces the player. LoadRewardVideo builds the single RewardVideoEntity and sets
 * LoadingRewardVideo. The cached callback marks the entity Loaded and attaches the playback
 * listeners. ShowRewardVideo sets PlayingRewardVideo, and the close callback tears the entity
 * down. SDK callbacks are queued onto the main thread, where playerState and _currRewardVideo are
 * read and changed.
 */
#define DLIF_OHY

using System;
using UnityEngine;
using DORLABEX.Threading;
using DORLABEX.Advertisement;
using DORLABEX.Config;
using ByteDance.Union;

namespace DORLABEX.OhayooAdapter
{
    /*
    *  BYTEDANCE MEDIATION Reward Ad Example
    *   ■ Create a reward ad
    *   ■ Set ad interaction listener
    *   ■ Load reward ad
    *   ■ Show reward ad
    *
    */
    public class OhayooAdAdapter
        : IAdPlayerAdapter
    {
        /// <summary>
        /// One bit per pending init condition in initialCriteria. The adapter counts as initialized
        /// only when every bit is cleared, meaning the value is 0.
        /// </summary>
        public const int CRIT_OHAYOO_INIT = 1 << 0;

        public string name { get { return "ohayoo"; } set { ; } }
        
        public string version { get { return "2020"; } set { ; } }

        /// <summary>
        /// Fixed capabilities. The setter, like those of name and version, discards assignments.
        /// </summary>
        public AdPlayerCapability capability
        {
            get { return AdPlayerCapability.UnityInitial | AdPlayerCapability.Load | AdPlayerCapability.CheckShowReady; }
            set { }
        }

        public AdPlayerState playerState { get; set; }

        private int _initialCriteria = CRIT_OHAYOO_INIT;

        /// <summary>
        /// Reports init success only on a change that lands on 0. For example, 1 becoming 0 reports
        /// once. Assigning 0 again is no change, so nothing is reported a second time.
        /// </summary>
        public int initialCriteria
        {
            get => _initialCriteria;
            set
            {
                int prevValue = _initialCriteria;
                _initialCriteria = value;
                if (prevValue != _initialCriteria)
                {
                    if (_initialCriteria == 0)
                    {
                        AdService.current.HandleAdPlayerInitSucess(this);
                    }
                }
            }
        }

        /// <summary>
        /// The single ad in flight. cached becomes true when the SDK caches the video and blocks
        /// new loads until the close handler discards the entity. rewardVerify is filled during
        /// playback and handed to AdService on close.
        /// </summary>
        private class RewardVideoEntity : AdContainer<ArgLoadAd, ArgShowAd>
        {
            public LGAbsRewardVideoAd lGAbsRewardVideoAd;
            public bool cached;
            public bool rewardVerify;
            public bool skipped;
            public bool hasPlayError;

            /// <summary>
            /// Disposes the SDK ad object. The entity must not be used afterwards.
            /// </summary>
            public override void Destroy()
            {
                lGAbsRewardVideoAd.Dispose();
                lGAbsRewardVideoAd = null;
            }
        }

        /// <summary>
        /// Null before the first load, after a load error and after a video closes.
        /// </summary>
        private RewardVideoEntity _currRewardVideo = null;
        

        /// <summary>
        /// Both paths clear the bit through the initialCriteria setter, so AdService hears of
        /// success either immediately or when the SDK signals it.
        /// </summary>
        public void Initialize()
        {
            if (OhayooSdkAdapter.initialized)
            {
                initialCriteria &= ~CRIT_OHAYOO_INIT;
            }
            else
            {
                OhayooSdkAdapter.onInitSuccess.Add(() => 
                {
                    initialCriteria &= ~CRIT_OHAYOO_INIT;
                }, prior: 1000);
            }
        }

        public RewardVideoShowResult IsRewardVideoReadyToShow(ArgShowRewardVideo argShow)
        {
            // Showable only when init is complete, nothing is playing, and the current entity is
            // Loaded with a live SDK ad object.
            bool isSuccess = initialCriteria == 0
                && !playerState.HasFlag(AdPlayerState.PlayingRewardVideo)
                && null != _currRewardVideo
                && _currRewardVideo.state == AdState.Loaded
                && null != _currRewardVideo.lGAbsRewardVideoAd;
            
            return isSuccess ? RewardVideoShowResult.sucess : RewardVideoShowResult.failure;
        }

        public RewardVideoLoadResult LoadRewardVideo(ArgLoadRewardVideo argLoad)
        {
            // Refuses while a cached video waits to be shown, while a load is running or while a
            // video plays. For example, after one successful cache, a second call returns failure
            // until that video is closed.
            bool canDoLoad = initialCriteria == 0
                && (null == _currRewardVideo || !_currRewardVideo.cached)
                && !playerState.HasFlag(AdPlayerState.LoadingRewardVideo)
                && !playerState.HasFlag(AdPlayerState.PlayingRewardVideo);

            if (canDoLoad)
            {
                // The loading flag is set before the SDK request, so any further load call is
                // refused until the cached or error callback clears it.
                playerState |= AdPlayerState.LoadingRewardVideo;
                _currRewardVideo = new RewardVideoEntity();
                _currRewardVideo.loadArg = argLoad;
                _currRewardVideo.loadStartTime = DateTime.UtcNow;
                _currRewardVideo.state = AdState.Loading;
            
                // The session ID is stored on the load argument. ShowRewardVideo copies it to the
                // show argument, so the load and the show share one ID.
                argLoad.sessionID = AdService.current.NextSessionID;

                // Each configured ad code has its first character dropped by Substring(1) before
                // use.
                argLoad.adCode = LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.android").Substring(1);
                _currRewardVideo.lGAbsRewardVideoAd = LGSDKAd.MediationAdService.CreateRewardVideoAd();
                // Only load-result callbacks are attached here. Playback callbacks are attached
                // after the video is cached.
                _currRewardVideo.lGAbsRewardVideoAd.OnLoadError = OnRewardVideoLoadError;
                _currRewardVideo.lGAbsRewardVideoAd.OnRewardAdLoaded = OnRewardVideoAdLoad;
                _currRewardVideo.lGAbsRewardVideoAd.OnRewardAdCached = OnRewardVideoAdCached;

                LGRewardVideoAdRequestParams param = new LGRewardVideoAdRequestParams();
                param.android_AdId = LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.android").Substring(1);
                param.ios_AdId = LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.ios").Substring(1);
                param.videoPlayOrientation = 1;
                param.isExpressAd = false;
                param.userID = "user123";
                param.rewardName = "金币";
                param.rewardAmount = 5;
                param.mediaExtra = "media_extra";
                _currRewardVideo.lGAbsRewardVideoAd.LoadRewardAd(param);

                // Reported after the request is issued.
                AdService.current.HandleRewardVideoStartLoad(this, argLoad);

                // Success means the request was sent. The real outcome arrives through
                // OnRewardVideoAdCached or OnRewardVideoLoadError.
                return RewardVideoLoadResult.sucess;
            }
            else
            {
                return RewardVideoLoadResult.failure;
            }
        }

        public RewardVideoShowResult ShowRewardVideo(ArgShowRewardVideo argShow)
        {
            if (IsRewardVideoReadyToShow(argShow).isSuccess)
            {
                argShow.adCode = LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.android").Substring(1);
                // Ties the show to the session ID assigned when this video was loaded.
                argShow.sessionID = _currRewardVideo.loadArg.sessionID;

                // Set before ShowRewardAd because every playback callback ignores events unless
                // this flag is present.
                playerState |= AdPlayerState.PlayingRewardVideo;
                _currRewardVideo.playArg = argShow;

                _currRewardVideo.lGAbsRewardVideoAd.ShowRewardAd();

                return RewardVideoShowResult.sucess;
            }
            else
            {
                return RewardVideoShowResult.failure;
            }
        }

        /// <summary>
        /// Runs from the cached callback. It returns early if the SDK ad object is already null.
        /// </summary>
        private void RegisterRewardVideoAdInteractionListener()
        {
        	if (null == _currRewardVideo.lGAbsRewardVideoAd)
        	{
        		return;
        	}
        	//广告数据请求加载结束后，设置激励视频广告交互回调
        	_currRewardVideo.lGAbsRewardVideoAd.OnAdShow_Interaction = OnRewardedAdShowInteraction;
        	_currRewardVideo.lGAbsRewardVideoAd.OnAdClose_Interaction = OnRewardedAdClosedInteraction;
        	_currRewardVideo.lGAbsRewardVideoAd.OnVideoError_Interaction = OnVideoErrorInteraction;
        	_currRewardVideo.lGAbsRewardVideoAd.OnRewardAdVerify_Interaction = OnRewardVerifyInteraction;
            _currRewardVideo.lGAbsRewardVideoAd.Android_OnSkippedVideo_Interaction = OnSkippedVideoInteraction;
        }

        /// <summary>
        /// Marks the entity only while a video is playing. The same rule holds for reward
        /// verification and video errors below.
        /// </summary>
        private void OnSkippedVideoInteraction()
        {
            ThreadHelper.QueueOnMainThread(() => 
            {
                if (playerState.HasFlag(AdPlayerState.PlayingRewardVideo)
                    && null != _currRewardVideo)
                {
                    _currRewardVideo.skipped = true;
                }
            });
        }

        private void OnRewardVerifyInteraction(bool rewardVerify, float rewardAmount, string rewardName)
        {
            ThreadHelper.QueueOnMainThread(() => 
            {
                if (playerState.HasFlag(AdPlayerState.PlayingRewardVideo)
                    && null != _currRewardVideo)
                {
                    _currRewardVideo.rewardVerify = rewardVerify;
                }
            });
        }

        private void OnVideoErrorInteraction()
        {
            ThreadHelper.QueueOnMainThread(() => 
            {
                if (playerState.HasFlag(AdPlayerState.PlayingRewardVideo)
                    && null != _currRewardVideo)
                {
                    _currRewardVideo.hasPlayError = true;
                }
            });
        }

        /// <summary>
        /// The reward flag and arguments are copied out before the entity is destroyed, and every
        /// SDK callback is detached first. PlayingRewardVideo and _currRewardVideo are both cleared
        /// before AdService is told. This lets a load started by a close listener, such as
        /// AdController's, pass the canDoLoad check.
        /// </summary>
        private void OnRewardedAdClosedInteraction()
        {
            ThreadHelper.QueueOnMainThread(() => 
            {
                if (playerState.HasFlag(AdPlayerState.PlayingRewardVideo))
                {
                    playerState &= ~AdPlayerState.PlayingRewardVideo;

                    bool rewardVerify = _currRewardVideo.rewardVerify;
                    ArgShowAd argShow = _currRewardVideo.playArg;
                    ArgLoadAd argLoad = _currRewardVideo.loadArg;

                    _currRewardVideo.lGAbsRewardVideoAd.OnLoadError = null;
                    _currRewardVideo.lGAbsRewardVideoAd.OnRewardAdLoaded = null;
                    _currRewardVideo.lGAbsRewardVideoAd.OnRewardAdCached = null;
                    _currRewardVideo.lGAbsRewardVideoAd.OnAdShow_Interaction = null;
                    _currRewardVideo.lGAbsRewardVideoAd.OnAdClose_Interaction = null;
                    _currRewardVideo.lGAbsRewardVideoAd.OnVideoError_Interaction = null;
                    _currRewardVideo.lGAbsRewardVideoAd.OnRewardAdVerify_Interaction = null;
                    _currRewardVideo.lGAbsRewardVideoAd.Android_OnSkippedVideo_Interaction = null;

                    _currRewardVideo.Destroy();

                    _currRewardVideo.cached = false;
                    _currRewardVideo = null;

                    AdService.current.HandleRewardVideoClosed(this, rewardVerify, argShow, argLoad);
                }
            });
            
        }

        //广告展示
        private void OnRewardedAdShowInteraction()
        {
            ThreadHelper.QueueOnMainThread(() => 
            {
                // The show event is forwarded only while a show is in progress, with the arguments
                // of the current entity.
                if (playerState.HasFlag(AdPlayerState.PlayingRewardVideo))
                {
                    AdService.current.HandleRewardVideoShow(this, _currRewardVideo.playArg, _currRewardVideo.loadArg);
                }
            });
        }

        #region Request Callback

        /// <summary>
        /// Loaded alone does not make the video showable. The cached callback does that.
        /// </summary>
        private void OnRewardVideoAdLoad()
        {
            ThreadHelper.QueueOnMainThread(() => 
            {

            });
        }

        /// <summary>
        /// Clears the loading flag and marks the entity cached, which blocks new loads. It reports
        /// success and then attaches the playback listeners.
        /// </summary>
        private void OnRewardVideoAdCached()
        {
            ThreadHelper.QueueOnMainThread(() =>
            {
                playerState &= (~AdPlayerState.LoadingRewardVideo);
                _currRewardVideo.state = AdState.Loaded;
                _currRewardVideo.cached = true;
                _currRewardVideo.loadDoneTime = DateTime.UtcNow;
                AdService.current.HandleRewardVideoLoadSucess(this, _currRewardVideo.loadArg);

                RegisterRewardVideoAdInteractionListener();
            });
        }

        private void OnRewardVideoLoadError(int code, string message)
        {
            ThreadHelper.QueueOnMainThread(() => 
            {
                // Acts only while a load is in progress, so an error arriving after the load has
                // finished is ignored. The load argument is read before the entity is destroyed so
                // that it can still be reported.
                if (playerState.HasFlag(AdPlayerState.LoadingRewardVideo))
                {
                    playerState &= ~AdPlayerState.LoadingRewardVideo;
                
                    var argLoad = _currRewardVideo.loadArg;

                    _currRewardVideo.Destroy();
                    _currRewardVideo = null;

                    AdPlayerError playerErr = new AdPlayerError(code, message);
                    AdService.current.HandleRewardVideoLoadFailed(this, argLoad, playerErr);
                }
            });
        }
        #endregion
    }
}
