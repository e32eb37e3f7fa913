/*
 * Supplies test login data for three flows, normal login, account switch and visitor account
 * binding, each given as an open ID, a token and a login type.
 */
using ByteDance.Union;

namespace DORLABEX.OhayooAdapter
{
    public interface IOhyaooTestDataProvider
    {
        string NoramlLoginOpenID { get; set; }
        string NoramlLoginToken { get; set; }
        OhayooLoginType NormalLoginType { get; set; }

        string SwitchAccountOpenID { get; set; }
        string SwitchAccountToken { get; set; }
        OhayooLoginType SwitchAccountLoginType { get; set; }
        string VisitorBindAccountAccountOpenID { get; set; }
        string VisitorBindAccountToken { get; set; }
        OhayooLoginType VisitorBindAccountLoginType { get; set; }
    }
}
