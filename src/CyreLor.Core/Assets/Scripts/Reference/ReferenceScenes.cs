/*
 * Collection of scene configs. Items exposes the inspector list as IReference, and CreateItem
 * builds a ReferenceScene from each dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceScenes : ReferenceCollection
    {
        [SerializeField] private List<ReferenceScene> items;

        public override List<IReference> Items => items.Convert<ReferenceScene>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceScene(dictionary);
        }
    }
}
