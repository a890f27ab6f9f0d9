// Stand-in for UnityEngine.RectTransform (engine stand-in; see README): plain layout maths. The
// rect follows from the parent RectTransform's rect and the anchors, sizeDelta and pivot; the local
// position is the anchor reference point plus anchoredPosition (no parent rect: reference 0,0).
// Size changes send OnRectTransformDimensionsChange to the object and its children.

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3,
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1,
        }

        Vector2 aMin = new Vector2(0.5f, 0.5f);
        Vector2 aMax = new Vector2(0.5f, 0.5f);
        Vector2 anchored;
        Vector2 delta = new Vector2(100f, 100f);
        Vector2 piv = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return aMin; }
            set { Set(ref aMin, value); }
        }

        public Vector2 anchorMax
        {
            get { return aMax; }
            set { Set(ref aMax, value); }
        }

        public Vector2 sizeDelta
        {
            get { return delta; }
            set { Set(ref delta, value); }
        }

        public Vector2 pivot
        {
            get { return piv; }
            set { piv = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return anchored; }
            set { anchored = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchored.x, anchored.y, lpos.z); }
            set
            {
                anchored = new Vector2(value.x, value.y);
                lpos.z = value.z;
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector3(r.x + anchored.x, r.y + anchored.y, lpos.z);
            }
            set
            {
                Vector2 r = AnchorReference();
                anchored = new Vector2(value.x - r.x, value.y - r.y);
                lpos.z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchored - Mul(delta, piv); }
            set
            {
                Vector2 offset = value - offsetMin;
                anchored += Mul(offset, Vector2.one - piv);
                sizeDelta = delta - offset;
            }
        }

        public Vector2 offsetMax
        {
            get { return anchored + Mul(delta, Vector2.one - piv); }
            set
            {
                Vector2 offset = value - offsetMax;
                anchored += Mul(offset, piv);
                sizeDelta = delta + offset;
            }
        }

        static Vector2 Mul(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        Vector2 ParentSize()
        {
            return parent is RectTransform p ? p.rect.size : Vector2.zero;
        }

        Vector2 Size()
        {
            return Mul(ParentSize(), aMax - aMin) + delta;
        }

        Vector2 AnchorReference()
        {
            if (!(parent is RectTransform p))
            {
                return Vector2.zero;
            }
            Rect pr = p.rect;
            Vector2 a = aMin + Mul(aMax - aMin, piv);
            return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            // A null array or one with fewer than four elements throws here, also when reached
            // from GetWorldCorners, while Unity logs an error and returns without writing
            // anything.
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 d = delta;
            d[i] = size - ParentSize()[i] * (aMax[i] - aMin[i]);
            sizeDelta = d;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1f : 0f;
            Vector2 min = aMin, max = aMax, pos = anchored, d = delta;
            min[i] = a;
            max[i] = a;
            d[i] = size;
            pos[i] = end ? -inset - size * (1f - piv[i]) : inset + size * piv[i];
            aMin = min;
            aMax = max;
            anchored = pos;
            sizeDelta = d;
        }

        void Set(ref Vector2 field, Vector2 value)
        {
            if (field != value)
            {
                field = value;
                DimensionsChanged(this);
            }
        }

        static void DimensionsChanged(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled)
                {
                    Host.Send(b, "OnRectTransformDimensionsChange", null);
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                DimensionsChanged(child);
            }
        }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r)
            {
                aMin = r.aMin;
                aMax = r.aMax;
                anchored = r.anchored;
                delta = r.delta;
                piv = r.piv;
            }
        }
    }
}
