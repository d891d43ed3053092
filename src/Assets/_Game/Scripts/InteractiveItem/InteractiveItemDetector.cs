/*
 * Detects interactive items under the pointer and reports them to its subscribers. In Start it
 * subscribes to the UI sender and also adds the UI as its own subscriber, then deactivates itself.
 * After that, ViewInteractiveUse messages from the UI switch it on and off. While the object is
 * active, Update casts a ray from the main camera through the mouse position every frame. Whenever
 * the hit object carries an InteractiveItemController, it sends ShowDropedItem with the hit
 * transform.
 */
using System.Collections.Generic;
using UnityEngine;
using CyreLor.UI;

namespace CyreLor
{
    public class InteractiveItemDetector : MonoBehaviour, ISender, ISubscriber
    {
        public string Description { get { return "[InteractiveItemDetector] " + name; } set { name = value; } }

        private List<ISubscriber> subscribers = new List<ISubscriber>();

        public List<ISubscriber> Subscribers
        {
            get
            {
                if (subscribers == null)
                {
                    subscribers = new List<ISubscriber>();
                }
                return subscribers;
            }
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            // Unlike the lazy property, this works on the field directly; the field is also set by
            // its initializer.
            if (subscribers.Contains(subscriber))
            {
                return;
            }
            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber observer)
        {
            subscribers.Remove(observer);
        }

        public void Event(Message type, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(type, parameters);
            }
        }

        public void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                // Its own ShowDropedItem broadcast reaches subscribers only; receiving the message
                // here does nothing.
                case Message.ShowDropedItem:
                    break;
                case Message.ViewInteractiveUse:
                    // Deactivating the object also stops Update, so raycasting runs only while the
                    // UI asks for it.
                    gameObject.SetActive(parameters.Get<bool>(0));
                    break;
            }
        }

        private void Start()
        {
            AddSubscriber(ExtensionsBase.Instance(StaticType.UI));
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }

        private void Update()
        {
            RaycastHit hit;
            // The event is raised on every frame the pointer stays over an item, not only when the
            // pointer first enters it.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.transform.gameObject.GetComponent<InteractiveItemController>() != null)
                {
                    Event(Message.ShowDropedItem, hit.transform);
                }
            }
        }
    }
}
