// Stand-in for UnityEngine.TextGenerator, TextGenerationSettings, the text enums and the UI
// vertex/char/line records (engine stand-in; see README): lays text out with the fixed advances
// of Font (half the size for ASCII, the full size otherwise), a line height of size * lineSpacing,
// word wrapping by width, anchoring in the extents, and one quad (4 vertices) per character
// (line breaks and rich-text tags included, as zero-width quads); a <quad size=S width=W /> tag
// is one box S * W wide (at the tag's first character).
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow,
    }

    public enum VerticalWrapMode
    {
        Truncate,
        Overflow,
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
        public Vector4 uv2;
        public Vector4 uv3;

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero,
            normal = Vector3.back,
            tangent = new Vector4(1f, 0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255),
        };
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        /// <summary>
        /// fontStyle, alignByGeometry, updateBounds and generateOutOfBounds are read nowhere in
        /// this generator. Bold or italic text therefore takes the same widths, and alignByGeometry
        /// has no effect, whereas Unity acts on each of these settings.
        /// </summary>
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    public sealed class TextGenerator
    {
        static readonly string[] richTags = { "b", "i", "color", "size", "quad" };
        readonly List<UIVertex> vertList = new List<UIVertex>();
        readonly List<UICharInfo> charList = new List<UICharInfo>();
        readonly List<UILineInfo> lineList = new List<UILineInfo>();

        public TextGenerator()
        {
        }

        /// <summary>
        /// initialCapacity is ignored. Unity uses it to size its buffers ahead of generation, which
        /// affects only allocation, not the result.
        /// </summary>
        public TextGenerator(int initialCapacity)
        {
        }

        public IList<UIVertex> verts
        {
            get { return vertList; }
        }

        public IList<UICharInfo> characters
        {
            get { return charList; }
        }

        public IList<UILineInfo> lines
        {
            get { return lineList; }
        }

        public Rect rectExtents { get; private set; }

        public int vertexCount
        {
            get { return vertList.Count; }
        }

        public int characterCount
        {
            get { return charList.Count; }
        }

        public int characterCountVisible
        {
            get { return charList.Count; }
        }

        public int lineCount
        {
            get { return lineList.Count; }
        }

        public int fontSizeUsedForBestFit { get; private set; }

        public void Invalidate()
        {
            vertList.Clear();
            charList.Clear();
            lineList.Clear();
            rectExtents = default;
        }

        public void GetCharacters(List<UICharInfo> characters)
        {
            characters.Clear();
            characters.AddRange(charList);
        }

        public void GetLines(List<UILineInfo> lines)
        {
            lines.Clear();
            lines.AddRange(lineList);
        }

        public void GetVertices(List<UIVertex> vertices)
        {
            vertices.Clear();
            vertices.AddRange(vertList);
        }

        public UIVertex[] GetVerticesArray()
        {
            return vertList.ToArray();
        }

        public UICharInfo[] GetCharactersArray()
        {
            return charList.ToArray();
        }

        public UILineInfo[] GetLinesArray()
        {
            return lineList.ToArray();
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            Populate(str, settings);
            return rectExtents.width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            Populate(str, settings);
            return rectExtents.height;
        }

        /// <summary>
        /// context is ignored and nothing is logged. Unity's PopulateWithErrors logs its warnings,
        /// such as size or style overrides on a non-dynamic font, against context.
        /// </summary>
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context)
        {
            return Populate(str, settings);
        }

        // Lays out at fontSize * scaleFactor in extents * scaleFactor, as Unity does: vertices,
        // rectExtents and preferred sizes come out in those (canvas pixel) units.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            str = str ?? "";
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            int size = settings.fontSize > 0 || settings.font == null ? settings.fontSize : settings.font.fontSize;
            // Best fit needs extents to fit into: preferred sizes (measured without) use fontSize.
            if (settings.resizeTextForBestFit && settings.generationExtents.x > 0f && settings.generationExtents.y > 0f)
            {
                size = settings.resizeTextMinSize;
                for (int s = settings.resizeTextMaxSize; s > settings.resizeTextMinSize; s--)
                {
                    if (Layout(str, settings, s * scale, scale))
                    {
                        size = s;
                        break;
                    }
                }
            }
            fontSizeUsedForBestFit = size;
            Layout(str, settings, size * scale, scale);
            return true;
        }

        // Width of each character: zero for line breaks and, with rich text, for the characters of
        // <b>, <i>, <color=..>, <size=..> tags and their closing tags; a <quad> tag's box is on its '<'.
        static float[] Widths(string str, bool richText, float size, float scale)
        {
            var w = new float[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                int end = richText && str[i] == '<' ? str.IndexOf('>', i) : -1;
                string tag = end > i ? str.Substring(i + 1, end - i - 1).TrimStart('/').Split('=', ' ')[0] : null;
                if (tag != null && System.Array.IndexOf(richTags, tag) >= 0)
                {
                    w[i] = tag == "quad" ? Attr(str.Substring(i, end - i), "size", size / scale) * Attr(str.Substring(i, end - i), "width", 1f) * scale : 0f;
                    i = end;
                    continue;
                }
                w[i] = str[i] == '\n' ? 0f : Font.Advance(str[i], size);
            }
            return w;
        }

        // The number a tag gives for name=, else value.
        static float Attr(string tag, string name, float value)
        {
            Match m = Regex.Match(tag, " " + name + @"=(\d*\.?\d+)");
            return m.Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : value;
        }

        // Lays the text out into the lists; returns whether it fits the extents (for best fit).
        bool Layout(string str, TextGenerationSettings s, float size, float scale)
        {
            Invalidate();
            float[] w = Widths(str, s.richText, size, scale);
            float maxW = s.generationExtents.x * scale, maxH = s.generationExtents.y * scale;
            bool wrap = s.horizontalOverflow == HorizontalWrapMode.Wrap && maxW > 0f;
            var starts = new List<int> { 0 };
            float x = 0f;
            int lastBreak = -1;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                int lineStart = starts[starts.Count - 1];
                if (c >= 128 && i > lineStart)
                {
                    lastBreak = i;
                }
                if (wrap && c != ' ' && c != '\n' && x + w[i] > maxW && i > lineStart)
                {
                    int at = lastBreak > lineStart ? lastBreak : i;
                    starts.Add(at);
                    x = 0f;
                    for (int j = at; j < i; j++)
                    {
                        x += w[j];
                    }
                }
                x += w[i];
                if (c == ' ' || c >= 128)
                {
                    lastBreak = i + 1;
                }
                if (c == '\n')
                {
                    starts.Add(i + 1);
                    x = 0f;
                }
            }
            float lineHeight = size * s.lineSpacing;
            int visible = starts.Count;
            if (s.verticalOverflow == VerticalWrapMode.Truncate && maxH > 0f)
            {
                visible = Mathf.Min(visible, (int)(maxH / Mathf.Max(lineHeight, 1e-6f) + 1e-4f));
            }
            float W = maxW, H = maxH;
            float left = -s.pivot.x * W, top = (1f - s.pivot.y) * H;
            int col = (int)s.textAnchor % 3, row = (int)s.textAnchor / 3;
            float blockH = visible * lineHeight;
            float y = row == 0 ? top : row == 1 ? top - (H - blockH) * 0.5f : top - H + blockH;
            float minX = float.MaxValue, maxX = float.MinValue, widest = 0f;
            var color = (Color32)s.color;
            for (int l = 0; l < visible; l++)
            {
                int start = starts[l], end = l + 1 < starts.Count ? starts[l + 1] : str.Length;
                int trimmed = end;
                while (trimmed > start && (str[trimmed - 1] == ' ' || str[trimmed - 1] == '\n'))
                {
                    trimmed--;
                }
                float lineW = 0f;
                for (int i = start; i < trimmed; i++)
                {
                    lineW += w[i];
                }
                widest = Mathf.Max(widest, lineW);
                float cx = col == 0 ? left : col == 1 ? left + (W - lineW) * 0.5f : left + W - lineW;
                minX = Mathf.Min(minX, cx);
                maxX = Mathf.Max(maxX, cx + lineW);
                lineList.Add(new UILineInfo { startCharIdx = start, height = (int)lineHeight, topY = y });
                for (int i = start; i < end; i++)
                {
                    charList.Add(new UICharInfo { cursorPos = new Vector2(cx, y), charWidth = w[i] });
                    Quad(cx, y, w[i], w[i] > 0f ? size : 0f, color);
                    cx += w[i];
                }
                y -= lineHeight;
            }
            rectExtents = visible == 0 ? new Rect(0f, 0f, 0f, 0f) : new Rect(minX, y, maxX - minX, blockH);
            return visible == starts.Count && (maxH <= 0f || blockH <= maxH + 1e-4f) && (maxW <= 0f || widest <= maxW + 1e-4f);
        }

        void Quad(float x, float top, float width, float height, Color32 color)
        {
            // Every vertex keeps simpleVert's zero uv0 because no glyph atlas exists. Unity's
            // generated vertices carry texture coordinates into the font texture.
            UIVertex v = UIVertex.simpleVert;
            v.color = color;
            v.position = new Vector3(x, top, 0f);
            vertList.Add(v);
            v.position = new Vector3(x + width, top, 0f);
            vertList.Add(v);
            v.position = new Vector3(x + width, top - height, 0f);
            vertList.Add(v);
            v.position = new Vector3(x, top - height, 0f);
            vertList.Add(v);
        }
    }
}
