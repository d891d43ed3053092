/*
 * Collection of DataLong records for the Longs reference type; records created from a reference
 * get the current item count, as a string, as their id.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataLongs : DataCollection
    {
        protected override ReferenceType ReferenceType { get { return ReferenceType.Longs; } }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataLong(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataLong(Items.Count.ToString(), reference);
        }
    }
}
