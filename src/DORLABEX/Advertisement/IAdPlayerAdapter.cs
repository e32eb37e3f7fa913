/*
 * Defines the contract an ad player adapter fulfils: it exposes a name, a version, capability
 * flags, an initialization criterion and a player state, plus calls to initialize and to load,
 * show and check reward videos.
 */
namespace DORLABEX.Advertisement
{
    /// <summary>
    /// 广告播放适配器
    /// </summary>
    public interface IAdPlayerAdapter
    {
        string name { get; set; }
        string version { get; set; }
        /// <summary>
        /// 适配器能力
        /// </summary>
        AdPlayerCapability capability { get; set; }
        /// <summary>
        /// 初始化准则
        /// </summary>
        int initialCriteria { get; set; }
        /// <summary>
        /// 播放器状态
        /// </summary>
        AdPlayerState playerState { get; set; }
        /// <summary>
        /// 初始化广告接口
        /// </summary>
        void Initialize();
        RewardVideoLoadResult LoadRewardVideo(ArgLoadRewardVideo argLoad);
        RewardVideoShowResult ShowRewardVideo(ArgShowRewardVideo argShow);
        /// <summary>
        /// Takes the same show argument as ShowRewardVideo and answers through the same result
        /// type.
        /// </summary>
        RewardVideoShowResult IsRewardVideoReadyToShow(ArgShowRewardVideo argShow);
    }
}
