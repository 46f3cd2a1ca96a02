// Stand-in for UnityEngine.AnimationCurve, Keyframe and WrapMode (Unity engine): keyed curves evaluated with cubic Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> list = new List<Keyframe>();
        public WrapMode preWrapMode = WrapMode.ClampForever, postWrapMode = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() { }

        public Keyframe[] keys
        {
            get => list.ToArray();
            set { list.Clear(); if (value != null) list.AddRange(value); list.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => list.Count;
        public Keyframe this[int i] => list[i];

        public int AddKey(Keyframe key)
        {
            if (list.Exists(k => k.time == key.time)) return -1;
            int i = list.FindIndex(k => k.time > key.time);
            if (i < 0) i = list.Count;
            list.Insert(i, key);
            return i;
        }

        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i >= 0 && list.Count > 1)
            {
                var p = list[Math.Max(i - 1, 0)]; var n = list[Math.Min(i + 1, list.Count - 1)];
                float s = n.time != p.time ? (n.value - p.value) / (n.time - p.time) : 0f;
                list[i] = new Keyframe(time, value, s, s);
            }
            return i;
        }


        public float Evaluate(float time)
        {
            if (list.Count == 0) return 0f;
            Keyframe first = list[0], last = list[list.Count - 1];
            float span = last.time - first.time;
            if (span > 0f && (time < first.time || time > last.time))
            {
                var mode = time < first.time ? preWrapMode : postWrapMode;
                if (mode == WrapMode.Loop) time = first.time + Mathf.Repeat(time - first.time, span);
                else if (mode == WrapMode.PingPong) time = first.time + Mathf.PingPong(time - first.time, span);
            }
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;
            int j = 1;
            while (list[j].time < time) j++;
            Keyframe k0 = list[j - 1], k1 = list[j];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
                 + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float s = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => EaseInOut(timeStart, value, timeEnd, value);
    }
}
