using System;

namespace DORLABEX.Ease
{
    /// <summary>
    /// Easing curves by name.
    /// </summary>
    public enum EaseType
    {
        Linear,
        Sine_EaseIn
    }

    /// <summary>
    /// The ease of a move.
    /// </summary>
    public class EaseParam
    {
        public EaseType easeType = EaseType.Linear;
    }

    public static class EaseFunctions
    {
        private static readonly EaseFunction Linear = (time, duration, overshootOrAmplitude, period) => time / duration;

        private static readonly EaseFunction SineEaseIn = (time, duration, overshootOrAmplitude, period) =>
            1f - (float)Math.Cos(time / duration * (Math.PI / 2));

        public static EaseFunction Get(EaseType easeType)
        {
            return easeType == EaseType.Sine_EaseIn ? SineEaseIn : Linear;
        }

        /// <summary>
        /// Eased 0..1 value at time of duration; a duration of zero or less is finished.
        /// </summary>
        public static float Evaluate(EaseParam easeParam, float time, float duration)
        {
            if (duration <= 0f)
            {
                return 1f;
            }
            return Get(easeParam != null ? easeParam.easeType : EaseType.Linear)(time, duration, 0f, 0f);
        }
    }
}
