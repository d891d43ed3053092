/*
 * Links one UI toggle to its ToggleContainer. ToggleContainer.ReInit sets Container and Index, and
 * Select reports the index only while the toggle is on.
 */
using UnityEngine;

namespace CyreLor.UI
{
    public class ToggleReactor : UIBase
    {
        public int Index
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
            }
        }

        public ToggleContainer Container
        {
            get
            {
                return container;
            }

            set
            {
                container = value;
            }
        }

        [SerializeField]
        private int index;

        [SerializeField]
        private ToggleContainer container;

        [SerializeField]
        private UnityEngine.UI.Toggle toggle;

        /// <summary>
        /// Falls back to the Toggle on the same GameObject when none is assigned.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            if (toggle == null)
            {
                toggle = GetComponent<UnityEngine.UI.Toggle>();
            }
        }

        public void Select()
        {
            // A call for a toggle that is off reports nothing, so only a toggle that is on passes
            // its index to the container.
            if (toggle.isOn)
            {
                container.Select(index);
            }
        }
    }
}
