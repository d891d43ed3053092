/*
 * Typed collection of ReferenceTop configs; Items and Save copy the list through Convert, and
 * CreateItem builds one from a saved dictionary.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceTops : ReferenceCollection {
        [SerializeField] private List<ReferenceTop> items = default;

        public override List<IReference> Items => items.Convert<ReferenceTop>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceTop>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceTop(dictionary);
        }
    }
}
