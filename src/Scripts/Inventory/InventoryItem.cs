/*
 * Scene component for an inventory item. Its id and weight come from serialized fields, -1 and 0
 * by default, while its shop type is set from outside. Subscribers live in a lazily created list
 * that rejects null and duplicate entries. Drop detaches the object from its parent and then
 * notifies subscribers with ItemDropped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class InventoryItem : MonoBehaviour, IInventoryItem
    {
        [SerializeField]
        private int id = -1;
        [SerializeField]
        private int weight = 0;

        private List<ISubscriber> subscribers;

        /// <summary>
        /// The getter adds a prefix, but the setter writes the raw value to the GameObject name.
        /// Example: name "Knife" reads as "[InventoryItem] Knife", and assigning that back renames
        /// the object to "[InventoryItem] Knife".
        /// </summary>
        public string Description
        {
            get
            {
                return "[InventoryItem] " + name;
            }
            set
            {
                name = value;
            }
        }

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

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public ItemShopType ItemType { get; set; }

        public int Weight
        {
            get
            {
                return weight;
            }
            set
            {
                weight = value;
            }
        }

        /// <summary>
        /// Example: an item named Ammo with weight 2 prints "Ammo=&gt;[Type: &lt;type&gt;; Weight:
        /// 2]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}=>[Type: {1}; Weight: {2}]", name, ItemType, Weight);
        }

        public void Drop()
        {
            // SetParent(null) keeps the world position, so the item stays where it was while
            // leaving its holder's hierarchy.
            transform.SetParent(null);

            Event(Message.ItemDropped);
        }
    }
}
