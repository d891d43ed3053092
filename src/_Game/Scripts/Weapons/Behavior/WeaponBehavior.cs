/*
 * Weapon component that relays input. Reaction passes on Button messages whose first parameter is
 * ButtonKey.Shot, unchanged, to every subscriber. It stores the Transform carried by Targetting
 * messages and ignores all other messages. Subscribers are kept in a lazily created list that
 * refuses duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.WEAPONS
{
    /// <summary>
    /// Оружие: передаёт кнопку выстрела (Message.Button с ButtonKey.Shot) своим подписчикам (луч, эффекты),
    /// запоминает цель от системы наведения (Message.Targetting).
    /// </summary>
    public class WeaponBehavior : MonoBehaviour, IWeaponBehaviour, ISender
    {
        /// <summary>Цель, выбранная системой наведения; null — цели нет.</summary>
        private Transform target;

        private List<ISubscriber> subscribers;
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

        public int PerformerId { get; set; }

        public void AddSubscriber(ISubscriber subscriber)
        {
            if (Subscribers.Contains(subscriber))
            {
                return;
            }
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            Subscribers.Remove(subscriber);
        }

        public void Event(Message message, params object[] parameters)
        {
            // Count is read again on each pass, so a subscriber added during dispatch is also
            // notified in the same call.
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.Button:
                    if (parameters.Get<ButtonKey>(0) == ButtonKey.Shot)
                    {
                        // The original message and parameters are passed on as they are, so
                        // subscribers still see the ButtonKey at index 0.
                        Event(message, parameters);
                    }
                    break;
                case Message.Targetting:
                    target = parameters.Get<Transform>(0);
                    break;
            }
        }
    }
}
