/*
 * Collection of cube entries for the Cubes reference type; new entries take the item count as
 * their id. Current scans items in order and returns the reference of the first cube flagged Used.
 * When no cube is flagged, it falls back to the first item's reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataCubes : DataCollection
    {
        public ReferenceCube Current
        {
            get
            {
                foreach (DataCube cube in Items)
                {
                    if (cube.Used)
                    {
                        return cube.Reference;
                    }
                }
                // Index 0 is read here, so an empty collection throws at this point.
                return ((DataCube) Items[0]).Reference;
            }
        }

        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Cubes;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataCube(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataCube(this.Items.Count.ToString(), reference);
        }
        #endregion
    }
}
