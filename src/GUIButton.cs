/*
 * A Selectable button with a text label and three events: onClick for a click, onDoubleClick when
 * IsNeedDoubleCkick is set and a second click follows within doubleClickTime, and onLongPress once
 * the pointer has been held for duration seconds (a long press raises no click). OnButtonDownEvent
 * and OnButtonUpEvent are called on pointer down and up. State Disabled makes it not interactable.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("UI/GUIButton")]
public class GUIButton : Selectable, IPointerClickHandler, ISubmitHandler
{
    [Serializable]
    public class GUIButtonClickedEvent : UnityEvent { }

    public Text Label;

    /// <summary>
    /// 长按触发时间(秒)
    /// </summary>
    public float duration = 1f;

    public bool IsNeedDoubleCkick;

    public float doubleClickTime = 0.3f;

    [SerializeField]
    private RawImage m_RawImage;

    [SerializeField]
    private ButtonState m_State = ButtonState.Normal;

    public GUIButtonClickedEvent onClick = new GUIButtonClickedEvent();
    public GUIButtonClickedEvent onLongPress = new GUIButtonClickedEvent();
    public GUIButtonClickedEvent onDoubleClick = new GUIButtonClickedEvent();

    public Action OnButtonDownEvent;
    public Action OnButtonUpEvent;

    /// <summary>
    /// m_Pressed is true from pointer down until up or exit; m_LongPressed marks that this press
    /// already raised onLongPress.
    /// </summary>
    private bool m_Pressed;
    private bool m_LongPressed;
    private float m_DownTime;
    /// <summary>
    /// -1 means no click is waiting to pair into a double click.
    /// </summary>
    private float m_LastClickTime = -1f;

    public RawImage rawImage
    {
        get { return m_RawImage; }
    }

    public ButtonState State
    {
        get { return m_State; }
        set
        {
            m_State = value;
            // Only Normal leaves the button interactable; any other state disables it.
            interactable = value == ButtonState.Normal;
        }
    }

    public string text
    {
        get { return Label != null ? Label.text : string.Empty; }
        set
        {
            if (Label != null)
                Label.text = value;
        }
    }

    void Update()
    {
        // Fires once per press, on the first frame the hold reaches duration; unscaled time keeps
        // it working when Time.timeScale is 0.
        if (m_Pressed && !m_LongPressed && Time.unscaledTime - m_DownTime >= duration)
        {
            m_LongPressed = true;
            onLongPress.Invoke();
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // A press on an inactive or non-interactable button starts no long-press timer.
        if (!IsActive() || !IsInteractable())
            return;
        m_Pressed = true;
        m_LongPressed = false;
        m_DownTime = Time.unscaledTime;
        if (OnButtonDownEvent != null)
            OnButtonDownEvent();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        m_Pressed = false;
        if (OnButtonUpEvent != null)
            OnButtonUpEvent();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        // Leaving the button cancels the long-press timer, though the pointer is still down.
        m_Pressed = false;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // Only the left button clicks, and a press that already raised onLongPress raises no
        // click.
        if (eventData.button != PointerEventData.InputButton.Left || m_LongPressed)
            return;
        Press();
    }

    /// <summary>
    /// A submit, such as from the keyboard, goes through the same single and double click logic.
    /// </summary>
    public virtual void OnSubmit(BaseEventData eventData)
    {
        Press();
    }

    private void Press()
    {
        if (!IsActive() || !IsInteractable())
            return;
        // With doubleClickTime 0.3, clicks at 1.0 and 1.2 raise onClick and then onDoubleClick;
        // the first click's onClick is not held back.
        if (IsNeedDoubleCkick && m_LastClickTime >= 0 && Time.unscaledTime - m_LastClickTime <= doubleClickTime)
        {
            // Cleared so a third click at 1.35 starts a new pair instead of a second double click.
            m_LastClickTime = -1f;
            onDoubleClick.Invoke();
            return;
        }
        m_LastClickTime = Time.unscaledTime;
        onClick.Invoke();
    }
}
