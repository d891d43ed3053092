/*
 * Collection of boolean config entries. Items exposes the inspector list converted to IReference,
 * and CreateItem builds a ReferenceBool from each dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг логических типов.
    /// </summary>
    [Serializable]
    public class ReferenceBools : ReferenceCollection
    {
        [SerializeField] private List<ReferenceBool> items;

        public override List<IReference> Items => items.Convert<ReferenceBool>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceBool(dictionary);
        }
    }
}
