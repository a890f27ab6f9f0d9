// Stand-in for UnityEngine.UI.ICanvasElement, CanvasUpdate and CanvasUpdateRegistry (engine stand-in; see README).
// Once a frame (Host.BeforeUpdate) the UI stand-in places the root canvases on the screen, runs the
// queued layout and graphic rebuilds, then lets the current EventSystem process the input.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);

        Transform transform { get; }

        void LayoutComplete();

        void GraphicUpdateComplete();

        bool IsDestroyed();
    }

    public class CanvasUpdateRegistry
    {
        private static readonly List<ICanvasElement> s_Layout = new List<ICanvasElement>();
        private static readonly List<ICanvasElement> s_Graphic = new List<ICanvasElement>();
        private static bool s_RebuildingLayout;

        protected CanvasUpdateRegistry()
        {
        }

        // Ignored while the layout is being rebuilt (the rebuild's own resizes would requeue it).
        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            if (!s_RebuildingLayout)
            {
                Register(s_Layout, element);
            }
        }

        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            Register(s_Graphic, element);
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            s_Layout.Remove(element);
            s_Graphic.Remove(element);
        }

        private static void Register(List<ICanvasElement> queue, ICanvasElement element)
        {
            if (element != null && !queue.Contains(element))
            {
                queue.Add(element);
            }
            HookFrame();
        }

        private static bool Alive(ICanvasElement e)
        {
            return e != null && !e.IsDestroyed();
        }

        private static int ParentCount(ICanvasElement e)
        {
            int n = 0;
            for (Transform t = e.transform; t != null; t = t.parent)
            {
                n++;
            }
            return n;
        }

        // Runs the queued layout rebuilds (outermost first), then the queued graphic rebuilds.
        // Elements queued while a pass runs are handled in the next pass or frame.
        internal static void PerformUpdate()
        {
            List<ICanvasElement> layout = s_Layout.FindAll(Alive);
            s_Layout.Clear();
            layout.Sort((a, b) => ParentCount(a).CompareTo(ParentCount(b)));
            s_RebuildingLayout = true;
            try
            {
                for (var step = CanvasUpdate.Prelayout; step <= CanvasUpdate.PostLayout; step++)
                {
                    foreach (ICanvasElement e in layout)
                    {
                        Run(() => e.Rebuild(step));
                    }
                }
            }
            finally
            {
                s_RebuildingLayout = false;
            }
            foreach (ICanvasElement e in layout)
            {
                Run(e.LayoutComplete);
            }

            // Unity runs a clipping cull through ClipperRegistry between the layout and graphic
            // passes, but this stub goes straight from the layout rebuilds to the graphic
            // rebuilds.
            List<ICanvasElement> graphics = s_Graphic.FindAll(Alive);
            s_Graphic.Clear();
            for (var step = CanvasUpdate.PreRender; step <= CanvasUpdate.LatePreRender; step++)
            {
                foreach (ICanvasElement e in graphics)
                {
                    Run(() => e.Rebuild(step));
                }
            }
            foreach (ICanvasElement e in graphics)
            {
                Run(e.GraphicUpdateComplete);
            }
        }

        private static void Run(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void HookFrame()
        {
            Host.BeforeUpdate -= Frame;
            Host.BeforeUpdate += Frame;
        }

        /// <summary>
        /// Unity runs the canvas rebuilds from Canvas.willRenderCanvases just before rendering, and
        /// its EventSystem processes input in its own Update. This stub does both from
        /// Host.BeforeUpdate. Placement and rebuilds come ahead of input, so any rebuild that input
        /// queues waits for the next frame.
        /// </summary>
        private static void Frame()
        {
            Canvas.PlaceRootCanvases();
            PerformUpdate();
            EventSystem es = EventSystem.current;
            if (es != null && es.isActiveAndEnabled)
            {
                es.Process();
            }
        }

        // The camera that maps the canvas of go to the screen: null for overlay canvases.
        internal static Camera EventCamera(GameObject go)
        {
            Canvas canvas = go != null ? Canvas.Of(go.transform) : null;
            return canvas != null ? canvas.rootCanvas.eventCamera : null;
        }

        // The active raycast-target graphics whose rect contains the screen point, top-most first:
        // overlay canvases above camera ones, then by sorting order, then later in the hierarchy.
        internal static List<RaycastResult> RaycastGraphics(Vector2 screenPoint)
        {
            var hits = new List<KeyValuePair<Graphic, int[]>>();
            foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
            {
                Canvas canvas = g.isActiveAndEnabled && g.raycastTarget ? g.canvas : null;
                if (canvas == null)
                {
                    continue;
                }
                Canvas root = canvas.rootCanvas;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screenPoint, root.eventCamera))
                {
                    continue;
                }
                var key = new List<int> { root.eventCamera == null ? 1 : 0, canvas.sortingCanvas.sortingOrder };
                var path = new List<int>();
                for (Transform t = g.transform; t != null; t = t.parent)
                {
                    path.Insert(0, t.GetSiblingIndex());
                }
                key.AddRange(path);
                hits.Add(new KeyValuePair<Graphic, int[]>(g, key.ToArray()));
            }
            hits.Sort((a, b) => CompareKeys(b.Value, a.Value));
            var results = new List<RaycastResult>();
            foreach (var hit in hits)
            {
                results.Add(new RaycastResult
                {
                    gameObject = hit.Key.gameObject,
                    index = results.Count,
                    sortingOrder = hit.Value[1],
                    screenPosition = screenPoint
                });
            }
            return results;
        }

        private static int CompareKeys(int[] a, int[] b)
        {
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return a.Length.CompareTo(b.Length);
        }
    }
}
