// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and their enums (engine stand-in;
// see README): textures keep their size and pixels (bottom row first, like Unity); PNG is
// encoded and decoded for real, JPG is encoded for real and decoded as a blank image of its size.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47,
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp,
        Mirror,
        MirrorOnce,
    }

    public class Texture : Object
    {
        internal Color32[] pixels;

        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        public Vector2 texelSize
        {
            get { return new Vector2(1f / width, 1f / height); }
        }

        internal Color32[] Pixels
        {
            get
            {
                if (pixels == null || pixels.Length != width * height)
                {
                    pixels = new Color32[width * height];
                }
                return pixels;
            }
        }
    }

    public class Texture2D : Texture
    {
        static Texture2D white;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and only one level of pixels is kept; Unity also allocates the
        /// smaller mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color32[width * height];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4);
                    System.Array.Fill(white.pixels, new Color32(255, 255, 255, 255));
                }
                return white;
            }
        }

        bool HasAlpha
        {
            get { return format != TextureFormat.RGB24 && format != TextureFormat.RGB565 && format != TextureFormat.DXT1 && format != TextureFormat.ETC_RGB4 && format != TextureFormat.R16; }
        }

        Color32 Store(Color32 c)
        {
            if (!HasAlpha)
            {
                c.a = 255;
            }
            return c;
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, width - 1);
                y = Mathf.Clamp(y, 0, height - 1);
            }
            return y * width + x;
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = Store(color);
            }
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, width, height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    result[j * blockWidth + i] = pixels[(y + j) * width + x + i];
                }
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    pixels[(y + j) * width + x + i] = Store(colors[j * blockWidth + i]);
                }
            }
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Store(colors[i]);
            }
        }

        /// <summary>
        /// Does nothing, because the pixel array itself is the texture and later reads see writes
        /// at once; Unity needs Apply to upload changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // Raw data in the texture's format: byte order per pixel for the uncompressed formats;
        // other formats are kept as RGBA32 bytes.
        int[] Channels
        {
            get
            {
                switch (format)
                {
                    case TextureFormat.Alpha8:
                        return new[] { 3 };
                    case TextureFormat.RGB24:
                        return new[] { 0, 1, 2 };
                    case TextureFormat.ARGB32:
                        return new[] { 3, 0, 1, 2 };
                    case TextureFormat.BGRA32:
                        return new[] { 2, 1, 0, 3 };
                    default:
                        return new[] { 0, 1, 2, 3 };
                }
            }
        }

        /// <summary>
        /// Only the single level this stub keeps is returned; Unity's raw data for a texture with a
        /// mip chain also holds the smaller levels after it.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            int[] ch = Channels;
            var data = new byte[pixels.Length * ch.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[i];
                for (int k = 0; k < ch.Length; k++)
                {
                    data[i * ch.Length + k] = ch[k] == 0 ? c.r : ch[k] == 1 ? c.g : ch[k] == 2 ? c.b : c.a;
                }
            }
            return data;
        }

        public void LoadRawTextureData(byte[] data)
        {
            int[] ch = Channels;
            if (data.Length < pixels.Length * ch.Length)
            {
                throw new System.ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            for (int i = 0; i < pixels.Length; i++)
            {
                var c = new Color32(0, 0, 0, 255);
                for (int k = 0; k < ch.Length; k++)
                {
                    byte b = data[i * ch.Length + k];
                    c = ch[k] == 0 ? new Color32(b, c.g, c.b, c.a) : ch[k] == 1 ? new Color32(c.r, b, c.b, c.a)
                        : ch[k] == 2 ? new Color32(c.r, c.g, b, c.a) : new Color32(c.r, c.g, c.b, b);
                }
                pixels[i] = c;
            }
        }

        public bool Reinitialize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
            return true;
        }

        public bool Resize(int width, int height)
        {
            return Reinitialize(width, height);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            Color32[] src = rt != null ? rt.Pixels : ScreenCapture.ScreenPixels;
            int srcW = rt != null ? rt.width : Screen.width;
            int srcH = src.Length / Mathf.Max(srcW, 1);
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j, dx = destX + i, dy = destY + j;
                    if (sx >= 0 && sy >= 0 && sx < srcW && sy < srcH && dx < width && dy < height)
                    {
                        pixels[dy * width + dx] = Store(src[sy * srcW + sx]);
                    }
                }
            }
        }

        /// <summary>
        /// markNonReadable is ignored; in Unity, true drops the CPU copy of the pixels after
        /// upload, so later pixel reads fail.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            int w, h;
            Color32[] decoded = ImageCodec.Decode(data, out w, out h, out bool alpha);
            if (decoded == null)
            {
                return false;
            }
            width = w;
            height = h;
            format = alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            pixels = decoded;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return ImageCodec.EncodePng(pixels, width, height, HasAlpha);
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            return ImageCodec.EncodeJpg(pixels, width, height, quality);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        /// <summary>
        /// Holds only a size, a depth and the base class's pixel array, which starts zeroed; unlike
        /// Unity's, there is no GPU surface for a camera or blit to draw into.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }
}
