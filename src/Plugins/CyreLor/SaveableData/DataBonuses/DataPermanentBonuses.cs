/*
 * Collection of DataPermanentBonus records for the PermatentBonuses reference type; records
 * created from a reference get the current item count, as a string, as their id.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataPermanentBonuses : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.PermatentBonuses; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataPermanentBonus(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataPermanentBonus(Items.Count.ToString(), reference);
        }
    }
}
