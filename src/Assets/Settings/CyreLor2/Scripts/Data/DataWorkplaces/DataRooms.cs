/*
 * Collection of DataRoom records for the Room reference type; rooms created from a reference take
 * the current item count as their id.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataRooms : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.Room; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataRoom(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataRoom(Items.Count.ToString(), reference);
        }
    }
}
