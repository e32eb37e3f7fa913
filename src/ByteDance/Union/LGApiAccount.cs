namespace ByteDance.Union
{
    /// <summary>
    /// 游戏账号压包类型
    /// </summary>
    public enum LGLoginType
    {
        /// <summary>
        /// Values are fixed and skip 2. Do not renumber to close the gap.
        /// </summary>
        LOGIN_TYPE_VISITOR = 1,
        LOGIN_TYPE_DY = 3,
        LOGIN_TYPE_PHONE = 4,
        LOGIN_TYPE_APPLE = 5,
    }

    /// <summary>
    /// 游戏账号API 登录方式
    /// </summary>
    public enum LGLoginInvokeMode
    {
        /// <summary>
        /// 正常登录 Login API 使用
        /// </summary>
        NormalLogin = 1,
        /// <summary>
        /// 账号绑定 Login API 使用
        /// </summary>
        AccountBind = 2,
        /// <summary>
        /// 账号切换 Login API 使用
        /// </summary>
        SwitchAccount = 3
    }
}
