// Stand-in for DOTween's ease manager: Penner's curves over a tween's normalized time (the Flash eases run linear).
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        private const float HalfPi = (float)(Math.PI / 2);
        private const float Pi = (float)Math.PI;
        private const float TwoPi = (float)(Math.PI * 2);

        // t is 0..1; overshoot is the Back overshoot or the Elastic amplitude; period is in seconds (0: 0.3 of the tween).
        public static float Evaluate(Ease ease, float t, float overshoot, float period, float duration)
        {
            if (ease == Ease.Unset)
                ease = DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType;
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Pi * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -0.5f * ((2f * t - 1f) * (2f * t - 3f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return Pow(t - 1f, 3) + 1f;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 0.5f * (Pow(2f * t - 2f, 3) + 2f);
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1f - Pow(t - 1f, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * Pow(t, 4) : 1f - 0.5f * Pow(2f * t - 2f, 4);
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return Pow(t - 1f, 5) + 1f;
                case Ease.InOutQuint: return t < 0.5f ? 16f * Pow(t, 5) : 0.5f * (Pow(2f * t - 2f, 5) + 2f);
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                        return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 0.5f * (2f - (float)Math.Pow(2, -20 * t + 10));
                case Ease.InCirc: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? 0.5f * (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t)))
                        : 0.5f * ((float)Math.Sqrt(Math.Max(0f, 1f - (2f * t - 2f) * (2f * t - 2f))) + 1f);
                case Ease.InElastic: return 1f - Elastic(1f - t, overshoot, period, duration);
                case Ease.OutElastic: return Elastic(t, overshoot, period, duration);
                case Ease.InOutElastic:
                    return t < 0.5f
                        ? 0.5f * (1f - Elastic(1f - 2f * t, overshoot, period, duration * 0.5f))
                        : 0.5f + 0.5f * Elastic(2f * t - 1f, overshoot, period, duration * 0.5f);
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: return (t - 1f) * (t - 1f) * ((overshoot + 1f) * (t - 1f) + overshoot) + 1f;
                case Ease.InOutBack:
                {
                    var s = overshoot * 1.525f;
                    var u = 2f * t;
                    if (u < 1f)
                        return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                case Ease.INTERNAL_Zero: return 1f;
                // Linear and the Flash eases end here and give t unchanged, whereas in DOTween a
                // Flash ease flashes back and forth, with its overshoot setting the number of
                // flashes.
                default: return t;
            }
        }

        private static float Pow(float v, int n)
        {
            var r = 1f;
            for (var i = 0; i < n; i++)
                r *= v;
            return r;
        }

        // Out-elastic: overshoots the end and settles; amplitude below 1 counts as 1.
        private static float Elastic(float t, float amplitude, float period, float duration)
        {
            if (t <= 0f || t >= 1f)
                return t <= 0f ? 0f : 1f;
            var p = period > 0f && duration > 0f ? period / duration : 0.3f;
            float s;
            if (amplitude < 1f)
            {
                amplitude = 1f;
                s = p / 4f;
            }
            else
                s = p / TwoPi * (float)Math.Asin(1f / amplitude);
            return amplitude * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / p) + 1f;
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
