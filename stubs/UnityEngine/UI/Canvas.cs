// Stand-in for UnityEngine.Canvas, RenderMode, CanvasGroup, CanvasRenderer, UISystemProfilerApi and
// UnityEngine.UI.CanvasScaler / GraphicRaycaster (engine stand-in; see README).
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;

        // The nearest enabled canvas on t or its ancestors.
        internal static Canvas Of(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.enabled)
                {
                    return c;
                }
            }
            return null;
        }

        public bool isRootCanvas
        {
            get { return Of(transform.parent) == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Canvas up = Of(transform.parent); up != null; up = Of(up.transform.parent))
                {
                    c = up;
                }
                return c;
            }
        }

        // The canvas whose sortingOrder orders this one: the nearest overriding one, else the root.
        internal Canvas sortingCanvas
        {
            get
            {
                Canvas c = this;
                while (!c.overrideSorting && !c.isRootCanvas)
                {
                    c = Of(c.transform.parent);
                }
                return c;
            }
        }

        // For a root canvas: the camera that maps it to the screen (null = overlay, screen = world xy).
        internal Camera eventCamera
        {
            get
            {
                if (renderMode == RenderMode.ScreenSpaceOverlay || (renderMode == RenderMode.ScreenSpaceCamera && worldCamera == null))
                {
                    return null;
                }
                return worldCamera != null ? worldCamera : Camera.main;
            }
        }

        // Screen-space root canvases cover the screen: overlay ones at screen coordinates, camera ones
        // planeDistance in front of their camera; their size is the screen size over scaleFactor.
        internal static void PlaceRootCanvases()
        {
            foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
            {
                if (c.isActiveAndEnabled && c.isRootCanvas && c.renderMode != RenderMode.WorldSpace)
                {
                    c.Place();
                }
            }
        }

        private void Place()
        {
            RectTransform rt = GetComponent<RectTransform>();
            if (rt == null)
            {
                return;
            }
            CanvasScaler scaler = GetComponent<CanvasScaler>();
            if (scaler != null && scaler.isActiveAndEnabled)
            {
                scaleFactor = scaler.ComputeScaleFactor();
            }
            float s = scaleFactor;
            Vector2 size = new Vector2(Screen.width / s, Screen.height / s);
            Camera cam = eventCamera;
            if (cam == null)
            {
                rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = new Vector3(s, s, s);
            }
            else
            {
                Transform ct = cam.transform;
                float worldHeight = cam.orthographic ? 2f * cam.orthographicSize
                    : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float scale = worldHeight / Screen.height * s;
                rt.position = ct.position + ct.forward * planeDistance;
                rt.rotation = ct.rotation;
                rt.localScale = new Vector3(scale, scale, scale);
            }
            if (rt.sizeDelta != size)
            {
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.zero;
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.sizeDelta = size;
            }
        }
    }

    /// <summary>
    /// This stub keeps only alpha, while Unity's CanvasGroup also has interactable, blocksRaycasts
    /// and ignoreParentGroups.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    // Keeps what the Graphic hands to it for drawing.
    public sealed class CanvasRenderer : Component
    {
        /// <summary>
        /// Color, material, texture and mesh are only stored in this stub and nothing is drawn,
        /// whereas Unity's CanvasRenderer submits them for rendering.
        /// </summary>
        private Color m_Color = Color.white;
        private Material m_Material;
        private Texture m_Texture;
        private Mesh m_Mesh;

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetMaterial(Material material, Texture texture)
        {
            m_Material = material;
            m_Texture = texture;
        }

        public Material GetMaterial()
        {
            return m_Material;
        }

        // The mesh a script hands over for drawing; kept so that it can be read back.
        public void SetMesh(Mesh mesh)
        {
            m_Mesh = mesh;
        }

        public Mesh GetMesh()
        {
            return m_Mesh;
        }
    }

    public static class UISystemProfilerApi
    {
        // Profiler marker: there is no profiler here.
        public static void AddMarker(string name, Object obj)
        {
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        [field: SerializeField]
        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;

        [field: SerializeField]
        public float scaleFactor { get; set; } = 1f;

        [field: SerializeField]
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);

        [field: SerializeField]
        public float matchWidthOrHeight { get; set; }

        // ScaleWithScreenSize blends the width and height ratios in log2 space by matchWidthOrHeight.
        internal float ComputeScaleFactor()
        {
            // ConstantPhysicalSize gives a fixed 1 in this stub, unlike Unity, which derives the
            // factor from Screen.dpi and the chosen physical unit; ScaleWithScreenSize here always
            // uses the match-width-or-height blend, whereas Unity also offers the Expand and
            // Shrink screen match modes.
            if (uiScaleMode != ScaleMode.ScaleWithScreenSize)
            {
                return uiScaleMode == ScaleMode.ConstantPixelSize ? scaleFactor : 1f;
            }
            double w = System.Math.Log(Screen.width / referenceResolution.x, 2);
            double h = System.Math.Log(Screen.height / referenceResolution.y, 2);
            return (float)System.Math.Pow(2, w + (h - w) * matchWidthOrHeight);
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's GraphicRaycaster, which casts against its own canvas's
    /// graphics and has ignoreReversedGraphics and blockingObjects; here the hits come from
    /// CanvasUpdateRegistry.RaycastGraphics instead.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
