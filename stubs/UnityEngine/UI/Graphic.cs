// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (engine stand-in; see README).
// SetVerticesDirty queues the graphic; at the next rebuild (next frame) OnPopulateMesh fills a
// VertexHelper and every IMeshModifier on the object changes it, in component order.
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        protected static Texture2D s_WhiteTexture;
        private static Material s_DefaultUI;
        private static readonly VertexHelper s_VertexHelper = new VertexHelper();

        [SerializeField]
        protected Material m_Material;

        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        private bool m_VertsDirty;
        private bool m_MaterialDirty;
        private UnityAction m_OnDirtyVertsCallback;
        private Coroutine m_ColorTween;

        protected Graphic()
        {
            if (s_WhiteTexture == null)
            {
                s_WhiteTexture = Texture2D.whiteTexture;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (!m_Color.Equals(value))
                {
                    m_Color = value;
                    SetVerticesDirty();
                }
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material != value)
                {
                    m_Material = value;
                    SetMaterialDirty();
                }
            }
        }

        public virtual Texture mainTexture
        {
            get { return s_WhiteTexture; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public Canvas canvas
        {
            get { return Canvas.Of(transform); }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (IsActive())
            {
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            }
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
            {
                return;
            }
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
            if (m_OnDirtyVertsCallback != null)
            {
                m_OnDirtyVertsCallback();
            }
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
            {
                return;
            }
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public void RegisterDirtyVerticesCallback(UnityAction action)
        {
            m_OnDirtyVertsCallback += action;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        /// <summary>
        /// Leaves what the CanvasRenderer shows in place, unlike UnityEngine.UI, whose OnDisable
        /// also clears the CanvasRenderer.
        /// </summary>
        protected override void OnDisable()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        /// <summary>
        /// Marks only the vertices dirty, unlike UnityEngine.UI, which also marks the layout dirty
        /// unless a layout rebuild is running.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy)
            {
                SetVerticesDirty();
            }
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetAllDirty();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender)
            {
                return;
            }
            if (m_VertsDirty)
            {
                m_VertsDirty = false;
                UpdateGeometry();
            }
            if (m_MaterialDirty)
            {
                m_MaterialDirty = false;
                UpdateMaterial();
            }
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        /// <summary>
        /// Hands material over as it is, unlike UnityEngine.UI, which first passes it through the
        /// IMaterialModifier components on the object.
        /// </summary>
        protected virtual void UpdateMaterial()
        {
            if (IsActive())
            {
                canvasRenderer.SetMaterial(material, mainTexture);
            }
        }

        /// <summary>
        /// The finished VertexHelper is never written to a mesh or handed to the CanvasRenderer,
        /// unlike UnityEngine.UI, which fills a mesh from it and sets that mesh on the renderer.
        /// </summary>
        protected virtual void UpdateGeometry()
        {
            s_VertexHelper.Clear();
            if (rectTransform != null && rectTransform.rect.width >= 0 && rectTransform.rect.height >= 0)
            {
                OnPopulateMesh(s_VertexHelper);
            }
            foreach (Component c in GetComponents<Component>())
            {
                if (c is IMeshModifier modifier)
                {
                    modifier.ModifyMesh(s_VertexHelper);
                }
            }
        }

        // A quad over the rect in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // Tweens the CanvasRenderer colour (not the graphic's own colour) over duration seconds;
        // at once when duration is 0 or the object is inactive.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFade(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFade(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        private void CrossFade(Color target, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            CanvasRenderer cr = canvasRenderer;
            Color from = cr.GetColor();
            if (!useRGB)
            {
                target = new Color(from.r, from.g, from.b, target.a);
            }
            if (!useAlpha)
            {
                target.a = from.a;
            }
            if (m_ColorTween != null)
            {
                StopCoroutine(m_ColorTween);
                m_ColorTween = null;
            }
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                cr.SetColor(target);
                return;
            }
            m_ColorTween = StartCoroutine(Fade(cr, from, target, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(CanvasRenderer cr, Color from, Color to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0f; t < duration; )
            {
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                cr.SetColor(Color.Lerp(from, to, Mathf.Clamp01(t / duration)));
                yield return null;
            }
            m_ColorTween = null;
        }
    }

    /// <summary>
    /// Adds nothing to Graphic in this stub, unlike UnityEngine.UI, where MaskableGraphic takes
    /// part in stencil masking and RectMask2D clipping.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
