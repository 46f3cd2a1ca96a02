// Stand-in for UnityEngine.AnimationCurve and Keyframe (Unity engine): keyed curves evaluated with cubic Hermite interpolation,
// clamped to their first and last keys.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = outTangent = 0f;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// With no keys this throws IndexOutOfRangeException at keys[0]; Unity's
        /// AnimationCurve.Evaluate returns 0 for an empty curve.
        /// </summary>
        public float Evaluate(float time)
        {
            Keyframe first = keys[0], last = keys[keys.Length - 1];
            if (time <= first.time)
                return first.value;
            if (time >= last.time)
                return last.value;
            int j = 1;
            while (keys[j].time < time)
                j++;
            Keyframe k0 = keys[j - 1], k1 = keys[j];
            float dt = k1.time - k0.time;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
                 + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
