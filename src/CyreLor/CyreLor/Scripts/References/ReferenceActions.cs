/*
 * Keeps ReferenceAction configs as a typed collection; Items and Save copy through Convert, so
 * each read yields a fresh list and edits persist only after Save.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceActions : ReferenceCollection {
        [SerializeField] private List<ReferenceAction> items = default;

        public override List<IReference> Items => items.Convert<ReferenceAction>();

        /// <summary>
        /// Save casts every entry, so an entry that is not a ReferenceAction throws.
        /// </summary>
        public override void Save(List<IReference> list) { items = list.Convert<ReferenceAction>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceAction(dictionary);
        }
    }
}
