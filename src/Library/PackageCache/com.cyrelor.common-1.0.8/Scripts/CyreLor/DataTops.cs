/*
 * Collection of DataTop items for the Tops reference type. Items are built from saved
 * dictionaries, or from references using the current item count as their id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTops : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Tops;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataTop(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataTop(this.Items.Count.ToString(), reference);
        }
        #endregion
    }
}
