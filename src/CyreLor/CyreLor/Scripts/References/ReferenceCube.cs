/*
 * Defines a cube reference that adds only a serialized default flag to the base reference. Also
 * defines a collection that converts cube lists to and from IReference lists and builds cubes from
 * dictionaries.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceCube : Reference {
        [SerializeField] private bool            isDefault = default;

        public bool IsDefault => isDefault;

        public ReferenceCube(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceCube() { }
    }

    [System.Serializable]
    public class ReferenceCubes : ReferenceCollection {
        [SerializeField] private List<ReferenceCube> items = default;

        /// <summary>
        /// Items converts the list without first creating it, unlike the collections that check for
        /// null.
        /// </summary>
        public override List<IReference> Items => items.Convert<ReferenceCube>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceCube>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceCube(dictionary);
        }
    }
}
