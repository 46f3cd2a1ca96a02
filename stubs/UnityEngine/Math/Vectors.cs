// Stand-in for UnityEngine.Vector2/Vector3/Vector4 (Unity engine): value math with Unity's approximate ==.
using System;
using System.Globalization;

namespace UnityEngine
{
    internal static class VectorText
    {
        public static string Format(string f, params float[] v)
        {
            return "(" + string.Join(", ", Array.ConvertAll(v, x => x.ToString(f, CultureInfo.InvariantCulture))) + ")";
        }
    }

    public struct Vector2 : IEquatable<Vector2>
    {
        const float kEpsilon = 1e-5f;
        public float x, y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized
        {
            get
            {
                float m = magnitude;
                return m > kEpsilon ? this / m : zero;
            }
        }
        public static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 MoveTowards(Vector2 cur, Vector2 target, float maxDelta)
        {
            return Vector3.MoveTowards(cur, target, maxDelta);
        }

        public static float SignedAngle(Vector2 from, Vector2 to)
        {
            return Vector3.Angle(from, to) * Mathf.Sign(from.x * to.y - from.y * to.x);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator -(Vector2 a)
        {
            return new Vector2(-a.x, -a.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator *(float d, Vector2 a)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return (a - b).sqrMagnitude < kEpsilon * kEpsilon;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public bool Equals(Vector2 o)
        {
            return x.Equals(o.x) && y.Equals(o.y);
        }

        public override bool Equals(object o)
        {
            return o is Vector2 v && Equals(v);
        }

        public override int GetHashCode()
        {
            // System.HashCode is seeded per process, so these hashes change from run to run.
            // Unity's vector hashes are stable.
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return VectorText.Format("F2", x, y);
        }
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        const float kEpsilon = 1e-5f;
        public float x, y, z;
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > kEpsilon ? this / m : zero;
            }
        }
        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 MoveTowards(Vector3 cur, Vector3 target, float maxDelta)
        {
            var d = target - cur;
            float m = d.magnitude;
            return m <= maxDelta || m == 0f ? target : cur + d / m * maxDelta;
        }

        public static float Angle(Vector3 from, Vector3 to)
        {
            float den = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            return den < 1e-15f ? 0f : (float)Math.Acos(Mathf.Clamp(Dot(from, to) / den, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return (a - b).sqrMagnitude < kEpsilon * kEpsilon;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public bool Equals(Vector3 o)
        {
            return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z);
        }

        public override bool Equals(object o)
        {
            return o is Vector3 v && Equals(v);
        }

        public override int GetHashCode()
        {
            // This is also seeded per process, unlike Unity's stable Vector3 hash.
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return VectorText.Format("F2", x, y, z);
        }
    }

    public struct Vector4 : IEquatable<Vector4>
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static float Dot(Vector4 a, Vector4 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static Vector4 operator -(Vector4 a, Vector4 b)
        {
            return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
        }

        public static bool operator ==(Vector4 a, Vector4 b)
        {
            var d = a - b;
            return Dot(d, d) < 1e-10f;
        }

        public static bool operator !=(Vector4 a, Vector4 b)
        {
            return !(a == b);
        }

        public bool Equals(Vector4 o)
        {
            return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
        }

        public override bool Equals(object o)
        {
            return o is Vector4 v && Equals(v);
        }

        public override int GetHashCode()
        {
            // This is also seeded per process, unlike Unity's stable Vector4 hash.
            return HashCode.Combine(x, y, z, w);
        }

        public override string ToString()
        {
            return VectorText.Format("F2", x, y, z, w);
        }
    }
}
