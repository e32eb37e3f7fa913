// Stand-in for DOTween's ease types (DG.Tweening.Ease) with the standard easing formulas; not the real library.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }

    internal static class EaseCalc
    {
        const float PI = (float)Math.PI;

        static float Pow(float t, int p) => (float)Math.Pow(t, p);
        static float In(float t, int p) => Pow(t, p);
        static float Out(float t, int p) => 1f - Pow(1f - t, p);
        static float InOut(float t, int p) => t < 0.5f ? Pow(2f, p - 1) * Pow(t, p) : 1f - Pow(-2f * t + 2f, p) / 2f;

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        static float Elastic(float t, float period, bool inOut)
        {
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            float p = period > 0f ? period : (inOut ? 0.45f : 0.3f);
            float s = p / 4f;
            if (!inOut) return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * 2 * PI / p) + 1);
            return t < 0.5f
                ? (float)(-0.5 * Math.Pow(2, 10 * (2 * t - 1)) * Math.Sin((2 * t - 1 - s) * 2 * PI / p))
                : (float)(Math.Pow(2, -10 * (2 * t - 1)) * Math.Sin((2 * t - 1 - s) * 2 * PI / p) * 0.5 + 1);
        }

        // Flash eases: the base curve with flashes (overshoot = number of flashes, at least 1) that die out by the end.
        static float Flash(float b, float t, float overshoot)
        {
            int n = Math.Max(1, (int)Math.Round(overshoot));
            return b + 0.5f * (1f - t) * (float)Math.Sin(2 * PI * n * t);
        }

        /// <summary>Eased progress for t in [0,1]; 0 maps to 0 and 1 to 1 (Back/Elastic overshoot in between).</summary>
        public static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            float c1 = overshoot, c2 = overshoot * 1.525f, c3 = overshoot + 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PI / 2f);
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2f);
                case Ease.InOutSine: return -((float)Math.Cos(PI * t) - 1f) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.Unset:
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1f) / 2f;
                case Ease.InElastic: return 1f - Elastic(1f - t, period, false);
                case Ease.OutElastic: return Elastic(t, period, false);
                case Ease.InOutElastic: return Elastic(t, period, true);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * Pow(t - 1f, 3) + c1 * Pow(t - 1f, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? Pow(2f * t, 2) * ((c2 + 1f) * 2f * t - c2) / 2f
                        : (Pow(2f * t - 2f, 2) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                case Ease.Flash: return Flash(t, t, overshoot);
                case Ease.InFlash: return Flash(In(t, 2), t, overshoot);
                case Ease.OutFlash: return Flash(Out(t, 2), t, overshoot);
                case Ease.InOutFlash: return Flash(InOut(t, 2), t, overshoot);
                default: return t;
            }
        }
    }
}
