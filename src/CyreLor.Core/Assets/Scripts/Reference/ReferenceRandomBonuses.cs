/*
 * Collection of random bonus configs. CreateItem builds each entry from its dictionary, and Save
 * replaces the stored list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг случайных бонусов.
    /// </summary>
    [Serializable]
    public class ReferenceRandomBonuses : ReferenceCollection
    {
        [SerializeField] private List<ReferenceRandomBonus> items;

        public override List<IReference> Items => items.Convert<ReferenceRandomBonus>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceRandomBonus(dictionary);
        }

        public override void Save(List<IReference> list)
        {
            // Replaces the stored list with the given one converted to this type.
            items = list.Convert<ReferenceRandomBonus>();
        }
    }
}
