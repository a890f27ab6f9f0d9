/*
 * Turns UGUI pointer, drag and selection callbacks into public delegate fields, each called with
 * this component so a handler can read index and the last event data. Most overrides call the
 * EventTrigger base first, so entries set up in the inspector still run. They then store the event
 * data and call the delegates. Click, press and release call a general delegate first and then one
 * for the mouse button used. S_Get is the get-or-add entry point that also sets index.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GallaVan
{
    /// <summary>
    /// EventTrigger implements every UGUI handler interface, so an object with this component takes
    /// drag and scroll events itself, and parents such as a ScrollRect get none from it.
    /// </summary>
    public class C_UGUI : EventTrigger
    {
        /// <summary>
        /// 点击、按下、抬起等事件回调
        /// </summary>
        public System.Action<C_UGUI> d_Click;
        /// <summary>
        /// The button-specific click delegates run after d_Click, in the same callback.
        /// </summary>
        public System.Action<C_UGUI> d_ClickLeft;
        public System.Action<C_UGUI> d_ClickRight;
        public System.Action<C_UGUI> d_ClickMiddle;


        /// <summary>
        /// Called from OnPointerDown, general one first and then the one for the pressed button.
        /// </summary>
        public System.Action<C_UGUI> d_Press;
        public System.Action<C_UGUI> d_PressLeft;
        public System.Action<C_UGUI> d_PressRight;
        public System.Action<C_UGUI> d_PressMiddle;

        public System.Action<C_UGUI> d_into;//光标移入
        public System.Action<C_UGUI> d_leave;//光标移出

        /// <summary>
        /// Called from OnPointerUp, which UGUI sends to the object that got the press, even if the
        /// pointer was released elsewhere.
        /// </summary>
        public System.Action<C_UGUI> d_Lift;//抬起
        public System.Action<C_UGUI> d_LiftLeft;//抬起
        public System.Action<C_UGUI> d_LiftRight;//抬起
        public System.Action<C_UGUI> d_LiftMiddle;//抬起


        //选中
        public System.Action<C_UGUI> onSelect;
        /// <summary>
        /// UGUI sends OnUpdateSelected every frame while the object is selected, so this fires each
        /// frame.
        /// </summary>
        public System.Action<C_UGUI> onUpdateSelect;

        /// <summary>
        /// 开始拖拽事件
        /// </summary>
        public System.Action<C_UGUI> d_DragBeginEvent;
        /// <summary>
        /// 拖拽事件
        /// </summary>
        public System.Action<C_UGUI> d_DragEvent;
        /// <summary>
        /// 结束拖拽事件
        /// </summary>
        public System.Action<C_UGUI> d_DragEndEvent;

        /// <summary>
        /// Set again on every S_Get call, even when the component already exists.
        /// </summary>
        public int index;//标记

        /// <summary>
        /// Last pointer event of any kind; selection events fill o_BaseEventData instead.
        /// </summary>
        public PointerEventData o_PointerEventData;
        public BaseEventData o_BaseEventData;


        /// <summary>
        /// Reuses an existing component or adds one. Calling it twice with different indexes leaves
        /// the last one.
        /// </summary>
        public static C_UGUI S_Get(GameObject gg, int index = 0)
        {
            C_UGUI plugInUGUI = gg.GetComponent<C_UGUI>();
            if (plugInUGUI == null)
            {
                plugInUGUI = gg.AddComponent<C_UGUI>();
            }
            plugInUGUI.index = index;
            return plugInUGUI;
        }
        /// <summary>
        /// Same get-or-add as the GameObject overload, reached through the Transform.
        /// </summary>
        public static C_UGUI S_Get(Transform transform, int index = 0)
        {
            C_UGUI plugInUGUI = transform.GetComponent<C_UGUI>();
            if (plugInUGUI == null)
            {
                plugInUGUI = transform.gameObject.AddComponent<C_UGUI>();
            }
            plugInUGUI.index = index;
            return plugInUGUI;
        }

        /// <summary>
        /// 点击
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnPointerClick(PointerEventData eventData)
        {
            // The base call runs first, so triggers set in the inspector fire before the
            // delegates.
            base.OnPointerClick(eventData);
            o_PointerEventData = eventData;
            if (d_Click != null)
            {
                d_Click(this);
            }
            // InputButton has only Left, Right and Middle, so the final else branch means middle.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                if (d_ClickLeft != null)
                {
                    d_ClickLeft(this);
                }
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                if (d_ClickRight != null)
                {
                    d_ClickRight(this);
                }
            }
            else
            {
                if (d_ClickMiddle != null)
                {
                    d_ClickMiddle(this);
                }
            }
        }

        /// <summary>
        /// 按下
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            o_PointerEventData = eventData;
            if (d_Press != null)
            {
                d_Press(this);
            }
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                if (d_PressLeft != null)
                {
                    d_PressLeft(this);
                }
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                if (d_PressRight != null)
                {
                    d_PressRight(this);
                }
            }
            else
            {
                if (d_PressMiddle != null)
                {
                    d_PressMiddle(this);
                }
            }
        }

        /// <summary>
        /// 拖拽开始
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            // Here data is stored before the base call; EventTrigger cannot read this field, so
            // either order gives handlers the same data.
            o_PointerEventData = eventData;
            base.OnBeginDrag(eventData);
            if (d_DragBeginEvent != null)
            {
                d_DragBeginEvent(this);
            }
        }
        /// <summary>
        /// 拖拽中
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnDrag(PointerEventData eventData)
        {
            o_PointerEventData = eventData;
            base.OnDrag(eventData);
            if (d_DragEvent != null)
            {
                d_DragEvent(this);
            }
        }

        /// <summary>
        /// 拖拽结束
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnEndDrag(PointerEventData eventData)
        {
            // Delegates see the final drag event data through o_PointerEventData.
            o_PointerEventData = eventData;
            base.OnEndDrag(eventData);
            if (d_DragEndEvent != null)
            {
                d_DragEndEvent(this);
            }
        }

        /// <summary>
        /// 指针进入
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            o_PointerEventData = eventData;
            base.OnPointerEnter(eventData);
            if (d_into != null)
            {
                d_into(this);
            }
        }

        /// <summary>
        /// 指针移除
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnPointerExit(PointerEventData eventData)
        {
            // After this, o_PointerEventData holds the exit event until the next pointer callback.
            base.OnPointerExit(eventData);
            o_PointerEventData = eventData;
            if (d_leave != null)
            {
                d_leave(this);
            }
        }
        /// <summary>
        /// 抬起
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            o_PointerEventData = eventData;
            if (d_Lift != null)
            {
                d_Lift(this);
            }
            // Same button split as click and press: general lift first, then one for the released
            // button.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                if (d_LiftLeft != null)
                {
                    d_LiftLeft(this);
                }
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                if (d_LiftRight != null)
                {
                    d_LiftRight(this);
                }
            }
            else
            {
                if (d_LiftMiddle != null)
                {
                    d_LiftMiddle(this);
                }
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnSelect(BaseEventData eventData)
        {
            // Stores a BaseEventData, not a pointer event, so o_PointerEventData is left as it
            // was.
            base.OnSelect(eventData);
            o_BaseEventData = eventData;
            if (onSelect != null)
            {
                onSelect(this);
            }
        }
        /// <summary>
        /// 更新选中
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnUpdateSelected(BaseEventData eventData)
        {
            base.OnUpdateSelected(eventData);
            o_BaseEventData = eventData;
            if (onUpdateSelect != null)
            {
                onUpdateSelect(this);
            }
        }
    }
}
