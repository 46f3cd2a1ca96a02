/*
 * Eases a Vector3 from start to end with the curve supplied at construction, and can replay it
 * reversed or bouncing between the endpoints.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DalInterpolationV3
    {
        public Vector3 start;
        public Vector3 end;
        private DalEasing.Function easing;

        public DalInterpolationV3(Vector3 start, Vector3 end, DalEasing.Function easing)
        {
            this.start = start;
            this.end = end;
            this.easing = easing;
        }

        public Vector3 Interpolate(float nTime)
        {
            return DalEasing.Interpolate(start, end, nTime, easing);
        }

        public Vector3 InterpolateReverse(float nTime)
        {
            return DalEasing.Interpolate(end, start, nTime, easing);
        }

        public Vector3 InterpolatePingPong(float time)
        {
            // Each whole unit of time is one pass and passes alternate: time 1.5 gives a 0.5 and b
            // 1.5, so it returns the reverse blend at 0.5.
            float a = Mathf.Repeat(time, 1f);
            float b = Mathf.Repeat(time, 2f);
            if (b > 1.0f)
            {
                return InterpolateReverse(a);
            }
            return Interpolate(a);
        }

        public Vector3 InterpolatePingPong(float nTime, int loopCounter)
        {
            // The caller's loop count picks direction, even forward and odd reversed, while nTime
            // stays the within-pass progress.
            if (loopCounter % 2 == 0)
            {
                return Interpolate(nTime);
            }

            return InterpolateReverse(nTime);
        }
    }
}
