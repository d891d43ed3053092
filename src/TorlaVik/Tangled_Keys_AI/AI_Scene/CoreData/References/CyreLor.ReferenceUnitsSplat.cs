/*
 * Editor-serialized list of splat unit references. CreateItem numbers each new unit by its
 * position in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
	public class ReferenceUnitsSplat : ReferenceCollection
	{
		[SerializeField] private List<ReferenceUnitSplat> items;

		public override List<IReference> Items
        {
             get
             {
                 if (this.items == null)
                 {
                     this.items = new List<ReferenceUnitSplat>();
                 }

                 // An empty list is created on first access, so Items never returns null.
                 return this.items.Convert<ReferenceUnitSplat>();
             }
        }



        public void SetList(List<ReferenceUnitSplat> list)
        {
            this.items = list;
        }
        //=======================================================================

        public override void Save(List<IReference> list)
        {
            this.items = list.Convert<ReferenceUnitSplat>();
        }
        //=======================================================================

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            // Order is the count before insertion, so the first unit gets 0. The item is not added
            // to the list here, and its id is left to the dictionary data.
            return new ReferenceUnitSplat(dictionary) { Order = this.items.Count };
        }
    }
}
