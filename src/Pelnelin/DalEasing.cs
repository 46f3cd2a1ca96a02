/*
 * Maps a normalized time in 0 to 1 onto eased progress with power curves, and applies a chosen
 * curve to blend floats and vectors. Each curve is a static method fitting the Function delegate,
 * and GetEasingFunction turns an Ease value into that delegate for callers such as the
 * interpolation classes.
 */
using UnityEngine;

namespace Pelnelin
{
    public static class DalEasing
    {
        public delegate float Function(float normalizedTime);
        /// <summary>
        /// Each member pairs with a same-named method through the switch in GetEasingFunction; a
        /// member added without a case there resolves to null.
        /// </summary>
        public enum Ease { Linear ,SmoothStart2,SmoothStart3,SmoothStart4,SmoothStart5,SmoothStart6,SmoothStop2,SmoothStop3,SmoothStop4,SmoothStop5,SmoothStop6,SmoothStart2Stop2,SmoothStart3Stop3, SmoothStart4Stop4, SmoothStart5Stop5, SmoothStart6Stop6 };
        
        static public float Linear(float normalizedTime)
        {
            return normalizedTime;
        }

        /// <summary>
        /// SmoothStartN returns time to the Nth power, slow at first and fast at the end; at time
        /// 0.5, N of 2 gives 0.25 and N of 6 gives about 0.016.
        /// </summary>
        static public float SmoothStart2(float normalizedTime)
        {
            return normalizedTime * normalizedTime;
        }

        static public float SmoothStart3(float normalizedTime)
        {
            return normalizedTime * normalizedTime*normalizedTime;
        }

        static public float SmoothStart4(float normalizedTime)
        {
            return normalizedTime * normalizedTime * normalizedTime*normalizedTime;
        }

        static public float SmoothStart5(float normalizedTime)
        {
            return normalizedTime * normalizedTime * normalizedTime * normalizedTime * normalizedTime;
        }

        static public float SmoothStart6(float normalizedTime)
        {
            return normalizedTime * normalizedTime * normalizedTime * normalizedTime * normalizedTime * normalizedTime;
        }

        /// <summary>
        /// SmoothStopN mirrors SmoothStart by flipping both input and output, 1 minus (1 minus t)
        /// to the N, so motion is fast first and settles at the end; t of 0.5 with N of 2 gives 1 -
        /// 0.25 = 0.75.
        /// </summary>
        static public float SmoothStop2(float normalizedTime)
        {
            float mult = 1 - normalizedTime;
            return 1 - mult * mult;
        }

        static public float SmoothStop3(float normalizedTime)
        {
            float mult = 1 - normalizedTime;
            return 1 - mult * mult * mult;
        }

        static public float SmoothStop4(float normalizedTime)
        {
            float mult = 1 - normalizedTime;
            return 1 - mult * mult * mult*mult;
        }

        static public float SmoothStop5(float normalizedTime)
        {
            float mult = 1 - normalizedTime;
            return 1 - mult * mult * mult * mult * mult;
        }

        static public float SmoothStop6(float normalizedTime)
        {
            float mult = 1 - normalizedTime;
            return 1 - mult * mult * mult * mult * mult * mult;
        }

        /// <summary>
        /// Doubles time so the first half runs SmoothStart scaled to output 0 to 0.5 and the second
        /// runs SmoothStop on the shifted time scaled to 0.5 to 1, meeting at 0.5. Example: t of
        /// 0.25 becomes 0.5 and returns 0.125; t of 0.75 becomes 0.5 after the decrement and
        /// returns 0.5 + 0.75 / 2 = 0.875.
        /// </summary>
        static public float SmoothStart2Stop2(float normalizedTime)
        {
            normalizedTime *= 2;
            if (normalizedTime < 1)
                return SmoothStart2(normalizedTime) / 2;

            normalizedTime--;
            return 0.5f + SmoothStop2(normalizedTime) / 2;
        }

        /// <summary>
        /// Same half split as SmoothStart2Stop2, with cubic curves in each half.
        /// </summary>
        static public float SmoothStart3Stop3(float normalizedTime)
        {
            normalizedTime *= 2;
            if (normalizedTime < 1)
                return SmoothStart3(normalizedTime) / 2;

            normalizedTime--;
            return 0.5f + SmoothStop3(normalizedTime) / 2;
        }

        static public float SmoothStart4Stop4(float normalizedTime)
        {
            normalizedTime *= 2;
            if (normalizedTime < 1)
                return SmoothStart4(normalizedTime) / 2;

            normalizedTime--;
            return 0.5f + SmoothStop4(normalizedTime) / 2;
        }

        static public float SmoothStart5Stop5(float normalizedTime)
        {
            normalizedTime *= 2;
            if (normalizedTime < 1)
                return SmoothStart5(normalizedTime) / 2;

            normalizedTime--;
            return 0.5f + SmoothStop5(normalizedTime) / 2;
        }

        static public float SmoothStart6Stop6(float normalizedTime)
        {
            normalizedTime *= 2;
            if (normalizedTime < 1)
                return SmoothStart6(normalizedTime) / 2;

            normalizedTime--;
            return 0.5f + SmoothStop6(normalizedTime) / 2;
        }
        

        /// <summary>
        /// Eases the time first, then blends start to end without clamping. Example: start 10, end
        /// 20, nTime 0.5 with SmoothStart2 gives 10 + 10 * 0.25 = 12.5.
        /// </summary>
        public static float Interpolate(float start, float end, float nTime,  Function f)
        {
            nTime = f(nTime);
            return start + (end - start) * nTime;
        }

        /// <summary>
        /// The vector overloads ease time the same way and pass it to Unity's LerpUnclamped; a null
        /// curve throws when invoked.
        /// </summary>
        public static Vector2 Interpolate(Vector2 start, Vector2 end, float nTime, Function f)
        {
            nTime = f.Invoke(nTime);
            return Vector2.LerpUnclamped(start, end, nTime);
        }

        public static Vector3 Interpolate(Vector3 start, Vector3 end, float nTime, Function f)
        {
            nTime = f.Invoke(nTime);
            return Vector3.LerpUnclamped(start, end, nTime);
        }

        /// <summary>
        /// Returns the method matching the enum value; a value with no case, such as an integer
        /// cast to Ease, falls through to null.
        /// </summary>
        public static Function GetEasingFunction(Ease easingFunction)
        {
            switch (easingFunction)
            {
                case Ease.Linear: return Linear;
                case Ease.SmoothStart2: return SmoothStart2;
                case Ease.SmoothStart3: return SmoothStart3;
                case Ease.SmoothStart4: return SmoothStart4;
                case Ease.SmoothStart5: return SmoothStart5;
                case Ease.SmoothStart6: return SmoothStart6;
                case Ease.SmoothStop2: return SmoothStop2;
                case Ease.SmoothStop3: return SmoothStop3;
                case Ease.SmoothStop4: return SmoothStop4;
                case Ease.SmoothStop5: return SmoothStop5;
                case Ease.SmoothStop6: return SmoothStop6;
                case Ease.SmoothStart2Stop2: return SmoothStart2Stop2;
                case Ease.SmoothStart3Stop3: return SmoothStart3Stop3;
                case Ease.SmoothStart4Stop4: return SmoothStart4Stop4;
                case Ease.SmoothStart5Stop5: return SmoothStart5Stop5;
                case Ease.SmoothStart6Stop6: return SmoothStart6Stop6;
            }

            return null;
        }
    }
}
