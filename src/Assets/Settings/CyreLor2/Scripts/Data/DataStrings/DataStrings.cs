/*
 * Collection of DataString records for the Strings reference type; records created from a
 * reference get the current item count as their id.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataStrings : DataCollection
    {
        protected override ReferenceType ReferenceType { get { return ReferenceType.Strings; } }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataString(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataString(Items.Count.ToString(), reference);
        }
    }
}
