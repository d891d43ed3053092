/*
 * Holds the list of tower references as a serialized field. ReferenceCollection sees it as
 * IReference items, and CreateItem rebuilds each tower, grades included, from a dictionary.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace CyreLor
{
    [Serializable]
    public class ReferenceTowersHero : ReferenceCollection
    {
        [SerializeField] private List<ReferenceTowerHero> items;


        public override List<IReference> Items
        {
            get
            {
                // A null list becomes an empty one before conversion.
                if (items == null)
                {
                    items = new List<ReferenceTowerHero>();
                }
                return items.Convert<ReferenceTowerHero>();
            }
        }

        public void SetList(List<ReferenceTowerHero> list)
        {
            // Replaces the stored list with the given list itself, with no conversion.
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceTowerHero>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary) => new ReferenceTowerHero(dictionary);
    }
}
