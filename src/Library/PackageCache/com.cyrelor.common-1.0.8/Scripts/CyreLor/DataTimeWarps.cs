/*
 * Holds time-warp data for the TimeWarps reference type, creating DataTimeWarp entries either from
 * saved dictionaries or from a reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTimeWarps : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.TimeWarps;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataTimeWarp(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // The id is the current item count as text, so with no items held the new entry gets
            // "0".
            return new DataTimeWarp(this.Items.Count.ToString(), reference);
        }
        #endregion
    }
}
