namespace DORLABEX.OhayooAdapter
{
    /// <summary>
    /// The login flow a login result answers.
    /// </summary>
    public enum OhayooLoginMethod
    {
        Normal,
        SwitchAccount,
        VisitorBindAccount
    }

    /// <summary>
    /// The kind of account that signed in (no caller names a member).
    /// </summary>
    public enum OhayooLoginType
    {
    }

    public class OhayooUserInfo
    {
        public string Token;
        public string OpenID;
        public string Nickname;
        public string Avatar;
        public bool IsRealNameVerified;
        public bool IsAdult;
        public bool IsLogin;
        public OhayooLoginMethod LoginMethod;
    }

    /// <summary>
    /// On success userInfo is set; on failure errCode and errMsg are.
    /// </summary>
    public class OhayooLoginResult
    {
        public OhayooLoginMethod loginMethod;
        public OhayooUserInfo userInfo;
        public int errCode;
        public string errMsg;
    }

    /// <summary>
    /// AutoPopup means the SDK shows its anti-addiction popup and the game must stop.
    /// </summary>
    public class OhayooAntiAddictionResult
    {
        public int CanPlayTime;
        public bool AutoPopup;
    }
}
