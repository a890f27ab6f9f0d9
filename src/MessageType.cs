/// <summary>
/// 拖拽发给Lua的事件号
/// </summary>
public enum MessageType
{
    BegingDragItem = EventCode.EVENT_DRAG_START,
    DragingItem = EventCode.EVENT_DRAG_END,
}
