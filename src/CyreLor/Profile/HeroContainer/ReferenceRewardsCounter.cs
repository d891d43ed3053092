/*
 * Holds the list of reward counter references and exposes it to the generic collection code as
 * IReference items; CreateItem builds new entries from dictionaries, and Save or SetList replace
 * the stored list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceRewardsCounter : ReferenceCollection
    {

        [SerializeField]
        private List<ReferenceRewardCounter> items;

        public override List<IReference> Items
        {
            get
            {
                // Creates the list on first access, so the conversion below never works on a null
                // list.
                if (items == null)
                {
                    items = new List<ReferenceRewardCounter>();
                }

                return items.Convert<IReference>();
            }
        }

        public void SetList(List<ReferenceRewardCounter> list)
        {
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceRewardCounter>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceRewardCounter(dictionary);
        }
    }
}
