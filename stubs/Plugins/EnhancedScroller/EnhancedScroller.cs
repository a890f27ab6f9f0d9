// Stand-in for EnhancedUI.EnhancedScroller (EnhancedScroller, EnhancedScrollerCellView,
// IEnhancedScrollerDelegate; plug-in stand-in; see README). The delegate types live in src/EnhancedUI.
// The scroller sits beside a ScrollRect: it lays the cells out along the scroll axis by the sizes the
// delegate gives and keeps cell views only for the cells inside the viewport, recycling the others.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        [System.NonSerialized] public int cellIndex;
        [System.NonSerialized] public int dataIndex;
        [System.NonSerialized] public bool active;

        public virtual void RefreshCellView()
        {
        }
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal
        }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;
        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        public CellViewInstantiated cellViewInstantiated;
        public CellViewWillRecycleDelegate cellViewWillRecycle;
        public CellViewReused cellViewReused;
        public ScrollerScrolledDelegate scrollerScrolled;

        private readonly List<float> offsets = new List<float>();
        private readonly List<float> sizes = new List<float>();
        private readonly List<EnhancedScrollerCellView> activeViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
        private ScrollRect scrollRect;
        private float lastPosition = float.NaN;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public int NumberOfCells
        {
            get { return sizes.Count; }
        }

        private bool Vertical
        {
            get { return scrollDirection == ScrollDirectionEnum.Vertical; }
        }

        private RectTransform Content
        {
            get { return Scroll.content; }
        }

        private ScrollRect Scroll
        {
            get
            {
                if (scrollRect == null)
                {
                    scrollRect = GetComponent<ScrollRect>();
                }
                return scrollRect;
            }
        }

        private float ViewportSize
        {
            get
            {
                RectTransform view = Scroll.viewport != null ? Scroll.viewport : (RectTransform)transform;
                return Vertical ? view.rect.height : view.rect.width;
            }
        }

        // Distance scrolled from the start of the content.
        public float ScrollPosition
        {
            get { return Vertical ? Content.anchoredPosition.y : -Content.anchoredPosition.x; }
            set
            {
                float v = Mathf.Clamp(value, 0f, Mathf.Max(0f, ContentSize - ViewportSize));
                Content.anchoredPosition = Vertical ? new Vector2(Content.anchoredPosition.x, v) : new Vector2(-v, Content.anchoredPosition.y);
                RefreshVisible();
            }
        }

        private float ContentSize
        {
            get { return sizes.Count == 0 ? 0f : offsets[offsets.Count - 1] + sizes[sizes.Count - 1]; }
        }

        // Reuses a recycled view with the prefab's cellIdentifier, or makes a new one from the prefab.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            var view = recycled.Find(v => v != null && v.cellIdentifier == cellPrefab.cellIdentifier);
            if (view != null)
            {
                recycled.Remove(view);
                if (cellViewReused != null)
                {
                    cellViewReused(this, view);
                }
            }
            else
            {
                view = Instantiate(cellPrefab);
                view.cellIdentifier = cellPrefab.cellIdentifier;
                if (cellViewInstantiated != null)
                {
                    cellViewInstantiated(this, view);
                }
            }
            view.transform.SetParent(Content, false);
            view.gameObject.SetActive(true);
            return view;
        }

        // Asks the delegate again for the cell count and sizes and rebuilds the visible views.
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (var view in activeViews.ToArray())
            {
                Recycle(view);
            }
            offsets.Clear();
            sizes.Clear();
            int count = Delegate != null ? Delegate.GetNumberOfCells(this) : 0;
            float offset = 0f;
            for (int i = 0; i < count; i++)
            {
                float size = Delegate.GetCellViewSize(this, i);
                offsets.Add(offset);
                sizes.Add(size);
                offset += size + spacing;
            }
            Content.sizeDelta = Vertical ? new Vector2(Content.sizeDelta.x, ContentSize) : new Vector2(ContentSize, Content.sizeDelta.y);
            ScrollPosition = scrollPositionFactor * Mathf.Max(0f, ContentSize - ViewportSize);
        }

        public void RefreshActiveCellViews()
        {
            foreach (var view in activeViews)
            {
                view.RefreshCellView();
            }
        }

        private void LateUpdate()
        {
            if (Scroll != null && Content != null && ScrollPosition != lastPosition)
            {
                RefreshVisible();
                if (scrollerScrolled != null)
                {
                    scrollerScrolled(this, Scroll.normalizedPosition, ScrollPosition);
                }
            }
        }

        private void RefreshVisible()
        {
            float start = ScrollPosition, end = start + ViewportSize;
            lastPosition = start;
            foreach (var view in activeViews.ToArray())
            {
                if (view == null || view.dataIndex >= sizes.Count || offsets[view.dataIndex] + sizes[view.dataIndex] <= start || offsets[view.dataIndex] >= end)
                {
                    Recycle(view);
                }
            }
            for (int i = 0; i < sizes.Count && Delegate != null; i++)
            {
                if (offsets[i] + sizes[i] <= start || offsets[i] >= end || activeViews.Exists(v => v.dataIndex == i))
                {
                    continue;
                }
                var view = Delegate.GetCellView(this, i, i);
                view.cellIndex = i;
                view.dataIndex = i;
                view.active = true;
                var rt = (RectTransform)view.transform;
                rt.anchoredPosition = Vertical ? new Vector2(rt.anchoredPosition.x, -offsets[i]) : new Vector2(offsets[i], rt.anchoredPosition.y);
                rt.sizeDelta = Vertical ? new Vector2(rt.sizeDelta.x, sizes[i]) : new Vector2(sizes[i], rt.sizeDelta.y);
                activeViews.Add(view);
                if (cellViewVisibilityChanged != null)
                {
                    cellViewVisibilityChanged(view);
                }
            }
        }

        private void Recycle(EnhancedScrollerCellView view)
        {
            activeViews.Remove(view);
            if (view == null)
            {
                return;
            }
            if (cellViewWillRecycle != null)
            {
                cellViewWillRecycle(view);
            }
            view.active = false;
            view.gameObject.SetActive(false);
            recycled.Add(view);
            if (cellViewVisibilityChanged != null)
            {
                cellViewVisibilityChanged(view);
            }
        }
    }
}
