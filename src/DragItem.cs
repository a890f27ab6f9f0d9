/*
 * Makes a UI element draggable and reports the start and end of each drag to the Lua layer.
 * OnBeginDrag records the name of the nearest CSUIBase ancestor and the starting anchored
 * position. OnBeginDrag and OnDrag then map the pointer's screen point into the nearest
 * RectTransform ancestor and place the item there, plus offset. When the drag ends, the
 * screen-space mouse position is stored in endPos and every receiver registered through the static
 * delegate is called, so a receiver can claim the item before the end event goes to Lua.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(RectTransform))]
public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    [SerializeField] public string flag;
    public string fromUIName;
    public string toUIName;
    public Vector2 startPos, endPos;
    public Vector2 offset;
    public RectTransform thisRt;
    RectTransform parentRectTrans;
    public Transform parentTrans;

    /// <summary>
    /// Cleared just before the receivers run; the first receiver that accepts the drop sets it, and
    /// later receivers then return early.
    /// </summary>
    [HideInInspector]
    public bool hasReceiver;

    private void Start() {
        parentTrans = transform.parent;
        thisRt = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Shared by every DragItem instance; it stays null until a receiver registers.
    /// </summary>
    private static UnityAction<DragItem> dragReceivers;

    public static void addReceiver(UnityAction<DragItem> dragReceiver) {
        dragReceivers += dragReceiver;
    }

    public static void removeReceiver(UnityAction<DragItem> dragReceiver) {
        dragReceivers -= dragReceiver;
    }

    /// <summary>
    /// Climbs from the parent; parentRectTrans ends up null if no ancestor has a RectTransform.
    /// </summary>
    public void findParentRectTrans() {
        Transform trans = transform.parent;
        while (trans != null) {
            parentRectTrans = trans.GetComponent<RectTransform>();
            if (parentRectTrans != null) {
                break;
            }

            trans = trans.parent;

        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        // A drag that starts with more than one touch leaves dragging false, so the later drag and
        // end events do nothing.
        if (Input.touchCount > 1) {
            return;
        }

        dragging = true;
        Transform trans = transform.parent;
        while (trans != null) {
            CSUIBase uiBase = trans.GetComponent<CSUIBase>();
            if (uiBase) {
                fromUIName = uiBase.name;
                break;
            }

            trans = trans.parent;
        }

        startPos = thisRt.anchoredPosition;

        // 通知Lua消息
        LuaScriptMgr.SendEventToLua((int) MessageType.BegingDragItem, this);

        if (parentRectTrans == null) {
            findParentRectTrans();
        }

        Vector2 vec2;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTrans, eventData.position,
            GameMain.uiCamera, out vec2)) {
            thisRt.anchoredPosition = vec2 + offset;
        }
    }

    bool dragging;

    public void OnDrag(PointerEventData eventData) {
        if (!dragging) {
            return;
        }

        // A second finger ends the drag; endDrag then only clears dragging and makes no receiver
        // call and sends no Lua event.
        if (Input.touchCount > 1) {
            endDrag(eventData);
            return;
        }

        if (parentRectTrans == null) {
            findParentRectTrans();
        }

        Vector2 vec2;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTrans, eventData.position,
            GameMain.uiCamera, out vec2)) {
            thisRt.anchoredPosition = vec2 + offset;
        }
    }

    /// <summary>
    /// Assigns endPos, the mouse position captured in endDrag, to the world position.
    /// </summary>
    public void throwItem() {
        transform.position = endPos;
    }

    public void OnEndDrag(PointerEventData eventData) {
        endDrag(eventData);
    }

    void endDrag(PointerEventData eventData) {
        if (dragging) {
            dragging = false;
            if (Input.touchCount > 1) {
                return;
            }

            endPos = Input.mousePosition;
            if (dragReceivers != null) {
                hasReceiver = false;
                dragReceivers(this);
            }

            // 通知Lua消息
            LuaScriptMgr.SendEventToLua((int) MessageType.DragingItem, this, endPos);
        }
    }
}
