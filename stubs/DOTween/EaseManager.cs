// Stand-in for DOTween's easing (DG.Tweening.Core.Easing): the standard ease curves, computed.
// Flash eases fall back to Linear.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2), Pi = (float)Math.PI;

        // The eased fraction (0 at time 0, 1 at time duration; Back and Elastic overshoot).
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0) return 1;
            float t = time / duration;
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            float s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Pi * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1; return u * u * u + 1; }
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 + 4 * (t - 1) * (t - 1) * (t - 1);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { float u = t - 1; return 1 - u * u * u * u; }
                case Ease.InOutQuart: { if (t < 0.5f) return 8 * t * t * t * t; float u = t - 1; return 1 - 8 * u * u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { float u = t - 1; return u * u * u * u * u + 1; }
                case Ease.InOutQuint: { if (t < 0.5f) return 16 * t * t * t * t * t; float u = t - 1; return 1 + 16 * u * u * u * u * u; }
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 0.5f * (2 - (float)Math.Pow(2, -20 * t + 10));
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: { float u = t - 1; return (float)Math.Sqrt(1 - u * u); }
                case Ease.InOutCirc:
                    { float u = t * 2; if (u < 1) return -0.5f * ((float)Math.Sqrt(1 - u * u) - 1); u -= 2; return 0.5f * ((float)Math.Sqrt(1 - u * u) + 1); }
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                    {
                        float k = s * 1.525f, u = t * 2;
                        if (u < 1) return 0.5f * (u * u * ((k + 1) * u - k));
                        u -= 2; return 0.5f * (u * u * ((k + 1) * u + k) + 2);
                    }
                case Ease.InElastic: return 1 - Elastic(1 - t, duration, s, period);
                case Ease.OutElastic: return Elastic(t, duration, s, period);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * (1 - Elastic(1 - 2 * t, duration, s, period)) : 0.5f * (1 + Elastic(2 * t - 1, duration, s, period));
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - Bounce(1 - 2 * t)) : 0.5f * Bounce(2 * t - 1) + 0.5f;
                default: return t; // Linear, Unset, the Flash eases
            }
        }

        // Out-elastic over a normalized time.
        static float Elastic(float t, float duration, float amplitude, float period)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            float p = period > 0 ? period / duration : 0.3f;
            float a = amplitude, s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / TwoPi * (float)Math.Asin(1 / a);
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / p) + 1;
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
