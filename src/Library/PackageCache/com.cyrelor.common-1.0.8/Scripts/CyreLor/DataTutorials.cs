/*
 * Collection of DataTutorial items for the Tutorials reference type. Items are built from saved
 * dictionaries, or from references using the current item count as their id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTutorials : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Tutorials;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataTutorial(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataTutorial(this.Items.Count.ToString(), reference);
        }
    }
}
