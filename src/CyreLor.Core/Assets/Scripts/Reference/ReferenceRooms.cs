/*
 * Collection of room configs. Items exposes the inspector list as IReference, and CreateItem
 * builds a ReferenceRoom from each dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфигурация комнат.
    /// </summary>
    [Serializable]
    public class ReferenceRooms : ReferenceCollection
    {
        [SerializeField] private List<ReferenceRoom> items;
        public override List<IReference> Items => items.Convert<ReferenceRoom>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceRoom(dictionary);
        }
    }
}
