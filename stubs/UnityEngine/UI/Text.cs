// Stand-in for UnityEngine.UI.Text (engine stand-in; see README): the string and font settings, the
// mesh and the preferred size come from the engine TextGenerator.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField]
        protected string m_Text = string.Empty;

        [SerializeField]
        private Font m_Font;

        [SerializeField]
        private int m_FontSize = 14;

        [SerializeField]
        private FontStyle m_FontStyle = FontStyle.Normal;

        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        [SerializeField]
        private bool m_BestFit;

        [SerializeField]
        private int m_MinSize = 10;

        [SerializeField]
        private int m_MaxSize = 40;

        [SerializeField]
        private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

        [SerializeField]
        private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        private TextGenerator m_TextCache;
        private TextGenerator m_TextCacheForLayout;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public Font font
        {
            get { return m_Font; }
            set { Set(ref m_Font, value); }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { Set(ref m_FontSize, value); }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { Set(ref m_FontStyle, value); }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { Set(ref m_Alignment, value); }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { Set(ref m_BestFit, value); }
        }

        public int resizeTextMinSize
        {
            get { return m_MinSize; }
            set { Set(ref m_MinSize, value); }
        }

        public int resizeTextMaxSize
        {
            get { return m_MaxSize; }
            set { Set(ref m_MaxSize, value); }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { Set(ref m_HorizontalOverflow, value); }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { Set(ref m_VerticalOverflow, value); }
        }

        private void Set<T>(ref T field, T value)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        public TextGenerator cachedTextGeneratorForLayout
        {
            get { return m_TextCacheForLayout ?? (m_TextCacheForLayout = new TextGenerator()); }
        }

        // Canvas pixels per UI unit: the canvas scale factor.
        public float pixelsPerUnit
        {
            // Unity uses the font's own size over fontSize for a non-dynamic font; this stub takes
            // the scale factor for any font.
            get
            {
                Canvas c = canvas;
                return c != null ? c.scaleFactor : 1f;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            var settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            settings.font = m_Font;
            settings.fontSize = m_FontSize;
            settings.fontStyle = m_FontStyle;
            settings.color = color;
            // Line spacing and rich text are fixed here, while Unity's Text reads them from its
            // lineSpacing and supportRichText properties.
            settings.lineSpacing = 1f;
            settings.richText = true;
            settings.scaleFactor = pixelsPerUnit;
            settings.textAnchor = m_Alignment;
            settings.resizeTextForBestFit = m_BestFit;
            settings.resizeTextMinSize = m_MinSize;
            settings.resizeTextMaxSize = m_MaxSize;
            settings.updateBounds = false;
            settings.horizontalOverflow = m_HorizontalOverflow;
            settings.verticalOverflow = m_VerticalOverflow;
            settings.generateOutOfBounds = true;
            settings.pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f);
            return settings;
        }

        // The generator's quads (four vertices each) scaled from canvas pixels to UI units.
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Unity also returns early when there is no font and shifts every quad by a
            // pixel-snapping offset taken from the first vertex; this stub does neither.
            toFill.Clear();
            TextGenerationSettings settings = GetGenerationSettings(rectTransform.rect.size);
            cachedTextGenerator.PopulateWithErrors(m_Text, settings, gameObject);
            IList<UIVertex> verts = cachedTextGenerator.verts;
            float unitsPerPixel = 1f / pixelsPerUnit;
            var quad = new UIVertex[4];
            for (int i = 0; i + 3 < verts.Count; i += 4)
            {
                for (int k = 0; k < 4; k++)
                {
                    quad[k] = verts[i + k];
                    quad[k].position *= unitsPerPixel;
                }
                toFill.AddUIVertexQuad(quad);
            }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth
        {
            get { return 0f; }
        }

        public virtual float preferredWidth
        {
            get
            {
                TextGenerationSettings settings = GetGenerationSettings(Vector2.zero);
                return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, settings) / pixelsPerUnit;
            }
        }

        public virtual float flexibleWidth
        {
            get { return -1f; }
        }

        public virtual float minHeight
        {
            get { return 0f; }
        }

        // Measured at the rect's current width.
        public virtual float preferredHeight
        {
            get
            {
                // Unity measures at the width of the pixel-adjusted rect, not the raw rect width.
                TextGenerationSettings settings = GetGenerationSettings(new Vector2(rectTransform.rect.size.x, 0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
            }
        }

        public virtual float flexibleHeight
        {
            get { return -1f; }
        }

        public virtual int layoutPriority
        {
            get { return 0; }
        }
    }
}
