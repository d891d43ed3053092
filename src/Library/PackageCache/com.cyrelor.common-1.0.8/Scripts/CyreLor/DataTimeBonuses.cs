/*
 * Holds time-bonus data for the TimeBonuses reference type, creating DataTimeBonus entries either
 * from saved dictionaries or from a reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTimeBonuses : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.TimeBonuses;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataTimeBonus(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // The id is the current item count as text, so with two items held the new entry gets
            // "2".
            return new DataTimeBonus(this.Items.Count.ToString(), reference);
        }
        #endregion
    }
}
