// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system and the selected object; the player
// sends the pointer events itself.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
            set
            {
                systems.Remove(value);
                if (value != null)
                    systems.Insert(0, value);
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// This only records the object, whereas Unity also sends deselect and select events to the
        /// old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        protected override void OnEnable()
        {
            if (!systems.Contains(this))
                systems.Add(this);
        }

        protected override void OnDisable() => systems.Remove(this);
    }
}
