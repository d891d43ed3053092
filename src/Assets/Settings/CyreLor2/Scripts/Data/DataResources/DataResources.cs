/*
 * Collection of resource records for the Resources reference type. It builds a DataResource either
 * from a saved dictionary or from a reference, and in the second case it uses the current item
 * count as the new record's id.
 */
using System.Collections.Generic;
using CyreLor;

namespace CyreLor
{
    [System.Serializable]
    public class DataResources : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.Resources; }
        }

        public new ReferenceResources Reference { get { return (ReferenceResources)base.Reference; } }


        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataResource(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataResource(Items.Count.ToString(), reference);
        }
    }
}
