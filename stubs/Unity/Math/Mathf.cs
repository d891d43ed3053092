// Stand-in for Unity's Mathf: the float helpers the games call, with Unity's semantics.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float helpers that narrow System.Math's double results to float; Lerp clamps t to [0, 1] and
    /// LerpUnclamped does not, so Lerp(0, 10, 1.5) gives 10 and LerpUnclamped gives 15, and Sign
    /// returns 1 for zero.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);

        public static float Min(float a, float b) => a < b ? a : b;

        public static int Min(int a, int b) => a < b ? a : b;

        public static float Min(params float[] values)
        {
            if (values.Length == 0)
                return 0f;
            var result = values[0];
            for (var i = 1; i < values.Length; i++)
                if (values[i] < result)
                    result = values[i];
            return result;
        }

        public static float Max(float a, float b) => a > b ? a : b;

        public static int Max(int a, int b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f)
                return 0f;
            if (value > 1f)
                return 1f;
            return value;
        }

        public static float Sqrt(float f) => (float)Math.Sqrt(f);

        public static float Pow(float f, float p) => (float)Math.Pow(f, p);

        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Sin(float f) => (float)Math.Sin(f);

        public static float Cos(float f) => (float)Math.Cos(f);

        public static float Tan(float f) => (float)Math.Tan(f);

        public static float Atan(float f) => (float)Math.Atan(f);

        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Log(float f) => (float)Math.Log(f);

        public static float Log10(float f) => (float)Math.Log10(f);

        // Unity rounds halves to even, like Math.Round.
        public static float Round(float f) => (float)Math.Round(f);

        public static float Floor(float f) => (float)Math.Floor(f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
    }
}
