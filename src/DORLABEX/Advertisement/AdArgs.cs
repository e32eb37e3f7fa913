namespace DORLABEX.Advertisement
{
    /// <summary>
    /// Arguments of an ad load. The adapter fills sessionID and adCode.
    /// </summary>
    public class ArgLoadAd
    {
        public int sessionID;
        public string adCode;
    }

    /// <summary>
    /// Arguments of an ad show. The adapter fills sessionID (the load's) and adCode.
    /// </summary>
    public class ArgShowAd
    {
        public int sessionID;
        public string adCode;
    }

    public class ArgLoadRewardVideo : ArgLoadAd
    {
    }

    public class ArgShowRewardVideo : ArgShowAd
    {
    }

    public sealed class RewardVideoLoadResult
    {
        public static readonly RewardVideoLoadResult sucess = new RewardVideoLoadResult(true);
        public static readonly RewardVideoLoadResult failure = new RewardVideoLoadResult(false);

        public bool isSuccess { get; }

        private RewardVideoLoadResult(bool isSuccess)
        {
            this.isSuccess = isSuccess;
        }
    }

    public sealed class RewardVideoShowResult
    {
        public static readonly RewardVideoShowResult sucess = new RewardVideoShowResult(true);
        public static readonly RewardVideoShowResult failure = new RewardVideoShowResult(false);

        public bool isSuccess { get; }

        private RewardVideoShowResult(bool isSuccess)
        {
            this.isSuccess = isSuccess;
        }
    }
}
