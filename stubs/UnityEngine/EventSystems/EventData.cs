// Stand-in for UnityEngine.EventSystems BaseEventData, PointerEventData and RaycastResult (engine stand-in; see README).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity, BaseEventData here has no used flag, Use, Reset, currentInputModule or
    /// selectedObject, and RaycastResult below keeps only four fields, with no module, distance,
    /// worldPosition or worldNormal.
    /// </summary>
    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        // The camera of the canvas under the press (null for overlay canvases).
        public Camera pressEventCamera
        {
            get { return UnityEngine.UI.CanvasUpdateRegistry.EventCamera(pointerPressRaycast.gameObject); }
        }

        public bool IsPointerMoving()
        {
            return delta.sqrMagnitude > 0f;
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int index;
        public int sortingOrder;
        public Vector2 screenPosition;
    }
}
