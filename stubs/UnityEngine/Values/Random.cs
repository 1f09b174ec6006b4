// Stand-in of Unity's Random for running the scripts off-engine.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// The same seed gives a System.Random sequence, so values differ from Unity's for that
        /// seed.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static int Range(int min, int max) { return max == min ? min : max > min ? rng.Next(min, max) : rng.Next(max + 1, min + 1); }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * 2f * MathF.PI, r = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(a) * r, MathF.Sin(a) * r);
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = value * 2f * MathF.PI, r = MathF.Sqrt(1f - z * z);
                return new Vector3(MathF.Cos(a) * r, MathF.Sin(a) * r, z);
            }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * MathF.Cbrt(value); } }
    }
}
