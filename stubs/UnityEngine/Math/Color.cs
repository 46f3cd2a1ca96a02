// Stand-in for UnityEngine.Color and ColorUtility (Unity engine): RGBA colours and HTML colour strings.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color magenta => new Color(1, 0, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color Lerp(Color x, Color y, float t)
        {
            return LerpUnclamped(x, y, Mathf.Clamp01(t));
        }

        public static Color LerpUnclamped(Color x, Color y, float t)
        {
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }

        public static Color operator *(Color x, float f)
        {
            return new Color(x.r * f, x.g * f, x.b * f, x.a * f);
        }

        public static bool operator ==(Color x, Color y)
        {
            return (Vector4)x == (Vector4)y;
        }

        public static bool operator !=(Color x, Color y)
        {
            return !(x == y);
        }

        public static implicit operator Vector4(Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }

        public bool Equals(Color o)
        {
            return r == o.r && g == o.g && b == o.b && a == o.a;
        }

        public override bool Equals(object o)
        {
            return o is Color c && Equals(c);
        }

        public override int GetHashCode()
        {
            // System.HashCode is seeded per process, so this hash differs between runs. Unity's
            // Color hash stays the same.
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class ColorUtility
    {
        const string Named = " red=FF0000 cyan=00FFFF blue=0000FF darkblue=0000A0 lightblue=ADD8E6 purple=800080 yellow=FFFF00 lime=00FF00 fuchsia=FF00FF white=FFFFFF"
            + " silver=C0C0C0 grey=808080 gray=808080 black=000000 orange=FFA500 brown=A52A2A maroon=800000 green=008000 olive=808000 navy=000080 teal=008080 aqua=00FFFF magenta=FF00FF";

        public static bool TryParseHtmlString(string s, out Color color)
        {
            color = new Color(0, 0, 0, 1);
            if (string.IsNullOrEmpty(s))
                return false;
            string hex;
            if (s[0] == '#')
                hex = s.Substring(1);
            else
            {
                int i = Named.IndexOf(" " + s.ToLowerInvariant() + "=", StringComparison.Ordinal);
                if (i < 0)
                    return false;
                hex = Named.Substring(Named.IndexOf('=', i) + 1, 6);
            }
            if (hex.Length == 3 || hex.Length == 4)
            {
                var e = new char[hex.Length * 2];
                for (int i = 0; i < hex.Length; i++)
                    e[2 * i] = e[2 * i + 1] = hex[i];
                hex = new string(e);
            }
            if (hex.Length != 6 && hex.Length != 8)
                return false;
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v))
                return false;
            if (hex.Length == 6)
                v = (v << 8) | 0xFF;
            color = new Color((v >> 24) / 255f, (byte)(v >> 16) / 255f, (byte)(v >> 8) / 255f, (byte)v / 255f);
            return true;
        }
    }
}
