/*
 * Shows a match timer from Timer messages and hides or shows itself on HidePanels. It subscribes
 * to the UI channel in Start, where it also activates itself.
 */
using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
    public class PanelTimer : UIBase, ISubscriber
    {
        [SerializeField]
        private TextMeshProUGUI timer;

        public string Description
        {
            get
            {
                // Returns a fixed label, while the setter renames the GameObject.
                return "PanelTimer";
            }
            set
            {
                name = value;
            }
        }

        public void Reaction(Message type, params object[] parameters)
        {
            switch(type)
            {
                case Message.Timer:
                    // Negative seconds are clamped to zero before formatting, so -3 shows the same
                    // as 0.
                    string time = Mathf.Max(0, parameters.Get<int>(0)).ToTime();
                    timer.text = time;
                    break;
                case Message.HidePanels:
                    gameObject.SetActive(!parameters.Get<bool>(0));
                    break;
            }
        }

        // Use this for initialization
        void Start ()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            gameObject.SetActive(true);
        }

        void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }
    }
}
