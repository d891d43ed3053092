/*
 * Shows the kill count from Kills messages and hides or shows itself on HidePanels. It subscribes
 * through UI in Start, only in play mode, and unsubscribes on destroy if UI is still set.
 */
using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
    public class PanelKills : UIBase, ISubscriber
    {
        [SerializeField]
        private TextMeshProUGUI killsAmountText;

        public string Description
        {
            get
            {
                // Returns a fixed label without the object name, but the setter still renames the
                // GameObject.
                return "PanelKills";
            }
            set
            {
                name = value;
            }
        }

        public void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.Kills:
                    killsAmountText.text = parameters.Get<int>(0).ToString();
                    break;
                case Message.HidePanels:
                    // HidePanels carries a hide flag, so true deactivates the panel and false
                    // shows it.
                    gameObject.SetActive(!parameters.Get<bool>(0));
                    break;
            }
        }

        // Use this for initialization
        void Start ()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            UI.AddSubscriber(this);
            gameObject.SetActive(true);
        }

        void OnDestroy()
        {
            if (UI != null)
            {
                UI.RemoveSubscriber(this);
            }
        }
    }
}
