/*
 * Collection of long config entries. Items exposes the inspector list as IReference, and
 * CreateItem builds a ReferenceLong from each dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг длинных типов.
    /// </summary>
    [Serializable]
    public class ReferenceLongs : ReferenceCollection
    {
        [SerializeField] private List<ReferenceLong> items;
        public override List<IReference> Items => items.Convert<ReferenceLong>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceLong(dictionary);
        }
    }
}
