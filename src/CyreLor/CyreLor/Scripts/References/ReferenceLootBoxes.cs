/*
 * Typed collection of ReferenceLootBox configs; reads copy the list through Convert, Save replaces
 * it by casting every entry, and CreateItem builds one box from a saved dictionary.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceLootBoxes : ReferenceCollection {
        [SerializeField] private List<ReferenceLootBox> items = default;

        public override List<IReference> Items => items.Convert<ReferenceLootBox>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceLootBox>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceLootBox(dictionary);
        }
    }
}
