// Stand-in of Unity's Mathf for running the scripts off-engine.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        /// <summary>
        /// This stub always uses the smallest denormal float, while Unity uses the smallest normal
        /// float on platforms with flush-to-zero.
        /// </summary>
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) { return MathF.Abs(f); }
        public static int Abs(int v) { return Math.Abs(v); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(params float[] values) { float m = values.Length > 0 ? values[0] : 0f; foreach (float v in values) if (v < m) m = v; return m; }
        public static int Min(params int[] values) { int m = values.Length > 0 ? values[0] : 0; foreach (int v in values) if (v < m) m = v; return m; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(params float[] values) { float m = values.Length > 0 ? values[0] : 0f; foreach (float v in values) if (v > m) m = v; return m; }
        public static int Max(params int[] values) { int m = values.Length > 0 ? values[0] : 0; foreach (int v in values) if (v > m) m = v; return m; }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static bool Approximately(float a, float b)
        {
            return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), Epsilon * 8f);
        }

        public static float Sqrt(float f) { return MathF.Sqrt(f); }
        public static float Pow(float f, float p) { return MathF.Pow(f, p); }
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Cos(float f) { return MathF.Cos(f); }
        public static float Tan(float f) { return MathF.Tan(f); }
        public static float Asin(float f) { return MathF.Asin(f); }
        public static float Acos(float f) { return MathF.Acos(f); }
        public static float Atan(float f) { return MathF.Atan(f); }
        public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
        public static float Floor(float f) { return MathF.Floor(f); }
        public static float Ceil(float f) { return MathF.Ceiling(f); }
        public static float Round(float f) { return MathF.Round(f); }
        public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
        public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)MathF.Round(f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }
        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
        public static float DeltaAngle(float current, float target)
        {
            float d = Repeat(target - current, 360f);
            return d > 180f ? d - 360f : d;
        }
        public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
        }
    }
}
