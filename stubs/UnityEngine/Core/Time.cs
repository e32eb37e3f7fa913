// Stand-in for Unity's UnityEngine.Time (engine core); not the real engine.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameDelta = 1f / 60f;
        internal static double s_time, s_unscaledTime, s_fixedTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static float s_timeScale = 1f, s_fixedDeltaTime = 0.02f;
        internal static bool s_inFixed;
        internal static int s_frameCount;

        public static float time => (float)(s_inFixed ? s_fixedTime : s_time);
        public static float deltaTime => s_inFixed ? s_fixedDeltaTime : s_deltaTime;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        /// <summary>
        /// Read-only in this stub; Unity's Time.fixedDeltaTime can also be set by scripts.
        /// </summary>
        public static float fixedDeltaTime => s_fixedDeltaTime;
        public static float timeScale
        {
            get => s_timeScale;
            set { if (value < 0f) Debug.LogError("Time.timeScale is out of range."); else s_timeScale = value; }
        }
        public static int frameCount => s_frameCount;

        internal static void ResetAll()
        {
            s_time = s_unscaledTime = s_fixedTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_timeScale = 1f; s_fixedDeltaTime = 0.02f; s_inFixed = false; s_frameCount = 0;
        }
    }
}
