/*
 * Typed collection of ReferenceTimeBonus configs; reads copy through Convert, Save casts every
 * entry back, and CreateItem makes one bonus from a saved dictionary.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceTimeBonuses : ReferenceCollection {
        [SerializeField] private List<ReferenceTimeBonus> items = default;

        public override List<IReference> Items => items.Convert<ReferenceTimeBonus>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceTimeBonus>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceTimeBonus(dictionary);
        }
    }
}
