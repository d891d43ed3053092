/*
 * Instantiates the model prefab as a child once in Start and sends Message.ModelInstantiated with
 * the new instance to every subscriber. Only subscribers added before Start receive it, since the
 * message is never repeated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Ставит модель персонажа (префаб model) дочерним объектом и сообщает подписчикам Message.ModelInstantiated.
    /// </summary>
    public class ModelSwitcher : MonoBehaviour, ISender
    {
        [SerializeField] private GameObject model;

        private readonly List<ISubscriber> subscribers = new List<ISubscriber>();

        private void Start()
        {
            // With no prefab assigned, nothing is created and no message is sent.
            if (model == null)
                return;
            GameObject instance = Instantiate(model, transform);
            Event(Message.ModelInstantiated, instance);
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            // Null and duplicate subscribers are ignored, so each subscriber gets a message at
            // most once.
            if (subscriber == null || subscribers.Contains(subscriber))
                return;
            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(message, parameters);
            }
        }
    }
}
