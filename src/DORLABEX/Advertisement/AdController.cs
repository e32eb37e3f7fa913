/*
 * Keeps a reward video loaded through AdService. It loads once the ad player is initialized, right
 * after a video closes and, after a failed load, again after a delay. Startup initializes the
 * service and then creates the controller, either from a Resources prefab or as a bare default
 * object. Either way the controller survives scene loads. Handlers are registered in Start at
 * priority 2000.
 */
using UnityEngine;
using DORLABEX.EventDispacher;

namespace DORLABEX.Advertisement
{
    public class AdController : MonoBehaviour
    {
        [Header("启动后自动加载广告")]
        public bool autoloadRewardVideoOnAwake = true;
        [Header("广告关闭后自动加载新广告")]
        public bool autoloadRewardVideoOnClosed = true;
        [Header("广告加载失败后自动开始下一次加载")]
        public bool reloadRewardVideoOnLoadFailure = true;
        [Header("失败后间隔多久重新加载")]
        public float reloadRewardVideoInterval = 3.2f;

        protected virtual void Start()
        {
            // Covers init that finished before Start. Later inits arrive through
            // onPlayerInitSucess. Both loads follow autoloadRewardVideoOnAwake.
            if (autoloadRewardVideoOnAwake && AdService.current.isInitialized)
            {
                LoadRewardVideo();
            }

            AdService.current.onPlayerInitSucess.Add(HandlePlayerInitSucess, prior: 2000);
            AdService.current.onRewardVideoClosed.Add(HandleRewardVideoClosed, prior: 2000);
            AdService.current.onRewardVideoLoadFailed.Add(HandleRewardVideoLoadFailed, prior: 2000);
            AdService.current.onRewardVideoLoadSucess.Add(HandleRewardVideoLoadSucess, prior: 2000);
        }

        private void HandleRewardVideoLoadSucess(IAdPlayerAdapter player, ArgLoadAd argLoad)
        {
        }

        /// <summary>
        /// Reloads after each failure, reloadRewardVideoInterval seconds later, while
        /// reloadRewardVideoOnLoadFailure is set.
        /// </summary>
        private void HandleRewardVideoLoadFailed(IAdPlayerAdapter player, ArgLoadAd argLoad, AdPlayerError playerError)
        {
            if (reloadRewardVideoOnLoadFailure)
                Invoke(nameof(LoadRewardVideo), reloadRewardVideoInterval);
        }

        /// <summary>
        /// Loads the next video as soon as one closes, when autoloadRewardVideoOnClosed is set, so a
        /// video is ready for the next show.
        /// </summary>
        private void HandleRewardVideoClosed(bool rewardVerify, ArgShowAd argShow, ArgLoadAd argLoad)
        {
            if (autoloadRewardVideoOnClosed)
                LoadRewardVideo();
        }

        private void HandlePlayerInitSucess(IAdPlayerAdapter player)
        {
            if (autoloadRewardVideoOnAwake)
                LoadRewardVideo();
        }

        /// <summary>
        /// A new argument object is built for each request. Nothing is read back from the service
        /// here, so further loads come only from the handlers above.
        /// </summary>
        private void LoadRewardVideo()
        {
            ArgLoadRewardVideo argLoad = new ArgLoadRewardVideo();
            AdService.current.LoadRewardVideo(argLoad);
        }

        /// <summary>
        /// Fallback controller: a new GameObject carrying an AdController with the default
        /// inspector values, kept alive across scene loads.
        /// </summary>
        private static AdController CreateDefault()
        {
            GameObject ctrlObj = new GameObject("<<AdController>>", typeof(AdController));
            DontDestroyOnLoad(ctrlObj);
            return ctrlObj.GetComponent<AdController>();
        }

        /// <summary>
        /// Returns null when no AdController prefab exists at resPath, so the caller can fall back
        /// to CreateDefault.
        /// </summary>
        private static T CreateFromResources<T>(string resPath) where T : AdController
        {
            AdController prefab = Resources.Load<AdController>(resPath);
            if (null != prefab)
            {
                T temp = Instantiate(prefab) as T;
                DontDestroyOnLoad(temp);
                return temp;
            }
            return null;
        }

        /// <summary>
        /// The service is initialized before the controller exists. If initialization has already
        /// finished when Start runs, Start loads directly. Otherwise the load waits for
        /// onPlayerInitSucess. A prefab named "DLCustomedAdController" in Resources takes
        /// precedence over the default.
        /// </summary>
        public static void Startup()
        {
            AdService.current.Initialize();            

            AdController inst = CreateFromResources<AdController>("DLCustomedAdController");
            if (null == inst)
            {
                CreateDefault();
            }
        }
    }
}
