// Stand-in for UnityEngine.Font, FontStyle, CharacterInfo and TextMesh (engine stand-in; see
// README): no glyphs are rasterised; every font uses fixed advances, half the font size for
// ASCII characters and the full size for all others (wide characters).
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic,
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;

        public int advance { get; set; }

        public int glyphWidth { get; set; }

        public int glyphHeight { get; set; }
    }

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public int fontSize { get; private set; } = 14;

        internal static float Advance(char c, float size)
        {
            return c < 128 ? size * 0.5f : size;
        }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return new Font(fontname) { fontSize = size };
        }

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            int s = size > 0 ? size : fontSize;
            int adv = Mathf.RoundToInt(Advance(ch, s));
            info = new CharacterInfo { index = ch, size = size, style = style, advance = adv, glyphWidth = adv, glyphHeight = s };
            return true;
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Font font { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }
    }
}
