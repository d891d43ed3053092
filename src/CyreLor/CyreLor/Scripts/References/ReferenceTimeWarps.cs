/*
 * Keeps the serialized list of time-warp configs, returns it as generic IReference items, replaces
 * it on Save, and builds each new ReferenceTimeWarp from a key-value dictionary.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceTimeWarps : ReferenceCollection {
        [SerializeField] private List<ReferenceTimeWarp> items = default;

        public override List<IReference> Items => items.Convert<ReferenceTimeWarp>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceTimeWarp>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceTimeWarp(dictionary);
        }
    }
}
