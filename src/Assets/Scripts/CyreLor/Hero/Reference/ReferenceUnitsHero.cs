/*
 * Holds the list of hero unit references as a serialized field. The generic ReferenceCollection
 * code sees it as IReference items, and CreateItem rebuilds entries from dictionaries.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceUnitsHero : ReferenceCollection
    {
        [SerializeField] private List<ReferenceUnitHero> items;


        public override List<IReference> Items
        {
            get
            {
                // A null list is replaced by an empty one first, so the conversion never runs on
                // null.
                if (items == null)
                {
                    items = new List<ReferenceUnitHero>();
                }
                return items.Convert<ReferenceUnitHero>();
            }
        }

        public void SetList(List<ReferenceUnitHero> list)
        {
            // Replaces the stored list with the given list itself, with no conversion.
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceUnitHero>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary) => new ReferenceUnitHero(dictionary);
    }
}
