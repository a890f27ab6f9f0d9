/*
 * Reports pointer presses to UI code in two ways. Each frame, a mouse press or the start of a
 * first touch sends the selected UI object, or null when the pointer is off UI, to a single
 * registered callback. Separately, S_ClickUI raycasts at the mouse position and offers the hit
 * objects to a static list of handlers that all callers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UnitlClickBtn : MonoBehaviour
{
    private UnityEngine.Events.UnityAction<object> m_bClickEvent;
    /// <summary>
    /// 是否能点击UI事件
    /// </summary>
    public void Update()
    {
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began))
        {
            if (EventSystem.current != null)
            {
                // IsPointerOverGameObject takes -1 as the mouse pointer id. With touches, the
                // first finger's id is used instead.
                int pointerId = Input.touchCount > 0 ? Input.touches[0].fingerId : -1;
                if (EventSystem.current.IsPointerOverGameObject(pointerId))
                {
                    GameObject gameObject = EventSystem.current.currentSelectedGameObject;
                    // The object passed is the EventSystem's current selection and may be null.
                    if (this.m_bClickEvent != null)
                        this.m_bClickEvent(gameObject);
                }
                else
                {
                    if (this.m_bClickEvent != null)
                        this.m_bClickEvent(null);
                    Debug.Log("未点到");
                }
            }
        }
    }

    public void RegisterEvent(UnityEngine.Events.UnityAction<object> clickCallback)
    {
        // Replaces any earlier callback, since only one is kept.
        this.m_bClickEvent = clickCallback;
    }


    /// <summary>
    /// 检测是否能点击
    /// </summary>
    public static bool S_ClickUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, list);
        var paths = list.Select(n => n.gameObject).ToList();

        // Handlers run in the order they were added, and the first one to return true ends the
        // loop. A handler that throws is logged and the next one still runs. With no handlers, or
        // none returning true, the result is false.
        for (int i = 0; i < clickButtonEventList.Count; i++)
        {
            try
            {
                if (clickButtonEventList[i].Invoke(paths))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("点击事件.处理事件崩溃.__________________");
                Debug.LogException(e);
            }
        }
        return false;
    }

    /// <summary>
    /// 添加点击物体检测事件.
    /// </summary>
    public static void S_ClickButtonEventAdd(Func<List<GameObject>, bool> func)
    {
        UnitlClickBtn.clickButtonEventList.Add(func);
    }

    public static void S_ClickButtonEventClear()
    {
        UnitlClickBtn.clickButtonEventList.Clear();
    }
    /// <summary>
    /// 点击一堆按钮
    /// </summary>
    private static List<Func<List<GameObject>, bool>> clickButtonEventList = new List<Func<List<GameObject>, bool>>();
}
