// Stand-in for Unity's UnityEngine.Debug (console logging); not the real engine.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {

        internal static void Write(LogType type, string msg)
        {
            string prefix = type switch { LogType.Log => "[Log] ", LogType.Warning => "[Warning] ", _ => "[Error] " };
            EngineHost.AddLog(prefix + msg);
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        /// <summary>
        /// The context is ignored; Unity uses it to tie the entry to that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception)
        {
            EngineHost.Exceptions.Add(exception);
            Write(LogType.Exception, exception?.ToString());
        }
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }
}
