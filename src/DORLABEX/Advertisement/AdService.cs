using DORLABEX.EventDispacher;
using DORLABEX.OhayooAdapter;

namespace DORLABEX.Advertisement
{
    /// <summary>
    /// The game's one ad service: forwards requests to its player adapter (the Ohayoo adapter) and
    /// turns the adapter's reports (Handle*) into signals.
    /// </summary>
    public class AdService
    {
        private static AdService _current;

        public static AdService current => _current ??= new AdService();

        public IAdPlayerAdapter player { get; private set; }

        public bool isInitialized { get; private set; }

        private int _sessionID;

        /// <summary>
        /// A new id on each read, pairing the events of one load and its show.
        /// </summary>
        public int NextSessionID => ++_sessionID;

        public LazySignal<IAdPlayerAdapter> onPlayerInitSucess;
        public LazySignal<IAdPlayerAdapter, ArgLoadAd> onRewardVideoStartLoad;
        public LazySignal<IAdPlayerAdapter, ArgLoadAd> onRewardVideoLoadSucess;
        public LazySignal<IAdPlayerAdapter, ArgLoadAd, AdPlayerError> onRewardVideoLoadFailed;
        public LazySignal<IAdPlayerAdapter, ArgShowAd, ArgLoadAd> onRewardVideoShow;
        public LazySignal<bool, ArgShowAd, ArgLoadAd> onRewardVideoClosed;

        /// <summary>
        /// Sets up the Ohayoo adapter once; it reports init success when the SDK is up.
        /// </summary>
        public void Initialize()
        {
            if (player != null)
            {
                return;
            }
            player = new OhayooAdAdapter();
            player.Initialize();
        }

        public RewardVideoLoadResult LoadRewardVideo(ArgLoadRewardVideo argLoad)
        {
            return player != null ? player.LoadRewardVideo(argLoad) : RewardVideoLoadResult.failure;
        }

        public void HandleAdPlayerInitSucess(IAdPlayerAdapter adPlayer)
        {
            isInitialized = true;
            onPlayerInitSucess.Emit(adPlayer);
        }

        public void HandleRewardVideoStartLoad(IAdPlayerAdapter adPlayer, ArgLoadAd argLoad)
        {
            onRewardVideoStartLoad.Emit(adPlayer, argLoad);
        }

        public void HandleRewardVideoLoadSucess(IAdPlayerAdapter adPlayer, ArgLoadAd argLoad)
        {
            onRewardVideoLoadSucess.Emit(adPlayer, argLoad);
        }

        public void HandleRewardVideoLoadFailed(IAdPlayerAdapter adPlayer, ArgLoadAd argLoad, AdPlayerError error)
        {
            onRewardVideoLoadFailed.Emit(adPlayer, argLoad, error);
        }

        public void HandleRewardVideoShow(IAdPlayerAdapter adPlayer, ArgShowAd argShow, ArgLoadAd argLoad)
        {
            onRewardVideoShow.Emit(adPlayer, argShow, argLoad);
        }

        public void HandleRewardVideoClosed(IAdPlayerAdapter adPlayer, bool rewardVerify, ArgShowAd argShow, ArgLoadAd argLoad)
        {
            onRewardVideoClosed.Emit(rewardVerify, argShow, argLoad);
        }
    }
}
