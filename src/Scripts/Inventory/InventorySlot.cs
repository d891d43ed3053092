/*
 * Holds items of one shop type with a stated maximum size. The newest added item is tracked as
 * Current, and the item at the front of the list, as it stood before the latest add, is tracked as
 * Alternative.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class InventorySlot : IInventorySlot
    {
        public IInventoryItem Current { get; private set; }

        public IInventoryItem Alternative { get; private set; }

        public ItemShopType ItemType { get; set; }

        public List<IInventoryItem> Items { get; set; }

        public int MaxSize { get; set; }

        public int CurrentSize
        {
            get
            {
                return Items.Count;
            }
        }

        /// <summary>
        /// This constructor leaves Items null, so Items must be assigned before AddItem or
        /// CurrentSize is used.
        /// </summary>
        public InventorySlot()
        { }

        public InventorySlot(ItemShopType itemType, int maxSize)
        {
            MaxSize = maxSize;
            ItemType = itemType;
            Items = new List<IInventoryItem>();
        }

        /// <summary>
        /// Trace: adding A gives Current A and Alternative null. Adding B gives Current B and
        /// Alternative A. Adding C gives Current C and Alternative still A.
        /// </summary>
        public void AddItem(IInventoryItem item)
        {
            if (Items.Count > 0)
            {
                Alternative = Items[0];
            }
            Items.Add(item);
            Current = item;
        }

        /// <summary>
        /// Only removes the item from Items; Current and Alternative keep whatever references they
        /// held.
        /// </summary>
        public void DropItem(IInventoryItem item)
        {
            Items.Remove(item);
        }
    }
}
