/*
 * Shows this GameObject only while the UI's current page is in its list. The subscription made in
 * Start stays while the object is inactive, so a later SetPage can turn it back on. OnDestroy
 * removes the subscription.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class PageEnabler : MonoBehaviourBase, ISubscriber
    {
        [SerializeField] private List<Page> pages;
        [SerializeField] private bool inverse;
        [SerializeField] private bool hideOnStart = true;

        public string Description { get; set; }

        private void Start()
        {
            UI.AddSubscriber(this);
            if (hideOnStart)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            UI.RemoveSubscriber(this);
        }

        public void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.SetPage:
                    // Any page not in the list, including one sent when the list is empty,
                    // deactivates the object.
                    gameObject.SetActive(pages.Contains(parameters.Get<Page>(0)));
                    break;
            }
        }
    }
}
