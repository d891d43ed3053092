/*
 * Collection of DataFeature items for the Features reference type. Items are built from saved
 * dictionaries, or from references using the current item count as their id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataFeatures : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Features;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataFeature(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataFeature(this.Items.Count.ToString(), reference);
        }
        #endregion
    }
}
