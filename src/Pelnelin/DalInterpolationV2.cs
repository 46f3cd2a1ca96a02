/*
 * Applies a stored easing curve between two Vector2 endpoints, playing forward, reversed, or
 * alternating direction by time or by loop count.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DalInterpolationV2
    {
        public Vector2 start;
        public Vector2 end;
        private DalEasing.Function easing;

        public DalInterpolationV2(Vector2 start, Vector2 end, DalEasing.Function easing)
        {
            this.start = start;
            this.end = end;
            this.easing = easing;
        }

        public Vector2 Interpolate(float nTime)
        {
            return DalEasing.Interpolate(start, end, nTime, easing);
        }

        public Vector2 InterpolateReverse(float nTime)
        {
            return DalEasing.Interpolate(end, start, nTime, easing);
        }

        public Vector2 InterpolatePingPong(float time)
        {
            // Repeat over 1 gives progress within the current pass; repeat over 2 shows whether
            // the pass is odd: time 2.6 gives b 0.6, so it plays forward at 0.6.
            float a = Mathf.Repeat(time, 1f);
            float b = Mathf.Repeat(time, 2f);
            if (b > 1.0f)
            {
                return InterpolateReverse(a);
            }
            return Interpolate(a);
        }

        public Vector2 InterpolatePingPong(float nTime, int loopCounter)
        {
            // An even loopCounter plays start to end, an odd one end to start.
            if (loopCounter % 2 == 0)
            {
                return Interpolate(nTime);
            }

            return InterpolateReverse(nTime);
        }
    }
}
