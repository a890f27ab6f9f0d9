// Stand-in for UnityEngine.UI.Slider, InputField, Dropdown and ScrollRect (engine stand-in; see README).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Left-to-right slider: the pointer position over the handle (or fill) area sets the value.
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_FillRect;

        [SerializeField]
        private RectTransform m_HandleRect;

        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private bool m_WholeNumbers;

        [SerializeField]
        protected float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set
            {
                m_FillRect = value;
                UpdateVisuals();
            }
        }

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set
            {
                m_HandleRect = value;
                UpdateVisuals();
            }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                m_WholeNumbers = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
            {
                v = Mathf.Round(v);
            }
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            UpdateVisuals();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(v);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        // The fill stretches from the left to the value; the handle sits at the value.
        private void UpdateVisuals()
        {
            // Only anchors move in this stub. Unity's Slider instead sets fillAmount when the fill
            // is a Filled Image, and it follows a direction setting that this stub lacks.
            float t = normalizedValue;
            if (m_FillRect != null)
            {
                m_FillRect.anchorMin = Vector2.zero;
                m_FillRect.anchorMax = new Vector2(t, 1f);
            }
            if (m_HandleRect != null)
            {
                m_HandleRect.anchorMin = new Vector2(t, 0f);
                m_HandleRect.anchorMax = new Vector2(t, 1f);
            }
        }

        /// <summary>
        /// Each press or drag moves the value straight to the pointer, so the handle jumps under
        /// it. Unity's Slider instead keeps the pointer's offset when the press lands on the handle
        /// itself.
        /// </summary>
        private void UpdateDrag(PointerEventData eventData)
        {
            RectTransform area = m_HandleRect != null ? m_HandleRect.parent as RectTransform
                : m_FillRect != null ? m_FillRect.parent as RectTransform : GetComponent<RectTransform>();
            Vector2 local;
            if (area != null && area.rect.width > 0f &&
                RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, eventData.pressEventCamera, out local))
            {
                normalizedValue = Mathf.Clamp01((local.x - area.rect.xMin) / area.rect.width);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            base.OnPointerDown(eventData);
            if (IsActive() && IsInteractable())
            {
                UpdateDrag(eventData);
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                UpdateDrag(eventData);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }

    /// <summary>
    /// Only the text is kept in this stub. It has no typing, caret, selection, onEndEdit,
    /// characterLimit or content validation, all of which Unity's InputField has.
    /// </summary>
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected Text m_TextComponent;

        [SerializeField]
        protected string m_Text = string.Empty;

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        // Setting the text shows it in textComponent and raises onValueChanged when it changes.
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = value;
                }
                m_OnValueChanged.Invoke(value);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }

    /// <summary>
    /// In this stub no option list opens and no caption is refreshed. Unity's Dropdown shows its
    /// options from a template and updates captionText and captionImage when the value changes.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;

            [SerializeField]
            private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public OptionData(Sprite image)
            {
                m_Image = image;
            }

            public OptionData(string text, Sprite image)
            {
                m_Text = text;
                m_Image = image;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField]
        private int m_Value;

        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        // Clamped to the option indices; raises onValueChanged when it changes.
        public int value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1));
                if (m_Value == value)
                {
                    return;
                }
                m_Value = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }

    // Dragging moves content with the pointer (along the enabled axes); when the drag ends the
    // content is put back inside the scroll range. Normalized positions are 0..1 over that range.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private RectTransform m_Viewport;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_PointerStartLocalCursor;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : GetComponent<RectTransform>(); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalized(value.x, 0);
                SetNormalized(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set { SetNormalized(value, 1); }
        }

        // The content's rect in the view's local space.
        private Rect ContentInView()
        {
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 c in corners)
            {
                Vector3 p = viewRect.InverseTransformPoint(c);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        private float GetNormalized(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            Rect c = ContentInView();
            Rect v = viewRect.rect;
            float hidden = c.size[axis] - v.size[axis];
            if (hidden <= 0f)
            {
                return v.min[axis] > c.min[axis] ? 1f : 0f;
            }
            return (v.min[axis] - c.min[axis]) / hidden;
        }

        private void SetNormalized(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            Rect c = ContentInView();
            Rect v = viewRect.rect;
            float newMin = v.min[axis] - value * (c.size[axis] - v.size[axis]);
            Vector2 pos = m_Content.anchoredPosition;
            float moved = pos[axis] + newMin - c.min[axis];
            if (Mathf.Abs(moved - pos[axis]) > 0.01f)
            {
                pos[axis] = moved;
                m_Content.anchoredPosition = pos;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            m_Dragging = RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position,
                eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
        }

        /// <summary>
        /// The content follows the pointer without any limit here. Unity's ScrollRect, depending on
        /// movementType, adds elastic resistance or clamps the content once it passes the edges.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 local;
            if (!m_Dragging || !IsActive() || !RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect,
                eventData.position, eventData.pressEventCamera, out local))
            {
                return;
            }
            Vector2 pos = m_ContentStartPosition + (local - m_PointerStartLocalCursor);
            if (!m_Horizontal)
            {
                pos.x = m_Content.anchoredPosition.x;
            }
            if (!m_Vertical)
            {
                pos.y = m_Content.anchoredPosition.y;
            }
            if (pos != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = pos;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        /// <summary>
        /// The content snaps back at once in this stub. Unity's ScrollRect, which is Elastic by
        /// default, eases it back over several frames and keeps it moving with inertia after
        /// release. Unity's ScrollRect also scrolls on the mouse wheel, which this stub does not.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!m_Dragging)
            {
                return;
            }
            m_Dragging = false;
            for (int axis = 0; axis < 2; axis++)
            {
                float n = GetNormalized(axis);
                if (n < 0f || n > 1f)
                {
                    SetNormalized(Mathf.Clamp01(n), axis);
                }
            }
        }
    }
}
