/*
 * Shows a message panel with an optional caption, either until it is closed or for a set number of
 * seconds. ShowSimplePanel messages on the UI channel drive it. A true flag hides it, a length of
 * zero or less shows it with no timer, and a positive length restarts a coroutine that hides it
 * after that many seconds. Awake hides the panel and wires the close button, and Start moves it to
 * the end of its siblings so it draws above them.
 */
using System.Collections.Generic;
using UnityEngine;
using Text = UnityEngine.UI.Text;
using Button = UnityEngine.UI.Button;

namespace CyreLor.UI
{
    public class PanelSimpleShow : MonoBehaviour, ISubscriber
    {
        public virtual string Description
        {
            get { return "[PanelSimpleShow] " + name; }
            set { name = value; }
        }

        [SerializeField]
        private RectTransform selfRect;

        [Range(1,10)]
        [SerializeField]
        private int defaultShowTime = 10;

        private int length = 10;

        [SerializeField]
        private Button buttonClose;

        [SerializeField]
        private bool withTween;

        [SerializeField]
        private TMPro.TextMeshProUGUI caption;

        private Coroutine showCoroutine;

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.ShowSimplePanel)
            {
                var captionValue = parameters.Get<string>(0);
                // An empty or missing caption keeps the previous text.
                if (!captionValue.IsNullOrEmpty() && caption != null)
                {
                    caption.text = captionValue;
                }

                if (parameters.Get<bool>(0))
                {
                    HidePanel();
                }
                else
                {
                    length = parameters.Get<int>(0);
                    if (length <= 0)
                    {
                        // This branch leaves any running timer in place, so an earlier timed show
                        // still hides the panel when its wait ends.
                        selfRect.gameObject.SetActive(true);
                    }
                    else
                    {
                        // A running timer is stopped before the new one starts, so two messages
                        // with length 3 sent a second apart hide the panel 3 seconds after the
                        // second one.
                        if (showCoroutine != null)
                        {
                            HidePanel();
                            StopCoroutine(showCoroutine);
                        }

                        selfRect.gameObject.SetActive(true);
                        showCoroutine = StartCoroutine(OnShowNoSlotCaption());
                    }
                }
            }
        }

        /// <summary>
        /// The wait reads length when the coroutine first runs, which StartCoroutine does
        /// immediately, and it counts scaled game time.
        /// </summary>
        private IEnumerator<WaitForSeconds> OnShowNoSlotCaption()
        {
            yield return new WaitForSeconds(length);

            HidePanel();
        }

        void Awake()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            
            HidePanel();

            if (buttonClose != null && !withTween)
            {
                buttonClose.onClick.AddListener(HidePanel);
            }
            else if (buttonClose != null)
            {
                buttonClose.onClick.AddListener(TweenButtonClose);
            }
        }

        void TweenButtonClose()
        {
            if (buttonClose != null)
            {
                buttonClose.transform.TweenScale(HidePanel, TweenMode.PingPong, 1);
            }
        }

        public void HidePanel()
        {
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
