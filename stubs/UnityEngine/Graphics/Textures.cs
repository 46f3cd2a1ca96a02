// Stand-in for UnityEngine.Texture, Texture2D, Sprite, RenderTexture, Material and Shader (Unity engine): pixel data kept in memory, float material properties in a dictionary, a black PNG for screenshots; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            colors.CopyTo(pixels, 0);
        }
    }

    // Minimal PNG writer for an opaque black image (8-bit RGB, no filtering, zlib-compressed rows).
    internal static class PngWriter
    {
        static readonly uint[] crcTable = BuildCrc();
        static uint[] BuildCrc()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        public static void Write(Stream s, int w, int h)
        {
            s.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var hdr = new byte[13];
            WriteBigEndian(hdr, 0, (uint)w);
            WriteBigEndian(hdr, 4, (uint)h);
            hdr[8] = 8;
            hdr[9] = 2;
            Chunk(s, "IHDR", hdr);
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 3];
                for (int r = 0; r < h; r++)
                    z.Write(row, 0, row.Length);
            }
            Chunk(s, "IDAT", data.ToArray());
            Chunk(s, "IEND", Array.Empty<byte>());
        }

        static void WriteBigEndian(byte[] b, int o, uint v)
        {
            b[o] = (byte)(v >> 24);
            b[o + 1] = (byte)(v >> 16);
            b[o + 2] = (byte)(v >> 8);
            b[o + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[12 + data.Length];
            WriteBigEndian(buf, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                buf[4 + i] = (byte)type[i];
            Array.Copy(data, 0, buf, 8, data.Length);
            uint c = 0xFFFFFFFFu;
            for (int i = 4; i < 8 + data.Length; i++)
                c = crcTable[(c ^ buf[i]) & 0xFF] ^ (c >> 8);
            WriteBigEndian(buf, 8 + data.Length, c ^ 0xFFFFFFFFu);
            s.Write(buf, 0, buf.Length);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored here, whereas Unity's sprite keeps them as its rect and
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTextureFormat format { get; private set; }
        public void DiscardContents() { }     // no pixels are kept, so there is nothing to discard

        /// <summary>
        /// Always a fresh texture here, unlike Unity, which may hand back a pooled one released
        /// earlier.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture { width = width, height = height, format = format };
        }

        /// <summary>
        /// The texture is destroyed here, whereas Unity returns it to its pool for a later
        /// GetTemporary.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
            DestroyImmediate(temp);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it can't
        /// find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader { get; }
        public Color color { get; set; } = Color.white;
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string name, float f)
        {
            floats[name] = f;
        }
    }
}
