// Stand-in for UnityEngine.Quaternion and UnityEngine.Matrix4x4 (Unity engine): rotations (Euler order Z, X, Y) and 4x4 column-major matrices.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 e)
        {
            return Euler(e.x, e.y, e.z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                // from the rotation matrix R = Ry * Rx * Rz
                float m = (float)Math.Sqrt(Dot(this, this));
                var q = m < Mathf.Epsilon ? identity : new Quaternion(x / m, y / m, z / m, w / m);
                float m12 = 2 * (q.y * q.z - q.w * q.x), ex = (float)Math.Asin(Mathf.Clamp(-m12, -1f, 1f)), ey, ez = 0;
                if (Math.Abs(m12) < 0.99999f)
                {
                    ey = (float)Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
                    ez = (float)Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
                }
                else
                    ey = (float)Math.Atan2(-2 * (q.x * q.z - q.w * q.y), 1 - 2 * (q.y * q.y + q.z * q.z));
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a < 0)
                a += 360f;
            return a >= 360f ? 0f : a + 0f;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return n < Mathf.Epsilon ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion l, Quaternion r)
        {
            return new Quaternion(
            l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
            l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
            l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
            l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 p)
        {
            float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
            float xx = q.x * x, yy = q.y * y, zz = q.z * z, xy = q.x * y, xz = q.x * z, yz = q.y * z, wx = q.w * x, wy = q.w * y, wz = q.w * z;
            return new Vector3(
                (1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
                (xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
                (xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
        }
    }

    public struct Matrix4x4
    {
        // column-major storage (Unity's field names): this[r, c] is field m{r}{c}
        public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
        /// <summary>
        /// Unity's Matrix4x4 indexer is public and throws IndexOutOfRangeException for a row or
        /// column outside 0 to 3; this private one makes no such check.
        /// </summary>
        float this[int r, int c]
        {
            get => Unsafe.Add(ref m00, r + c * 4);
            set => Unsafe.Add(ref m00, r + c * 4) = value;
        }

        void SetColumn(int c, Vector3 v, float w)
        {
            this[0, c] = v.x;
            this[1, c] = v.y;
            this[2, c] = v.z;
            this[3, c] = w;
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            var m = new Matrix4x4();
            m.SetColumn(0, q * new Vector3(s.x, 0, 0), 0);
            m.SetColumn(1, q * new Vector3(0, s.y, 0), 0);
            m.SetColumn(2, q * new Vector3(0, 0, s.z), 0);
            m.SetColumn(3, pos, 1);
            return m;
        }

        public Matrix4x4 inverse
        {
            get
            {
                // Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero, as in Unity
                Span<double> a = stackalloc double[32];
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                        a[r * 8 + c] = this[r, c];
                    a[r * 8 + 4 + r] = 1;
                }
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int r = c + 1; r < 4; r++)
                        if (Math.Abs(a[r * 8 + c]) > Math.Abs(a[p * 8 + c]))
                            p = r;
                    if (Math.Abs(a[p * 8 + c]) < 1e-12)
                        return default;
                    for (int k = 0; k < 8; k++)
                        (a[c * 8 + k], a[p * 8 + k]) = (a[p * 8 + k], a[c * 8 + k]);
                    double d = a[c * 8 + c];
                    for (int k = 0; k < 8; k++)
                        a[c * 8 + k] /= d;
                    for (int r = 0; r < 4; r++)
                    {
                        double f = a[r * 8 + c];
                        if (r != c && f != 0)
                            for (int k = 0; k < 8; k++)
                                a[r * 8 + k] -= f * a[c * 8 + k];
                    }
                }
                var res = new Matrix4x4();
                for (int r = 0; r < 4; r++)
                    for (int c = 0; c < 4; c++)
                        res[r, c] = (float)a[r * 8 + 4 + c];
                return res;
            }
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            return MultiplyPoint3x4(p) / (m30 * p.x + m31 * p.y + m32 * p.z + m33);
        }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return MultiplyVector(p) + new Vector3(m03, m13, m23);
        }

        public Vector3 MultiplyVector(Vector3 p)
        {
            return new Vector3(
                    m00 * p.x + m01 * p.y + m02 * p.z, m10 * p.x + m11 * p.y + m12 * p.z, m20 * p.x + m21 * p.y + m22 * p.z);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
            return m;
        }
    }
}
