/*
 * Adds a house flag and a slot number to the base reference record. They are stored under the keys
 * "isHouse" and "id". Deserealize lets the base class read its own keys first, then reads these
 * two.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceCardSlot : Reference
    {
        [SerializeField] private bool isHouse;
        [SerializeField] private int slotId;


        public bool IsHouse
        {
            get => isHouse;
            private set => isHouse = value;
        }

        public int SlotId
        {
            get => slotId;
            private set => slotId = value;
        }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["isHouse"] = isHouse;
            // The slot number is stored under "id", not "slotId", so other code reading this
            // dictionary must use that key.
            dictionary["id"] = slotId;
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            isHouse = dictionary.Extract<bool>("isHouse");
            slotId = dictionary.Extract<int>("id");
        }

        public ReferenceCardSlot(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
