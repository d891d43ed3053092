/*
 * Collection of DataWorkplace records for the Workplace reference type; workplaces created from a
 * reference take the current item count as their id.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataWorkplaces : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.Workplace; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataWorkplace(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataWorkplace(Items.Count.ToString(), reference);
        }
    }
}
