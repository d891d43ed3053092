// Stand-in for UnityEngine.UI.ToggleGroup: at most one of its active toggles on; with allowSwitchOff false, one stays on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get => m_AllowSwitchOff;
            set => m_AllowSwitchOff = value;
        }

        protected override void Start() => EnsureValidState();

        protected override void OnEnable() => EnsureValidState();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

        /// <summary>
        /// Unlike Unity, which throws an ArgumentException when the toggle is null or not
        /// registered in this group, this stub does no check: it just turns off every other
        /// registered toggle.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var other in m_Toggles.ToArray())
            {
                if (other == toggle)
                    continue;
                if (sendCallback)
                    other.isOn = false;
                else
                    other.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => m_Toggles.Any(t => t != null && t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t != null && t.isOn);

        public Toggle GetFirstActiveToggle() => ActiveToggles().FirstOrDefault();

        // As in Unity: without switch-off one toggle is on, and never more than one.
        public void EnsureValidState()
        {
            m_Toggles.RemoveAll(t => t == null);
            if (!m_AllowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
            {
                m_Toggles[0].isOn = true;
                NotifyToggleOn(m_Toggles[0]);
            }
            var first = GetFirstActiveToggle();
            if (first != null && ActiveToggles().Count() > 1)
                NotifyToggleOn(first);
        }
    }
}
