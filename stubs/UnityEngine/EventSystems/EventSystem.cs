// Stand-in for UnityEngine.EventSystems.EventSystem and StandaloneInputModule (engine stand-in; see README).
// The current EventSystem reads Input once a frame (mouse button 0, or the touches when there are
// any), raycasts the UI under each pointer and sends the pointer events up the hierarchy.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        [SerializeField]
        private bool m_sendNavigationEvents = true;

        [SerializeField]
        private int m_DragThreshold = 10;

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        [NonSerialized]
        private Dictionary<int, PointerEventData> m_Pointers;

        /// <summary>
        /// Only a getter here; Unity's current also has a setter, which moves the given EventSystem
        /// to the front of the list.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
        }

        /// <summary>
        /// Process sends no move, submit or cancel events whatever this is set to, whereas Unity's
        /// StandaloneInputModule sends them to the selected object when it is true.
        /// </summary>
        public bool sendNavigationEvents
        {
            get { return m_sendNavigationEvents; }
            set { m_sendNavigationEvents = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        private Dictionary<int, PointerEventData> Pointers
        {
            get { return m_Pointers ?? (m_Pointers = new Dictionary<int, PointerEventData>()); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
            CanvasUpdateRegistry.HookFrame();
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                pointer = pointer ?? new BaseEventData(this);
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(CanvasUpdateRegistry.RaycastGraphics(eventData.position));
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        // Whether the last processed state of that pointer (-1 = mouse, else a finger id) is over UI.
        public bool IsPointerOverGameObject(int pointerId)
        {
            PointerEventData data;
            return Pointers.TryGetValue(pointerId, out data) && data.pointerEnter != null;
        }

        // Called once a frame (before Update) for the current EventSystem.
        internal void Process()
        {
            if (m_CurrentSelected != null)
            {
                ExecuteEvents.Execute(m_CurrentSelected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
            }
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    bool released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                    PointerEventData data = Prepare(touch.fingerId, touch.position, touch.phase == TouchPhase.Began);
                    ProcessPress(data, touch.phase == TouchPhase.Began, released, true);
                    if (released)
                    {
                        Pointers.Remove(touch.fingerId);
                    }
                    else
                    {
                        ProcessMove(data);
                        ProcessDrag(data);
                    }
                }
                return;
            }
            // The mouse is processed whenever there are no touches, with left button 0 only and no
            // scroll events; Unity's StandaloneInputModule first checks that a mouse is present,
            // also handles the right and middle buttons, and sends scroll events to the object
            // under the pointer.
            Vector3 mouse = Input.mousePosition;
            PointerEventData mouseData = Prepare(-1, new Vector2(mouse.x, mouse.y), false);
            ProcessPress(mouseData, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), false);
            ProcessMove(mouseData);
            ProcessDrag(mouseData);
        }

        private PointerEventData Prepare(int id, Vector2 position, bool pressed)
        {
            PointerEventData data;
            if (!Pointers.TryGetValue(id, out data))
            {
                data = new PointerEventData(this) { pointerId = id, position = position };
                Pointers[id] = data;
            }
            data.delta = pressed ? Vector2.zero : position - data.position;
            data.position = position;
            data.button = PointerEventData.InputButton.Left;
            List<RaycastResult> hits = CanvasUpdateRegistry.RaycastGraphics(position);
            data.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
            return data;
        }

        private void ProcessPress(PointerEventData data, bool pressed, bool released, bool touch)
        {
            GameObject over = data.pointerCurrentRaycast.gameObject;
            if (pressed)
            {
                data.eligibleForClick = true;
                data.delta = Vector2.zero;
                data.dragging = false;
                data.useDragThreshold = true;
                data.pressPosition = data.position;
                data.pointerPressRaycast = data.pointerCurrentRaycast;

                if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != m_CurrentSelected)
                {
                    SetSelectedGameObject(null, data);
                }
                if (touch && data.pointerEnter != over)
                {
                    HandlePointerExitAndEnter(data, over);
                }

                GameObject newPressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
                if (newPressed == null)
                {
                    newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                }
                float time = Time.unscaledTime;
                if (newPressed != null && newPressed == data.pointerPress && time - data.clickTime < 0.3f)
                {
                    data.clickCount++;
                }
                else
                {
                    data.clickCount = 1;
                }
                data.clickTime = time;
                data.pointerPress = newPressed;
                data.rawPointerPress = over;

                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
                if (data.pointerDrag != null)
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
                }
            }

            if (released)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
                }
                else if (data.pointerDrag != null && data.dragging)
                {
                    ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
                }
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
                if (data.pointerDrag != null && data.dragging)
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                }
                data.dragging = false;
                data.pointerDrag = null;

                if (touch)
                {
                    HandlePointerExitAndEnter(data, null);
                }
                else if (over != data.pointerEnter)
                {
                    HandlePointerExitAndEnter(data, null);
                    HandlePointerExitAndEnter(data, over);
                }
            }
        }

        private void ProcessMove(PointerEventData data)
        {
            HandlePointerExitAndEnter(data, data.pointerCurrentRaycast.gameObject);
        }

        private void ProcessDrag(PointerEventData data)
        {
            if (data.pointerDrag == null || !data.IsPointerMoving())
            {
                return;
            }
            if (!data.dragging && (!data.useDragThreshold ||
                (data.pressPosition - data.position).sqrMagnitude >= (float)m_DragThreshold * m_DragThreshold))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.dragging)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
        }

        // Sends exit to the objects the pointer left and enter to the ones it entered, up to the
        // nearest ancestor the old and new targets share.
        private static void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnter)
        {
            if (newEnter == null || data.pointerEnter == null)
            {
                foreach (GameObject go in data.hovered.ToArray())
                {
                    ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
                }
                data.hovered.Clear();
                if (newEnter == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == newEnter)
            {
                return;
            }

            Transform common = null;
            if (data.pointerEnter != null)
            {
                for (Transform t = newEnter.transform; t != null && common == null; t = t.parent)
                {
                    for (Transform o = data.pointerEnter.transform; o != null; o = o.parent)
                    {
                        if (o == t)
                        {
                            common = t;
                            break;
                        }
                    }
                }
                for (Transform t = data.pointerEnter.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                }
            }

            data.pointerEnter = newEnter;
            for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
        }
    }

    // The input module component that Unity scenes carry next to the EventSystem; here the
    // EventSystem itself reads the input.
    public class StandaloneInputModule : UIBehaviour
    {
    }
}
