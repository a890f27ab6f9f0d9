// Stand-in for UnityEngine.Graphics, RenderSettings, ScreenCapture and UnityEngine.Rendering
// enums (engine stand-in; see README): the screen is a plain blank pixel buffer of Screen size;
// Blit copies pixels, screenshots write a real PNG of that buffer; Render is the frame's render step.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            Color32[] dst = dest != null ? dest.Pixels : ScreenCapture.ScreenPixels;
            int dw = dest != null ? dest.width : Screen.width, dh = dst.Length / Mathf.Max(dw, 1);
            Color32[] src = source.Pixels;
            for (int y = 0; y < dh; y++)
            {
                for (int x = 0; x < dw; x++)
                {
                    dst[y * dw + x] = src[(y * source.height / dh) * source.width + x * source.width / dw];
                }
            }
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Blit(source, dest);
        }

        // Unity's rendering after LateUpdate (Host calls this each frame): trails take the positions
        // of their objects, and each camera's behaviours get OnRenderImage(source, destination)
        // with the camera's image (blank, of its size) and its target (null: the screen).
        internal static void Render()
        {
            foreach (TrailRenderer trail in Object.FindObjectsOfType<TrailRenderer>())
            {
                if (trail.enabled)
                {
                    trail.Sample();
                }
            }
            Type[] args = { typeof(RenderTexture), typeof(RenderTexture) };
            foreach (Camera cam in Camera.allCameras)
            {
                foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = b.isActiveAndEnabled ? b.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null) : null;
                    try
                    {
                        m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, new object[] { new RenderTexture(cam.pixelWidth, cam.pixelHeight, 24), cam.targetTexture }, null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, b);
                    }
                }
            }
        }

        // Clears the static state of the graphics stand-ins (Host.Reset calls this between runs).
        internal static void ResetState()
        {
            RenderTexture.active = null;
            RenderSettings.skybox = null;
            GUI.pressedButtons.Clear();
            GUI.skin = new GUISkin();
            ScreenCapture.ResetScreen();
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class ScreenCapture
    {
        static Color32[] screen;

        internal static Color32[] ScreenPixels
        {
            get
            {
                if (screen == null || screen.Length != Screen.width * Screen.height)
                {
                    screen = ImageCodec.Blank(Screen.width * Screen.height);
                }
                return screen;
            }
        }

        internal static void ResetScreen()
        {
            screen = null;
        }

        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            File.WriteAllBytes(filename, ImageCodec.EncodePng(ScreenPixels, Screen.width, Screen.height, false));
        }

        public static Texture2D CaptureScreenshotAsTexture()
        {
            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.SetPixels32(ScreenPixels);
            return tex;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero,
        One,
        DstColor,
        SrcColor,
        OneMinusDstColor,
        SrcAlpha,
        OneMinusSrcColor,
        DstAlpha,
        OneMinusDstAlpha,
        SrcAlphaSaturate,
        OneMinusSrcAlpha,
    }

    public enum BlendOp
    {
        Add,
        Subtract,
        ReverseSubtract,
        Min,
        Max,
    }
}
