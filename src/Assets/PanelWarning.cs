/*
 * Shows a timed warning banner for ShowWarning messages addressed to this panel's selfId. A
 * matching message sets the text, shows selfRect and restarts a coroutine that hides it after
 * length seconds, two by default. Awake subscribes to the UI channel and hides the banner, and
 * Start moves the panel to the end of its siblings.
 */
using System.Collections.Generic;
using UnityEngine;
using Text = UnityEngine.UI.Text;
using TMPro;

namespace CyreLor.UI
{
    public class PanelWarning : MonoBehaviour, ISubscriber
    {
        public virtual string Description
        {
            get { return "[PanelWarning] " + name; }
            set { name = value; }
        }

        [SerializeField]
        private RectTransform selfRect;

        [SerializeField]
        private string selfId = "";

        [SerializeField]
        private TextMeshProUGUI warningText;

        private string caption = "Warning!";

        private int length = 2;

        private Coroutine showCoroutine;

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.ShowWarning)
            {
                // Messages whose string parameter is empty or differs from selfId are ignored, and
                // the matched string is also the text the banner shows.
                if (parameters.Get<string>(0).IsNullOrEmpty() || selfId != parameters.Get<string>(0))
                {
                    return;
                }
                caption = parameters.Get<string>(0);
                length = parameters.Get<int>(0);

                if (warningText != null)
                {
                    warningText.text = caption;
                }

                // Hiding the banner and stopping the running timer first makes a repeated warning
                // start a fresh full wait instead of ending early.
                if (showCoroutine != null)
                {
                    selfRect.gameObject.SetActive(false);
                    StopCoroutine(showCoroutine);
                }

                selfRect.gameObject.SetActive(true);
                showCoroutine = StartCoroutine(OnShowNoSlotCaption());
            }
        }

        private IEnumerator<WaitForSeconds> OnShowNoSlotCaption()
        {
            yield return new WaitForSeconds(length);

            selfRect.gameObject.SetActive(false);
        }

        void Awake()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            
            selfRect.gameObject.SetActive(false);
        }

        void Start()
        {
            transform.SetAsLastSibling();
        }
        
        void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }
    }
}
