/*
 * Definition of a purchasable splat unit: a price and an isDefault flag on top of the base
 * reference. Deserealize fills empty Prefab, Name and Icon with values derived from Id, then
 * builds the price from the "price" sub-dictionary and reads isDefault.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceUnitSplat : Reference
	{
		[SerializeField] private ReferencePriceResource     price;
		[SerializeField] private bool                       isDefault;
		
        public bool IsDefault
        {
            get { return this.isDefault; }
        }
		
		public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dict = base.Serialize();
            // price must be set before Serialize runs, because it is only assigned in Deserealize.
            dict["price"] = this.price.Serialize();
            dict["isDefault"] = this.isDefault;
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            
            if (this.Prefab.IsNullOrEmpty())
            {
                // Example: Id "units.2" gives the prefab "Prefabs/Units/units.2", the name key
                // "units.2.name" and the icon "units.2.icon". Values present in the data are kept.
                this.Prefab = "Prefabs/Units/" + this.Id;
            }
            
            if (this.Name.IsNullOrEmpty())
            {
                this.Name = this.Id + ".name";
            }
            
            if (this.Icon.IsNullOrEmpty())
            {
                this.Icon = this.Id + ".icon";
            }
            
            // The price is rebuilt on every load, and its id is derived from the unit's id.
            this.price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            this.price.Id = this.Id + ".price";

            this.isDefault = dictionary.Extract<bool>("isDefault");
        }
        //=======================================================================
        public ReferenceUnitSplat(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
