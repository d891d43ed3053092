/*
 * Collection of DataAction items tied to the Actions reference type. Items come from saved
 * dictionaries or from references, and the latter take the current item count as their id, for
 * example "3" when three items exist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataActions : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Actions;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataAction(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataAction(this.Items.Count.ToString(), reference);
        }
        #endregion
    }
}
