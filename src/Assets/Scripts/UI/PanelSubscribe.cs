/*
 * Shows a panel for a number of seconds each time a Subscribe message arrives through the UI hub,
 * and raises a Subscribe event when its button's ping-pong scale tween completes. Awake registers
 * with the hub and hides the panel, and OnDestroy unregisters it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelSubscribe : MonoBehaviour, ISubscriber
    {
        [SerializeField] private RectTransform selfRect;
        [SerializeField] private Button subscribeButton;
        int length = 5;

        Coroutine showCoroutine;

        private void TweenSubscribeButton()
        {
            subscribeButton.transform.TweenScale(OnSubscribe, TweenMode.PingPong);
        }

        private void OnSubscribe()
        {
            StaticType.UI.Event(Message.Subscribe, true);
        }

        public virtual string Description
        {
            get => "[PanelSubscribe] " + name;
            set => name = value;
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.Subscribe)
            {
                // The count is stored even when it is zero or negative, but only a positive count
                // shows the panel, and it becomes the wait in seconds.
                length = parameters.Get<int>(0);
                if (length > 0)
                {
                    // Stopping the running timer makes a new message restart the countdown, so an
                    // older timer can't hide the panel early.
                    if (showCoroutine != null)
                    {
                        StopCoroutine(showCoroutine);
                    }
                    selfRect.gameObject.SetActive(true);
                    showCoroutine = StartCoroutine(OnShowNoSlotCaption());
                }
            }
        }

        IEnumerator OnShowNoSlotCaption()
        {
            yield return new WaitForSeconds(length);
            selfRect.gameObject.SetActive(false);
        }


        void Awake()
        {
            StaticType.UI.AddSubscriber(this);

            selfRect.gameObject.SetActive(false);

            subscribeButton.onClick.AddListener(TweenSubscribeButton);
        }

        void Start()
        {

            // As the last sibling, the panel draws over the other children of its parent.
            transform.SetAsLastSibling();
        }
        void OnDestroy()
        {
            StaticType.UI.RemoveSubscriber(this);
        }


    }
}
