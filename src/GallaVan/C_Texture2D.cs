/*
 * Texture helpers over Unity's Texture2D, Sprite and RenderTexture: screen and render-texture
 * reads, nearest-pixel resizing, copying, greyscale, PNG saving and loading, colour cycling and
 * sprite conversion. Pixel helpers fill a new texture with GetPixel/SetPixel or SetPixels and call
 * Apply before returning it. The file loader runs one coroutine per path on a caller-supplied
 * MonoBehaviour.
 */
using CS_Util;
using System;
using UnityEngine;

namespace GallaVan
{



    /// <summary>
    /// 操作贴图
    /// </summary>
    public class C_Texture2D
    {

        /// <summary>
        /// 屏幕截屏
        /// </summary>
        public static Texture2D S_屏幕区域截图(Rect z矩形)
        {
            Texture2D o_贴图2dy = new Texture2D((int)z矩形.width, (int)z矩形.height, TextureFormat.RGBA32, false);
            // ReadPixels copies from the render target active at call time into the new texture at
            // (0, 0); width and height are truncated from the rect.
            o_贴图2dy.ReadPixels(z矩形, 0, 0);
            o_贴图2dy.Apply();

            return o_贴图2dy;
        }

        /// <summary>
        /// 压缩贴图
        /// </summary>
        public static Texture2D S_压缩尺寸(Texture2D texture2d,Vector2 size)
        {
            Texture2D newTexture = new Texture2D((int)size.x, (int)size.y, TextureFormat.RGBA32, false);
            for(int y = 0; y < newTexture.height; y++)
            {
                for(int x = 0; x < newTexture.width; x++)
                {
                    // Uses nearest-pixel mapping, for shrinking or enlarging. From a source 100
                    // pixels wide to a width of 50, x = 0 reads column 0 and x = 49 reads column
                    // 98. The source must be CPU-readable for GetPixel.
                    float newX = (x + 0.001f) / (size.x + 0.001f) * texture2d.width;
                    float newY = (y + 0.001f) / (size.y + 0.001f) * texture2d.height;

                    var color = texture2d.GetPixel((int)newX, (int)newY);
                    newTexture.SetPixel(x, y, color);
                }
            }
            newTexture.Apply();
            return newTexture;
        }

        /// <summary>
        /// 转换格式
        /// </summary>
        /// <param name="renderTexture"></param>
        /// <returns></returns>
        public static Texture2D S_转换格式(RenderTexture renderTexture)
        {
            Texture2D t = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBA32, false);
            // ReadPixels reads RenderTexture.active, so the given texture is made active first; it
            // is still active after the method returns.
            RenderTexture.active = renderTexture;
            t.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            t.Apply();
            return t;
        }

       public static Texture2D S_复制图片(Texture2D Tex0)
        {
            if (Tex0 == null) return null;
            // A null source gives null; otherwise every pixel is copied into a new RGBA32 texture
            // without mipmaps.
            Texture2D tex = new Texture2D(Tex0.width, Tex0.height, TextureFormat.RGBA32, false);
            for (int y = 0; y < tex.height; y++)
            {
                for (int x = 0; x < tex.width; x++)
                {
                    var color = Tex0.GetPixel(x, y); //原像素的颜色
                    tex.SetPixel(x, y, color);
                }
            }
            tex.Apply();
            return tex;
        }

        /// <summary>
        /// 储存图片
        /// </summary>
        /// <param name="texture2d"></param>
        /// <param name="fullPath"></param>
        public static void S_SaveTexture(Texture2D texture2d,string fullPath)
        {
            var bytes = texture2d.EncodeToPNG();
            System.IO.File.WriteAllBytes(fullPath, bytes);
        }
        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Texture2D S_GetTexture2d(byte[] bytes, int width, int height)
        {
            Texture2D texSls = new Texture2D(width, height);
            // LoadImage replaces the size given here with the decoded image's own size.
            texSls.LoadImage(bytes);
            return texSls;
        }
        /// <summary>
        /// 加载多张图片
        /// <para>不能动态创建Sprites</para>
        /// </summary>
        /// <param name="paths"></param>
        public static void S_加载多张图片(MonoBehaviour mono, string[] paths, Action<Texture2D,int> dd)
        {

            for (int i = 0; i < paths.Length; i++)
            {
                // Each path loads in its own coroutine, so callbacks can arrive in any order; the
                // index passed along tells the caller which path each texture came from.
                mono.StartCoroutine(S_加载多张图片i(paths[i],dd,i));
            }
        }

