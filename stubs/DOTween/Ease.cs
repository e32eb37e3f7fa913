// Stand-in for DOTween's ease types (DG.Tweening.Ease) with the standard easing formulas; not the real library.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear, OutQuad, InOutQuad, OutQuart, InBack, OutBack, InOutFlash
    }

    internal static class EaseCalc
    {
        const float PI = (float)Math.PI;

        static float Pow(float t, int p) => (float)Math.Pow(t, p);
        static float Out(float t, int p) => 1f - Pow(1f - t, p);
        static float InOut(float t, int p) => t < 0.5f ? Pow(2f, p - 1) * Pow(t, p) : 1f - Pow(-2f * t + 2f, p) / 2f;

        // Flash eases: the base curve with flashes (overshoot = number of flashes, at least 1) that die out by the end.
        static float Flash(float b, float t, float overshoot)
        {
            int n = Math.Max(1, (int)Math.Round(overshoot));
            return b + 0.5f * (1f - t) * (float)Math.Sin(2 * PI * n * t);
        }

        /// <summary>Eased progress for t in [0,1]; 0 maps to 0 and 1 to 1 (Back overshoot in between).</summary>
        public static float Evaluate(Ease ease, float t, float overshoot)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            float c1 = overshoot, c3 = overshoot + 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * Pow(t - 1f, 3) + c1 * Pow(t - 1f, 2);
                case Ease.InOutFlash: return Flash(InOut(t, 2), t, overshoot);
                default: return t;
            }
        }
    }
}
