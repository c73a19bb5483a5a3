// Stand-in for the Unity engine: textures (Texture2D holds its pixels, real PNG encode and decode), Sprite.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
    public enum RenderTextureReadWrite { Default }
    public enum SpriteMeshType { Tight = 1 }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public abstract class Texture : Object
    {
        private static long s_nextPtr = 1;
        private readonly IntPtr m_ptr = new IntPtr(s_nextPtr++);
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public IntPtr GetNativeTexturePtr() { return m_ptr; }
    }

    public sealed class Texture2D : Texture
    {
        private Color32[] m_pixels;
        private static Texture2D s_white;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
            this.format = format;
            Resize(width, height);
        }

        public TextureFormat format { get; private set; }
        public static Texture2D whiteTexture { get { return s_white ?? (s_white = Filled(new Color32(255, 255, 255, 255))); } }
        internal static Texture2D Filled(Color32 c)
        {
            var t = new Texture2D(4, 4);
            for (int i = 0; i < 16; i++) t.m_pixels[i] = c;
            return t;
        }

        public bool Resize(int width, int height)
        {
            base.width = width;
            base.height = height;
            m_pixels = new Color32[Math.Max(0, width * height)];
            return true;
        }
        public void Apply() { }

        public void SetPixels32(Color32[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }

        // Raw data (4 bytes a pixel in both formats) starts with the bottom row, as in Unity.
        public void LoadRawTextureData(byte[] data)
        {
            int n = m_pixels.Length;
            if (data == null || data.Length < n * 4) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0, o = 0; i < n; i++, o += 4)
            {
                m_pixels[i] = format == TextureFormat.ARGB32
                    ? new Color32(data[o + 1], data[o + 2], data[o + 3], data[o])
                    : new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
            }
        }

        public byte[] EncodeToPNG() { return Png.Encode(width, height, m_pixels); }
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h;
            var px = Png.Decode(data, out w, out h);
            if (px == null) return false;
            base.width = w;
            base.height = h;
            m_pixels = px;
            return true;
        }
    }

    // A PNG writer (RGBA, 8 bits) and reader (8 and 16 bit gray, RGB, palette, gray+alpha, RGBA; no interlace).
    internal static class Png
    {
        private static readonly byte[] s_signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] s_crcTable;

        public static byte[] Encode(int w, int h, Color32[] px)
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { var p = px[y * w + x]; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var o = new MemoryStream();
            o.Write(s_signature, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(o, "IHDR", ihdr);
            Chunk(o, "IDAT", z.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        public static Color32[] Decode(byte[] data, out int w, out int h)
        {
            w = h = 0;
            if (data == null || data.Length < 8) return null;
            for (int i = 0; i < 8; i++) if (data[i] != s_signature[i]) return null;
            int depth = 0, colorType = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            try
            {
                for (int p = 8; p + 8 <= data.Length;)
                {
                    int len = (int)ReadBig(data, p);
                    string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                    int d = p + 8;
                    if (type == "IHDR")
                    {
                        w = (int)ReadBig(data, d); h = (int)ReadBig(data, d + 4);
                        depth = data[d + 8]; colorType = data[d + 9];
                        if (data[d + 12] != 0) return null;
                    }
                    else if (type == "PLTE") palette = Slice(data, d, len);
                    else if (type == "tRNS") trns = Slice(data, d, len);
                    else if (type == "IDAT") idat.Write(data, d, len);
                    else if (type == "IEND") break;
                    p = d + len + 4;
                }
                int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
                if (w <= 0 || h <= 0 || channels == 0 || (depth != 8 && depth != 16)) return null;
                int bpp = channels * depth / 8, stride = w * bpp;
                var raw = new MemoryStream();
                idat.Position = 0;
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                var buf = raw.ToArray();
                if (buf.Length < (stride + 1) * h) return null;
                var prev = new byte[stride];
                var cur = new byte[stride];
                var px = new Color32[w * h];
                for (int y = 0; y < h; y++)
                {
                    int f = buf[y * (stride + 1)];
                    Array.Copy(buf, y * (stride + 1) + 1, cur, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                        int add = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
                        cur[i] = (byte)(cur[i] + add);
                    }
                    for (int x = 0; x < w; x++)
                    {
                        int o = x * bpp, s = depth / 8;
                        byte V(int ch) { return cur[o + ch * s]; }
                        Color32 col;
                        switch (colorType)
                        {
                            case 0: col = new Color32(V(0), V(0), V(0), 255); break;
                            case 2: col = new Color32(V(0), V(1), V(2), 255); break;
                            case 3:
                                int k = cur[o];
                                col = new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255);
                                break;
                            case 4: col = new Color32(V(0), V(0), V(0), V(1)); break;
                            default: col = new Color32(V(0), V(1), V(2), V(3)); break;
                        }
                        px[(h - 1 - y) * w + x] = col;
                    }
                    var t = prev; prev = cur; cur = t;
                }
                return px;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
        private static byte[] Slice(byte[] d, int o, int n) { var r = new byte[n]; Array.Copy(d, o, r, 0, n); return r; }
        private static uint ReadBig(byte[] d, int o) { return (uint)(d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]); }
        private static void BigEndian(byte[] d, int o, uint v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }

        private static void Chunk(Stream o, string type, byte[] body)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            o.Write(head, 0, 8);
            o.Write(body, 0, body.Length);
            uint crc = Crc(Crc(0xFFFFFFFF, head, 4, 4), body, 0, body.Length) ^ 0xFFFFFFFF;
            var tail = new byte[4];
            BigEndian(tail, 0, crc);
            o.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte[] d, int o, int n)
        {
            if (s_crcTable == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint c = i;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    t[i] = c;
                }
                s_crcTable = t;
            }
            for (int i = o; i < o + n; i++) crc = s_crcTable[(crc ^ d[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool Create() { return true; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            return new RenderTexture(width, height, depthBuffer, format, readWrite);
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, border = border, name = texture.name };
        }
    }
}
