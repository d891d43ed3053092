/*
 * Keeps a serialized list of card-slot references behind the general collection interface. Items
 * turns a null list into an empty one before converting it. Save keeps the converted list in place
 * of the stored one, and CreateItem builds slots from dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CyreLor
{
    [Serializable]
    public class ReferenceCardsSlots : ReferenceCollection
    {
        [SerializeField] private List<ReferenceCardSlot> items;

        public override List<IReference> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<ReferenceCardSlot>();
                }
                return items.Convert();
            }
        }

        public void SetList(List<ReferenceCardSlot> list)
        {
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceCardSlot>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceCardSlot(dictionary);
        }
    }
}
