/*
 * Static definition of a crowd object: its group, price, purchase id, requirement and a unit type
 * string. Loading normalises the price, so CanBuy and DataObjectCrowd.Available can tell a paid
 * object from a free one by the price id and amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceObjectCrowd
    /// </summary>
    [Serializable]
    public class ReferenceObjectCrowd : ReferenceSelectableObject
    {
        [SerializeField]
        RequirementQuestComplete requirement;
        [SerializeField]
        string purchaseId;
        [SerializeField]
        ReferencePriceResource priceResource;
        [SerializeField]
        string typeUnit = "";
        [SerializeField]
        ObjectGroup objectGroup;

        public ObjectGroup ObjectGroup { get { return objectGroup; } }

        /// <summary>
        /// All three conditions must hold; Deserealize clears the price id when the amount is zero
        /// or less, so such objects never count as buyable.
        /// </summary>
        public bool CanBuy
        {
            get
            {
                return Price != null && !Price.Id.IsNullOrEmpty() && priceResource.Amount > 0;
            }
        }

        public IPrice Price
        {
            get
            {
                return priceResource;
            }
        }

        public string TypeUnit
        {
            get
            {
                return typeUnit;
            }
        }

        public string PurchaseId
        {
            get
            {
                return purchaseId;
            }
        }

        public IRequirement Requirement
        {
            get { return requirement; }
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            priceResource = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            // A positive amount gets an id built from this object's id, e.g. "knight" gives
            // "knight.price".
            if (priceResource.Amount > 0)
            {
                priceResource.Id = Id + ".price";

                // A nearly transparent price color (alpha under 0.1) is replaced with opaque white
                // so the price shows.
                if (priceResource.Color.a < 0.1f)
                {
                    Color color = Color.white;
                    color.a = 1;
                    priceResource.Color = color;
                }
            }
            else
            {
                priceResource.Id = "";
            }
            typeUnit = dictionary.Extract<string>("typeUnit");
            purchaseId = dictionary.Extract<string>("purchaseId");

            // DataObjectCrowd.Available treats an IsNull requirement as no condition and decides
            // by price and purchase instead.
            if (requirement.IsNull)
            {
                requirement.Id = "";
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["price"] = priceResource.Serialize();
            dictionary["typeUnit"] = typeUnit;
            dictionary["purchaseId"] = purchaseId;

            return dictionary;
        }

        public ReferenceObjectCrowd(Dictionary<string, object> dictionary)
                : base(dictionary)
        {
        }
    }
}
