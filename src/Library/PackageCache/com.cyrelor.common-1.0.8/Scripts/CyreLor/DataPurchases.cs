/*
 * Holds purchase data for the Purchases reference type, creating DataPurchase entries either from
 * saved dictionaries or from a reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataPurchases : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Purchases;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataPurchase(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // The id is the number of items already held, e.g. "3" when three exist.
            return new DataPurchase(this.Items.Count.ToString(), reference);
        }
        #endregion
    }
}
