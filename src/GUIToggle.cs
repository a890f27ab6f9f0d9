/*
 * An on/off control that keeps its state in m_IsOn, fades markImage in or out to show it, and
 * switches mLabel between two colours when UseColor is set. Clicks and submits go through
 * InternalToggle into Set, which applies group rules, recolours the label, plays the fade and
 * raises onValueChanged. Group membership follows enable and disable, and a group overwrites the
 * toggle's colours and colour flag with its own when it registers it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

	[AddComponentMenu("UI/GUIToggle"), RequireComponent(typeof(RectTransform))]
	public class GUIToggle : Selectable, IPointerClickHandler, ISubmitHandler, ICanvasElement
	{
        [Serializable]
        public class GUIToggleEvent : UnityEvent<bool> { }

        /// <summary>
        /// Optional graphic whose alpha shows the state: 1 when on, 0 when off; every use checks it
        /// for null.
        /// </summary>
        public Graphic markImage;
        
        [SerializeField]
        private Text mLabel;

        [SerializeField]
        private GUIToggleGroup m_Group;

        /// <summary>
        /// Assigning leaves the stored group, stores the new one, joins it if active, then snaps
        /// the mark to the current state with no fade.
        /// </summary>
        public GUIToggleGroup group
        {
            get { return m_Group; }
            set
            {
                SetToggleGroup(value, true);
                PlayEffect(true);
            }
        }

        public enum ToggleTransition{
            None,
            Fade
        }

        /// <summary>
        /// Fade animates the mark over 0.1 seconds; None makes every state change immediate.
        /// </summary>
        public ToggleTransition toggleTransition = ToggleTransition.Fade;

        [SerializeField]
        private Color32 selectTextColor = Color.white;

        [SerializeField]
        private Color32 normalTextColor = Color.white;


        [Tooltip("Is the toggle currently on or off?"), SerializeField]
        private bool m_IsOn;

        [SerializeField]
        private bool useColor = true;

        /// <summary>
        /// Raised with the final state after a state-changing Set that has sendCallback true;
        /// changes made through isOnMask never raise it.
        /// </summary>
        public GUIToggleEvent onValueChanged = new GUIToggleEvent();

        protected GUIToggle()
        {}

        public virtual void Rebuild(CanvasUpdate executing)
		{


		}


        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        /// <summary>
        /// Rejoins the serialized group without reassigning m_Group, then shows the mark at once so
        /// a re-enabled toggle doesn't fade in.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
            PlayEffect(true);
        }

        protected override void OnDisable()
        {
            // Leaves the group before base disable; passing false keeps m_Group stored so OnEnable
            // can rejoin it.
            SetToggleGroup(null, false);
            base.OnDisable();
        }


        /// <summary>
        /// With no label the getter returns an empty string and the setter does nothing.
        /// </summary>
        public virtual string text
        {
            get
            {
                if (mLabel != null)
                {
                    return mLabel.text;
                }
                return string.Empty;
            }
            set
            {
                if (mLabel != null)
                {
                    mLabel.text = value;
				}
			}
		}
        

        protected override void OnDidApplyAnimationProperties()
        {
            // Check if isOn has been changed by the animation.
            // Unfortunately there is no way to check if we don´t have a graphic.
            if (markImage != null) {
                bool oldValue = !Mathf.Approximately(markImage.canvasRenderer.GetColor().a, 0);
                if (m_IsOn != oldValue) {

                    m_IsOn = oldValue;
                    Set(!oldValue);
                }
            }

            base.OnDidApplyAnimationProperties();
        }

        /// <summary>
        /// Always unregisters from the stored group first, so passing the same group just
        /// re-registers it. On joining, the label colour follows the state using the colours
        /// RegisterToggle has just copied in. A toggle that is on and moves to a different group
        /// notifies it, which in Single mode turns that group's other members off.
        /// </summary>
        private void SetToggleGroup(GUIToggleGroup newGroup, bool setMemberValue)
        {
            GUIToggleGroup oldGroup = m_Group;
            // Sometimes IsActive returns false in OnDisable so don't check for it.
            // Rather remove the toggle too often than too little.
            if (m_Group != null)
                m_Group.UnregisterToggle(this);

            // At runtime the group variable should be set but not when calling this method from OnEnable or OnDisable.
            // That's why we use the setMemberValue parameter.
            if (setMemberValue)
                m_Group = newGroup;

            // Only register to the new group if this Toggle is active.
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (UseColor)
                {
                    if (isOn)
                    {
                        if (mLabel && UseColor)
                        {
                            mLabel.color = SelectTextColor;
                        }
                    }
                    else
                    {
                        if (mLabel && UseColor)
                        {
                            mLabel.color = NormalTextColor;
                        }
                    }
                }
            }


            // If we are in a new group, and this toggle is on, notify group.
            // Note: Don't refer to m_Group here as it's not guaranteed to have been set.
            if (newGroup != null && newGroup != oldGroup && isOn && IsActive())
                newGroup.NotifyToggleOn(this, true);
        }

     
        public bool isOn
        {
            get { return m_IsOn; }

            set
            {
                Set(value);
            }
        }



        /// <summary>
        /// Changes state like isOn but raises no onValueChanged here, and passes false as isMask so
        /// the group, if notified, stays silent too.
        /// </summary>
        public bool isOnMask
        {
            get { return m_IsOn; }

            set
            {
                Set(value, false, false);
            }
        }

        public Color32 SelectTextColor
        {
            get { return selectTextColor; }
            set { selectTextColor = value; }
        }

        public Color32 NormalTextColor
        {
            get { return normalTextColor; }
            set { normalTextColor = value; }
        }

        public bool UseColor
        {
            get { return useColor; }
            set { useColor = value; }
        }


        void Set(bool value)
        {
            Set(value, true);
        }

        /// <summary>
        /// Returns at once when the state is unchanged, so repeats raise no events. In an active
        /// group, turning on always notifies the group; turning off is forced back on when no
        /// member is on and allowSwitchOff is false. Example: A on, B off, allowSwitchOff false;
        /// setting A off finds no member on, so A is set on again and the group is notified.
        /// Outside a group only the label colour follows the value.
        /// </summary>
        void Set(bool value, bool sendCallback, bool isMask = true)
        {
            if (m_IsOn == value)
                return;

            m_IsOn = value;

            if (m_Group != null && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, isMask);

                    if (mLabel && UseColor)
                    {
                        mLabel.color = SelectTextColor;
                    }
                }
                else if (!m_IsOn || (m_Group.AnyTogglesOn() && m_Group.allowSwitchOff))
                {
                    m_IsOn = false;

                    if (m_IsOn)
                    {
                        if (mLabel && UseColor)
                        {
                            mLabel.color = SelectTextColor;
                        }
                    }
                    else
                    {
                        if (mLabel && UseColor)
                        {
                            mLabel.color = NormalTextColor;
                        }
                    }

                    m_Group.NotifyToggleOff(this, isMask);
                }
            }
            else if(IsActive())
            {
                if (value)
                {
                    if (mLabel && UseColor)
                    {
                        mLabel.color = SelectTextColor;
                    }
                }
                else
                {
                    if (mLabel && UseColor)
                    {
                        mLabel.color = NormalTextColor;
                    }
                }
            }



            // Runs even when inactive; the fade is instant only when toggleTransition is None.
            PlayEffect(toggleTransition == ToggleTransition.None);
            if (sendCallback)
            {
                UISystemProfilerApi.AddMarker("Toggle.value", this);
                onValueChanged.Invoke(m_IsOn);
            }
        }


        /// <summary>
        /// The third argument makes the fade ignore time scale, so it still plays while the game is
        /// paused.
        /// </summary>
        void PlayEffect(bool instant)
        {
            if (markImage == null)
                return;
            
            markImage.CrossFadeAlpha(m_IsOn ? 1f : 0f, instant ? 0f : 0.1f, true);

        }

        /// <summary>
        /// Shows the mark for the serialized state at once, with no fade.
        /// </summary>
        protected override void Start()
        {
            PlayEffect(true);
        }

        /// <summary>
        /// Ignores input while inactive or not interactable; otherwise flips through isOn so group
        /// rules and the callback apply.
        /// </summary>
        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
                return;

            isOn = !isOn;
        }

        /// <summary>
        /// Handling for when the toggle is 'clicked'.
        /// </summary>
        /// <param name="eventData">Associated event data.</param>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Only the left button toggles.
            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            InternalToggle();
        }

        /// <summary>
        /// Called by the EventSystem when the Toggle state is changed via the keyboard.
        /// </summary>
        /// <param name="eventData">Associated event data.</param>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }

        Transform ICanvasElement.transform
        {
            get { return transform; }
        }
    }
