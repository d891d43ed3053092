/*
 * Inspector-serialized list of crowd unit definitions exposed as IReference items; it builds
 * ReferenceUnitCrowd entries from dictionaries and replaces the whole list through SetList or
 * Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceUnitsCrowd
    /// </summary>
    [Serializable]
    public class ReferenceUnitsCrowd : ReferenceCollection
    {
        [SerializeField]
        List<ReferenceUnitCrowd> items;

        public override List<IReference> Items
        {
            get
            {
                // Creating the list on first access lets Items work even when nothing was
                // serialized.
                if (items == null)
                {
                    items = new List<ReferenceUnitCrowd>();
                }
                return items.Convert<ReferenceUnitCrowd>();
            }
        }

        public void SetList(List<ReferenceUnitCrowd> list)
        {
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceUnitCrowd>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceUnitCrowd(dictionary);
        }
    }
}
