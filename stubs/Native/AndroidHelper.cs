// Stand-in for the game's native Android helper plug-in (Native.AndroidHelper); not the real plug-in.
namespace Native
{
    /// <summary>Device calls: recorded in EngineHost.SdkCalls and printed.</summary>
    public static class AndroidHelper
    {
        public static void MakeToast(string message) => ByteDance.Union.SdkHost.Record("Native.MakeToast " + message);

        public static void Alert(string title, string message) => ByteDance.Union.SdkHost.Record("Native.Alert " + title + ": " + message);

        public static void OpenAppSettings() => ByteDance.Union.SdkHost.Record("Native.OpenAppSettings");

        public static void SendMail(string json) => ByteDance.Union.SdkHost.Record("Native.SendMail " + json);
    }
}
