/*
 * Keeps an ordered list of GUIToggle members and reports their changes by list position through
 * onValueChanged(index, state). Toggles join and leave as they are enabled, disabled or
 * reassigned, taking the group's label colours on joining. In Single mode a member turning on
 * switches the others off; allowSwitchOff is read by the toggles when one is turned off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

    [AddComponentMenu("UI/GUIToggle Group"), DisallowMultipleComponent]
    public class GUIToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff = false;

        /// <summary>
        /// allowSwitchOff: Is it allowed that no toggle is switched on?
        /// </summary>
        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        [SerializeField]
        private GUIToggleGroup.ChoiceType m_ChoiceType = ChoiceType.Single;

        /// <summary>
        ///单选:  选中单个物体的时候,取消其他的物体选中
        ///多选:  允许有多个物体选中
        /// </summary>
        public ChoiceType choiceType { get { return m_ChoiceType; } set { m_ChoiceType = value; } }



        public enum ChoiceType
        {
            Single,
            Multiple
        }

        /// <summary>
        /// Arguments are the member's position counting from 0 and its state after the change.
        /// </summary>
        public class GUIToggleGroupEvent : UnityEvent<int, bool> { }

        public GUIToggleGroupEvent onValueChanged = new GUIToggleGroupEvent();

        // Toggles that belong to this group
        private List<GUIToggle> m_Toggles = new List<GUIToggle>();

        protected GUIToggleGroup()
        {}

        [SerializeField]
        private Color32 selectColor = Color.white;

        [SerializeField]
        private Color32 normalColor = Color.white;

        [SerializeField]
        private bool useGroupColor = true;

        /// <summary>
        /// Throws ArgumentException for null or a toggle not in the member list, so only registered
        /// members may notify.
        /// </summary>
        private void ValidateToggleIsInGroup(GUIToggle toggle)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
                throw new System.ArgumentException(toggle + "..Toggle is not part of ToggleGroup.." + this);
        }

        //index 从0开始
        public void NotifyToggleOn(GUIToggle toggle, bool isNotify = true)
        {
            // Reports the caller's index first when isNotify is true, then in Single mode sets
            // each other member off through isOn, and each of those reports itself in turn.
            // Example: members A, B, C with B on; turning A on reports (0,true), then (1,false); C
            // is already off and stays silent.
            ValidateToggleIsInGroup(toggle);

            // disable all toggles in the group
            for (var i = 0; i < m_Toggles.Count; i++)
            {
                if (m_Toggles[i] == toggle)
                {
                    if(isNotify)
                        onValueChanged.Invoke(i, m_Toggles[i].isOn);
                    continue;
                }
                else
                {
                    if (choiceType == ChoiceType.Single)
                    {
                        m_Toggles[i].isOn = false;

                    }

                }
            }
        }
        public void NotifyToggleOff(GUIToggle toggle , bool isNotify = true)
        {
            // Only reports the caller's index and state; other members are untouched.
            ValidateToggleIsInGroup(toggle);

            for (var i = 0; i < m_Toggles.Count; i++)
            {
                if (m_Toggles[i] == toggle)
                {
                    if (isNotify)
                        onValueChanged.Invoke(i, m_Toggles[i].isOn);
                    continue;
                }

            }
        }

        /// <summary>
        /// Does nothing for a toggle that is not a member.
        /// </summary>
        public void UnregisterToggle(GUIToggle toggle)
        {
            if (m_Toggles.Contains(toggle))
                m_Toggles.Remove(toggle);
        }

        /// <summary>
        /// Duplicates are ignored; a new member's index is its join order.
        /// </summary>
        public void RegisterToggle(GUIToggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                toggle.SelectTextColor = selectColor;
                toggle.NormalTextColor = normalColor;
                toggle.UseColor = useGroupColor;
                m_Toggles.Add(toggle);
            }
        }

        /// <summary>
        /// Are any of the toggles on?
        /// </summary>
        public bool AnyTogglesOn()
        {
            return m_Toggles.Find(x => x.isOn) != null;
        }

        /// <summary>
        /// Returns the toggles in this group that are active.
        /// </summary>
        public IEnumerable<GUIToggle> ActiveToggles()
        {
            // The query runs lazily, so it reflects states at the time it is enumerated.
            return from x in m_Toggles where x.isOn select x;
        }

        /// <summary>
        /// Switch to the toggle at the specified index.
        /// </summary>
        /// <param name="index">The index to be switched to</param>
        /// <param name="isOnMask">true:遮罩状态 false :点击状态</param>
        public void SetToggleIsOnByIndex(int index,bool isOnMask = true)
        {
            // Out-of-range indices are ignored; the argument is the new state, set through
            // isOnMask so no onValueChanged event fires.
            if(index < m_Toggles.Count && index >=0)
            {
                m_Toggles[index].isOnMask = isOnMask;
            }
        }

        /// <summary>
        /// Switch to the toggle at the specified index.
        /// </summary>
        /// <param name="index">The index to be switched to</param>
        public void SetToggleIsOnByIndexCall(int index, bool isOn = true)
        {
            // Goes through isOn, so both the toggle's and the group's events fire.
            if (index < m_Toggles.Count && index >= 0)
            {
                m_Toggles[index].isOn = isOn;
            }
        }

        /// <summary>
        /// Switch all toggl off ignoring allowSwitchOff setting.
        /// </summary>
        public void SetAllTogglesOff()
        {
            // Temporarily allows switch-off so the last member can go off too, then restores the
            // setting; members still report as they turn off.
            bool oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            for (int i = 0; i < m_Toggles.Count; i++)
                m_Toggles[i].isOn = false;
            m_AllowSwitchOff = oldAllowSwitchOff;
        }


        /// <summary>
        /// Returns a copy of the list, in index order.
        /// </summary>
        public GUIToggle[] GetToggleGroup()
        {
            return m_Toggles.ToArray();
        }


    }
