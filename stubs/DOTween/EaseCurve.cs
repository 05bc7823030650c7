// Stand-in for DOTween's easing: maps the linear fraction of a loop (0..1) to the eased fraction
// with the standard curves named by Ease.
using System;

namespace DG.Tweening
{
    internal static class EaseCurve
    {
        public static float Evaluate(Ease ease, float t)
        {
            const float PI = (float)Math.PI;
            // The Back curves always use the overshoot 1.70158 here, which is DOTween's default,
            // whereas DOTween lets SetEase pass another overshoot; the elastic curves likewise
            // have no adjustable amplitude or period.
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * Pow(t, 4) : 1 - Pow(-2 * t + 2, 4) / 2;
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1 - Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * Pow(t, 5) : 1 - Pow(-2 * t + 2, 5) / 2;
                case Ease.InExpo: return t == 0 ? 0 : Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0 || t == 1) return t;
                    return t < 0.5f ? Pow(2, 20 * t - 10) / 2 : (2 - Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1 + (s + 1) * Pow(t - 1, 3) + s * Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f ? (Pow(2 * t, 2) * ((s2 + 1) * 2 * t - s2)) / 2 : (Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                case Ease.InElastic:
                    if (t == 0 || t == 1) return t;
                    return -Pow(2, 10 * t - 10) * (float)Math.Sin((t * 10 - 10.75f) * (2 * PI / 3));
                case Ease.OutElastic:
                    if (t == 0 || t == 1) return t;
                    return Pow(2, -10 * t) * (float)Math.Sin((t * 10 - 0.75f) * (2 * PI / 3)) + 1;
                case Ease.InOutElastic:
                    if (t == 0 || t == 1) return t;
                    float c5 = 2 * PI / 4.5f;
                    return t < 0.5f ? -(Pow(2, 20 * t - 10) * (float)Math.Sin((20 * t - 11.125f) * c5)) / 2
                                    : (Pow(2, -20 * t + 10) * (float)Math.Sin((20 * t - 11.125f) * c5)) / 2 + 1;
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
                default: return t;
            }
        }

        static float Pow(float a, float b) { return (float)Math.Pow(a, b); }

        static float OutBounce(float t)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (t < 1 / d1) return n1 * t * t;
            if (t < 2 / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
            if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
            t -= 2.625f / d1; return n1 * t * t + 0.984375f;
        }
    }
}
