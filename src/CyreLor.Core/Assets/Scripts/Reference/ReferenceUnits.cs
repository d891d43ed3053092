/*
 * Collection of merge unit configs. CreateItem builds each entry from its dictionary, and Save
 * replaces the stored list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг юнитов для слияния.
    /// </summary>
    [Serializable]
    public class ReferenceUnits : ReferenceCollection
    {
        [SerializeField] private List<ReferenceUnit> items;

        public override List<IReference> Items => items.Convert<ReferenceUnit>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceUnit(dictionary);
        }

        public override void Save(List<IReference> list)
        {
            // Replaces the stored list with the given one converted to this type.
            items = list.Convert<ReferenceUnit>();
        }
    }
}
