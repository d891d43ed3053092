/*
 * Holds items under a total weight cap, grouping them into per-type slots while a flat list of all
 * items drives the weight sum. Init must run first, since TrySetItem rejects item types that have
 * no slot. Change reaches AddItem instead, which creates an unlimited slot on demand. Items are
 * added through TrySetItem, which checks weight, duplicates and slot capacity and can evict, or
 * through Change, which replaces a slot's contents. DropItem removes an item and also calls its
 * Drop. Reaction opens the inventory page when the inventory button is released.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class Inventory : MonoBehaviour, IInventory
    {
        /// <summary>
        /// Maximum total weight, compared against CurrentWeight plus the weight of an incoming
        /// item.
        /// </summary>
        private int weight = 50;

        private List<IInventoryItem> allItems;
        private Dictionary<ItemShopType, IInventorySlot> items;

        private List<IInventoryItem> AllItems
        {
            get
            {
                if (allItems == null)
                {
                    allItems = new List<IInventoryItem>();
                }

                return allItems;
            }
        }

        private Dictionary<ItemShopType, IInventorySlot> Items
        {
            get
            {
                if (items == null)
                {
                    items = new Dictionary<ItemShopType, IInventorySlot>();
                }

                return items;
            }
        }
		
		/// <summary>
		/// Recomputed on every read by summing the weights in AllItems, so it is only correct while
		/// AllItems mirrors the slots.
		/// </summary>
		private int CurrentWeight {
			get{
				int weight = 0;
				for (int i = 0; i < AllItems.Count; i++) {
					weight += AllItems[i].Weight;
				}
				return weight;
			}
		}

        public string Description
        {
            get
            {
                return "[Inventory] " + name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Only a ButtonClicked message for the inventory button in the Up mode is handled, and it
        /// asks the UI for the inventory page, passing this inventory.
        /// </summary>
        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.ButtonClicked:
                    var key = parameters.Get<ButtonKey>(0);
                    if (key.Equals(ButtonKey.Inventory))
                    {
                        var mode = parameters.Get<ButtonMode>(0);
                        if (mode == ButtonMode.Up)
                        {
                            StaticType.UI.Reaction(Message.RequestPage, Page.Inventory, this);
                        }
                    }
                    break;
            }
        }

        public void Init()
        {
            // Capacities are 2, 1 and -1. A negative MaxSize means TrySetItem applies no size
            // limit to that slot.
            Items[ItemShopType.ItemPrimary] = new InventorySlot(ItemShopType.ItemPrimary, 2);
            Items[ItemShopType.ItemSecondary] = new InventorySlot(ItemShopType.ItemPrimary, 1);
            Items[ItemShopType.ItemConsumable] = new InventorySlot(ItemShopType.ItemPrimary, -1);
        }

		public int GetConsumable(int id, int need){
			var consumable = (Consumable)GetItem(ItemShopType.ItemConsumable, id);
			if (consumable == null) {
				return 0;
			}
			// Takes as much as is available, up to need. Example: a count of 3 and a need of 5
			// return 3 and leave 0, so the consumable is dropped.
			var value = Mathf.Min(consumable.Count, need);
			consumable.Count -= value;
			if(consumable.Count <= 0){
				DropItem(consumable);
			}
			return value;
		}

        public IInventoryItem GetItem(ItemShopType type, int id)
        {
            IInventorySlot slot = null;
            if (!Items.TryGetValue(type, out slot))
            {
                Debug.LogErrorFormat(this, "Slot is absent: '{0}'", type);
                return null;
            }

            // Returns null both when the slot is missing and when no item in it has this id.
            return slot.Items.Find(x => x.Id == id);
        }

        public bool TrySetItem(IInventoryItem item, bool force)
        {
            Debug.LogFormat(this, "[{0}] try to get Item: [{1}]", name.FormatString("color:cyan"), item.ToString().FormatString("color:green"));
            // Example: items weighing 45 plus a new 6 give 51, which exceeds 50 and is rejected.
            // This check runs before any forced eviction, so an item that is about to be replaced
            // still counts toward the total.
            if (CurrentWeight + item.Weight > weight)
            {
                Debug.LogErrorFormat(this, "Item is too heavy: '{0}' from '{1}'", item.Weight, CurrentWeight);
                return false;
            }

            IInventorySlot slot = null;
            if (!Items.TryGetValue(item.ItemType, out slot))
            {
                Debug.LogErrorFormat(this, "Slot is absent: '{0}'", item.ItemType);
                return false;
            }

            if (slot.Items.Contains(item))
            {
                Debug.LogErrorFormat(this, "Slot contains: '{0}'", item.ToString());
                return false;
            }

            // When the slot is full, force evicts the slot's Current item to make room. Without
            // force the add fails and nothing is logged.
            if (slot.MaxSize >= 0 && slot.CurrentSize + 1 > slot.MaxSize)
            {
                if (!force)
                {
                    return false;
                }

                DropItem(slot.Current);
            }

            AddItem(item);
            return true;
        }

        private void DropItem(IInventoryItem item)
        {
            IInventorySlot slot = null;
            if (!Items.TryGetValue(item.ItemType, out slot))
            {
                Debug.LogErrorFormat(this, "Slot is absent: '{0}'", item.ItemType);
                return;
            }

            // Removes the item from its slot and from the flat list so both stay in step, then
            // lets the item handle its own drop.
            slot.DropItem(item);
            AllItems.Remove(item);
            item.Drop();
        }

        public bool Change(IInventoryItem item)
        {
            IInventorySlot slot = null;
            var alternativeItemWeight = 0;
            if (Items.TryGetValue(item.ItemType, out slot))
            {
                if (slot.Items.Count > 0)
                {
                    // Only the weight of the slot's first item is subtracted. Example: a total of
                    // 48, an existing item of 10 and a new item of 12 give 50, which is allowed
                    // because only totals above 50 fail.
                    alternativeItemWeight = slot.Items[0].Weight;
                }
            }

            if (CurrentWeight - alternativeItemWeight + item.Weight > weight)
            {
                Debug.LogErrorFormat("Item is too heavy: '{0}' from '{1}'", item.Weight, CurrentWeight);
                return false;
            }

            ClearSlot(item.ItemType);
			AddItem(item);
			return true;
        }

        private void ClearSlot(ItemShopType type)
        {
            IInventorySlot slot = null;
            if (!Items.TryGetValue(type, out slot))
            {
                return;
            }

            // Removes the slot's items from the flat list before clearing the slot. Unlike
            // DropItem, it does not call Drop on them.
            for (int i = 0; i < slot.Items.Count; i++)
            {
                AllItems.Remove(slot.Items[i]);
            }
            slot.Items.Clear();
        }

        private void AddItem(IInventoryItem item)
        {
            IInventorySlot slot = null;
            if (!Items.TryGetValue(item.ItemType, out slot))
            {
                // An item type with no slot gets a new unlimited slot here.
                slot = new InventorySlot(item.ItemType, -1);
                Items[item.ItemType] = slot;
            }

            slot.AddItem(item);
            AllItems.Add(item);
        }
    }
}
