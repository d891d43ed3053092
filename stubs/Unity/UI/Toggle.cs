// Stand-in for UnityEngine.UI.Toggle: a click flips isOn (within its ToggleGroup's rules), onValueChanged tells;
// shown as toggle on|off.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, UnityStandIn.IShown
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group = value;
                SetToggleGroup(m_Group, true);
            }
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        protected override void OnEnable() => SetToggleGroup(m_Group, false);

        protected override void OnDisable() => SetToggleGroup(null, false);

        // The group this toggle is registered with while it is active (Unity keeps it in the group's list).
        private ToggleGroup registered;

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (registered != null)
                registered.UnregisterToggle(this);
            registered = null;
            if (setMemberValue)
                m_Group = newGroup;
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                registered = newGroup;
                if (m_IsOn)
                    newGroup.NotifyToggleOn(this);
            }
        }

        // As in Unity: a group that doesn't allow switching off keeps this one on, and turns the others off.
        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback)
                onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }

        public string Describe() => (m_IsOn ? "toggle on" : "toggle off") + (IsActive() && IsInteractable() ? "" : " (disabled)");
    }
}
