namespace ByteDance.Union
{
    /// <summary>
    /// 游戏防沉迷弹窗类型
    /// 开发者不可自定义防沉迷弹窗类型，根据服务器防沉迷系统要求下发弹窗类型。
    /// None：未知类型
    /// TeenagerOnlineTimeLimit：未成年游戏时长限制
    /// TeenagerInLimitDuration：未成年禁玩时段
    /// GuestRecreate：游客账号体验结束
    /// GuestExperienceTimeLimit：游客账号体验时间限制
    /// PreReminder：游戏剩余时间弹窗
    /// </summary>
    public enum LGAntiAddictionLimitType
    {
        /// <summary>
        /// None is 0, so an unset value reads as the unknown type.
        /// </summary>
        None,
        TeenagerOnlineTimeLimit,
        TeenagerInLimitDuration,
        GuestRecreate,
        GuestExperienceTimeLimit,
        PreReminder
    }
}
