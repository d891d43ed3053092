/*
 * Loads a UI part prefab from Resources, copies it under the owner's transform and passes on the
 * messages of its windows. Create subscribes the instantiator to every Window in the copy,
 * inactive ones included. Each Reaction it receives is sent again through Event to its own
 * subscribers. DestroyAll removes the copy but keeps the subscriber list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    /// <summary>
    /// Создаёт часть интерфейса из префаба (например "UI/Parts/Base") под владельцем и передаёт сообщения её окон своим подписчикам.
    /// </summary>
    public class Instantiator : ISender, ISubscriber
    {
        private readonly List<ISubscriber> subscribers = new List<ISubscriber>();

        private GameObject instance;

        public static Instantiator Create(GameObject owner, string path)
        {
            var instantiator = new Instantiator();

            var prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogErrorFormat("UI part '{0}' was not found!", path);
                // A missing prefab still returns an instantiator, just with no instance, so
                // callers can subscribe to it and DestroyAll does nothing.
                return instantiator;
            }

            instantiator.instance = Object.Instantiate(prefab, owner.transform);

            foreach (var window in instantiator.instance.GetComponentsInChildren<Window>(true))
                window.AddSubscriber(instantiator);

            return instantiator;
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            // Duplicates are ignored, so one subscriber is never notified twice for the same
            // message.
            if (subscribers.Contains(subscriber)) return;
            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
                subscribers[i].Reaction(message, parameters);
        }

        public void Reaction(Message message, params object[] parameters)
        {
            Event(message, parameters);
        }

        public void DestroyAll()
        {
            if (instance != null)
                Object.Destroy(instance);
            instance = null;
        }
    }
}
