/*
 * Typed collection of ReferenceWeapon configs; reads copy through Convert, Save casts entries
 * back, and CreateItem makes one weapon from a saved dictionary.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceWeapons : ReferenceCollection {
        [SerializeField] private List<ReferenceWeapon> items = default;

        public override List<IReference> Items => items.Convert<ReferenceWeapon>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceWeapon>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceWeapon(dictionary);
        }
    }
}
