/*
 * Collection of string config entries. Items exposes the inspector list converted to IReference,
 * and CreateItem builds a ReferenceString from each dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг строчных типов.
    /// </summary>
    [Serializable]
    public class ReferenceStrings : ReferenceCollection
    {
        [SerializeField] private List<ReferenceString> items;

        public override List<IReference> Items => items.Convert<ReferenceString>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceString(dictionary);
        }
    }
}
