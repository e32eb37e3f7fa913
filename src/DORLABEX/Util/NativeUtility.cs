/*
 * Static platform helpers that forward to Native.AndroidHelper, with SendMail packing its
 * arguments into one JSON string.
 */
using System.Diagnostics;

namespace DORLABEX.Util
{
    /// <summary>
    /// 平台相关功能
    /// </summary>
    public static class NativeUtility
    {
        /// <summary>
        /// These attributes drop calls unless UNITY_EDITOR or DEVELOPMENT_BUILD is defined where
        /// the call is compiled; duration is not passed on.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
        public static void MakeToast(string message, float duration)
        {
            Native.AndroidHelper.MakeToast(message);
        }

        public static string ReadKeychain(string name)
        {
            return string.Empty;
        }

        public static void Alert(string title, string message)
        {
            Native.AndroidHelper.Alert(title, message);
        }

        public static void OpenAppSettings()
        {
            Native.AndroidHelper.OpenAppSettings();
        }

        /// <summary>
        /// Lines are joined with "\n", so {"a","b"} gives "a\nb"; null contents gives an empty
        /// "contents" field.
        /// </summary>
        public static void SendMail(string subject, string[] contents)
        {
            SimpleJSON.JSONObject json = new SimpleJSON.JSONObject();

            json["subject"] = subject;

            if (contents != null)
            {
                json["contents"] = string.Join("\n", contents);
            }
            else
            {
                json["contents"] = string.Empty;
            }

            Native.AndroidHelper.SendMail(json.ToString());
        }
    }
}