        static System.Collections.IEnumerator S_加载多张图片i(string path, Action<Texture2D, int> dd,int ii)
        {
            path = "file://" + path;

            var www = new WWW(path);
            yield return www;

            if (www.isDone)
            {
                dd(www.texture,ii);
            }
            www.Dispose();
        }

        public static Sprite S_图片灰度化(Sprite o_贴图2dy)
        {
            Texture2D o_灰度图 =S_图片灰度化(o_贴图2dy.texture);
            // texelSize is passed as the normalised pivot, so a 100×50 texture gets pivot (0.01,
            // 0.02), near the bottom-left corner.
            return Sprite.Create(o_灰度图, new Rect(0, 0, o_灰度图.width, o_灰度图.height), o_灰度图.texelSize);
        }
        /// <summary>
        /// 图片灰度化
        /// </summary>
        /// <param name="o_贴图2dy"></param>
        /// <returns></returns>
        public static Texture2D S_图片灰度化(Texture2D o_贴图2dy)
        {
            float o_面积 = 0;
            Color o_颜色;
            Texture2D o_灰度图 = new Texture2D(o_贴图2dy.width, o_贴图2dy.height);
            for (int i = 0; i < o_贴图2dy.height; i++)
            {

                for (int j = 0; j < o_贴图2dy.width; j++)
                {

                    o_颜色 = o_贴图2dy.GetPixel(j, i);
                    // Takes the unweighted mean of red, green and blue and keeps alpha, so (1,
                    // 0.5, 0) becomes 0.5 on all three channels.
                    o_面积 = (o_颜色.r + o_颜色.g + o_颜色.b) / 3;
                    o_颜色 = new Color(o_面积, o_面积, o_面积, o_颜色.a);
                    o_灰度图.SetPixel(j, i, o_颜色);

                }
            }
            o_灰度图.Apply();
            return o_灰度图;
        }


        public static Color S_变色(float ff)
        {
            // Each channel is the sine of the phase modulo π, with offsets of 2π/3 and 4π/3, so ff
            // = 0 gives (0, 0.866, 0.866). A negative ff keeps its sign through %, which gives
            // negative channels.
            float r = Mathf.Sin((ff) % Mathf.PI);
            float g = Mathf.Sin((ff + Mathf.PI / 3f * 2) % Mathf.PI);
            float b = Mathf.Sin((ff + Mathf.PI / 3f * 4) % Mathf.PI);

            return new Color(r, g, b, 1);
        }

        /// <summary>
        /// Texture2D 转Sprite
        /// </summary>
        /// <param name="tt"></param>
        /// <returns></returns>
        public static Sprite S_Texture2DToSprite(Texture tt)
        {
            // The cast throws InvalidCastException for a Texture that is not a Texture2D.
            return Sprite.Create((Texture2D)tt, new Rect(0, 0, tt.width, tt.height), tt.texelSize);
        }

        /// <summary>
        /// sprite  => 贴图2d
        /// </summary>
        /// <param name="sprite">Sprite  </param>
        /// <returns>贴图2d<returns>
        public static Texture2D S_SpriteToTexture2D(Sprite sprite)
        {
            // textureRect is the sprite's area inside its texture, which may be an atlas, so only
            // that block of pixels is copied.
            var rect = sprite.textureRect;
            var x = (int)rect.xMin;
            var y = (int)rect.yMin;
            var w = (int)rect.width;
            var h = (int)rect.height;
            var texture = new Texture2D(w, h, TextureFormat.RGBA32, false);
            texture.wrapMode = TextureWrapMode.Clamp;//边缘像素拉伸
            texture.filterMode = FilterMode.Point;//图片滤波模式-点状.放大缩小的时候像素点比较清晰
            texture.SetPixels(sprite.texture.GetPixels(x, y, w, h));
            texture.Apply();
            return texture;
        }
    }
}
