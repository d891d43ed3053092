// Stand-in for UnityEngine.UI.Slider: a value clamped to its range (rounded when whole numbers), onValueChanged on change;
// shown as slider <value>.
using System;
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable, UnityStandIn.IShown
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public virtual float value
        {
            get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value;
            set => Set(value, true);
        }

        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        protected override void OnEnable() => Set(m_Value, false);

        private float ClampValue(float input)
        {
            var clamped = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            return m_WholeNumbers ? Mathf.Round(clamped) : clamped;
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            var newValue = ClampValue(input);
            if (m_Value == newValue)
                return;
            // Unity updates the fill and handle visuals at this point; here only the value is
            // stored.
            m_Value = newValue;
            if (sendCallback)
                m_OnValueChanged.Invoke(newValue);
        }

        public string Describe() => "slider " + value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
