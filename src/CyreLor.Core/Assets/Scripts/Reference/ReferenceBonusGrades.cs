/*
 * Collection of bonus grades with a lookup from level number to grade. The lookup is built lazily
 * from items on first use. Save replaces the list and drops the lookup, so the next read rebuilds
 * it from the new items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Уровни постоянного бонуса.
    /// </summary>
    [Serializable]
    public class ReferenceBonusGrades : ReferenceCollection
    {
        [SerializeField] private List<ReferenceBonusGrade> items;

        /// <summary>
        /// Not serialized, so after loading it is null and gets rebuilt on demand.
        /// </summary>
        [NonSerialized] private Dictionary<long, ReferenceBonusGrade> itemsByLevel;

        public override List<IReference> Items => items.Convert<ReferenceBonusGrade>();

        /// <summary>
        /// Уровни по номеру уровня.
        /// </summary>
        public Dictionary<long, ReferenceBonusGrade> ItemsByLevel
        {
            get
            {
                if (itemsByLevel == null)
                {
                    itemsByLevel = new Dictionary<long, ReferenceBonusGrade>();
                    foreach (var item in items)
                    {
                        // Uses indexer assignment, so if two grades share a Level the later one in
                        // the list wins instead of throwing.
                        itemsByLevel[item.Level] = item;
                    }
                }
                return itemsByLevel;
            }
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceBonusGrade(dictionary);
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceBonusGrade>();
            // Without this reset, ItemsByLevel would keep returning grades from the old list.
            itemsByLevel = null;
        }
    }
}
