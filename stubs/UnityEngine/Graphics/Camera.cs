// Stand-in for UnityEngine.Camera and CameraClearFlags (engine stand-in; see README): real
// projection maths from the camera's Transform, its settings and the Screen (or target texture)
// size; Render clears the target texture to the background colour (there is no scene to draw).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        float? fixedAspect;

        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public int cullingMask { get; set; } = -1;

        public float depth { get; set; }

        public RenderTexture targetTexture { get; set; }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Camera()
        {
            lock (cameras)
            {
                cameras.RemoveAll(c => c == null);
                cameras.Add(this);
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                lock (cameras)
                {
                    cameras.RemoveAll(c => c == null);
                    var live = cameras.FindAll(c => c.isActiveAndEnabled);
                    live.Sort((a, b) => a.depth.CompareTo(b.depth));
                    return live.ToArray();
                }
            }
        }

        public static Camera main
        {
            get { return System.Array.Find(allCameras, c => c.CompareTag("MainCamera")); }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                float x0 = Mathf.Clamp01(rect.xMin), y0 = Mathf.Clamp01(rect.yMin);
                return new Rect(x0 * w, y0 * h, (Mathf.Clamp01(rect.xMax) - x0) * w, (Mathf.Clamp01(rect.yMax) - y0) * h);
            }
        }

        public int pixelWidth
        {
            get { return (int)pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        public float aspect
        {
            get { return fixedAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            // Once set, the value is kept for good, since this stub has no ResetAspect, which in
            // Unity brings back the aspect computed from the screen or target size.
            set { fixedAspect = value; }
        }

        // Half width and height of the view plane at distance z along the camera's forward axis.
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(p.z);
            return new Vector3((p.x / half.x + 1f) * 0.5f, (p.y / half.y + 1f) * 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            var p = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        public void Render()
        {
            // With Skybox flags this fills with backgroundColor, where Unity would draw the
            // skybox. With Depth or Nothing the texture is left unchanged. With no target texture
            // nothing happens, where Unity renders to the screen.
            if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
            {
                System.Array.Fill(targetTexture.Pixels, (Color32)backgroundColor);
            }
        }
    }
}
