/*
 * Collection of permanent bonus configs. CreateItem builds each entry from its dictionary, Save
 * replaces the stored list, and ItemsSorted exposes the base sorted order as a typed list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг постоянных бонусов.
    /// </summary>
    [Serializable]
    public class ReferencePermanentBonuses : ReferenceCollection
    {
        [SerializeField] private List<ReferencePermanentBonus> items;

        public override List<IReference> Items => items.Convert<ReferencePermanentBonus>();
        /// <summary>
        /// Hides the base ItemsSorted and converts its result to the concrete type.
        /// </summary>
        public new List<ReferencePermanentBonus> ItemsSorted => base.ItemsSorted.Convert<ReferencePermanentBonus>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferencePermanentBonus(dictionary);
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferencePermanentBonus>();
        }
    }
}
