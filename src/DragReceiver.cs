/*
 * Registers each panel as a drop target for DragItem on Start and unregisters it on destroy. When
 * a drag ends, the panel accepts the item only if no earlier receiver claimed it and the drop
 * point lies inside this panel's rect. It then records the name of the nearest CSUIBase ancestor
 * and hands the item to this object's CSLuaComponent.
 */
using System;
using UnityEngine;

/// <summary>
///   这个类放在接收拖动物件的面板像icon摆放的panel，可以同时接受多种拖动物品
/// </summary>

[RequireComponent(typeof(RectTransform))]
public class DragReceiver : MonoBehaviour {
    void Start() {
        DragItem.addReceiver(receiveDragItem);
    }

    public void receiveDragItem(DragItem dragItem) {
        if (dragItem.hasReceiver) {
            return;
        }

        var tempRect = GetComponent<RectTransform>();
        Vector2 vec2;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(tempRect, dragItem.endPos,
            GameMain.uiCamera, out vec2)) {
            if (tempRect.rect.Contains(vec2)) {
                var uiBase = GetComponent<CSLuaComponent>();
                if (uiBase) {
                    Transform trans = transform.parent;
                    while (trans != null) {
                        CSUIBase tempCS = trans.GetComponent<CSUIBase>();
                        if (tempCS) {
                            dragItem.toUIName = tempCS.name;
                            break;
                        }

                        trans = trans.parent;
                    }

                    // Marked as claimed before the handler runs, so other receivers skip the item
                    // even if the handler throws.
                    dragItem.hasReceiver = true;
                    try {
                        uiBase.DragReveive(dragItem);
                    } catch (Exception e) {
                        Debug.LogError(e);
                    }
                }
            }
        }
    }

    // 对象销毁时反注册事件
    void OnDestroy() {
        DragItem.removeReceiver(receiveDragItem);
    }
}
