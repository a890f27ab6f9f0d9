// Image file codec behind Texture2D.LoadImage/EncodeToPNG/EncodeToJPG and ScreenCapture (engine
// stand-in; see README): 8-bit RGB/RGBA PNG without interlace read and written with zlib,
// baseline JPEG written with fixed Huffman tables, JPEG read as a blank image of its header size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    static class ImageCodec
    {
        static readonly uint[] crcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                t[n] = c;
            }
            return t;
        }

        static void WriteBE(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        static uint ReadBE(byte[] b, int i)
        {
            return (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Buffer.BlockCopy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            uint c = 0xFFFFFFFFu;
            foreach (byte b in body)
            {
                c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
            }
            WriteBE(s, c ^ 0xFFFFFFFFu);
        }

        public static byte[] EncodePng(Color32[] px, int w, int h, bool alpha)
        {
            int bpp = alpha ? 4 : 3;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * bpp];
                for (int y = h - 1; y >= 0; y--)
                {
                    for (int x = 0; x < w; x++)
                    {
                        Color32 c = px[y * w + x];
                        int o = 1 + x * bpp;
                        row[o] = c.r;
                        row[o + 1] = c.g;
                        row[o + 2] = c.b;
                        if (alpha)
                        {
                            row[o + 3] = c.a;
                        }
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)w);
            WriteBE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
            WriteChunk(png, "IHDR", ihdr.ToArray());
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public static Color32[] Decode(byte[] data, out int w, out int h, out bool alpha)
        {
            w = h = 0;
            alpha = false;
            if (data == null || data.Length < 8)
            {
                return null;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                return JpegSize(data, out w, out h) ? Blank(w * h) : null;
            }
            if (data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71)
            {
                return null;
            }
            var idat = new MemoryStream();
            int colorType = -1, pos = 8;
            while (pos + 8 <= data.Length)
            {
                int len = (int)ReadBE(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR")
                {
                    w = (int)ReadBE(data, pos + 8);
                    h = (int)ReadBE(data, pos + 12);
                    colorType = data[pos + 17];
                    // PNGs that are not 8-bit, are interlaced, or are palette or grayscale images
                    // all give null in this stub, while Unity's Texture2D.LoadImage decodes them.
                    if (data[pos + 16] != 8 || data[pos + 20] != 0 || (colorType != 2 && colorType != 6))
                    {
                        return null;
                    }
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, pos + 8, len);
                }
                else if (type == "IEND")
                {
                    break;
                }
                pos += 12 + len;
            }
            if (colorType < 0)
            {
                return null;
            }
            alpha = colorType == 6;
            int bpp = alpha ? 4 : 3, stride = w * bpp;
            var raw = new byte[(stride + 1) * h];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                z.ReadExactly(raw, 0, raw.Length);
            }
            var result = new Color32[w * h];
            var prev = new byte[stride];
            var cur = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int filter = raw[y * (stride + 1)];
                Buffer.BlockCopy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                    cur[i] = (byte)(cur[i] + add);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * bpp;
                    result[(h - 1 - y) * w + x] = new Color32(cur[o], cur[o + 1], cur[o + 2], alpha ? cur[o + 3] : (byte)255);
                }
                var t = prev;
                prev = cur;
                cur = t;
            }
            return result;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        public static Color32[] Blank(int count)
        {
            var px = new Color32[count];
            Array.Fill(px, new Color32(0, 0, 0, 255));
            return px;
        }

        static bool JpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            int i = 2;
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }

        // Baseline JPEG, 4:4:4 YCbCr, one quantisation table scaled by quality, and fixed Huffman
        // tables that give every DC size a 4-bit code and every AC symbol an 8-bit code.
        static readonly byte[] zigzag =
        {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21,
            28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61,
            54, 47, 55, 62, 63,
        };

        sealed class BitWriter
        {
            public readonly MemoryStream s = new MemoryStream();
            int acc, n;

            public void Put(int bits, int count)
            {
                for (int i = count - 1; i >= 0; i--)
                {
                    acc = acc << 1 | ((bits >> i) & 1);
                    if (++n == 8)
                    {
                        s.WriteByte((byte)acc);
                        if (acc == 0xFF)
                        {
                            s.WriteByte(0);
                        }
                        acc = n = 0;
                    }
                }
            }

            public void Flush()
            {
                while (n != 0)
                {
                    Put(1, 1);
                }
            }
        }

        public static byte[] EncodeJpg(Color32[] px, int w, int h, int quality)
        {
            quality = Mathf.Clamp(quality, 1, 100);
            int q = Mathf.Clamp((quality < 50 ? 5000 / quality : 200 - quality * 2) * 16 / 100, 1, 255);
            var acSymbols = new byte[162];
            int k = 1;
            for (int run = 0; run < 16; run++)
            {
                for (int size = 1; size <= 10; size++)
                {
                    acSymbols[k++] = (byte)(run << 4 | size);
                }
            }
            acSymbols[k] = 0xF0;
            var acCode = new int[256];
            for (int i = 0; i < 162; i++)
            {
                acCode[acSymbols[i]] = i;
            }
            var o = new MemoryStream();
            Action<int, byte[]> segment = (marker, body) =>
            {
                o.WriteByte(0xFF);
                o.WriteByte((byte)marker);
                o.WriteByte((byte)((body.Length + 2) >> 8));
                o.WriteByte((byte)(body.Length + 2));
                o.Write(body, 0, body.Length);
            };
            o.WriteByte(0xFF);
            o.WriteByte(0xD8);
            segment(0xE0, new byte[] { 74, 70, 73, 70, 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
            var dqt = new byte[65];
            for (int i = 1; i < 65; i++)
            {
                dqt[i] = (byte)q;
            }
            segment(0xDB, dqt);
            segment(0xC0, new byte[] { 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
            var dht = new MemoryStream();
            dht.WriteByte(0x00);
            for (int i = 1; i <= 16; i++)
            {
                dht.WriteByte((byte)(i == 4 ? 12 : 0));
            }
            for (int i = 0; i < 12; i++)
            {
                dht.WriteByte((byte)i);
            }
            dht.WriteByte(0x10);
            for (int i = 1; i <= 16; i++)
            {
                dht.WriteByte((byte)(i == 8 ? 162 : 0));
            }
            dht.Write(acSymbols, 0, 162);
            segment(0xC4, dht.ToArray());
            segment(0xDA, new byte[] { 3, 1, 0x00, 2, 0x00, 3, 0x00, 0, 63, 0 });
            var bw = new BitWriter();
            var dc = new int[3];
            var block = new float[64];
            for (int by = 0; by < h; by += 8)
            {
                for (int bx = 0; bx < w; bx += 8)
                {
                    for (int comp = 0; comp < 3; comp++)
                    {
                        for (int y = 0; y < 8; y++)
                        {
                            for (int x = 0; x < 8; x++)
                            {
                                Color32 c = px[(h - 1 - Math.Min(by + y, h - 1)) * w + Math.Min(bx + x, w - 1)];
                                block[y * 8 + x] = comp == 0 ? 0.299f * c.r + 0.587f * c.g + 0.114f * c.b - 128f
                                    : comp == 1 ? -0.168736f * c.r - 0.331264f * c.g + 0.5f * c.b
                                    : 0.5f * c.r - 0.418688f * c.g - 0.081312f * c.b;
                            }
                        }
                        EncodeBlock(bw, block, q, ref dc[comp], acCode);
                    }
                }
            }
            bw.Flush();
            bw.s.WriteTo(o);
            o.WriteByte(0xFF);
            o.WriteByte(0xD9);
            return o.ToArray();
        }

        static readonly double[] cosTable = MakeCosTable();

        static double[] MakeCosTable()
        {
            var t = new double[64];
            for (int u = 0; u < 8; u++)
            {
                for (int x = 0; x < 8; x++)
                {
                    t[u * 8 + x] = (u == 0 ? Math.Sqrt(0.125) : 0.5) * Math.Cos((2 * x + 1) * u * Math.PI / 16);
                }
            }
            return t;
        }

        static void EncodeBlock(BitWriter bw, float[] block, int q, ref int prevDc, int[] acCode)
        {
            var tmp = new double[64];
            var coef = new int[64];
            for (int y = 0; y < 8; y++)
            {
                for (int u = 0; u < 8; u++)
                {
                    double sum = 0;
                    for (int x = 0; x < 8; x++)
                    {
                        sum += block[y * 8 + x] * cosTable[u * 8 + x];
                    }
                    tmp[y * 8 + u] = sum;
                }
            }
            for (int v = 0; v < 8; v++)
            {
                for (int u = 0; u < 8; u++)
                {
                    double sum = 0;
                    for (int y = 0; y < 8; y++)
                    {
                        sum += tmp[y * 8 + u] * cosTable[v * 8 + y];
                    }
                    coef[v * 8 + u] = Mathf.Clamp((int)Math.Round(sum / q), -1023, 1023);
                }
            }
            int diff = coef[0] - prevDc;
            prevDc = coef[0];
            int size = Magnitude(diff);
            bw.Put(size, 4);
            PutValue(bw, diff, size);
            int zeros = 0;
            for (int i = 1; i < 64; i++)
            {
                int c = coef[zigzag[i]];
                if (c == 0)
                {
                    zeros++;
                    continue;
                }
                while (zeros >= 16)
                {
                    bw.Put(acCode[0xF0], 8);
                    zeros -= 16;
                }
                size = Magnitude(c);
                bw.Put(acCode[zeros << 4 | size], 8);
                PutValue(bw, c, size);
                zeros = 0;
            }
            if (zeros > 0)
            {
                bw.Put(acCode[0], 8);
            }
        }

        static int Magnitude(int v)
        {
            int n = 0;
            for (v = Math.Abs(v); v > 0; v >>= 1)
            {
                n++;
            }
            return n;
        }

        static void PutValue(BitWriter bw, int v, int size)
        {
            if (size > 0)
            {
                bw.Put(v < 0 ? v + (1 << size) - 1 : v, size);
            }
        }
    }
}
