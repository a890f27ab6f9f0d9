// Stand-in for UnityEngine.UI.Image and RawImage (engine stand-in; see README): they keep their sprite
// or texture and draw the quad of their rect.
namespace UnityEngine.UI
{
    /// <summary>
    /// type, fillAmount and sprite only mark the graphic dirty, and the mesh stays Graphic's plain
    /// quad, unlike UnityEngine.UI, where Sliced, Tiled and Filled images build other meshes.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private Type m_Type = Type.Simple;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite != value)
                {
                    m_Sprite = value;
                    SetAllDirty();
                }
            }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type != value)
                {
                    m_Type = value;
                    SetVerticesDirty();
                }
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                value = Mathf.Clamp01(value);
                if (m_FillAmount != value)
                {
                    m_FillAmount = value;
                    SetVerticesDirty();
                }
            }
        }

        public override Texture mainTexture
        {
            get { return m_Sprite != null ? m_Sprite.texture : s_WhiteTexture; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture != value)
                {
                    m_Texture = value;
                    SetVerticesDirty();
                    SetMaterialDirty();
                }
            }
        }

        public override Texture mainTexture
        {
            get { return m_Texture != null ? m_Texture : s_WhiteTexture; }
        }
    }
}
