/*
 * Blends a stored float start and end along the easing curve given at construction, forward,
 * backward or alternating, via DalEasing.Interpolate.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DalInterpolation
    {
        public float start;
        public float end;
        private DalEasing.Function easing;

        public DalInterpolation(float start, float end, DalEasing.Function easing)
        {
            this.start = start;
            this.end = end;
            this.easing = easing;
        }

        public float Interpolate(float nTime)
        {
            return DalEasing.Interpolate(start, end, nTime, easing);
        }

        public float InterpolateReverse(float nTime)
        {
            return DalEasing.Interpolate(end, start, nTime, easing);
        }

        public float InterpolatePingPong(float time)
        {
            // a is the fraction within the current unit of time and b the position in a two-unit
            // cycle: time 1.3 gives a 0.3 and b 1.3, so it plays reversed.
            float a = Mathf.Repeat(time, 1f);
            float b = Mathf.Repeat(time, 2f);
            if (b > 1.0f)
            {
                return InterpolateReverse(a);
            }
            return Interpolate(a);
        }

        public float InterpolatePingPong(float nTime, int loopCounter)
        {
            // Even counts run forward and odd ones reverse; a negative odd count yields -1 here
            // and also reverses.
            if (loopCounter % 2 == 0)
            {
                return Interpolate(nTime);
            }

            return InterpolateReverse(nTime);
        }
    }
}
