/*
 * Inventory item held as plain data rather than a scene object. It has an id and a count set by
 * the constructor, a fixed consumable shop type, a weight of 1, and its own subscriber list. Event
 * calls each subscriber's Reaction in the order added, and Drop only writes a log line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class Consumable : IInventoryItem
	{
        private List<ISubscriber> subscribers;

        public string Description { get; set; }

        /// <summary>
        /// The list is created on first access, so members go through this property rather than the
        /// field.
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

        /// <summary>
        /// A null subscriber is logged as an error and ignored, and a subscriber already in the
        /// list is not added twice.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscriber == null)
            {
                Debug.LogErrorFormat("Subscriber is null! {0}", Description);
                return;
            }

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
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        public Consumable(int id, int count)
        {
            Id = id;
            Count = count;
        }

		public int Id { get; set; }
		
		public int Count { get; set; }
		
		public ItemShopType ItemType {
			get
			{
				return ItemShopType.ItemConsumable;
			}
		}
		
		public int Weight {
			get
            {
				return 1;
			}
		}

		/// <summary>
		/// Only logs; the item's count, id and subscribers are left unchanged.
		/// </summary>
		public void Drop()
        {
            Debug.LogFormat("Shell dropped!");
		}
	}
}
