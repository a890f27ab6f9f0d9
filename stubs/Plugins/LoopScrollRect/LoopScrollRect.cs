// Stand-in for the LoopScrollRect package (UnityEngine.UI.LoopScrollRect, LoopVerticalScrollRect,
// LoopScrollPrefabSource), in the project's changed form (plug-in stand-in; see README).
// Keeps only as many cell objects as fill the viewport (plus one) under content, stacked from the
// top; while content is dragged the cells are reused for the rows that come into view, and each
// cell hears "ScrollCellIndex" with the row index it now shows.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;
        private GameObject prefab;
        private readonly Stack<GameObject> pool = new Stack<GameObject>();

        // A pooled cell, or a new one from Resources/<prefabName>.
        public virtual GameObject GetObject()
        {
            while (pool.Count > 0)
            {
                GameObject go = pool.Pop();
                if (go != null)
                {
                    go.SetActive(true);
                    return go;
                }
            }
            if (prefab == null)
            {
                prefab = Resources.Load<GameObject>(prefabName);
            }
            return prefab != null ? Object.Instantiate(prefab) : null;
        }

        public virtual void ReturnObject(Transform go)
        {
            go.gameObject.SetActive(false);
            pool.Push(go.gameObject);
        }
    }

    public abstract class LoopScrollRect : UIBehaviour, IDragHandler
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public int totalCount;
        public RectTransform content;
        public RectTransform viewport;
        private readonly List<RectTransform> cells = new List<RectTransform>();
        private int firstIndex;
        private float cellHeight;

        private float ViewHeight
        {
            get { return (viewport != null ? viewport : (RectTransform)transform).rect.height; }
        }

        // Rebuilds the list for newCount rows, scrolled to the top.
        public void RefillCells(int newCount)
        {
            totalCount = Mathf.Max(0, newCount);
            ClearCells();
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0f);
            for (int i = 0; i < totalCount && (i == 0 || i * cellHeight < ViewHeight + cellHeight); i++)
            {
                GameObject go = prefabSource.GetObject();
                if (go == null)
                {
                    break;
                }
                var rt = (RectTransform)go.transform;
                rt.SetParent(content, false);
                if (i == 0)
                {
                    cellHeight = Mathf.Max(1f, LayoutUtility.GetPreferredHeight(rt), rt.rect.height);
                }
                cells.Add(rt);
                Show(rt, i);
            }
            content.sizeDelta = new Vector2(content.sizeDelta.x, totalCount * cellHeight);
        }

        // Back to the top, with every cell told its row again.
        public void RestItems()
        {
            RefillCells(totalCount);
        }

        public void ClearCells()
        {
            foreach (var rt in cells)
            {
                if (rt != null)
                {
                    prefabSource.ReturnObject(rt);
                }
            }
            cells.Clear();
            firstIndex = 0;
        }

        public void OnDrag(PointerEventData eventData)
        {
            float max = Mathf.Max(0f, totalCount * cellHeight - ViewHeight);
            float y = Mathf.Clamp(content.anchoredPosition.y + eventData.delta.y, 0f, max);
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, y);
        }

        protected virtual void LateUpdate()
        {
            if (content == null || cells.Count == 0)
            {
                return;
            }
            int first = Mathf.Clamp((int)(content.anchoredPosition.y / cellHeight), 0, totalCount - cells.Count);
            while (firstIndex < first)
            {
                RectTransform rt = cells[0];
                cells.RemoveAt(0);
                cells.Add(rt);
                firstIndex++;
                Show(rt, firstIndex + cells.Count - 1);
            }
            while (firstIndex > first)
            {
                RectTransform rt = cells[cells.Count - 1];
                cells.RemoveAt(cells.Count - 1);
                cells.Insert(0, rt);
                firstIndex--;
                Show(rt, firstIndex);
            }
        }

        private void Show(RectTransform rt, int index)
        {
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -index * cellHeight);
            rt.gameObject.SendMessage("ScrollCellIndex", index, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class LoopVerticalScrollRect : LoopScrollRect
    {
    }
}
