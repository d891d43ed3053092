/*
 * Keeps a serialized list of card references behind the general collection interface. Items turns
 * a null list into an empty one before converting it, so it never returns null. Save keeps the
 * converted list in place of the stored one, and CreateItem builds cards from dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CyreLor
{
    [Serializable]
    public class ReferenceCards : ReferenceCollection
    {
        [SerializeField] private List<ReferenceCard> items;

        public override List<IReference> Items 
        { 
            get
            {
                if (items == null)
                {
                    items = new List<ReferenceCard>();
                }
                return items.Convert();
            }
        }
        
        public void SetList(List<ReferenceCard> list)
        {
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceCard>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceCard(dictionary);
        }
    }
}
