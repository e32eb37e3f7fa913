using System;
using UnityEngine;

namespace DORLABEX.Advertisement
{

    [Flags]
    public enum AdPlayerState
    {
        /// <summary>
        /// Bits start at 1 &lt;&lt; 1 and then jump to 1 &lt;&lt; 8. Initializing together with
        /// LoadingRewardVideo is 2 | 256 = 258.
        /// </summary>
        None = 0x0,
        /// <summary>
        /// 正处于初始化阶段
        /// </summary>
        Initializing = 0x01 << 1,
        /// <summary>
        /// 达到最小初始化准则（该准则由适配器根据实际情况设定，如信创、穿山甲或美术相关）
        /// </summary>
        [Obsolete("初始化完毕状态改为initialCriteria")]
        Initialized = 0x01 << 2,
        /// <summary>
        /// 处于加载激励视频广告阶段
        /// </summary>
        LoadingRewardVideo = 0x01 << 8,
        /// <summary>
        /// 处于播放激励视频广告阶段
        /// </summary>
        PlayingRewardVideo = 0x01 << 9,
    }

    /// <summary>
    /// 广告播放器能力
    /// </summary>
    [Flags]
    public enum AdPlayerCapability
    {
        /// <summary>
        /// None and Inability are both 0, so both mean an empty set. HasFlag with either is always
        /// true.
        /// </summary>
        None = 0x0,
        /// <summary>
        /// 无能力
        /// </summary>
        Inability = 0,
        /// <summary>
        /// 播放器初始阶段
        /// </summary>
        UnityInitial = 0x1 << 1,
        NativeInitial = 0x1 << 2,
        /// <summary>
        /// 加载广告视频
        /// </summary>
        Load = 0x1 << 3,
        /// <summary>
        /// 播放器展示验证
        /// </summary>
        CheckShowReady = 0x1 << 4,
        /// <summary>
        /// 支持Editor播放
        /// </summary>
        EditorSupport = 0x1 << 5,
    }

    /// <summary>
    /// Not a flags enum. A value holds exactly one stage.
    /// </summary>
    public enum AdState
    {
        Loading = 0,
        Loaded,
        Playing,
        Closed
    }

}
