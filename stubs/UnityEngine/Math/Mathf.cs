// Stand-in for UnityEngine.Mathf and UnityEngine.Random (Unity engine): float math helpers and a deterministic random source.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;
        public const float Epsilon = float.Epsilon;
        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Tan(float f)
        {
            return (float)Math.Tan(f);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }

        public static float Clamp(float v, float min, float max)
        {
            return v < min ? min : v > max ? max : v;
        }

        public static int Clamp(int v, int min, int max)
        {
            return v < min ? min : v > max ? max : v;
        }

        public static float Clamp01(float v)
        {
            return v < 0f ? 0f : v > 1f ? 1f : v;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float LerpUnclamped(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 12345 gives the same sequence on every run, while Unity seeds its
        /// generator differently at each start unless Random.InitState is called.
        /// </summary>
        static readonly System.Random random = new System.Random(12345);
        public static int Range(int min, int max)
        {
            return min < max ? min + (int)(random.NextDouble() * ((long)max - min)) : min;
        }

        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned; Unity's float Random.Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
