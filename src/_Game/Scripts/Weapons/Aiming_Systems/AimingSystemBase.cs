/*
 * A base for aiming systems that holds the turret transform, the base transform, the rotation axis
 * and the turn speed, and acts as a small event sender. AddSubscriber ignores duplicates, Event
 * calls each subscriber's Reaction in the order added, and Reaction does nothing until a subclass
 * overrides it.
 */
using CyreLor.ATTRIBUTES;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.WEAPONS
{
    public class AimingSystemBase : MonoBehaviour, IAimingSystem, ISender, ISubscriber
    {
        [SerializeField]
        protected Transform obj;

        [SerializeField]
        protected Transform baseTransform;
        [SerializeField]
        protected Vector3 axis = Vector3.up;
        [SerializeField]
        protected float speed = 10.0f;

        private List<ISubscriber> subscribers;
        /// <summary>
        /// The list is not serialized, so it is created on first access to make sure it is never
        /// null.
        /// </summary>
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
            if (Subscribers.Contains(subscriber))
            {
                return;
            }
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber observer)
        {
            Subscribers.Remove(observer);
        }

        public void Event(Message message, params object[] parameters)
        {
            // Count is read on every pass, so a subscriber added during dispatch also receives
            // this message.
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        /// <summary>
        /// The getter adds a prefix, while the setter writes the raw value to name.
        /// </summary>
        public string Description { get => "[AimingSystemBase]" + name; set => name = value; }

        public virtual void Reaction(Message message, params object[] parameters)
        {

        }
    }
}
