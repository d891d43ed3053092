/*
 * Collection for ReferenceType.Bools whose items are always DataBool, whether they are created
 * from saved dictionaries or from config references.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataBools : DataCollection
    {
        protected override ReferenceType ReferenceType { get { return ReferenceType.Bools; } }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataBool(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // A new item's id is the current item count, so with two items present the next one
            // gets id "2".
            return new DataBool(Items.Count.ToString(), reference);
        }
    }
}
