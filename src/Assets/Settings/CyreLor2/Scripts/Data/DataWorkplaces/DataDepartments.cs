/*
 * Collection of DataDepartment records for the Department reference type; new departments built
 * from a reference take the current item count as their id.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataDepartments : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.Department; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataDepartment(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataDepartment(Items.Count.ToString(), reference);
        }
    }
}
