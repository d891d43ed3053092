/*
 * Inspector-serialized list of crowd effect definitions exposed as IReference items; it builds
 * ReferenceEffectCrowd entries from dictionaries and replaces the whole list through SetList or
 * Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceEffectsCrowd
    /// </summary>
    [Serializable]
    public class ReferenceEffectsCrowd : ReferenceCollection
    {
        [SerializeField]
        List<ReferenceEffectCrowd> items;

        public override List<IReference> Items
        {
            get
            {
                // Creating the list on first access lets Items work even when nothing was
                // serialized.
                if (items == null)
                {
                    items = new List<ReferenceEffectCrowd>();
                }
                return items.Convert<ReferenceEffectCrowd>();
            }
        }

        public void SetList(List<ReferenceEffectCrowd> list)
        {
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceEffectCrowd>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceEffectCrowd(dictionary);
        }
    }
}
