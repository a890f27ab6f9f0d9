// Stand-in for UnityEngine.UI.IMeshModifier, BaseMeshEffect, Shadow and Outline (engine stand-in; see README).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only the VertexHelper overload is declared here, while Unity's interface also declares an
    /// obsolete ModifyMesh(Mesh).
    /// </summary>
    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    // Redraws its Graphic when enabled or disabled.
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        /// <summary>
        /// Looks up the Graphic on every call, while Unity's BaseMeshEffect caches the component
        /// after the first lookup.
        /// </summary>
        protected Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Redraw();
        }

        protected override void OnDisable()
        {
            Redraw();
            base.OnDisable();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            Redraw();
        }

        internal void Redraw()
        {
            Graphic g = graphic;
            if (g != null)
            {
                g.SetVerticesDirty();
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Draws the triangles once more, offset by effectDistance in effectColor, beneath the original.
    public class Shadow : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        /// <summary>
        /// Unity also exposes this as the useGraphicAlpha property; this stub has no public
        /// accessor for it.
        /// </summary>
        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                Redraw();
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                m_EffectDistance = new Vector2(Mathf.Clamp(value.x, -600f, 600f), Mathf.Clamp(value.y, -600f, 600f));
                Redraw();
            }
        }

        // Shadow copies of stream[start..end) (the copies keep their place, so they draw first) and
        // the originals appended after the stream.
        protected void ApplyShadow(List<UIVertex> stream, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex original = stream[i];
                stream.Add(original);
                UIVertex shadow = original;
                shadow.position = original.position + new Vector3(x, y, 0f);
                Color32 c = m_EffectColor;
                if (m_UseGraphicAlpha)
                {
                    c.a = (byte)(c.a * original.color.a / 255);
                }
                shadow.color = c;
                stream[i] = shadow;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            ApplyShadow(stream, 0, stream.Count, m_EffectDistance.x, m_EffectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(stream);
        }
    }

    // Four shadows, one towards each diagonal.
    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            float x = effectDistance.x;
            float y = effectDistance.y;
            int start = 0;
            foreach (Vector2 d in new[] { new Vector2(x, y), new Vector2(x, -y), new Vector2(-x, y), new Vector2(-x, -y) })
            {
                int end = stream.Count;
                ApplyShadow(stream, start, end, d.x, d.y);
                start = end;
            }
            vh.Clear();
            vh.AddUIVertexTriangleStream(stream);
        }
    }
}
