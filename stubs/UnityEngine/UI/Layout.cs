// Stand-in for the UnityEngine.UI layout system: ILayoutElement, ILayoutController,
// ILayoutSelfController, ILayoutGroup, LayoutElement, LayoutUtility, LayoutRebuilder,
// ContentSizeFitter, LayoutGroup and GridLayoutGroup (engine stand-in; see README).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController
    {
    }

    public interface ILayoutSelfController : ILayoutController
    {
    }

    // Overrides the sizes of the other layout elements on its object (values below 0 are unset).
    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        [SerializeField]
        private float m_MinWidth = -1;

        [SerializeField]
        private float m_MinHeight = -1;

        [SerializeField]
        private float m_PreferredWidth = -1;

        [SerializeField]
        private float m_PreferredHeight = -1;

        [SerializeField]
        private float m_FlexibleWidth = -1;

        [SerializeField]
        private float m_FlexibleHeight = -1;

        [SerializeField]
        private int m_LayoutPriority = 1;

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth
        {
            get { return m_MinWidth; }
            set { Set(ref m_MinWidth, value); }
        }

        public virtual float minHeight
        {
            get { return m_MinHeight; }
            set { Set(ref m_MinHeight, value); }
        }

        public virtual float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { Set(ref m_PreferredWidth, value); }
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { Set(ref m_PreferredHeight, value); }
        }

        public virtual float flexibleWidth
        {
            get { return m_FlexibleWidth; }
            set { Set(ref m_FlexibleWidth, value); }
        }

        public virtual float flexibleHeight
        {
            get { return m_FlexibleHeight; }
            set { Set(ref m_FlexibleHeight, value); }
        }

        public virtual int layoutPriority
        {
            get { return m_LayoutPriority; }
            set
            {
                m_LayoutPriority = value;
                SetDirty();
            }
        }

        private void Set(ref float field, float value)
        {
            if (field != value)
            {
                field = value;
                SetDirty();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            SetDirty();
            base.OnDisable();
        }

        private void SetDirty()
        {
            if (IsActive())
            {
                LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
            }
        }
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect);
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);
        }

        public static float GetFlexibleSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect);
        }

        public static float GetMinWidth(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.minWidth, 0);
        }

        public static float GetPreferredWidth(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0), GetLayoutProperty(rect, e => e.preferredWidth, 0));
        }

        public static float GetFlexibleWidth(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.flexibleWidth, 0);
        }

        public static float GetMinHeight(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.minHeight, 0);
        }

        public static float GetPreferredHeight(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0), GetLayoutProperty(rect, e => e.preferredHeight, 0));
        }

        public static float GetFlexibleHeight(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.flexibleHeight, 0);
        }

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
        {
            ILayoutElement dummy;
            return GetLayoutProperty(rect, property, defaultValue, out dummy);
        }

        // Among the enabled layout elements on the object, the highest layoutPriority wins; within
        // it the largest value; values below 0 are ignored. defaultValue when none applies.
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null)
            {
                return 0;
            }
            float result = defaultValue;
            int bestPriority = int.MinValue;
            foreach (Component c in rect.GetComponents<Component>())
            {
                ILayoutElement e = c as ILayoutElement;
                if (e == null || (c is Behaviour b && !b.isActiveAndEnabled))
                {
                    continue;
                }
                int priority = e.layoutPriority;
                float value = property(e);
                if (priority < bestPriority || value < 0)
                {
                    continue;
                }
                if (priority > bestPriority)
                {
                    bestPriority = priority;
                    result = value;
                    source = e;
                }
                else if (value > result)
                {
                    result = value;
                    source = e;
                }
            }
            return result;
        }
    }

    // Rebuilds a layout root: layout inputs children first, then the controllers parents first,
    // horizontally then vertically.
    public class LayoutRebuilder : ICanvasElement
    {
        private readonly RectTransform m_ToRebuild;

        private LayoutRebuilder(RectTransform rect)
        {
            m_ToRebuild = rect;
        }

        public Transform transform
        {
            get { return m_ToRebuild; }
        }

        public bool IsDestroyed()
        {
            return m_ToRebuild == null;
        }

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing == CanvasUpdate.Layout)
            {
                ForceRebuildLayoutImmediate(m_ToRebuild);
            }
        }

        public void LayoutComplete()
        {
        }

        public void GraphicUpdateComplete()
        {
        }

        public override bool Equals(object obj)
        {
            return obj is LayoutRebuilder other && other.m_ToRebuild == m_ToRebuild;
        }

        public override int GetHashCode()
        {
            return m_ToRebuild != null ? m_ToRebuild.GetHashCode() : 0;
        }

        private static List<T> Active<T>(RectTransform rect) where T : class
        {
            var list = new List<T>();
            foreach (Component c in rect.GetComponents<Component>())
            {
                if (c is T t && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    list.Add(t);
                }
            }
            return list;
        }

        private static IEnumerable<RectTransform> ActiveChildren(RectTransform rect)
        {
            for (int i = 0; i < rect.childCount; i++)
            {
                RectTransform child = rect.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeInHierarchy)
                {
                    yield return child;
                }
            }
        }

        // Queues the outermost rect whose layout depends on rect for the next layout rebuild.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy)
            {
                return;
            }
            RectTransform root = rect;
            for (RectTransform parent = rect.parent as RectTransform; parent != null && Active<ILayoutGroup>(parent).Count > 0;
                parent = parent.parent as RectTransform)
            {
                root = parent;
            }
            // Queues the rect even when neither it nor any parent has an enabled layout
            // controller, unlike UnityEngine.UI, which then queues no rebuild at all.
            CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(root));
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
            {
                return;
            }
            Calculate(layoutRoot, e => e.CalculateLayoutInputHorizontal());
            Control(layoutRoot, c => c.SetLayoutHorizontal());
            Calculate(layoutRoot, e => e.CalculateLayoutInputVertical());
            Control(layoutRoot, c => c.SetLayoutVertical());
        }

        /// <summary>
        /// Descends into every active child at each depth, unlike UnityEngine.UI, which skips the
        /// sub-tree below a rect that has no enabled layout element and no layout group.
        /// </summary>
        private static void Calculate(RectTransform rect, Action<ILayoutElement> action)
        {
            foreach (RectTransform child in ActiveChildren(rect))
            {
                Calculate(child, action);
            }
            foreach (ILayoutElement e in Active<ILayoutElement>(rect))
            {
                action(e);
            }
        }

        /// <summary>
        /// Recurses into the children even when this rect has no enabled layout controller, unlike
        /// UnityEngine.UI, which stops there and leaves that sub-tree alone.
        /// </summary>
        private static void Control(RectTransform rect, Action<ILayoutController> action)
        {
            List<ILayoutController> controllers = Active<ILayoutController>(rect);
            foreach (ILayoutController c in controllers)
            {
                if (c is ILayoutSelfController)
                {
                    action(c);
                }
            }
            foreach (ILayoutController c in controllers)
            {
                if (!(c is ILayoutSelfController))
                {
                    action(c);
                }
            }
            foreach (RectTransform child in ActiveChildren(rect))
            {
                Control(child, action);
            }
        }

        // Resizes rect along an axis (keeping its anchors) and tells its UI components.
        internal static void SetSize(RectTransform rect, int axis, float size)
        {
            if (Mathf.Approximately(rect.rect.size[axis], size))
            {
                return;
            }
            rect.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }
    }

    // Sizes its own rect to its min or preferred size on the chosen axes.
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        [SerializeField]
        protected FitMode m_HorizontalFit = FitMode.Unconstrained;

        [SerializeField]
        protected FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set
            {
                if (m_HorizontalFit != value)
                {
                    m_HorizontalFit = value;
                    SetDirty();
                }
            }
        }

        public FitMode verticalFit
        {
            get { return m_VerticalFit; }
            set
            {
                if (m_VerticalFit != value)
                {
                    m_VerticalFit = value;
                    SetDirty();
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            SetDirty();
        }

        private void Fit(int axis)
        {
            FitMode fit = axis == 0 ? m_HorizontalFit : m_VerticalFit;
            RectTransform rect = GetComponent<RectTransform>();
            if (fit == FitMode.MinSize)
            {
                LayoutRebuilder.SetSize(rect, axis, LayoutUtility.GetMinSize(rect, axis));
            }
            else if (fit == FitMode.PreferredSize)
            {
                LayoutRebuilder.SetSize(rect, axis, LayoutUtility.GetPreferredSize(rect, axis));
            }
        }

        public virtual void SetLayoutHorizontal()
        {
            Fit(0);
        }

        public virtual void SetLayoutVertical()
        {
            Fit(1);
        }

        protected void SetDirty()
        {
            if (IsActive())
            {
                LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
            }
        }
    }

    // Base of the layout groups: a layout element sized by its active children that places them.
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        private Vector2 m_Min;
        private Vector2 m_Preferred;

        protected RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>
        /// Keeps every active RectTransform child, because this stub has no ignoreLayout, whereas
        /// UnityEngine.UI leaves out children whose layout elements are set to ignore layout.
        /// </summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                RectTransform rect = rectTransform;
                for (int i = 0; i < rect.childCount; i++)
                {
                    RectTransform child = rect.GetChild(i) as RectTransform;
                    if (child != null && child.gameObject.activeInHierarchy)
                    {
                        list.Add(child);
                    }
                }
                return list;
            }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        public virtual float minWidth { get { return m_Min.x; } }
        public virtual float preferredWidth { get { return m_Preferred.x; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return m_Min.y; } }
        public virtual float preferredHeight { get { return m_Preferred.y; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        /// <summary>
        /// totalFlexible is ignored, so flexibleWidth and flexibleHeight stay -1, unlike
        /// UnityEngine.UI, where the group reports the flexible size passed in here.
        /// </summary>
        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_Min[axis] = totalMin;
            m_Preferred[axis] = totalPreferred;
        }

        // Puts child at pos (from the top-left corner of this rect) with the given size on axis.
        protected void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            if (child == null)
            {
                return;
            }
            Vector2 anchor = axis == 0 ? new Vector2(0f, child.anchorMin.y) : new Vector2(child.anchorMin.x, 1f);
            child.anchorMin = anchor;
            child.anchorMax = anchor;
            Vector2 sizeDelta = child.sizeDelta;
            sizeDelta[axis] = size;
            child.sizeDelta = sizeDelta;
            Vector2 p = child.anchoredPosition;
            p[axis] = axis == 0 ? pos + size * child.pivot.x : -pos - size * (1f - child.pivot.y);
            child.anchoredPosition = p;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        /// <summary>
        /// Dirties on every size change, unlike UnityEngine.UI, which does so only for a root
        /// layout group; adding or removing children also marks nothing here, while UnityEngine.UI
        /// marks the layout from OnTransformChildrenChanged.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            SetDirty();
        }

        protected void SetDirty()
        {
            if (IsActive())
            {
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            }
        }
    }

    // Cells of cellSize, spacing apart, filled row by row from the upper left.
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100, 100);

        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;

        [SerializeField]
        protected Constraint m_Constraint = Constraint.Flexible;

        [SerializeField]
        protected int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set
            {
                m_CellSize = value;
                SetDirty();
            }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set
            {
                m_Spacing = value;
                SetDirty();
            }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set
            {
                m_Constraint = value;
                SetDirty();
            }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set
            {
                m_ConstraintCount = Mathf.Max(1, value);
                SetDirty();
            }
        }

        private float Span(int cells, int axis)
        {
            return cells <= 0 ? 0f : cells * m_CellSize[axis] + (cells - 1) * m_Spacing[axis];
        }

        // Columns that fit the current width (Flexible), or follow from the constraint.
        private int Columns(int count)
        {
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                return m_ConstraintCount;
            }
            if (m_Constraint == Constraint.FixedRowCount)
            {
                return Mathf.CeilToInt(count / (float)m_ConstraintCount - 0.001f);
            }
            float width = rectTransform.rect.size.x;
            return Mathf.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
        }

        public override void CalculateLayoutInputHorizontal()
        {
            int count = rectChildren.Count;
            int min = 1;
            int preferred = Mathf.CeilToInt(Mathf.Sqrt(count));
            if (m_Constraint != Constraint.Flexible)
            {
                min = preferred = Columns(count);
            }
            SetLayoutInputForAxis(Span(min, 0), Span(preferred, 0), -1, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int count = rectChildren.Count;
            int rows = m_Constraint == Constraint.FixedRowCount ? m_ConstraintCount
                : Mathf.CeilToInt(count / (float)Columns(count) - 0.001f);
            float height = Span(rows, 1);
            SetLayoutInputForAxis(height, height, -1, 1);
        }

        public override void SetLayoutHorizontal()
        {
            Place(0);
        }

        public override void SetLayoutVertical()
        {
            Place(1);
        }

        /// <summary>
        /// Cells always start at the upper left with no padding or alignment offset, unlike
        /// UnityEngine.UI, where padding, childAlignment, startCorner and startAxis shift and order
        /// the cells.
        /// </summary>
        private void Place(int axis)
        {
            List<RectTransform> children = rectChildren;
            int columns = Mathf.Max(1, Columns(children.Count));
            for (int i = 0; i < children.Count; i++)
            {
                int cell = axis == 0 ? i % columns : i / columns;
                SetChildAlongAxis(children[i], axis, cell * (m_CellSize[axis] + m_Spacing[axis]), m_CellSize[axis]);
            }
        }
    }
}
